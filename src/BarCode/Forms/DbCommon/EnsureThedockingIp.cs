/*
 * Dialog for the tax-control database connection. The constructor fills the boxes from
 * AppUtil.EnsuretheDBSetting when one exists. Save replaces that setting with a new SQL Server
 * setting built from the boxes and closes with OK. Cancel closes without touching the setting. The
 * layout is built in code through AddField.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BarCode.Entity;
using XFrame.DB;

namespace BarCode.Forms.DbCommon
{
    /// <summary>
    /// 税控数据库配置：SQL Server 的服务器、数据库、用户名、密码，存于 config/EnsuretheDBSetting.config
    /// </summary>
    public class EnsureThedockingIp : Form
    {
        private TextBox txtServer, txtDatabase, txtUserName, txtPassword;
        private Button btnSave, btnCancel;

        public EnsureThedockingIp()
        {
            InitializeComponent();
            IDBSetting setting = AppUtil.EnsuretheDBSetting;
            if (setting != null)
            {
                txtServer.Text = setting.Server;
                txtDatabase.Text = setting.Database;
                txtUserName.Text = setting.UserName;
                txtPassword.Text = setting.Passwrod;
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Only server and database are required; user name and password may be left empty. The
            // dialog stays open when this check fails.
            if (txtServer.Text.Trim() == "" || txtDatabase.Text.Trim() == "")
            {
                MessageBox.Show("请输入服务器和数据库");
                return;
            }
            // The password is stored as typed, without Trim, so leading or trailing spaces stay
            // part of it; the other three values are trimmed.
            AppUtil.EnsuretheDBSetting = new MsSQLDBSetting
            {
                Title = "税控数据库",
                Provider = DbProvider.SqlServer,
                Server = txtServer.Text.Trim(),
                Database = txtDatabase.Text.Trim(),
                UserName = txtUserName.Text.Trim(),
                Passwrod = txtPassword.Text
            };
            this.DialogResult = DialogResult.OK;
        }

        #region 界面
        private TextBox AddField(string name, string caption)
        {
            // Each field adds two controls, a label and a box, so Controls.Count / 2 is the number
            // of fields already placed. For example, the fourth field sees a count of 6 and lands
            // at y = 20 + 3 * 32 = 116. This only holds while fields are added before any other
            // control.
            int y = 20 + (this.Controls.Count / 2) * 32;
            this.Controls.Add(new Label { Text = caption, AutoSize = true, Location = new Point(20, y + 4) });
            TextBox box = new TextBox { Name = name, Location = new Point(100, y), Size = new Size(220, 21) };
            this.Controls.Add(box);
            return box;
        }

        private void InitializeComponent()
        {
            this.txtServer = AddField("txtServer", "服务器：");
            this.txtDatabase = AddField("txtDatabase", "数据库：");
            this.txtUserName = AddField("txtUserName", "用户名：");
            this.txtPassword = AddField("txtPassword", "密  码：");
            this.txtPassword.PasswordChar = '*';
            this.btnSave = new Button { Name = "btnSave", Text = "保存", Location = new Point(150, 155), Size = new Size(75, 25) };
            this.btnCancel = new Button { Name = "btnCancel", Text = "取消", Location = new Point(245, 155), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.Controls.AddRange(new Control[] { btnSave, btnCancel });
            this.AcceptButton = btnSave;
            this.CancelButton = btnCancel;
            this.ClientSize = new Size(350, 200);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "配置数据库";
        }
        #endregion
    }
}
