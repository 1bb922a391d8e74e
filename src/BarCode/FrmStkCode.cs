/*
 * Queries shelf-location stock rows from a remote barcode service, shows them in a paged, sortable
 * grid, and prints them with a chosen report style file. Load fills the style, warehouse and
 * match-rule dropdowns. The search button, pager page changes and header clicks all go through
 * btnSerch_Click to OnRead, which builds one request from the filters, the pager position and the
 * sort state in sortColumn and gvDirection. Printing and style editing hand the grid's DataTable
 * to ShowEditRS.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Stimulsoft.Report;
using Zenberex.BelreMex.Contract.Data;
using XFrame.Util;
using XFrame;
using System.Collections;
using BarCode.Util;



namespace BarCode
{
    public partial class FrmStkCode : XFrame.Win.Forms.BaseForm
    {
        public BillType BillType
        {
            get
            {
                // Built once on first read from the form's Parameter and Text; the print-style
                // lookup and ShowEditRS both receive this object.
                if (_bt == null)
                {
                    _bt = new BillType();
                    _bt.Code = this.Parameter;
                    _bt.Title = this.Text;
                }
                return _bt;
            }
            set
            {
                _bt = value;
            }
        }
        private string _sqlWhere = string.Empty;
        private BillType _bt = null;
        public FrmStkCode()
        {
            InitializeComponent();
        }

        protected void InitializeData()
        {
            cbReportStyle.Items.Clear();
            List<FileInfo> lstFile = AppUtil.GetPrintStyles(this.BillType);
            foreach (FileInfo fi in lstFile)
            {
                // Each style file is listed by name with its full path as the value; the first
                // entry is preselected so Print works without the user choosing.
                cbReportStyle.Items.Add(new ComboxItem() { Text = fi.Name, Value = fi.FullName });
            }
            if (cbReportStyle.Items.Count > 0)
            {
                cbReportStyle.SelectedIndex = 0;
            }

            DataTable dtstore = new BLLBarCode().GetStore();
            // A blank row is inserted at index 0 so the warehouse list begins with an empty
            // choice.
            DataRow row = dtstore.NewRow();
            dtstore.Rows.InsertAt(row, 0);
            cbbwhname.DisplayMember = "Name";
            cbbwhname.ValueMember = "Id";
            cbbwhname.DataSource = dtstore;

            ArrayList matchRules = new ArrayList();
            // Keys "1" to "4" are the stored values, but OnRead sends cbbmatchrule.Text, which is
            // the displayed label rather than the key.
            matchRules.Add(new DictionaryEntry("1", "全模糊"));
            matchRules.Add(new DictionaryEntry("2", "左匹配"));
            matchRules.Add(new DictionaryEntry("3", "右匹配"));
            matchRules.Add(new DictionaryEntry("4", "精确"));
            cbbmatchrule.DataSource = matchRules;
            cbbmatchrule.DisplayMember = "Value";
            cbbmatchrule.ValueMember = "Key";
            // Makes the first rule the default selection.
            cbbmatchrule.SelectedValue = "1";
        }

        /***
         * 加载数据
         */
        protected void OnRead()
        {

            string orderby = string.Empty;
            // sortColumn starts at -1 and column 0 is never used, so only a header click on column
            // 1 or later adds ordering. Example: clicking column 3 once gives its Name; clicking
            // again gives Name followed by " desc ".
            if (sortColumn > 0)
            {
                orderby = this.gvStkDetail.Columns[sortColumn].Name;
                if (gvDirection == SortOrder.Descending)
                {
                    orderby += " desc ";
                }
            }

            var caller = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            var packet = new RequestPacket("BarCodeAction.GetStockStkCode");
            packet.SetParameter("typeid", this.BillType.Code);
            packet.SetParameter("stkid", this.txtStkid.Text.Trim());
            // When nothing is selected SelectedValue is null, so the typed text is sent as whname
            // instead of whid.
            if (cbbwhname.SelectedValue != null)
                packet.SetParameter("whid", cbbwhname.SelectedValue.ToString());
            else
                packet.SetParameter("whname", cbbwhname.Text.Trim());
            packet.SetParameter("matchrule", cbbmatchrule.Text.Trim());
            
            packet.SetParameter("chainid", AppUtil.CurrentChainId);
            packet.SetParameter("rentid", AppUtil.CurrentRentId);
            packet.SetParameter("orderBy", orderby);
            packet.Pager.PageSize = (int)this.winFormPager1.PageSize;
            packet.Pager.PageIndex = this.winFormPager1.CurrentPage;
            var response = caller.Entrance(packet);
            // Rebinding can regenerate columns; gvStkDetail_ColumnAdded then hides those whose
            // headers fail the pattern check.
            gvStkDetail.DataSource = response.GetResultItemValue("table");
            winFormPager1.RecordCount = _c.ToInt(response.GetResultItemValue("rcount"));
            winFormPager1.InitPageInfo();
            // The glyph is reapplied after rebinding because the next header click decides the new
            // direction by reading it.
            if (sortColumn > 0)
            {

                if (gvDirection == SortOrder.Descending)
                {
                    this.gvStkDetail.Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                }
                else
                {
                    this.gvStkDetail.Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                }
            }

            foreach (DataGridViewColumn dgvc in gvStkDetail.Columns)
            {
                // Programmatic mode stops the grid from sorting the current page locally; ordering
                // comes only from the server through orderBy.
                dgvc.SortMode = DataGridViewColumnSortMode.Programmatic;
            }
            // Only 仓位 is locked here, so other visible columns such as 打印张数 remain editable before
            // printing.
            if (gvStkDetail.Columns["仓位"] != null)
                gvStkDetail.Columns["仓位"].ReadOnly = true;

        }

        private void FrmStkCode_Load(object sender, EventArgs e)
        {
            this.ControlBox = true;
            this.InitializeData();
        }

        private void tlpSearch_DoubleClick(object sender, EventArgs e)
        {
            this.btnEditStyle.Visible = !this.btnEditStyle.Visible;
        }

        private void btnSerch_Click(object sender, EventArgs e)
        {
            this.Invoke(new Action(() =>
            {
                // The button stays disabled while OnRead blocks on the remote call and is
                // re-enabled afterwards.
                BtnSerch.Enabled = false;
            }));

            OnRead();

            this.BtnSerch.Enabled = true;
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Ends any cell edit in progress before the DataTable is read for printing.
            AppUtil.EndGridEdit(gvStkDetail);
            ComboxItem item = this.cbReportStyle.SelectedItem as ComboxItem;
            // With no style selected nothing is printed.
            if (item == null)
                return;
            this.Invoke(new Action(() =>
            {
                this.btnPrint.Enabled = false;
            }));
            ShowEditRS printHelper = new ShowEditRS(this.BillType);
            printHelper.DataSource = gvStkDetail.DataSource as DataTable;
            printHelper.StyleFileName = item.Value;
            printHelper.ShowPrint();

            this.btnPrint.Enabled = true;
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // Resets the print count in every row currently in the grid, which holds only the
            // loaded page.
            foreach (DataGridViewRow dr in gvStkDetail.Rows)
            {
                dr.Cells["打印张数"].Value = 0;
            }
        }

        private void btnEditStyle_Click(object sender, EventArgs e)
        {
            ShowEditRS printHelper = new ShowEditRS(this.BillType);
            printHelper.DataSource = (DataTable)gvStkDetail.DataSource;
            ComboxItem item = this.cbReportStyle.SelectedItem as ComboxItem;
            if (item != null)
            {
                printHelper.StyleFileName = _c.IfNull(item.Value);
            }
            printHelper.ShowDesign();
            // Reloads the style list after the designer closes so added or renamed style files
            // appear.
            this.InitializeData();
        }

        private void btnSyncStk_Click(object sender, EventArgs e)
        {
            this.Invoke(new Action(() =>
            {
                btnSyncStk.Enabled = false;
            }));

            BelreMexERPServerCaller caller = new BarCode.Util.BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket packet = new RequestPacket("BarCodeAction.PickShelf");
            packet.SetParameter("rentid", AppUtil.CurrentRentId);
            packet.SetParameter("chainid", AppUtil.CurrentChainId);
            ResponsePacket rp = caller.Entrance(packet);
            this.btnSyncStk.Enabled = true;
            // A non-negative State counts as success and a negative one as failure.
            if (rp.State >= 0)
            {
                MessageBox.Show("提取配件库存货架完成");
            }
            else
            {
                MessageBox.Show("提取配件库存货架失败");
            }
        }

        private void gvStkDetail_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {

            string headcell = e.Column.HeaderText;
            // Columns whose header text fails AppUtil.REG_INCLUDE_CHN are hidden as they are
            // added.
            if (!AppUtil.REG_INCLUDE_CHN.IsMatch(headcell))
            {
                e.Column.Visible = false;
            }
        }

        private void winFormPager1_PageChanged(object sender, EventArgs e)
        {
            // Reuses the search path, so the current filters and sort apply to the new page.
            this.btnSerch_Click(sender, e);
        }
        /// <summary>
        /// Sort state shared by the header-click handler and OnRead; it persists across searches
        /// and page changes.
        /// </summary>
        private SortOrder gvDirection = SortOrder.None;
        private int sortColumn = -1;
        private void gvStkDetail_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {

            // Column 0 is ignored, which matches OnRead's sortColumn > 0 check.
            if (e.ColumnIndex > 0)
            {
                sortColumn = e.ColumnIndex;
                if (gvStkDetail.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection == SortOrder.Ascending)
                {
                    gvDirection = SortOrder.Descending;
                }
                else
                {
                    gvDirection = SortOrder.Ascending;
                }
                // Returns to page 1 so the new order is shown from its first record.
                this.winFormPager1.CurrentPage = 1;
                btnSerch_Click(sender, e);
            }
        }

    }
}
