/*
 * Login dialog whose user box is prefilled with the last user code from AppUtil. Login checks both
 * boxes and sends the user name and the password, passed through BLLBarCode.DesEncrypt, to
 * CheckUser. On success it stores the tenant, chain, user id and code in AppUtil and saves the
 * returned service URL and token to config. The dialog closes with OK only after a successful
 * login.
 */
using System;
using System.Configuration;
using System.Data;
using System.Windows.Forms;
using XFrame.Util;
using XFrame.Win.Forms;

namespace BarCode.Forms
{
    /// <summary>
    /// 用户登录
    /// </summary>
    public class FrmLogin : BaseForm
    {
        private Label lblUser;
        private Label lblPassword;
        private TextBox txtUser;
        private TextBox txtPassword;
        private Button btnLogin;
        private Button btnCancel;

        public FrmLogin()
        {
            InitializeComponent();
            txtUser.Text = AppUtil.CurrentUserCode;
        }

        private void InitializeComponent()
        {
            this.lblUser = new Label { Text = "用户名：", AutoSize = true, Location = new System.Drawing.Point(30, 28) };
            this.txtUser = new TextBox { Name = "txtUser", Location = new System.Drawing.Point(100, 24), Size = new System.Drawing.Size(160, 21), TabIndex = 0 };
            this.lblPassword = new Label { Text = "密  码：", AutoSize = true, Location = new System.Drawing.Point(30, 62) };
            this.txtPassword = new TextBox { Name = "txtPassword", Location = new System.Drawing.Point(100, 58), Size = new System.Drawing.Size(160, 21), PasswordChar = '*', TabIndex = 1 };
            this.btnLogin = new Button { Name = "btnLogin", Text = "登录", Location = new System.Drawing.Point(100, 100), Size = new System.Drawing.Size(75, 23), TabIndex = 2 };
            this.btnCancel = new Button { Name = "btnCancel", Text = "取消", Location = new System.Drawing.Point(185, 100), Size = new System.Drawing.Size(75, 23), TabIndex = 3, DialogResult = DialogResult.Cancel };
            this.btnLogin.Click += new EventHandler(this.btnLogin_Click);
            this.Controls.AddRange(new Control[] { lblUser, txtUser, lblPassword, txtPassword, btnLogin, btnCancel });
            this.AcceptButton = btnLogin;
            this.CancelButton = btnCancel;
            this.ClientSize = new System.Drawing.Size(300, 145);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "条码打印 - 用户登录";
        }

        /// <summary>
        /// 用户名、密码登录；成功后同令牌登录一样保存公司、机构、用户和令牌
        /// </summary>
        private bool OnLogin()
        {
            _ep.SetError(txtUser, "");
            _ep.SetError(txtPassword, "");
            string user = txtUser.Text.Trim();
            if (_v.IsEmpty(user))
            {
                _ep.SetError(txtUser, "请输入用户名");
                return false;
            }
            // The password is not trimmed, unlike the user name, so it reaches DesEncrypt exactly
            // as typed.
            if (_v.IsEmpty(txtPassword.Text))
            {
                _ep.SetError(txtPassword, "请输入密码");
                return false;
            }
            DataTable dt = new BLLBarCode().CheckUser(user, BLLBarCode.DesEncrypt(txtPassword.Text));
            // No table, or a table without rows, is treated as a failed call, apart from the
            // refusal case checked next.
            if (dt == null || dt.Rows.Count == 0)
            {
                MessageBox.Show("登录失败，请重试？");
                return false;
            }
            DataRow dr = dt.Rows[0];
            // 登录被拒绝时服务器在 message 中给出原因
            if (_c.ToInt(dr["id"]) <= 0)
            {
                MessageBox.Show(_c.IfNull(dr["message"]));
                return false;
            }
            AppUtil.CurrentRentId = _c.ToInt(dr["rentid"]);
            AppUtil.CurrentChainId = _c.ToInt(dr["chainid"]);
            AppUtil.DcsUserId = _c.ToInt(dr["id"]);
            AppUtil.CurrentUserCode = _c.IfNull(dr["code"]);
            string soaUrl = _c.IfNull(dr["soa_url"]);
            // The URL and token are saved only when the row carries a non-empty soa_url. The URL
            // itself is skipped when use.local converts to a non-zero value, so a local setup
            // keeps its own address.
            if (_v.IsNotEmpty(soaUrl))
            {
                if (_c.ToInt(ConfigurationManager.AppSettings["use.local"]) == 0)
                {
                    AppUtil.SaveConfig("BarCode.SOA.URL", soaUrl);
                }
                AppUtil.SaveConfig("LoginToken", _c.IfNull(dr["token"]));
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
    }
}
