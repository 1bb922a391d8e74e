/*
 * Dialog that checks an administrator password against a remote data-center service before
 * returning DialogResult.OK. btnLogin calls OnLogin; on success the form sets OK and closes, and
 * on any failure it stays open and shows a message in the tip panel, which btnConfirm hides again.
 */
using System;
using System.Windows.Forms;
using XFrame.Util;
using XFrame.Win.Forms;
using Zenberex.BelreMex.Contract.Data;

namespace BarCode
{
    public partial class FrmLogin4Sync : BaseForm
    {
        public FrmLogin4Sync()
        {
            InitializeComponent();
            // Background comes from the running application's configured form colour.
            this.BackColor = XFrame.Win.App.Current<XFrame.Win.App>().FromBackColor;
        }

        /// <summary>
        /// 验证管理员密码
        /// </summary>
        private bool OnLogin()
        {
            // An empty password marks the text box through _ep and sends no request.
            string password = XFrame.Win.Util.IOUtil.GetString(txtPassword);
            if (_v.IsEmpty(password))
            {
                _ep.SetError(txtPassword, "请输入验证密码");
                return false;
            }

            RequestPacket request = new RequestPacket("AccountAction.Login");
            request.SetParameter("code", "X0001");
            // The trimmed password is passed through BLLBarCode.DesEncrypt before sending,
            // together with a fixed account code.
            request.SetParameter("pwd", BLLBarCode.DesEncrypt(password.Trim()));

            BarCode.Util.DataCenterServerCaller caller = new BarCode.Util.DataCenterServerCaller();
            ResponsePacket response = caller.Entrance(request);
            // A negative State shows the service's own message, State 0 means the password was
            // rejected, and any positive State counts as success.
            if (response.State <= -1)
            {
                lblTip1.Text = response.Message;
                pnlTip.Visible = true;
                return false;
            }
            // The tip panel covers the whole form until its confirm button hides it again.
            if (response.State == 0)
            {
                lblTip1.Text = "您输入的密码不正确，原因可能是：\r\n1、忘记密码\r\n2、帐号输入有误\r\n3、未区分字母大小写\r\n4、未开启小键盘。";
                pnlTip.Visible = true;
                return false;
            }
            return true;
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            if (OnLogin())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void btnConfirm_Click(object sender, EventArgs e)
        {
            pnlTip.Visible = false;
        }
    }
}
