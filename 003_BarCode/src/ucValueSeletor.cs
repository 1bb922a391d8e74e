using System.Windows.Forms;

using XFrame.Data;
using XFrame.Util;
using XFrame.Win.Util;

namespace BarCode
{
    /// <summary>
    /// Raised when a value is picked, carrying the chosen item.
    /// </summary>
    public delegate void ValueSelectedHandle(object sender, ValueItem item);
}
