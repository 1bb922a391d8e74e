// Replacement of the maker's framework XFrame: the pager XFrame.Win.WinFormPager with XFrame.PageSizeRange and
// XFrame.PageChangedEventHandler (member set taken from the callers). XFrame.Win.Forms.WinFormPager derives from it.
using System;
using System.Drawing;
using System.Windows.Forms;
using XFrame.Util;

namespace XFrame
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
}

namespace XFrame.Win
{
    /// <summary>
    /// 分页条：页码从 1 开始；翻页或改每页记录数时引发 PageChanged，由宿主重新查询后设置 RecordCount 并调用 InitPageInfo
    /// </summary>
    public class WinFormPager : UserControl
    {
        private readonly Label lblRecord = new Label { AutoSize = true, Text = "共 0 条记录，每页" };
        private readonly ComboBox cbPageSize = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 48 };
        private readonly Label lblPage = new Label { AutoSize = true, Text = "条，共 0 页" };
        private readonly Button btnFirst = new Button { Text = "|<" }, btnPrevious = new Button { Text = "<" };
        private readonly Button btnNext = new Button { Text = ">" }, btnLast = new Button { Text = ">|" };
        private readonly TextBox txtCurrentPage = new TextBox { Width = 36, Text = "1", TextAlign = HorizontalAlignment.Right };
        private int _pageSize = (int)PageSizeRange.PageSize30, _recordCount, _currentPage = 1, _pageCount;
        private bool _initializing;

        public WinFormPager()
        {
            FlowLayoutPanel flow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            foreach (Control c in new Control[] { lblRecord, cbPageSize, lblPage, btnFirst, btnPrevious, txtCurrentPage, btnNext, btnLast })
            {
                c.Margin = new Padding(1, 1, 1, 0);
                if (c is Button) c.Size = new Size(30, 22);
                if (c is Label) c.Margin = new Padding(1, 5, 1, 0);
                flow.Controls.Add(c);
            }
            foreach (PageSizeRange size in Enum.GetValues(typeof(PageSizeRange))) cbPageSize.Items.Add((int)size);
            this.Controls.Add(flow);
            this.Size = new Size(450, 24);

            btnFirst.Click += (s, e) => GoTo(1);
            btnPrevious.Click += (s, e) => GoTo(_currentPage - 1);
            btnNext.Click += (s, e) => GoTo(_currentPage + 1);
            btnLast.Click += (s, e) => GoTo(_pageCount);
            txtCurrentPage.KeyDown += (s, e) =>
            {
                if (e.KeyCode != Keys.Enter) return;
                int page = _c.ToInt(txtCurrentPage.Text);
                if (page < 1 || page > _pageCount)
                {
                    txtCurrentPage.Text = _currentPage.ToString();
                    MessageBox.Show("超过页码范围！");
                    return;
                }
                GoTo(page);
            };
            cbPageSize.SelectedIndexChanged += (s, e) =>
            {
                if (_initializing) return;
                _pageSize = _c.ToInt(cbPageSize.SelectedItem);
                GoTo(1);
            };
            InitPageInfo();
        }

        public event PageChangedEventHandler PageChanged;

        /// <summary>
        /// 当前页（设置后不引发 PageChanged）
        /// </summary>
        public int CurrentPage
        {
            get { return _currentPage; }
            set { _currentPage = value; txtCurrentPage.Text = value.ToString(); }
        }

        /// <summary>
        /// 每页记录数
        /// </summary>
        public PageSizeRange PageSize
        {
            get { return (PageSizeRange)_pageSize; }
            set { _pageSize = (int)value; InitPageInfo(); }
        }

        /// <summary>
        /// 记录总数（设置后调用 InitPageInfo 更新页数）
        /// </summary>
        public int RecordCount
        {
            get { return _recordCount; }
            set { _recordCount = value; }
        }

        /// <summary>
        /// 按记录总数与每页记录数计算页数并刷新显示
        /// </summary>
        public void InitPageInfo()
        {
            _pageCount = (Math.Max(_recordCount, 0) + _pageSize - 1) / _pageSize;
            _currentPage = Math.Max(1, Math.Min(_currentPage, _pageCount));
            _initializing = true;
            cbPageSize.SelectedItem = _pageSize;
            _initializing = false;
            lblRecord.Text = string.Format("共 {0} 条记录，每页", Math.Max(_recordCount, 0));
            lblPage.Text = string.Format("条，共 {0} 页", _pageCount);
            txtCurrentPage.Text = _currentPage.ToString();
            btnFirst.Enabled = btnPrevious.Enabled = _currentPage > 1;
            btnNext.Enabled = btnLast.Enabled = _currentPage < _pageCount;
        }

        private void GoTo(int page)
        {
            _currentPage = Math.Max(1, Math.Min(page, Math.Max(_pageCount, 1)));
            InitPageInfo();
            OnPageChanged(EventArgs.Empty);
        }

        protected virtual void OnPageChanged(EventArgs e)
        {
            if (PageChanged != null) PageChanged(this, e);
        }
    }
}
