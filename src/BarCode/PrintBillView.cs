/*
 * Adds the view mode and parameter id that PrintBill's Load passes to the print request.
 */
using System.Windows.Forms;

namespace BarCode
{
    public partial class PrintBill : Form
    {
        /// <summary>
        /// Zero registers main and body data; any other value registers every table of the returned
        /// dataset.
        /// </summary>
        public int IsView { get; set; }

        /// <summary>
        /// Sent with the request only when IsView is nonzero.
        /// </summary>
        public string ParameterId { get; set; }
    }
}
