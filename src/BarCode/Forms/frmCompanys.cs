/*
 * Company picker: on load the list is bound to BLLBarCode.GetMyCompanys, showing companyname and
 * keeping xid as each item's value.
 */
using System;
using System.Windows.Forms;
using XFrame.Util;
using XFrame.Win.Forms;

namespace BarCode.Forms
{
    /// <summary>
    /// 切换公司：列出当前用户的其它公司
    /// </summary>
    public class frmCompanys : BaseForm
    {
        private ListBox lstCompany;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// 选中公司的 xid
        /// </summary>
        public int SelectXid { get; set; }

        public frmCompanys()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lstCompany = new ListBox { Name = "lstCompany", Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(276, 184), TabIndex = 0 };
            this.btnOK = new Button { Name = "btnOK", Text = "确定", Location = new System.Drawing.Point(132, 206), Size = new System.Drawing.Size(75, 23), TabIndex = 1 };
            this.btnCancel = new Button { Name = "btnCancel", Text = "取消", Location = new System.Drawing.Point(213, 206), Size = new System.Drawing.Size(75, 23), TabIndex = 2, DialogResult = DialogResult.Cancel };
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.lstCompany.DoubleClick += new EventHandler(this.btnOK_Click);
            this.Controls.AddRange(new Control[] { lstCompany, btnOK, btnCancel });
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.ClientSize = new System.Drawing.Size(300, 240);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "切换公司";
            this.Load += new EventHandler(this.frmCompanys_Load);
        }

        private void frmCompanys_Load(object sender, EventArgs e)
        {
            lstCompany.DataSource = new BLLBarCode().GetMyCompanys();
            lstCompany.DisplayMember = "companyname";
            lstCompany.ValueMember = "xid";
        }

        /// <summary>
        /// Also wired to a double-click in the list, so both paths store the selected xid in
        /// SelectXid and close with OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            SelectXid = _c.ToInt(lstCompany.SelectedValue);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
