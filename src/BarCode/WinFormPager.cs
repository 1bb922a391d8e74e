/*
 * Provides a paging bar that tracks a record count, a page size and a current page, and derives
 * the page count from them. InitPageInfo computes that count, clamps the current page into range
 * and refreshes the labels. The first, previous, next and last buttons, the Enter key in the page
 * box and the page-size list all go through RefreshData, which sets the page, updates the text and
 * raises PageChanged for subscribers. ValueItem pairs a display text with an object value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BarCode
{
    /// <summary>
    /// Plain pair of a display text and an untyped value.
    /// </summary>
    public class ValueItem
    {
        public string DisplayText { get; set; }
        public object ObjValue { get; set; }
    }

    public class WinFormPager : System.Windows.Forms.UserControl
    {
        #region 构造函数


        private System.ComponentModel.IContainer components = null;

        public WinFormPager()
        {
            // 该调用是 Windows 窗体设计器所必需的。
            InitializeComponent();
            // Defaults: 30 rows per page and no records. Initializer then sets page 1 and computes
            // a page count of 0.
            this._pageSize = 30;
            this._recordCount = 0;
            Initializer();
        }
        public WinFormPager(int recordCount, PageSizeRange pageSize)
        {
            // 该调用是 Windows 窗体设计器所必需的。
            InitializeComponent();
            this._recordCount = recordCount;
            // The enum value is stored as its integer row count.
            this._pageSize = (int)pageSize;
            Initializer();
        }
        #endregion

        #region 成员变更


        private System.Windows.Forms.Label lbPagend;
        private System.Windows.Forms.ComboBox cbPageSize;

        /// <summary>
        /// Backing delegate for PageChanged, changed only through the event's compare-exchange
        /// accessors.
        /// </summary>
        private PageChangedEventHandler pageChangedHandler;//声明一个事件  





        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private System.Windows.Forms.Label lblPageInfo;
        private System.Windows.Forms.TextBox txtCurrentPage;

        /// <summary>
        /// 为每页显示的记录数赋值或返回每页显示的记录行数
        /// </summary>
        private int _pageSize;

        /// <summary>
        /// 总页数
        /// </summary>
        private int _pageCount;

        /// <summary>
        /// 记录行总数
        /// </summary>
        private int _recordCount;

        /// <summary>
        /// 当前页
        /// </summary>
        private int _currentPage;

        private System.Windows.Forms.Button btnFirst;
        private System.Windows.Forms.Button btnPrevious;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnLast;

        private void InitializeComponent()
        {
            this.lblPageInfo = new System.Windows.Forms.Label();
            this.txtCurrentPage = new System.Windows.Forms.TextBox();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnFirst = new System.Windows.Forms.Button();
            this.btnPrevious = new System.Windows.Forms.Button();
            this.btnLast = new System.Windows.Forms.Button();
            this.lbPagend = new System.Windows.Forms.Label();
            this.cbPageSize = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // lblPageInfo
            // 
            this.lblPageInfo.Location = new System.Drawing.Point(1, 4);
            this.lblPageInfo.Name = "lblPageInfo";
            this.lblPageInfo.Size = new System.Drawing.Size(131, 16);
            this.lblPageInfo.TabIndex = 0;
            this.lblPageInfo.Text = "共 {0} 条记录，每页";
            this.lblPageInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCurrentPage
            // 
            this.txtCurrentPage.Location = new System.Drawing.Point(346, 2);
            this.txtCurrentPage.Name = "txtCurrentPage";
            this.txtCurrentPage.Size = new System.Drawing.Size(25, 20);
            this.txtCurrentPage.TabIndex = 5;
            this.txtCurrentPage.Text = "1";
            this.txtCurrentPage.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtCurrentPage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCurrentPage_KeyDown);
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(374, 2);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(30, 20);
            this.btnNext.TabIndex = 6;
            this.btnNext.Text = ">";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnFirst
            // 
            this.btnFirst.Location = new System.Drawing.Point(282, 2);
            this.btnFirst.Name = "btnFirst";
            this.btnFirst.Size = new System.Drawing.Size(30, 20);
            this.btnFirst.TabIndex = 7;
            this.btnFirst.Text = "|<";
            this.btnFirst.Click += new System.EventHandler(this.btnFirst_Click);
            // 
            // btnPrevious
            // 
            this.btnPrevious.Location = new System.Drawing.Point(314, 2);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Size = new System.Drawing.Size(30, 20);
            this.btnPrevious.TabIndex = 8;
            this.btnPrevious.Text = "<";
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // btnLast
            // 
            this.btnLast.Location = new System.Drawing.Point(406, 2);
            this.btnLast.Name = "btnLast";
            this.btnLast.Size = new System.Drawing.Size(30, 20);
            this.btnLast.TabIndex = 9;
            this.btnLast.Text = ">|";
            this.btnLast.Click += new System.EventHandler(this.btnLast_Click);
            // 
            // lbPagend
            // 
            this.lbPagend.Location = new System.Drawing.Point(185, 4);
            this.lbPagend.Name = "lbPagend";
            this.lbPagend.Size = new System.Drawing.Size(90, 16);
            this.lbPagend.TabIndex = 10;
            this.lbPagend.Text = "条，共 {0} 页";
            this.lbPagend.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbPageSize
            // 
            this.cbPageSize.FormattingEnabled = true;
            this.cbPageSize.Location = new System.Drawing.Point(135, 2);
            this.cbPageSize.Name = "cbPageSize";
            this.cbPageSize.Size = new System.Drawing.Size(45, 20);
            this.cbPageSize.TabIndex = 11;
            this.cbPageSize.SelectedIndexChanged += new System.EventHandler(this.cbPageSize_SelectedIndexChanged);
            // 
            // WinFormPager
            // 
            this.Controls.Add(this.cbPageSize);
            this.Controls.Add(this.lbPagend);
            this.Controls.Add(this.btnLast);
            this.Controls.Add(this.btnPrevious);
            this.Controls.Add(this.btnFirst);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.txtCurrentPage);
            this.Controls.Add(this.lblPageInfo);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Name = "WinFormPager";
            this.Size = new System.Drawing.Size(450, 24);
            this.ResumeLayout(false);

        }
        #endregion


        #region 自定义事件和属性

        public event PageChangedEventHandler PageChanged
        {
            add
            {
                // Lock-free add: combine the handler into the last value seen and swap it in only
                // if the field still holds that value. If another thread changed the field in
                // between, the loop retries with the newer delegate.
                PageChangedEventHandler current = this.pageChangedHandler;
                PageChangedEventHandler seen;
                do
                {
                    seen = current;
                    PageChangedEventHandler changed = (PageChangedEventHandler)Delegate.Combine(seen, value);
                    current = System.Threading.Interlocked.CompareExchange<PageChangedEventHandler>(ref this.pageChangedHandler, changed, seen);
                }
                while ((object)current != (object)seen);
            }
            remove
            {
                // Same retry loop as add, but it uses Delegate.Remove; removing a handler that is
                // not subscribed leaves the list as it is.
                PageChangedEventHandler current = this.pageChangedHandler;
                PageChangedEventHandler seen;
                do
                {
                    seen = current;
                    PageChangedEventHandler changed = (PageChangedEventHandler)Delegate.Remove(seen, value);
                    current = System.Threading.Interlocked.CompareExchange<PageChangedEventHandler>(ref this.pageChangedHandler, changed, seen);
                }
                while ((object)current != (object)seen);
            }
        }

        /// <summary>
        /// 获取或设置每页显示的记录数
        /// </summary>
        public PageSizeRange PageSize
        {
            // A cast in both directions, so an integer with no named PageSizeRange member is
            // stored and returned unchecked.
            get { return (PageSizeRange)_pageSize; }
            set { _pageSize = (int)value; }
        }
        /// <summary>
        /// 返回总页数
        /// </summary>
        public int PageCount
        {
            get { return _pageCount; }
        }
        /// <summary>
        /// 获取或设计总记录数
        /// </summary>
        public int RecordCount
        {
            get
            {
                return this._recordCount;

            }
            // Setting this does not recompute the page count; InitPageInfo does that.
            set { this._recordCount = value; }
        }
        /// <summary>
        /// 获取或设置当前页
        /// </summary>
        public int CurrentPage
        {
            // Stored with no range check; values are only clamped the next time InitPageInfo runs.
            set { this._currentPage = value; }
            get { return _currentPage; }
        }
        #endregion


        #region 构造函数


        public void Initializer()
        {
            // Every (re)initialisation starts on page 1; InitPageInfo clamps it afterwards.
            this._currentPage = 1;

            // The handler answers the user's choice: binding the list and showing the page size leave it out.
            cbPageSize.SelectedIndexChanged -= new System.EventHandler(this.cbPageSize_SelectedIndexChanged);
            cbPageSize.DisplayMember = "Text";
            cbPageSize.ValueMember = "Value";

            // Binding while the handler is detached means the automatic first-item selection does
            // not reset the page or raise PageChanged.
            cbPageSize.DataSource = new List<ComboxItem>() { 
                new ComboxItem("30","PageSize30"),
                new ComboxItem("50","PageSize50"),
                new ComboxItem("100","PageSize100")
            };

            // Runs before the handler is reattached, so selecting the item for the current page
            // size stays silent too.
            InitPageInfo();
            cbPageSize.SelectedIndexChanged += new System.EventHandler(this.cbPageSize_SelectedIndexChanged);
        }




        /// <summary>
        /// 页码更改时，触发事件
        /// </summary>
        protected virtual void OnPageChanged(EventArgs e)
        {
            // With no subscribers, the page change only updates the text.
            if (this.pageChangedHandler != null)
            {
                this.pageChangedHandler(this, e);
            }
        }

        /// <summary> 
        /// 初始化分页信息 
        /// </summary> 
        public void InitPageInfo(int recordCount)
        {
            // Negative counts are raised to 0 by InitPageInfo.
            this._recordCount = recordCount;
            InitPageInfo();
        }

        /// <summary> 
        /// 初始化分页信息 
        /// </summary> 
        public void InitPageInfo()
        {
            // A size below 1 falls back to 30, which also avoids dividing by zero below.
            if (this._pageSize < 1)
            {
                this._pageSize = 30;
            }

            if (this._recordCount < 0)
            {
                this._recordCount = 0;
            }

            // Rounds up: 95 records at 30 per page gives 95 % 30 = 5, so 95 / 30 + 1 = 4 pages,
            // while 90 records gives exactly 3.
            if ((this._recordCount % this._pageSize) == 0)
            {
                this._pageCount = this._recordCount / this._pageSize;
            }
            else
            {
                this._pageCount = this._recordCount / this._pageSize + 1;
            }

            // The upper clamp runs before the lower one. With 0 records the page count is 0, so
            // the current page first becomes 0 and is then raised to 1.
            if (this._currentPage > this._pageCount)
            {
                this._currentPage = this._pageCount;
            }

            if (this._currentPage < 1)
            {
                this._currentPage = 1;
            }

            // Picks the list entry whose Value equals the enum value's name string; a size with no
            // named member converts to its digits instead.
            cbPageSize.SelectedValue = Convert.ToString((PageSizeRange)_pageSize);

            textFormat();
        }


        /// <summary>
        /// 重新绑定控件数据
        /// </summary>
        /// <param name="page">页码</param>
        public void RefreshData(int page)
        {
            // No range check here; every caller clamps or validates the page first.
            _currentPage = page;
            txtCurrentPage.Text = _currentPage.ToString();
            textFormat();
            this.OnPageChanged(new EventArgs());
        }

        private void textFormat()
        {
            txtCurrentPage.Text = _currentPage.ToString();
            lblPageInfo.Text = string.Format("共 {0} 条记录，每页 ", _recordCount);
            lbPagend.Text = string.Format(" 条，共 {0} 页", _pageCount);
        }

        #endregion


        #region 事件处理
        private void btnFirst_Click(object sender, EventArgs e)
        {
            RefreshData(1);
        }

        /// <summary>
        /// Page 1 only shows a message and raises no event; a page below 1 is moved to 1.
        /// </summary>
        private void btnPrevious_Click(object sender, EventArgs e)
        {
            if (_currentPage == 1)
            {
                MessageBox.Show("已经是第一页了！");
                return;
            }
            if (_currentPage > 1)
            {
                RefreshData(_currentPage - 1);
            }
            else
            {
                RefreshData(1);
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // With 0 records the page count is 0, so page 1 is neither equal to it nor below it,
            // and the pager stays on page 1 and raises PageChanged.
            if (_currentPage == _pageCount)
            {
                MessageBox.Show("已经是最后一页了！");
                return;
            }
            if (_currentPage < _pageCount)
            {
                RefreshData(_currentPage + 1);
            }
            else if (_pageCount < 1)
            {
                RefreshData(1);
            }
            else
            {
                RefreshData(_pageCount);
            }
        }

        private void btnLast_Click(object sender, EventArgs e)
        {
            // An empty result (0 pages) jumps to page 1 instead of page 0.
            if (_pageCount > 0)
            {
                RefreshData(_pageCount);
            }
            else
            {
                RefreshData(1);
            }
        }



        #endregion

        private void txtCurrentPage_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter commits a typed page number.
            if (e.KeyCode == Keys.Return)
            {
                int page;
                try
                {
                    // Non-numeric text and values beyond the Int32 range both throw here and get
                    // the same message.
                    page = Convert.ToInt32(this.txtCurrentPage.Text);
                }
                catch (Exception)
                {
                    MessageBox.Show("请输入整数页码！");
                    return;
                }
                // Out-of-range input puts the current page back in the box. When the page count is
                // 0, every number is rejected, including 1.
                if (page > _pageCount || page < 1)
                {
                    txtCurrentPage.Text = this.CurrentPage.ToString();
                    MessageBox.Show("超过页码范围！");
                    return;
                }
                // Re-entering the current page raises no event.
                if (page == _currentPage)
                {
                    //当当前页等于与输入的页码时，直接退出
                    return;
                }
                else
                {
                    if (page > this._pageCount)
                    {
                        page = _pageCount;
                    }
                    if (page < 1)
                    {
                        page = 1;
                    }

                    RefreshData(page);
                }
            }
        }

        /// <summary>
        /// A new page size resets to page 1 and raises PageChanged; the size is taken from _c.ToInt
        /// of the selected item.
        /// </summary>
        private void cbPageSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            _pageSize = XFrame.Util._c.ToInt(cbPageSize.SelectedItem);
            RefreshData(1);
        }

    }
}
