/*
 * Dialog for reviewing and editing a bill's invoice details before invoicing. The caller sets the
 * properties before showing it, and each property reads or writes its text box directly. After an
 * OK result the caller reads the edited values back. OK and Cancel only set the dialog result;
 * nothing is validated or saved here.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BarCode.Forms
{
    /// <summary>
    /// 开票客户信息：开票前核对、修改单据的开票资料，确定后由调用者取回
    /// </summary>
    public class EnsureCustomer : Form
    {
        private TextBox txtCustomerCode, txtCustomerName, txtInvoiceunit, txtTaxpayerno, txtInvoiceAddr, txtInvoiceTel,
            txtFinanceTel, txtInvoiceBank, txtInvoiceBankno;
        private Button btnOK, btnCancel;

        public EnsureCustomer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// No box backs this value; the caller sets it and reads it back, and it passes through the
        /// dialog untouched.
        /// </summary>
        public int CustomerId { get; set; }
        /// <summary>
        /// Unlike the other getters, this one returns the text untrimmed; its box is read-only.
        /// </summary>
        public string CustomerCode { get { return txtCustomerCode.Text; } set { txtCustomerCode.Text = value; } }
        public string CustomerName { get { return txtCustomerName.Text.Trim(); } set { txtCustomerName.Text = value; } }
        public string INVOICEUNIT { get { return txtInvoiceunit.Text.Trim(); } set { txtInvoiceunit.Text = value; } }
        public string TAXPAYERNO { get { return txtTaxpayerno.Text.Trim(); } set { txtTaxpayerno.Text = value; } }
        public string INVOICE_ADDR { get { return txtInvoiceAddr.Text.Trim(); } set { txtInvoiceAddr.Text = value; } }
        public string INVOICE_TEL { get { return txtInvoiceTel.Text.Trim(); } set { txtInvoiceTel.Text = value; } }
        public string FINANCE_TEL { get { return txtFinanceTel.Text.Trim(); } set { txtFinanceTel.Text = value; } }
        public string INVOICE_BANK { get { return txtInvoiceBank.Text.Trim(); } set { txtInvoiceBank.Text = value; } }
        public string INVOICE_BANKNO { get { return txtInvoiceBankno.Text.Trim(); } set { txtInvoiceBankno.Text = value; } }

        #region 界面
        private TextBox AddField(string name, string caption)
        {
            // Two controls per field, so Controls.Count / 2 is the index of the next field; the
            // ninth field sits at y = 20 + 8 * 30 = 260, above the buttons at 300.
            int y = 20 + (this.Controls.Count / 2) * 30;
            this.Controls.Add(new Label { Text = caption, AutoSize = true, Location = new Point(20, y + 4) });
            TextBox box = new TextBox { Name = name, Location = new Point(120, y), Size = new Size(280, 21) };
            this.Controls.Add(box);
            return box;
        }

        private void InitializeComponent()
        {
            this.txtCustomerCode = AddField("txtCustomerCode", "客户编码：");
            this.txtCustomerCode.ReadOnly = true;
            this.txtCustomerName = AddField("txtCustomerName", "客户名称：");
            this.txtInvoiceunit = AddField("txtInvoiceunit", "开票全称：");
            this.txtTaxpayerno = AddField("txtTaxpayerno", "纳税人识别号：");
            this.txtInvoiceAddr = AddField("txtInvoiceAddr", "开票地址：");
            this.txtInvoiceTel = AddField("txtInvoiceTel", "开票电话：");
            this.txtFinanceTel = AddField("txtFinanceTel", "财务联系电话：");
            this.txtInvoiceBank = AddField("txtInvoiceBank", "开票银行：");
            this.txtInvoiceBankno = AddField("txtInvoiceBankno", "开票银行账号：");
            this.btnOK = new Button { Name = "btnOK", Text = "确定开票", Location = new Point(220, 300), Size = new Size(85, 25), DialogResult = DialogResult.OK };
            this.btnCancel = new Button { Name = "btnCancel", Text = "取消", Location = new Point(315, 300), Size = new Size(85, 25), DialogResult = DialogResult.Cancel };
            this.Controls.AddRange(new Control[] { btnOK, btnCancel });
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.ClientSize = new Size(430, 345);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "开票客户信息";
        }
        #endregion
    }
}
