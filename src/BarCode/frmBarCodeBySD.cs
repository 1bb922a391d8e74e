/*
 * Drives a two-tab barcode label printing screen. The first grid lists bills fetched page by page
 * from BLLBarCode, using filters built as SQL condition fragments. The second grid lists the
 * selected bill's detail lines, each with a computed 打印张数 that the user can adjust before
 * printing. Loading runs InitializeData for the title, the print style list and the SD-only combo
 * boxes, then OnRead for the first page. Search, paging and header clicks all go through
 * btnSearch_Click_1, which also applies the sort state kept in sortColumn and gvDirection.
 * Printing and style editing hand the detail DataTable and the chosen style to ShowEditRS, by
 * server id when IsOnline is true and by file name otherwise.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Forms;
using XFrame.Util;
using XFrame.Win.Forms;
using XFrame.Win.Controls;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Zenberex.BelreMex.Contract;

namespace BarCode
{
    public partial class frmBarCodeBySD : BaseForm    
    {
        #region 属性和字段
        /// <summary>
        /// Chooses where print styles come from and how they reach ShowEditRS: true reads them from
        /// the server by bill code, false from AppUtil.GetPrintStyles.
        /// </summary>
        public bool IsOnline
        {
            get; set;
        }

        /// <summary>
        /// 当前单据类型
        /// </summary>
        /// <value>The type of the current bill.</value>
        public BillType CurrentBillType
        {
            // Built lazily on first read from Parameter and the form's Text, so both must be set
            // before anything reads this property; a value assigned through the setter replaces
            // it.
            get
            {

                if (_bt == null)
                {
                    _bt = new BillType();
                    _bt.Code = Parameter;
                    _bt.Title = this.Text;
                }
                return _bt;
            }
            set { _bt = value; }
        }

        private BillType _bt = null;

        /// <summary>
        /// Index into gvBill.Columns of the server-side sort column; 0 means no sort, because
        /// column 0 is hidden and header clicks on it are ignored.
        /// </summary>
        private int sortColumn;

        /// <summary>
        /// Direction used with sortColumn, flipped on each header click by
        /// gvBill_ColumnHeaderMouseClick.
        /// </summary>
        private SortOrder gvDirection;

        public frmBarCodeBySD()
        {
            InitializeComponent();
        }

        #endregion

        #region UI初始化
        /// <summary>
        /// 初始化界面相关的数据
        /// </summary>
        private void InitializeData()
        {
            //设置标题信息
            lblBillName.Text = CurrentBillType.Title;
            //初始化打印样式下拉框
            cbReportStyle.Items.Clear();
            BLLBarCode bll = new BLLBarCode();
            if (IsOnline)
            {
                // Online, each row's reportname is shown and its id kept as the item value, which
                // later becomes ShowEditRS.StyleId.
                DataTable dtStyles = bll.GetReportStyle(CurrentBillType.Code);
                foreach (DataRow dr in dtStyles.Rows)
                {
                    cbReportStyle.Items.Add(new ComboxItem() { Text = _c.ToString(dr["reportname"]), Value = _c.ToString(dr["id"]) });
                }
            }
            else
            {
                // Offline, the style's FullName is kept as the value, which later becomes
                // ShowEditRS.StyleFileName.
                var styles = AppUtil.GetPrintStyles(CurrentBillType);
                foreach (var style in styles)
                {
                    cbReportStyle.Items.Add(new ComboxItem() { Text = style.Name, Value = style.FullName });
                }
            }
            // With no styles the combo stays empty, and btnPrint_Click and btnEditRS_Click then
            // return without doing anything.
            if (cbReportStyle.Items.Count > 0) cbReportStyle.SelectedIndex = 0;
            //打开打印张数指定框,初始化指定列
            if (CurrentBillType.Code == "SD")
            {
                cbCntField.Visible = true;
                cbCntField.DisplayMember = "Text";
                cbCntField.ValueMember = "Value";
                // The only choice offered is packages; ResetDetailPrintNumber and BindDetailData
                // read this value to decide how 打印张数 is derived.
                var FieldItems = new List<ComboxItem>()
                {
                    new ComboxItem("件数","packages")
                };
                cbCntField.DataSource = FieldItems;

                // 状态下拉
                var StateItems = new System.Collections.ArrayList();
                // Keys 0 to 4 are matched in btnSearch_Click_1; key 0 adds no state condition.
                StateItems.Add(new System.Collections.DictionaryEntry("0", "全部"));
                StateItems.Add(new System.Collections.DictionaryEntry("1", "已审核"));
                StateItems.Add(new System.Collections.DictionaryEntry("2", "发运中"));
                StateItems.Add(new System.Collections.DictionaryEntry("3", "已发运"));
                StateItems.Add(new System.Collections.DictionaryEntry("4", "新增"));
                ddlState.DataSource = StateItems;
                ddlState.DisplayMember = "Value";
                ddlState.ValueMember = "Key";
            }
        }
        #endregion

        #region 数据绑定

        /// <summary>
        /// Builds the first-page query at load; unlike btnSearch_Click_1 it adds no 收货单位, state or
        /// sort condition.
        /// </summary>
        private void OnRead()
        {
            StringBuilder sWhere = new StringBuilder();
            if (txtBillCode.Text != "")
            {
                sWhere.Append(" and upper(v.单号) like '%" + txtBillCode.Text.Trim().ToUpper().Replace("'", "''") + "%'");
            }
            // Restricts results to AppUtil.CurrentRentId whenever it has a value, and likewise to
            // the chain id below.
            if (!string.IsNullOrEmpty(AppUtil.CurrentRentId.IfNull()))
            {

                sWhere.Append(" and v.rentid=" + AppUtil.CurrentRentId);
            }

            if (!string.IsNullOrEmpty(AppUtil.CurrentChainId.ToString()))
            {
                sWhere.Append(" and v.chainid=" + AppUtil.CurrentChainId);
            }
            if (CurrentBillType.Code == "SD")
            {
                //创建日期
                // Dates are compared as zero-padded yyyy-mm-dd strings, so text order equals date
                // order. Both ends are inclusive for the whole day.
                sWhere.Append(" and to_char(v.创建日期,'yyyy-mm-dd')>= '" + dateBegins.Value.ToString("yyyy-MM-dd") + "'");
                sWhere.Append(" and to_char(v.创建日期,'yyyy-mm-dd')<= '" + dateEnds.Value.ToString("yyyy-MM-dd") + "'");
            }

            // When the bill type carries a Mid, only that master row is returned.
            if (!string.IsNullOrEmpty(CurrentBillType.Mid))
            {
                sWhere.Append(" and v.id=" + CurrentBillType.Mid);
            }
            // The result holds the page rows in Tables[0] and the total record count in Tables[1],
            // row 0, column cn.
            DataSet dsResult = new BLLBarCode().GetBarCodeMasterInFo(CurrentBillType.Code, sWhere.ToString(), "", winFormPager1.CurrentPage, (int)winFormPager1.PageSize,"");
            // Cleared first so that a null result leaves the pager showing no records.
            winFormPager1.RecordCount = 0;

            if (dsResult == null)
            {
                gvBill.DataSource = null;
                return;
            }
            gvBill.DataSource = dsResult.Tables[0];
            DataTable dtCount = dsResult.Tables[1];

            winFormPager1.RecordCount = dtCount.Rows[0]["cn"].ToInt();
            winFormPager1.InitPageInfo();
            
            if (gvBill.DataSource != null)
            {
                // Column 0 is hidden in addition to the headers already hidden by
                // gvBill_ColumnAdded.
                gvBill.Columns[0].Visible = false;
                foreach (DataGridViewColumn column in gvBill.Columns)
                {
                    // Programmatic mode stops the grid from sorting only the current page; header
                    // clicks go through gvBill_ColumnHeaderMouseClick to a server re-query.
                    column.SortMode = DataGridViewColumnSortMode.Programmatic;
                }
            }

        }

        /// <summary>
        /// Recomputes 打印张数 for every detail row after cbCntField changes, then copies the selected
        /// row's value into nudPrintCnt.
        /// </summary>
        private void ResetDetailPrintNumber()
        {
            DataTable dtMain = gvDetail.DataSource as DataTable;
            if (dtMain == null) return;
            //条码件数处理
            var countField = cbCntField.SelectedValue.IfNull();
            switch (CurrentBillType.Code)
            {
                case "SD":
                    // Only SD tables that have both 件数 and packages columns are recomputed; other
                    // tables keep their values.
                    if (dtMain.Columns.Contains("件数") && dtMain.Columns.Contains("packages"))
                    {
                        // With packages chosen, each row gets the ceiling of 件数, so 件数 2.5 gives
                        // 3.
                        if (countField.Equals("packages", StringComparison.CurrentCultureIgnoreCase))
                        {
                            foreach (DataRow dr in dtMain.Rows)
                            {
                                dr["打印张数"] = Math.Ceiling(dr["件数"].ToDecimal());
                            }
                        }
                        else
                        {
                            // Otherwise 件数 is divided by packages: 件数 10 with packages 4 gives
                            // ceil(2.5) = 3 labels, and packages 0 counts as 1, giving 10.
                            foreach (DataRow dr in dtMain.Rows)
                            {
                                decimal packages = dr["packages"].ToDecimal();
                                if (packages <= 0) packages = 1;
                                dr["打印张数"] = Math.Ceiling(dr["件数"].ToDecimal() / packages);
                            }
                        }
                    }
                    break;
            }

            if (gvDetail.SelectedRows.Count > 0)
            {
                // Rounded up and clamped at zero to match what nudPrintCnt can show.
                decimal cnt = Math.Ceiling(gvDetail.SelectedRows[0].Cells["打印张数"].Value.ToDecimal());
                if (cnt < 0) cnt = 0;
                nudPrintCnt.Value = cnt;
            }
        }

        /// <summary>
        /// Loads all detail lines of the bill selected in gvBill (page 1, up to 99999 rows), fills
        /// 打印张数, binds gvDetail and applies the saved "SDD" layout. It returns with the grid
        /// unchanged when no bill is selected or the query returns null.
        /// </summary>
        private void BindDetailData()
        {
            if(gvBill.SelectedRows.Count == 0)
            {
                return;
            }
            // Reads the hidden ID column of the selected master row.
            string id = gvBill.SelectedRows[0].Cells["ID"].Value.ToString();
            string sWhere = " and v.mid='" + id.Replace("'", "''") + "'" +"and v.rentid='" + AppUtil.CurrentRentId +"'"+ "and v.chainid='" + AppUtil.CurrentChainId +"' ";
            DataSet dsResult = new BLLBarCode().GetBarCodeDetailInFo(CurrentBillType.Code, sWhere, "","", 1, 99999);
            if (dsResult == null) return;
            DataTable dtMain = dsResult.Tables[0];

            //条码件数处理
            var countField = cbCntField.SelectedValue.IfNull();
            switch (CurrentBillType.Code)
            {
                case "SD":
                    if (dtMain.Columns.Contains(countField) && dtMain.Columns.Contains("packages"))
                    {                  
                            foreach (DataRow dr in dtMain.Rows)
                            {
                                decimal packages = dr["packages"].ToDecimal();
                                if (packages <= 0) packages = 1;
                                // Same rule as in ResetDetailPrintNumber: with "packages" chosen
                                // every line gets one label per 件数; otherwise 件数 is split by
                                // packages. Lines whose packages value is zero or less fall back
                                // to a divisor of 1.
                                dr["打印张数"] = countField.Equals("packages", StringComparison.CurrentCultureIgnoreCase)
                                    ? Math.Ceiling(dr["件数"].ToDecimal()) : Math.Ceiling(dr["件数"].ToDecimal() / packages);
                            }                     
                    }
                    break;
            }


            gvDetail.DataSource = dtMain;

            // Applied after binding so that the layout saved under the same "SDD" key by
            // btnSaveDisplay_Click acts on the freshly generated columns.
            AppUtil.SetDisplayConfig(gvDetail, "SDD");
        }

        #endregion

        #region 控件事件

        #region 表单事件
        private void frmBarCodeBySD_Load(object sender, EventArgs e)
        {
            this.ControlBox = true;
            // The start date defaults to seven days before today; the end date keeps the picker's
            // default.
            dateBegins.Value = DateTime.Now.Date.AddDays(-7);
            // InitializeData runs before OnRead so the title and combo lists exist when the first
            // page is shown.
            InitializeData();
            OnRead();
        }

        #endregion

        #region 搜索框

        /// <summary>
        /// Shared re-query for the search button, the pager and header sorts; it reads the current
        /// page and sort state, so callers set those first.
        /// </summary>
        private void btnSearch_Click_1(object sender, EventArgs e)
        {
            // Invoke runs the delegate on the UI thread; the button stays disabled until the query
            // returns.
            this.Invoke(new Action(() =>
            {
                btnSearch.Enabled = false;
            }));

            StringBuilder sWhere = new StringBuilder();

           

            if (CurrentBillType.Code == "SD")
            {
                if (!string.IsNullOrEmpty(txtCreater.Text))
                {
                    sWhere.Append(" and v.收货单位 like '%" + txtCreater.Text.Replace("'", "''") + "%' ");
                }
                // For example, key 2 adds 状态='发运中', while key 4, or any key above 3, adds 新增.
                if (!string.IsNullOrEmpty(ddlState.SelectedValue.ToString()) && ddlState.SelectedValue.ToString().ToInt() > 0)
                {
                    if (ddlState.SelectedValue.ToString().ToInt() == 1)
                    {
                        sWhere.Append(" and v.状态='已审核' ");
                    }else if (ddlState.SelectedValue.ToString().ToInt() == 2)
                    {
                        sWhere.Append(" and v.状态='发运中' ");
                    }else if (ddlState.SelectedValue.ToString().ToInt() == 3)
                    {
                        sWhere.Append(" and v.状态='已发运' ");
                    }
                    else
                    {
                        sWhere.Append(" and v.状态='新增' ");
                    }
                }
                //创建日期
                sWhere.Append(" and to_char(v.创建日期,'yyyy-mm-dd')>= '" + dateBegins.Value.ToString("yyyy-MM-dd") + "'");
                sWhere.Append(" and to_char(v.创建日期,'yyyy-mm-dd')<= '" + dateEnds.Value.ToString("yyyy-MM-dd") + "'");
            }

            if (txtBillCode.Text != "")
            {
                sWhere.Append(" and upper(v.单号) like '%" + txtBillCode.Text.Trim().ToUpper().Replace("'", "''") + "%'");
            }
            if (!string.IsNullOrEmpty(AppUtil.CurrentRentId.IfNull()))
            {
               
                sWhere.Append(" and v.rentid=" + AppUtil.CurrentRentId);
            }

            if (!string.IsNullOrEmpty(AppUtil.CurrentChainId.ToString()))
            {
                sWhere.Append(" and v.chainid=" + AppUtil.CurrentChainId);
            }

            string sortstr = string.Empty;
            if (sortColumn > 0)
            {
                // For example, sortColumn 3 descending yields nlssort(name of column
                // 3,'NLS_SORT=SCHINESE_PINYIN_M') desc, ordering text by pinyin collation.
                sortstr = string.Format("nlssort({0},'NLS_SORT=SCHINESE_PINYIN_M')", gvBill.Columns[sortColumn].Name);
                if (gvDirection == SortOrder.Descending)
                {
                    sortstr += " desc ";
                }
            }
            DataSet dsResult = new BLLBarCode().GetBarCodeMasterInFo(CurrentBillType.Code, sWhere.ToString(), "", winFormPager1.CurrentPage, (int)winFormPager1.PageSize, sortstr);
            winFormPager1.RecordCount = 0;
            // Re-enabled before the null check so that a null result does not leave the button
            // disabled.
            btnSearch.Enabled = true;
            if (dsResult == null)
            {
                gvBill.DataSource = null;
                return;
            }
            gvBill.DataSource = dsResult.Tables[0];
            DataTable dtCount = dsResult.Tables[1];
            

            winFormPager1.RecordCount = dtCount.Rows[0]["cn"].ToInt();
            winFormPager1.InitPageInfo();
            // As in OnRead: header clicks re-query the server instead of sorting only this page.
            foreach (DataGridViewColumn column in gvBill.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.Programmatic;
            }
            // Sets the glyph because the next header click reads it to decide which direction
            // comes next.
            if (sortColumn > 0)
            {
                if (gvDirection == SortOrder.Descending)
                {
                    gvBill.Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                }
                else { gvBill.Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Ascending; }
            }
            if (gvBill.DataSource != null&&gvBill.ColumnCount>0)
            {
                gvBill.Columns[0].Visible = false;
            }

        }

        #endregion

        #region 表格

        /// <summary>
        /// Double-clicking a bill opens the details tab, whose Selected event loads that bill's
        /// lines.
        /// </summary>
        private void gvBill_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            tabMain.SelectTab(tabMain.TabPages[1]);
        }

        #endregion

        /// <summary>
        /// Fires for either tab, so returning to the bill tab also reloads the details of the
        /// selected bill.
        /// </summary>
        private void tabMain_Selected(object sender, TabControlEventArgs e)
        {
            e.TabPage.Show();//先显示页面：表格初次显示时会重新生成列，丢掉已设的布局
            BindDetailData();
        }

        /// <summary>
        /// Opens the style designer on the current details and chosen style, then reloads the style
        /// list, which resets the selection to the first style.
        /// </summary>
        private void btnEditRS_Click(object sender, EventArgs e)
        {
            ShowEditRS show = new ShowEditRS(CurrentBillType);
            
            DataTable dtSource = (DataTable)gvDetail.DataSource;
            // Adds a usercode column, defaulting to AppUtil.CurrentUserCode, to the bound table so
            // designed styles can refer to it; it is added only once per table.
            if (dtSource != null && !dtSource.Columns.Contains("usercode"))
            {
                DataColumn cUserCode = new DataColumn("usercode");
                cUserCode.DefaultValue = AppUtil.CurrentUserCode;
                dtSource.Columns.Add(cUserCode);
            }
            var style = cbReportStyle.SelectedItem as ComboxItem;
            if (style.IsNull()) return;
            show.DataSource = dtSource;
            //在线时为服务器上的样式编号
            if (IsOnline) show.StyleId = style.Value;
            else show.StyleFileName = style.Value;
            show.ShowDesign();
            
            InitializeData();
        }

        private void tbpDetail_DoubleClick(object sender, EventArgs e)
        {
            // The edit-style button starts hidden; double-clicking the detail bar toggles it.
            btnEditRS.Visible = !btnEditRS.Visible;
        }
        /// <summary>
        /// 在对应的条码张数输入框放入值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gvDetail_SelectionChanged(object sender, EventArgs e)
        {
            if (gvDetail.SelectedRows.Count > 0)
            {
                decimal cnt = Math.Ceiling(gvDetail.SelectedRows[0].Cells["打印张数"].Value.ToDecimal());
                if (cnt < 0) cnt = 0;
                nudPrintCnt.Value = cnt;
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Commits any pending cell edit so that typed counts reach the DataTable before it is
            // handed to ShowEditRS.
            AppUtil.EndGridEdit(gvDetail);
            var style = cbReportStyle.SelectedItem as ComboxItem;
            if (style.IsNull()) return;
            this.Invoke(new Action(() =>
            {
                btnPrint.Enabled = false;
            }));

            ShowEditRS show = new ShowEditRS(CurrentBillType);
            show.DataSource = gvDetail.DataSource as DataTable;
            if (IsOnline)
                show.StyleId = style.Value;
            else
                show.StyleFileName = style.Value;

            show.ShowPrint();

            btnPrint.Enabled = true;
        }

        /// <summary>
        /// Deleting rows in the grid is blocked, so every loaded line stays in the table sent to
        /// print.
        /// </summary>
        private void gvDetail_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            e.Cancel = true;
        }

        private void gvBill_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            string columnName = e.Column.HeaderText;

            if (!AppUtil.REG_INCLUDE_CHN.IsMatch(columnName))
                e.Column.Visible = false;
        }

        private void gvDetail_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            string columnName = e.Column.HeaderText;

            if (!AppUtil.REG_INCLUDE_CHN.IsMatch(columnName))
                e.Column.Visible = false;
        }

        private void nudPrintCnt_ValueChanged(object sender, EventArgs e)
        {
            if (gvDetail.SelectedRows.Count == 0) return;
            // Writes the box's value back to the selected row; when gvDetail_SelectionChanged has
            // just set the box, this writes back the same already-rounded value.
            gvDetail.SelectedRows[0].Cells["打印张数"].Value = Math.Ceiling(nudPrintCnt.Value);
        }

        private void cbCntField_SelectedIndexChanged(object sender, EventArgs e)
        {
            ResetDetailPrintNumber();  
        }

        private void btnSearch_Det_Click(object sender, EventArgs e)
        {
            this.Invoke(new Action(() =>
            {
                btnSearch_Det.Enabled = false;
            }));
            BindDetailData();            
            btnSearch_Det.Enabled = true;

        }

        private void winFormPager1_PageChanged(object sender, EventArgs e)
        {
            // Paging reuses the full search, so filters and sort carry over to the new page.
            btnSearch_Click_1(sender, e);
        }

        private void gvBill_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Column 0 is ignored. The first click sorts ascending, the next descending, and so
            // on.
            if (e.ColumnIndex > 0)
            {
                sortColumn = e.ColumnIndex;
                if (gvBill.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection == SortOrder.Ascending)
                {
                    gvDirection = SortOrder.Descending;
                }
                else
                    gvDirection = SortOrder.Ascending;

                // Returns to page 1 because a new order changes which rows fall on each page.
                winFormPager1.CurrentPage = 1;
                btnSearch_Click_1(sender, e);
            }
        }

        private void btnSaveDisplay_Click(object sender, EventArgs e)
        {
            // Saves gvDetail's column layout under "SDD", the key BindDetailData loads.
            var success = AppUtil.SaveDisplayConfig(gvDetail, "SDD");
            if (success)
            {
                MessageBox.Show("保存成功");
            }
            else
                MessageBox.Show("保存失败");
        }
        #endregion
    }
}
