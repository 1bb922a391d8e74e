using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Client.BELROBEX.Forms
{
    /// <summary>
    /// 打印机设置：模版的默认打印机（本机已安装的打印机）及远程打印机（远程主机MAC地址）
    /// </summary>
    public class FrmPrintSet : Form
    {
        private ComboBox cbPrintDefault;
        private TextBox txtPrintRemote;

        public FrmPrintSet()
        {
            #region 界面
            this.cbPrintDefault = new ComboBox { Location = new Point(110, 12), Width = 220 };
            this.txtPrintRemote = new TextBox { Location = new Point(110, 44), Width = 220 };
            Button btnOk = new Button { Text = "确定", Location = new Point(174, 78), DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Text = "取消", Location = new Point(255, 78), DialogResult = DialogResult.Cancel };
            this.Controls.AddRange(new Control[] {
                new Label { Text = "默认打印机：", AutoSize = true, Location = new Point(12, 15) }, this.cbPrintDefault,
                new Label { Text = "远程打印机MAC：", AutoSize = true, Location = new Point(12, 47) }, this.txtPrintRemote,
                btnOk, btnCancel });
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            this.ClientSize = new Size(345, 112);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "打印机设置";
            #endregion

            foreach (string printerName in PrinterSettings.InstalledPrinters)
            {
                this.cbPrintDefault.Items.Add(printerName);
            }
        }

        /// <summary>
        /// 默认打印机
        /// </summary>
        public string PrintDefault
        {
            get { return this.cbPrintDefault.Text.Trim(); }
            set { this.cbPrintDefault.Text = value; }
        }

        /// <summary>
        /// 远程打印机（远程主机MAC地址）
        /// </summary>
        public string PrintRemote
        {
            get { return this.txtPrintRemote.Text.Trim(); }
            set { this.txtPrintRemote.Text = value; }
        }
    }
}
