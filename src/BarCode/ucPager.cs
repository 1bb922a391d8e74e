/*
 * Declares a page-change handler type and three page sizes whose values equal their row counts.
 */
using System;
using System.Windows.Forms;
using XFrame.Util;

namespace BarCode
{
    public delegate void PageChangedEventHandler(object sender, EventArgs e);

    public enum PageSizeRange
    {
        PageSize30 = 30,
        PageSize50 = 50,
        PageSize100 = 100
    }
}
