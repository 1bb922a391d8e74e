/*
 * Holds one tax-control bill header and its detail lines, as data only with no behavior.
 */
using System.Collections.Generic;

namespace BarCode.Entity
{
    /// <summary>
    /// 税控单据（tab_hastax）
    /// </summary>
    public class EnsureThe
    {
        public string XSDH { get; set; }
        public string KHDM { get; set; }
        public string KHMC { get; set; }
        public string BZ { get; set; }
        public string DATE1 { get; set; }
        public decimal AMT { get; set; }
        public string invoiceunit { get; set; }
        public string taxpayerno { get; set; }
        public string invoice_addr { get; set; }
        public string invoice_tel { get; set; }
        public string finance_tel { get; set; }
        public string invoice_bank { get; set; }
        public string invoice_bankno { get; set; }
        /// <summary>
        /// Starts as an empty list, so detail lines can be added to a newly created bill without a
        /// null check.
        /// </summary>
        public List<EnsureTheItem> Items { get; set; } = new List<EnsureTheItem>();
    }
}
