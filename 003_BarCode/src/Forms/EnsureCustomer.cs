using System.Windows.Forms;

namespace BarCode.Forms
{
    /// <summary>
    /// 开票客户信息（待完成）
    /// </summary>
    public class EnsureCustomer : Form
    {
        public int CustomerId { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string INVOICEUNIT { get; set; }
        public string TAXPAYERNO { get; set; }
        public string INVOICE_ADDR { get; set; }
        public string INVOICE_TEL { get; set; }
        public string FINANCE_TEL { get; set; }
        public string INVOICE_BANK { get; set; }
        public string INVOICE_BANKNO { get; set; }
    }
}
