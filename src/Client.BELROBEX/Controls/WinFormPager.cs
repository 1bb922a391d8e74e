/*
 * Keeps the state of a paging bar (page size, record count, derived page count, current page). It
 * turns clicks on the four navigation buttons, or Enter in the page box, into a PageChanged event.
 * After construction, InitPageInfo is the only code here that normalises the values, derives the
 * page count and writes the page box and summary label. The property setters only store values, so
 * callers set PageSize and RecordCount and then call InitPageInfo. RefreshData records the
 * requested page and raises the event without touching the display, so the host reloads its data
 * and may call InitPageInfo again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Client.BELROBEX.Controls
{
    /// <summary>
    /// 分页WinForm窗体样式
    /// <remarks>
    /// 分页WinForm窗体样式
    /// </remarks>
    /// </summary>
    public partial class WinFormPager : UserControl
    {
        #region 字段

        /// <summary>
        /// Default is 26 rows per page. A value below 1 is replaced by 10 only when InitPageInfo
        /// runs.
        /// </summary>
        private int _pageSize = 26; //每页显示记录数
        /// <summary>
        /// Only InitPageInfo derives this value, and the property has no setter. It stays stale
        /// after PageSize or RecordCount change until InitPageInfo is called again.
        /// </summary>
        private int _pageCount; //总页数
        private int _recordCount = 0; //记录总数
        /// <summary>
        /// Starts at 1. InitPageInfo clamps it into 1..page count, while RefreshData stores
        /// whatever page it receives.
        /// </summary>
        private int _currentPage = 1; //当前页码

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public WinFormPager()
        {
            // InitializeComponent has to come first, because InitPageInfo writes to txtCurrentPage
            // and lblPageInfo, which are null before it runs.
            InitializeComponent();
            this.InitPageInfo();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="recordCount">记录总数</param>
        /// <param name="pageSize">每页记录数</param>
        public WinFormPager(int recordCount, int pageSize)
        {
            InitializeComponent();
            // Both values are stored before InitPageInfo so the page count and label are computed
            // from them. Out-of-range values are corrected there; for example, pageSize 0 becomes
            // 10.
            this._pageSize = pageSize;
            this._recordCount = recordCount;
            this.InitPageInfo();
        }

        #endregion


        #region 事件

        /// <summary>
        /// Same signature as EventHandler. Handlers get this pager as sender and an empty
        /// EventArgs.
        /// </summary>
        public delegate void PageChangedEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Category and Description only affect how the event is listed in the designer's property
        /// grid.
        /// </summary>
        [Description("当页数发生改变后触发"), Category("Property Changed")]
        public event PageChangedEventHandler PageChanged;

        //将OnPageChange改为虚方法，以便子类重写它
        /// <summary>
        /// 引发事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPageChanged(EventArgs e)
        {
            // Raising is skipped when nothing has subscribed. Subclasses that override this must
            // call the base method to keep the event firing.
            if(PageChanged != null)
            PageChanged(this, e);
        }
        #endregion

        #region 属性

        /// <summary>
        /// 获取或设置：每页显示记录数
        /// <remarks>
        /// 默认是26,小于1时取10
        /// <para>！！注：必须先给此属性赋值后，再使用InitPageInfo()方法。否则，将导致计算总页数错误！</para>
        /// </remarks>
        /// </summary>
        public int PageSize
        {
            get
            {
                return this._pageSize;
            }
            set
            {
                // Stores the value as is. Validation and the page count follow only from the next
                // InitPageInfo call.
                this._pageSize = value;
            }
        }

        /// <summary>
        /// 获取或设置：总页数
        /// <remarks>注：此属性将由程序自动计算得出</remarks>
        /// </summary>
        public int PageCount
        {
            get
            {
                return this._pageCount;
            }
        }

        /// <summary>
        /// 获取或设置：记录总数
        /// </summary>
        public int RecordCount
        {
            get
            {
                return this._recordCount;
            }
            set
            {
                // Does not recompute PageCount or refresh the label.
                this._recordCount = value;
            }
        }

        /// <summary>
        /// 获取或设置：当前页码
        /// </summary>
        public int CurrentPage
        {
            get
            {
                return this._currentPage;
            }
            set
            {
                // No clamping and no PageChanged event here. RefreshData and InitPageInfo are the
                // paths that react to page changes.
                this._currentPage = value;
            }
        }
        #endregion

        #region 初始化分页组件，绑定控件事件

        /// <summary>
        /// 初始化分页组件
        /// <remarks>
        /// <para>必须先设置好每页记录数（PageSize属性），再调用此方法。也可以使用重载后的方法。</para>
        /// </remarks>
        /// </summary>
        public void InitPageInfo(int recordCount, int pageSize)
        {
            this._recordCount = recordCount;
            this._pageSize = pageSize;
            this.InitPageInfo();
        }

        /// <summary>
        /// 初始化分页组件
        /// <remarks>
        /// <para>必须先设置好每页记录数（PageSize属性），再调用此方法。也可以使用重载后的方法。</para>
        /// </remarks>
        /// </summary>
        public void InitPageInfo(int recordCount)
        {
            this._recordCount = recordCount;
            this.InitPageInfo();
        }

        /// <summary>
        /// 初始化分页组件
        /// <remarks>
        /// <para>必须先设置好每页记录数（PageSize属性），再调用此方法。也可以使用重载后的方法。</para>
        /// </remarks>
        /// </summary>
        public void InitPageInfo()
        {
            //检查每页记录数
            if (this._pageSize < 1)
            {
                this._pageSize = 10;
            }
            //检查记录总数
            if (this._recordCount < 0)
            {
                this._recordCount = 0;
            }
            //计算总页数
            if (this._recordCount % this._pageSize == 0) //正好能整除
            {
                // Ceiling division: 52 records at 26 per page give 52 / 26 = 2 pages, and 53
                // records give 53 / 26 + 1 = 3. Zero records give 0 pages.
                this._pageCount = this._recordCount / this._pageSize;
            }
            else
            {
                this._pageCount = this._recordCount / this._pageSize + 1; //不能整除要+1
            }
            //检查当前页码
            if (this._currentPage > this._pageCount)
            {
                // With 0 records the page count is 0, so this sets the page to 0 and the next
                // check raises it back to 1.
                this._currentPage = this._pageCount; //当前页码最大为总页数
            }
            if (this._currentPage < 1)
            {
                this._currentPage = 1; //当前页码最小为1
            }

            //显示当前页码
            this.txtCurrentPage.Text = this._currentPage.ToString();
            //显示统计信息
            this.lblPageInfo.Text = string.Format("共 {0} 条记录，每页 {1} 条，共 {2} 页", this._recordCount,
                                                  this._pageSize, this._pageCount);
        }
        #endregion

        #region 刷新数据

        /// <summary>
        /// 刷新数据
        /// <remarks>一般放在各个按钮的事件中</remarks>
        /// </summary>
        public void RefreshData(int page)
        {
            // The page is stored unchecked and the text box is not updated. The handlers below
            // clamp before calling, and PageChanged fires even when the page did not change.
            this._currentPage = page;
            //引发OnPageChanged事件
            this.OnPageChanged(new EventArgs());
        }
        #endregion

        #region 导航按钮事件
        //首页
        private void btnFirst_Click(object sender, EventArgs e)
        {
            this.RefreshData(1);
        }

        //上一页
        private void btnPrevious_Click(object sender, EventArgs e)
        {
            // On page 1 this still calls RefreshData(1), so PageChanged fires again for the same
            // page.
            if (this._currentPage > 1)
            {
                this.RefreshData(this._currentPage - 1);
            }
            else
            {
                this.RefreshData(1);
            }
        }

        //下一页
        private void btnNext_Click(object sender, EventArgs e)
        {
            // At the last page the event repeats for the last page. With 0 pages it asks for page
            // 1 instead of page 0.
            if (this._currentPage < this._pageCount)
            {
                this.RefreshData(this._currentPage + 1);
            }
            else
            {
                if (this._pageCount < 1)
                {
                    this.RefreshData(1);
                }
                else
                {
                    this.RefreshData(this._pageCount);
                }
            }
        }

        //尾页
        private void btnLast_Click(object sender, EventArgs e)
        {
            // With 0 pages this requests page 1, so the event never carries page 0.
            if (this._pageCount > 0)
            {
                this.RefreshData(this._pageCount);
            }
            else
            {
                this.RefreshData(1);
            }
        }
        //页码输入框
        private void txtCurrentPage_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                int currentPage;
                try
                {
                    // Convert.ToInt16 throws on empty or non-numeric text and on values outside
                    // -32768..32767. Every such case falls back to page 1.
                    currentPage = Convert.ToInt16(this.txtCurrentPage.Text);
                }
                catch (Exception)
                {
                    currentPage = 1;
                }

                // Clamps to 1..page count, upper bound first. With 3 pages, typing 99 yields 3;
                // with 0 pages the result drops to 0 and is then raised to 1.
                if (currentPage > this._pageCount)
                {
                    currentPage = this._pageCount;
                }
                if (currentPage < 1)
                {
                    currentPage = 1;
                }
                // Keys other than Enter are ignored. After Enter the event fires even if the page
                // is unchanged.
                this.RefreshData(currentPage);
            }
        }
        #endregion
    }
}
