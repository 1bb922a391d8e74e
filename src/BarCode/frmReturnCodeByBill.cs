/*
 * Lists return-bill detail rows fetched from the back end and prints barcode labels for the rows
 * the user ticks, using a style file chosen from a list. Load fills the style list, the route
 * combo (with a blank first entry) and the warehouse checklist, then adds a tick-box column to the
 * grid. btnSearch_Click reads the filters, the pager's page and the stored sortColumn and
 * gvDirection, asks GetReturnInfo for one page and binds it. Header clicks and page changes only
 * update that stored state and rerun the search. Printing copies the ticked rows into a separate
 * table, sends print counts back, refreshes the grid, then opens the print view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Zenberex.BelreMex.Contract;
using Zenberex.BelreMex.Contract.Data;

namespace BarCode
{
    using XFrame;
    using XFrame.Util;
    using XFrame.Win;
    using XFrame.Win.Forms;
    using System.Collections.Generic;
    using XFrame.Json;

    public partial class frmReturnCodeByBill : BaseForm
    {
        /// <summary>
        /// One BLLBarCode instance serves every back-end call on this form: routes, stores, the
        /// return query and both print updates.
        /// </summary>
        private BLLBarCode bll = new BLLBarCode();
        /// <summary>
        /// Backing field for CurrentBillType; stays null until that property is first read.
        /// </summary>
        private BillType _bt;
        public frmReturnCodeByBill()
        {
            InitializeComponent();
        }
        #region 初始化

        /// <summary>
        /// Each style item keeps the file name as Text and the full path as Value; btnPrint and
        /// btnEdit pass Value on as StyleFileName. The list is cleared first so calling this again
        /// after btnEdit does not add duplicates. With no style files nothing is selected, and
        /// btnPrint then returns without doing anything.
        /// </summary>
        protected void InitializeData()
        {
            cbReportStyle.Items.Clear();
            List<FileInfo> PrintStyles = AppUtil.GetPrintStyles(CurrentBillType);
            foreach (FileInfo fi in PrintStyles)
            {
                cbReportStyle.Items.Add(new ComboxItem() { Text = fi.Name, Value = fi.FullName });
            }

            if (cbReportStyle.Items.Count > 0)
            {
                cbReportStyle.SelectedIndex = 0;
            }
        }
        #endregion
        private void frmReturnCodeByBill_Load(object sender, EventArgs e)
        {
            this.ControlBox = true;
            InitializeData();
            //绑定线路
            DataTable dtRoute = bll.GetRoute();

            // The empty row added at index 0 makes the route combo open on a blank entry, so no
            // route is chosen by default.
            DataRow drNew = dtRoute.NewRow();
            dtRoute.Rows.InsertAt(drNew, 0);
            cbRoute.DisplayMember = "Name";
            cbRoute.ValueMember = "Id";
            cbRoute.DataSource = dtRoute;
            //绑定仓库
            DataTable dtStore = bll.GetStore();
            comCheckBoxList.DataSource = dtStore;
            comCheckBoxList.DisplayMember = "Name";
            comCheckBoxList.ValueMember = "Id";
            // Adds the tick column once at load; later rebinds keep it because the Contains check
            // skips re-adding it.
            gvDetailAddButton();
        }
        /// <summary>
        /// Grid column index used for server-side sorting; 0 means no sort, so the search only
        /// builds an order clause when it is greater than 0.
        /// </summary>
        private int sortColumn;
        private SortOrder gvDirection;
        private void btnSearch_Click(object sender, EventArgs e)//查询
        {
            this.Invoke(new Action(() =>
            {
                // The button is enabled again right after the query returns, before its result is
                // checked, so a failed query still leaves it usable.
                btnSearch.Enabled = false;
            }));
            string strOrderBy = string.Empty;

            if (sortColumn > 0)
            {
                // Wraps the column's Name in Oracle nlssort with the pinyin sort so Chinese text
                // orders by pinyin; e.g. column 客户 sorted descending gives
                // "nlssort(客户,'NLS_SORT=SCHINESE_PINYIN_M') desc ".
                strOrderBy = string.Format("nlssort({0},'NLS_SORT=SCHINESE_PINYIN_M')", gvStkDetail.Columns[sortColumn].Name);
                if (gvDirection == SortOrder.Descending)
                {
                    strOrderBy += " desc ";
                }
            }
            string strDateBegin = dateBegin.Text;
            // One day is added to the end date, so an end day D is sent as D+1 and records from
            // all of day D are included.
            string strDateEnd = _c.ToDate(dateEnd.Text).AddDays(1).ToString("yyyy-MM-dd");
            string strCustomerName = txtCustomer.Text;
            string strDocNo = this.txtDocno.Text;
            string strItemValues = this.comCheckBoxList.GetItemValue();
            // The checklist's values come back comma-joined with a trailing comma; e.g. "3,7,"
            // becomes "3,7".
            string strWareNos = strItemValues.TrimEnd(new char[] { ',' });
            string strRoute = XFrame.Util._c.ToString(cbRoute.SelectedValue);
            ResponsePacket rp = bll.GetReturnInfo(strDateBegin, strDateEnd, strCustomerName, strDocNo, strRoute, strWareNos, winFormPager1.CurrentPage, (int)winFormPager1.PageSize, strOrderBy);
            // The count is reset before the state check so a failed query also clears the pager.
            winFormPager1.RecordCount = 0;
            btnSearch.Enabled = true;
            if (rp.State != 1)
            {
                gvStkDetail.DataSource = null;
                return;
            }

            // "ReturnInfo" holds only the requested page, while "rcount" is the total row count
            // the pager uses to work out how many pages there are.
            gvStkDetail.DataSource = rp.GetResultItemValue("ReturnInfo");
            winFormPager1.RecordCount = _c.ToInt(rp.GetResultItemValue("rcount"));
            winFormPager1.InitPageInfo();
            if (gvStkDetail.Columns["仓位"] != null)
            {
                gvStkDetail.Columns["仓位"].ReadOnly = true;
            }
            if (gvStkDetail.Columns["基本条码"] != null)
            {
                gvStkDetail.Columns["基本条码"].ReadOnly = true;
            }
            if (gvStkDetail.Columns["条形码"] != null)
            {
                gvStkDetail.Columns["条形码"].ReadOnly = true;
            }
            if (gvStkDetail.Columns["配件资料供应商"] != null)
            {
                gvStkDetail.Columns["配件资料供应商"].Visible = false;
            }
            //用户保密资料权限
            DataTable dtParam = AppUtil.UserParameters;
            if (dtParam != null && dtParam.Rows.Count > 0)
            {
                // Any row with key VendorSecret is enough to show the supplier column; the row's
                // value is not checked.
                DataRow[] dr = dtParam.Select("key='VendorSecret'");
                if (dr.Length > 0)
                {
                    if (gvStkDetail.Columns["配件资料供应商"] != null)
                    {
                        gvStkDetail.Columns["配件资料供应商"].Visible = true;
                    }
                }
            }

            // The glyph set here is read back by gvStkDetail_ColumnHeaderMouseClick to choose the
            // next direction for that column.
            if (sortColumn > 0)
            {
                if (gvDirection == SortOrder.Descending)
                {
                    gvStkDetail.Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                }
                else
                {
                    gvStkDetail.Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                }
            }
            foreach (DataGridViewColumn column in gvStkDetail.Columns)
            {
                // Programmatic mode stops the grid from sorting only the rows it holds; sorting is
                // done by the query through strOrderBy.
                column.SortMode = DataGridViewColumnSortMode.Programmatic;
            }
            // Applies the layout saved under "STDD", the same key btnSaveDisplay_Click writes.
            AppUtil.SetDisplayConfig(gvStkDetail, "STDD");
        }
        private void gvDetailAddButton()
        {
            if (!gvStkDetail.Columns.Contains("cb_checks"))
            {
                DataGridViewCheckBoxColumn checkboxCol = new DataGridViewCheckBoxColumn();
                checkboxCol.HeaderText = "全选";
                checkboxCol.Name = "cb_checks";
                checkboxCol.FalseValue = false;
                checkboxCol.TrueValue = true;
                // Binds the tick box to a result column named "ids" if the query returns one.
                checkboxCol.DataPropertyName = "ids";
                gvStkDetail.Columns.Insert(0, checkboxCol);
            }
        }
        private void btnPrint_Click(object sender, EventArgs e)
        {
            AppUtil.EndGridEdit(gvStkDetail);
            ComboxItem currentStyle = cbReportStyle.SelectedItem as ComboxItem;
            if (currentStyle == null)
            {
                return;
            }
            this.Invoke(new Action(() =>
            {
                btnPrint.Enabled = false;
            }));
            ShowEditRS showRs = new ShowEditRS(CurrentBillType);
            DataTable dtDeList = gvStkDetail.DataSource as DataTable;
            if (dtDeList == null)
            {
                MessageBox.Show("没有要打印的数据！");
                btnPrint.Enabled = true;
                return;
            }
            DataTable dtPrint = new DataTable();
            DataRow drDetail = dtDeList.NewRow();
            if (dtDeList != null && dtDeList.Rows.Count > 0)
            {
                // The cloned table is separate from the grid, so the refresh after the count update rebinds
                // the grid without changing what gets printed.
                dtPrint = dtDeList.Clone();
                // Each ticked grid row is matched to its source row by detailId, and that row is
                // copied into dtPrint; if no source row matches, the grid row is skipped.
                for (int i = 0; i < gvStkDetail.Rows.Count; i++)
                {
                    if (_c.ToBoolean(gvStkDetail.Rows[i].Cells["cb_checks"].Value))
                    {
                        DataRow[] dr = dtDeList.Select(string.Format("detailId='{0}'", _c.IfNull(gvStkDetail.Rows[i].Cells["detailId"].Value)));
                        if (dr.Length > 0)
                        {
                            drDetail = dr[0];
                            dtPrint.ImportRow(drDetail);
                        }
                    }
                }
            }
            if (dtPrint.Rows.Count <= 0)
            {
                MessageBox.Show(@"请选择要打印的数据！");
                btnPrint.Enabled = true;
                return;
            }
            showRs.DataSource = dtPrint;
            showRs.StyleFileName = currentStyle.Value;
            StringBuilder sbPrintNum = new StringBuilder(256);
            List<string> customIds = new List<string>();
            string strJson = JsonUtil.ObjectToJson(customIds);
            StringBuilder sbIsReplay = new StringBuilder(256);
            foreach (DataRow row in showRs.DataSource.Rows)
            {

                // Builds "detailId_copies," pairs from 打印张数; e.g. detail 12 with 3 copies adds
                // "12_3,". sbIsReplay gets "prodid_wid," pairs in the same way.
                sbPrintNum.AppendFormat("{0}_{1},", _c.ToInt(row["detailId"]), _c.ToInt(row["打印张数"]));
                sbIsReplay.AppendFormat("{0}_{1},", _c.ToInt(row["prodid"]), _c.ToInt(row["wid"]));
            }
            // The grid is re-queried only when the update returns 1.
            if (bll.UpdatePrintNumByST(sbPrintNum.ToString(), strJson) == 1)
            {
                //更新数据
                btnSearch_Click(btnPrint, new EventArgs());
            }
            // Sent whatever the print-count update returned.
            bll.UpdateIsReplay(sbIsReplay.ToString());

            btnPrint.Enabled = true;
            // Prints dtPrint, the rows copied before the refresh, not the rows now bound to the
            // grid.
            showRs.ShowPrint();
        }

        /// <summary>
        /// Opens the style designer on the whole grid table and the selected style, then reloads
        /// the style list when the designer returns.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            this.Invoke(new Action(() =>
            {
                btnEdit.Enabled = false;
            }));
            ShowEditRS showRS = new ShowEditRS(CurrentBillType);
            showRS.DataSource = (DataTable)gvStkDetail.DataSource;
            ComboxItem currentStyle = cbReportStyle.SelectedItem as ComboxItem;
            if (currentStyle != null)
            {
                showRS.StyleFileName = currentStyle.Value;
            }
            showRS.ShowDesign();

            InitializeData();
            btnEdit.Enabled = true;
        }

        private void tlpSearch_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking the search panel shows or hides the Edit button, which starts out
            // hidden.
            btnEdit.Visible = !btnEdit.Visible;
        }

        private void gvStkDetail_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            string strHeaderText = e.Column.HeaderText;
            // Columns whose header text does not match AppUtil.REG_INCLUDE_CHN are hidden, but
            // their data stays in the bound table.
            if (!AppUtil.REG_INCLUDE_CHN.IsMatch(strHeaderText))
            {
                e.Column.Visible = false;
            }
        }

        private void comCheckBoxList_ItemClick(object sender, ItemCheckEventArgs e)
        {
            var itemValue = comCheckBoxList.GetItemText(comCheckBoxList.Items[e.Index]);
            MessageBox.Show(itemValue);
        }

        private void winFormPager1_PageChanged(object sender, EventArgs e)
        {
            // The pager has already changed CurrentPage, so the search fetches the new page with
            // the current filters and sort.
            this.btnSearch_Click(sender, e);
        }

        private void gvStkDetail_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Column 0 (the tick box) and column 1 never sort. A sortColumn of 0 is read as "no
            // sort", which is why btnSearch_Click tests for greater than 0.
            if (e.ColumnIndex > 1)
            {
                // A column currently showing ascending flips to descending; any other state,
                // including no glyph yet, becomes ascending. The page is reset to 1 before
                // searching.
                sortColumn = e.ColumnIndex;
                if (gvStkDetail.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection == SortOrder.Ascending)
                {
                    gvDirection = SortOrder.Descending;
                }
                else
                {
                    gvDirection = SortOrder.Ascending;
                }
                winFormPager1.CurrentPage = 1;
                this.btnSearch_Click(sender, e);
            }
            else if (e.ColumnIndex == 0 && gvStkDetail.Rows.Count > 0)
            {
                gvStkDetail.CurrentCell.OwningColumn.Selected = false;  // 不选中
                // The first row's tick decides the toggle: if it is ticked, every row is cleared,
                // otherwise every row is ticked. EndEdit then commits the values.
                if (_c.ToBoolean(gvStkDetail.Rows[0].Cells["cb_checks"].Value))
                {
                    foreach (DataGridViewRow row in gvStkDetail.Rows)
                    {
                        row.Cells["cb_checks"].Value = false;
                    }
                }
                else
                {
                    foreach (DataGridViewRow row in gvStkDetail.Rows)
                    {
                        row.Cells["cb_checks"].Value = true;
                    }
                }
                gvStkDetail.EndEdit();
            }

        }
        /// <summary>
        /// 当前单据类型
        /// </summary>
        public BillType CurrentBillType
        {
            get
            {
                // Built from the form's Parameter and Text the first time it is read; the setter
                // replaces it.
                if (_bt == null)
                {
                    _bt = new BillType();
                    _bt.Code = this.Parameter;
                    _bt.Title = this.Text;
                }
                return _bt;
            }
            set => _bt = value;
        }

        private void btnSaveDisplay_Click(object sender, EventArgs e)
        {
            // Saves the grid layout under "STDD", which btnSearch_Click applies after each search.
            var result = AppUtil.SaveDisplayConfig(gvStkDetail, "STDD");
            if (result)
            {
                MessageBox.Show(@"保存成功");
            }
            else
            {
                MessageBox.Show(@"保存失败");
            }
        }
    }
}
