/*
 * Plain data for one detail line of a tax-control bill, kept in EnsureThe.Items, with no behavior
 * of its own.
 */
namespace BarCode.Entity
{
    /// <summary>
    /// 税控单据明细（tab_hastaxdetail）
    /// </summary>
    public class EnsureTheItem
    {
        public string CPDM { get; set; }
        public string cpmc { get; set; }
        public string cpmc2 { get; set; }
        public string cpdw { get; set; }
        public decimal cpsl { get; set; }
        public decimal cpdj { get; set; }
        public decimal hsdj { get; set; }
        public decimal bhsje { get; set; }
        public decimal se { get; set; }
        public decimal hsje { get; set; }
        public decimal sl { get; set; }
        /// <summary>
        /// Unlike the other numeric fields this one is an int, so it cannot hold a fractional
        /// value.
        /// </summary>
        public int zkl { get; set; }
        public decimal cpy { get; set; }
        public string tax_categorycode { get; set; }
        public string packnumber { get; set; }
    }
}
