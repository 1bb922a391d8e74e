// Replacement of the maker's framework XFrame: the pager XFrame.Win.Forms.WinFormPager with its own PageSizeRange and
// PageChangedEventHandler (member set taken from the callers); the paging itself is XFrame.Win.WinFormPager's.
using System;

namespace XFrame.Win.Forms
{
    /// <summary>
    /// 每页记录数
    /// </summary>
    public enum PageSizeRange
    {
        PageSize30 = 30,
        PageSize50 = 50,
        PageSize100 = 100
    }

    public delegate void PageChangedEventHandler(object sender, EventArgs e);

    public class WinFormPager : XFrame.Win.WinFormPager
    {
        public new event PageChangedEventHandler PageChanged;

        public new PageSizeRange PageSize
        {
            get { return (PageSizeRange)(int)base.PageSize; }
            set { base.PageSize = (XFrame.PageSizeRange)(int)value; }
        }

        protected override void OnPageChanged(EventArgs e)
        {
            base.OnPageChanged(e);
            if (PageChanged != null) PageChanged(this, e);
        }
    }
}
