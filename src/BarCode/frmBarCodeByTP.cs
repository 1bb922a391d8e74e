/*
 * Lists bills of the current bill type in a paged master grid and, on the detail tab, the selected
 * bill's lines with a print count per line that can be adjusted before printing labels through
 * ShowEditRS. Load calls InitializeData to fill the style, warehouse and count-mode choices, then
 * OnRead. The search button, the pager and column-header clicks all run btnSearch_Click_1, which
 * rebuilds the filter from the search controls and the shared sortColumn/gvDirection fields.
 * Selecting a tab rebinds the detail lines from the bill grid's selected row. The selected detail
 * row fills txtBZ, nudPrintCnt and txtBaseBarCode, and edits to those controls write back into
 * that row's 打印张数, 条形码 and 包装数 cells.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using XFrame;
using XFrame.Util;
using XFrame.Win.Forms;

namespace BarCode
{
    public partial class frmBarCodeByTP : BaseForm
    {
        /// <summary>
        /// Backing field for CurrentBillType; while null, the getter builds one from Parameter and
        /// the window title.
        /// </summary>
        private BillType _bt = null;
        /// <summary>
        /// Index of the bill-grid column sorted on the server; -1 means no sort. Only header clicks
        /// on an index above 0 set it, so column 0 is never sorted.
        /// </summary>
        private int sortColumn = -1;
        /// <summary>
        /// Direction used together with sortColumn; each header click flips it based on the glyph
        /// currently shown.
        /// </summary>
        private SortOrder gvDirection = SortOrder.None;

        /// <summary>
        /// 在线模式
        /// </summary>
        public bool IsOnline { get; set; }

        /// <summary>
        /// 当前单据类型
        /// </summary>
        public BillType CurrentBillType
        {
            // The first read with nothing assigned builds the type from Parameter as the code and
            // the form text as the title. Later reads return that same object.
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
            set
            {
                // Assigning null makes the next read rebuild the type from Parameter and Text.
                _bt = value;
            }
        }

        /// <summary>
        /// Builds the controls only; data loading waits for the Load event.
        /// </summary>
        public frmBarCodeByTP()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        private void InitializeData()
        {
            lblBillName.Text = CurrentBillType.Title;

            // Cleared first because btnEditRS_Click calls InitializeData again after style
            // editing, which would otherwise add duplicate items.
            cbReportStyle.Items.Clear();
            BLLBarCode bll = new BLLBarCode();

            //初始化样式
            if (IsOnline)
            {
                // Online, styles come from the server for the bill code: reportname is shown, and
                // id later becomes ShowEditRS.StyleId.
                DataTable dt_rs = bll.GetReportStyle(CurrentBillType.Code);
                foreach (DataRow dr in dt_rs.Rows)
                {
                    cbReportStyle.Items.Add(new ComboxItem()
                    {
                        Text = _c.ToString(dr["reportname"]),
                        Value = _c.ToString(dr["id"])
                    });
                }
            }
            else
            {
                // Offline, each style file becomes an item whose value is its full path, later
                // passed as StyleFileName.
                List<FileInfo> fs = AppUtil.GetPrintStyles(CurrentBillType);
                foreach (FileInfo f in fs)
                {
                    cbReportStyle.Items.Add(new ComboxItem()
                    {
                        Text = f.Name,
                        Value = f.FullName
                    });
                }
            }

            // Selecting the first style means printing works without a choice. With no styles,
            // SelectedItem stays null and btnPrint_Click returns without a message.
            if (cbReportStyle.Items.Count > 0)
            {
                cbReportStyle.SelectedIndex = 0;
            }

            // Only code "TP" gets the warehouse filter and the count-mode selector. Every other
            // code hides the warehouse controls, and cbCntField keeps its designer setting of
            // hidden.
            switch (CurrentBillType.Code)
            {
                case "TP":
                    DataTable dtStore = new BLLBarCode().GetStore();
                    // A blank row at index 0 makes the default choice mean "no warehouse";
                    // BindDetailData adds a warehouse condition only when the value converts to a
                    // number above 0.
                    DataRow drEmpty = dtStore.NewRow();
                    dtStore.Rows.InsertAt(drEmpty, 0);
                    // DisplayMember and ValueMember are set before DataSource so the binding uses
                    // Name and Id from the start.
                    cbx_store.DisplayMember = "Name";
                    cbx_store.ValueMember = "Id";
                    cbx_store.DataSource = dtStore;

                    cbCntField.Visible = true;
                    cbCntField.DisplayMember = "Text";
                    cbCntField.ValueMember = "Value";
                    // "pageqty", listed first and so the default, divides the quantity by the pack
                    // size; "qty" prints one label per unit. Binding can raise
                    // SelectedIndexChanged, which recomputes counts when a detail table is already
                    // bound.
                    cbCntField.DataSource = new List<ComboxItem>() {
                        new ComboxItem("数量/包装数", "pageqty"),
                        new ComboxItem("数量", "qty")
                    };
                    break;
                default:
                    lb_store.Visible = false;
                    cbx_store.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// 搜索单据
        /// </summary>
        private void OnRead()
        {
            // Unlike btnSearch_Click_1, this has no date, customer or creator conditions, and it
            // adds the CurrentBillType.Mid condition, so the form can open on a single bill.
            StringBuilder strFilter = new StringBuilder();

            //单号
            if (txtBillCode.Text != "")
            {
                // Quotes are doubled to keep the text inside the literal, and upper() on both
                // sides makes the match case-insensitive.
                strFilter.Append(" and upper(v.单号) like '%" + txtBillCode.Text.Trim().ToUpper().Replace("'", "''") + "%'");
            }

            // The rent condition is added only when the current rent id has a value.
            if (!string.IsNullOrEmpty(_c.IfNull(AppUtil.CurrentRentId)))
            {
                strFilter.Append(" and v.rentid=" + AppUtil.CurrentRentId);
            }

            if (!string.IsNullOrEmpty(AppUtil.CurrentChainId.ToString()))
            {
                strFilter.Append(" and v.chainid=" + AppUtil.CurrentChainId);
            }

            //指定单据
            if (!string.IsNullOrEmpty(CurrentBillType.Mid))
            {
                strFilter.Append(" and v.id='" + CurrentBillType.Mid.Replace("'", "''") + "'");
            }

            BLLBarCode bll = new BLLBarCode();
            // Asks for the pager's current page at its page size; the empty sort string leaves
            // ordering to the server.
            DataSet ds = bll.GetBarCodeMasterInFo(CurrentBillType.Code, strFilter.ToString(), "", winFormPager1.CurrentPage, (int)winFormPager1.PageSize, "");
            // Zeroed before the null check, so a failed query leaves the pager count at zero.
            winFormPager1.RecordCount = 0;

            if (ds == null)
            {
                gvBill.DataSource = null;
                return;
            }

            // Tables[0] holds the page's bill rows; Tables[1] holds one row whose cn column is the
            // total across all pages, which the pager uses to size itself.
            gvBill.DataSource = ds.Tables[0];

            DataTable tbTotal = ds.Tables[1];
            winFormPager1.RecordCount = _c.ToInt(tbTotal.Rows[0]["cn"]);
            winFormPager1.InitPageInfo();

            //隐藏ID列
            if (gvBill.DataSource != null)
            {
                gvBill.Columns[0].Visible = false;
                foreach (DataGridViewColumn column in gvBill.Columns)
                {
                    // Programmatic mode stops the grid from sorting only the current page locally;
                    // a header click instead runs a server-side sort through
                    // gvBill_ColumnHeaderMouseClick.
                    column.SortMode = DataGridViewColumnSortMode.Programmatic;
                }
            }
        }

        /// <summary>
        /// 重置打印数
        /// </summary>
        private void ResetDetailPrintNumber()
        {
            // Recomputes 打印张数 on the bound detail table when the count mode changes, discarding
            // manual edits. The grid shows the new values through the binding.
            DataTable dt = gvDetail.DataSource as DataTable;
            if (dt == null) { return; }

            string field = _c.IfNull(cbCntField.SelectedValue);

            string code = CurrentBillType.Code;
            switch (code)
            {
                case "TP":
                    // Both columns are required; otherwise the counts stay as they are.
                    if (dt.Columns.Contains("数量") && dt.Columns.Contains("bznumber"))
                    {
                        // In "qty" mode each unit is one label, rounded up: quantity 2.5 gives 3.
                        // The break leaves the switch but still reaches the spinner sync below.
                        if (field.Equals("qty", StringComparison.CurrentCultureIgnoreCase))
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                dr["打印张数"] = 
                                    Math.Ceiling(_c.ToDecimal(dr["数量"]));
                            }
                            break;
                        }

                        foreach (DataRow dr in dt.Rows)
                        {
                            // Pack size 0 or negative counts as 1, so the count becomes the
                            // quantity itself instead of dividing by zero. For example, quantity
                            // 25 with pack 10 gives 3.
                            decimal bz = _c.ToDecimal(dr["bznumber"]);

                            if (bz <= 0) { bz = 1; }

                            dr["打印张数"] = 
                                Math.Ceiling(_c.ToDecimal(dr["数量"]) / bz);
                        }
                    }
                    break;
            }
            
            if (gvDetail.SelectedRows.Count > 0)
            {
                decimal printCount = Math.Ceiling(_c.ToDecimal(gvDetail.SelectedRows[0].Cells["打印张数"].Value));
                // Negative counts are clamped because the spinner's minimum is 0, and
                // NumericUpDown throws on a Value below Minimum.
                if (printCount < 0)
                {
                    printCount = 0;
                }

                // Setting Value raises ValueChanged, which writes the same rounded value back into
                // this row.
                nudPrintCnt.Value = printCount;
            }
        }

        /// <summary>
        /// 绑定明细数据
        /// </summary>
        private void BindDetailData(string prodCode = "",string prodName = "", string barCode = "")
        {
            // With no bill selected, the detail grid keeps whatever it showed before.
            if (gvBill.SelectedRows.Count == 0) { return; }

            // The bill id from the selected row's ID cell ties the detail lines to that bill
            // through v.mid.
            string mid = gvBill.SelectedRows[0].Cells["ID"].Value.ToString();

            string strFilter =
                " and v.mid='" + mid.Replace("'", "''") + "'" +
                "and v.rentid='" + AppUtil.CurrentRentId + "'" +
                "and v.chainid='" + AppUtil.CurrentChainId + "' ";
            
            // Each text filter is a contains-match, added only when its text is non-empty.
            if (!string.IsNullOrEmpty(prodCode))
            {
                strFilter += " and v.配件编码 like '%" + prodCode.Replace("'", "''") + "%'";
            }
            if (!string.IsNullOrEmpty(prodName))
            {
                strFilter += " and v.配件名称 like '%" + prodName.Replace("'", "''") + "%'";
            }
            if (!string.IsNullOrEmpty(barCode))
            {
                strFilter += " and v.基本条码 like '%" + barCode.Replace("'", "''") + "%'";
            }

            // The warehouse condition applies only to "TP" and only when a real warehouse is
            // chosen, not the blank first row.
            if (_c.ToInt(cbx_store.SelectedValue) > 0 && CurrentBillType.Code == "TP")
            {
                strFilter += " and v.wid=" + _c.ToInt(cbx_store.SelectedValue);
            }

            BLLBarCode bll = new BLLBarCode();
            // Page 1 with size 99999 loads up to 99999 lines in one call, so the detail grid is
            // not paged.
            DataSet ds = 
                bll.GetBarCodeDetailInFo(CurrentBillType.Code, strFilter, "", "", 1, 99999);
            // A null result leaves the previous detail rows in place.
            if(ds == null){ return;}
            
            DataTable dt = ds.Tables[0];

            string field = _c.IfNull(cbCntField.SelectedValue);
            
            string code = CurrentBillType.Code;
            switch (code)
            {
                // Repeats the ResetDetailPrintNumber rule on freshly loaded data; keep the two in
                // step when changing it.
                case "TP":
                    if (dt.Columns.Contains("数量") && dt.Columns.Contains("bznumber"))
                    {
                        if (field.Equals("qty", StringComparison.CurrentCultureIgnoreCase))
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                dr["打印张数"] =
                                    Math.Ceiling(_c.ToDecimal(dr["数量"]));
                            }
                        }
                        else
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                decimal bz = _c.ToDecimal(dr["bznumber"]);

                                if (bz <= 0) { bz = 1; }

                                dr["打印张数"] =
                                    Math.Ceiling(_c.ToDecimal(dr["数量"]) / bz);
                            }
                        }

                        // Rewrites 包装数 with the effective pack size, so a missing or zero bznumber
                        // shows as 1. That is the value gvDetail_SelectionChanged copies into
                        // txtBZ.
                        foreach (DataRow dr in dt.Rows)
                        {
                            decimal bz = _c.ToDecimal(dr["bznumber"]);
                            if (bz <= 0) { bz = 1; }

                            dr["包装数"] = bz;
                        }
                    }
                    break;
                case "SE":
                case "SK":
                    // For SE and SK, the column named by the count selector is divided by the pack
                    // size. If the table has no such column, the server's 打印张数 values stay
                    // unchanged.
                    if (dt.Columns.Contains(field) && dt.Columns.Contains("bznumber"))
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            decimal bz = _c.ToDecimal(dr["bznumber"]);
                            if (bz <= 0) { bz = 1; }
                            
                            dr["打印张数"] =
                                Math.Ceiling(_c.ToDecimal(dr[field]) / bz);
                        }
                    }
                    break;
            }
           
            // Binding raises ColumnAdded for each generated column, which hides every column whose
            // header fails AppUtil.REG_INCLUDE_CHN.
            gvDetail.DataSource = dt;
            //仓位设置只读
            if (gvDetail.Columns["仓位"] != null)
            {
                gvDetail.Columns["仓位"].ReadOnly = true;
            }

            if (gvDetail.Columns["基本条码"] != null)
            {
                gvDetail.Columns["基本条码"].ReadOnly = true;
            }

            if (gvDetail.Columns["条形码"] != null)
            {
                // The barcode can't be edited directly; txtBZ_KeyUp rewrites its last three
                // characters from the pack size.
                gvDetail.Columns["条形码"].ReadOnly = true;
            }

            // Applies the layout saved under the fixed key "TPD", the same key
            // btnSaveDisplay_Click writes, whatever the bill type.
            AppUtil.SetDisplayConfig(gvDetail, "TPD");
        }

        /// <summary>
        /// 窗口加载
        /// </summary>
        private void frmBarCodeByTP_Load(object sender, EventArgs e)
        {
            ControlBox = true;
            // Must run before OnRead so the title, styles and warehouse list exist before the
            // first page of bills loads.
            InitializeData();
            OnRead();
        }

        /// <summary>
        /// 查询单据
        /// </summary>
        private void btnSearch_Click_1(object sender, EventArgs e)
        {
            // The handler already runs on the UI thread, so Invoke disables the button
            // synchronously before the query.
            this.Invoke((Action)(() =>
            {
                btnSearch.Enabled = false;
            }));

            StringBuilder strFilter = new StringBuilder();
            if (!String.IsNullOrEmpty(txtCustomer.Text))
            {
                
                // Matches the customer name or, lower-cased, the customer's pinyin code.
                strFilter.Append(
          " and ( v.客户名称 like '%" + txtCustomer.Text.Replace("'", "''") +"%'" +
                                                                            "or lower(v.customerpycode) like '%" + txtCustomer.Text.ToLower().Replace("'", "''") +"%')");
            }

            if (!String.IsNullOrEmpty(txtCreater.Text))
            {
                
                strFilter.Append(
                  " and v.建立人名称 like '%" + txtCreater.Text.Replace("'", "''") + "%'");
            }

            // Both bounds compare yyyy-mm-dd text and are inclusive, so equal begin and end dates
            // return that whole day's bills.
            strFilter.Append(" and to_char(v.开单日期,'yyyy-mm-dd')>= '" + dateBegins.Value.ToString("yyyy-MM-dd") + "'");
            strFilter.Append(" and to_char(v.开单日期,'yyyy-mm-dd')<= '" + dateEnds.Value.ToString("yyyy-MM-dd") + "'");

            //单号
            if (txtBillCode.Text != "")
            {
                // No Mid condition here, so searching or paging drops the single-bill restriction
                // that OnRead applied.
                strFilter.Append(" and upper(v.单号) like '%" + txtBillCode.Text.Trim().ToUpper().Replace("'", "''") + "%'");
            }

            if (!string.IsNullOrEmpty(_c.IfNull(AppUtil.CurrentRentId)))
            {
                strFilter.Append(" and v.rentid=" + AppUtil.CurrentRentId);
            }

            if (!string.IsNullOrEmpty(AppUtil.CurrentChainId.ToString()))
            {
                strFilter.Append(" and v.chainid=" + AppUtil.CurrentChainId);
            }

            string sortString = String.Empty;
            // Sorts by the column's Name on the server, using pinyin collation so Chinese text
            // orders by pronunciation; " desc " is appended only for descending.
            if (sortColumn > 0)
            {
                sortString =
                  string.Format("nlssort({0},'NLS_SORT=SCHINESE_PINYIN_M')", gvBill.Columns[sortColumn].Name);
                if (gvDirection == SortOrder.Descending)
                {
                    sortString += " desc ";
                }
            }
            BLLBarCode bll = new BLLBarCode();
            DataSet ds = bll.GetBarCodeMasterInFo(CurrentBillType.Code, strFilter.ToString(), "", winFormPager1.CurrentPage, (int)winFormPager1.PageSize, sortString);
            winFormPager1.RecordCount = 0;
            // Re-enabled before the null check, so an empty result also leaves the button usable.
            btnSearch.Enabled = true;
            if (ds == null)
            {
                gvBill.DataSource = null;
                return;
            }

            gvBill.DataSource = ds.Tables[0];

            DataTable tbTotal = ds.Tables[1];
            winFormPager1.RecordCount = _c.ToInt(tbTotal.Rows[0]["cn"]);
            winFormPager1.InitPageInfo();

            // The glyph is set after binding so the header shows the active order; the next header
            // click reads it to choose the direction.
            if (sortColumn > 0)
            {
                if (gvDirection == SortOrder.Descending)
                {
                    gvBill.Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Descending;

                }
                else
                {
                    gvBill.Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                }
            }

            //隐藏ID列
            if (gvBill.DataSource != null && gvBill.ColumnCount>0)
            {
                gvBill.Columns[0].Visible = false;
            }
        }

        /// <summary>
        /// 单据表双击事件
        /// </summary>
        private void gvBill_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Switching to the detail tab raises tabMain_Selected, which loads the lines of the
            // selected bill.
            tabMain.SelectTab(tabMain.TabPages[1]);
        }

        /// <summary>
        /// 选择表单事件
        /// </summary>
        private void tabMain_Selected(object sender, TabControlEventArgs e)
        {
            e.TabPage.Show();//先显示页面：表格初次显示时会重新生成列，丢掉已设的布局
            // Runs on every tab selection, including going back to the bill tab, and without the
            // product filters, so earlier detail search text is ignored.
            BindDetailData();
        }

        /// <summary>
        /// 主列表选中改变事件，重绑从表中的数据
        /// </summary>
        private void gvDetail_SelectionChanged(object sender, EventArgs e)
        {
            if (gvDetail.SelectedRows.Count <= 0) { return; }

            // Requires 包装数, 打印张数 and 基本条码 columns. An empty pack shows as "001"; setting Text does
            // not raise KeyUp, so the barcode is left alone.
            string bz = gvDetail.SelectedRows[0].Cells["包装数"].Value.ToString();
            txtBZ.Text = String.IsNullOrEmpty(bz) ? "001" : bz;
            decimal printCount = Math.Ceiling(_c.ToDecimal(gvDetail.SelectedRows[0].Cells["打印张数"].Value));
            if (printCount < 0)
            {
                printCount = 0;
            }
            // Raises ValueChanged, which writes the same rounded count back into this row.
            nudPrintCnt.Value = printCount;

            txtBaseBarCode.Text = gvDetail.SelectedRows[0].Cells["基本条码"].Value.ToString();
        }

        /// <summary>
        /// 打印按钮
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Commits a cell still being edited so a typed count reaches the DataTable before
            // printing.
            AppUtil.EndGridEdit(gvDetail);
            ComboxItem rs = cbReportStyle.SelectedItem as ComboxItem;

            if (_v.IsNull(rs))
            {
                return;
            }

            this.Invoke((Action)(() =>
            {
                btnPrint.Enabled = false;
            }));

            ShowEditRS ser = new ShowEditRS(CurrentBillType);
            ser.DataSource = gvDetail.DataSource as DataTable;
            
            if (ser.DataSource == null)
            {
                MessageBox.Show("没有要打印的数据！");
                btnPrint.Enabled = true;
                return;
            }

            // Matches how InitializeData filled the item values: a server style id online, a file
            // path offline.
            if (IsOnline)
            {
                ser.StyleId = rs.Value;
            }
            else
            {
                ser.StyleFileName = rs.Value;
            }

            StringBuilder sb = new StringBuilder();

            // Builds one "prodid_whid," entry per detail row, e.g. prodid 12 and whid 3 give
            // "12_3,". Both columns must exist in the table.
            foreach (DataRow d in ser.DataSource.Rows)
            {
                sb.AppendFormat("{0}_{1},", _c.ToInt(d["prodid"]), _c.ToInt(d["whid"]));
            }

            // Sent before the print preview opens, for every row whatever its print count.
            new BLLBarCode().UpdateIsReplay(sb.ToString());

            btnPrint.Enabled = true;
            ser.ShowPrint();
        }

        /// <summary>
        /// 编辑样式按钮
        /// </summary> 
        private void btnEditRS_Click(object sender, EventArgs e)
        {
            this.Invoke((Action)(() =>
            {
                btnEditRS.Enabled = false;
            }));

            ShowEditRS ser = new ShowEditRS(CurrentBillType);

            DataTable dt = (DataTable)gvDetail.DataSource;
            // Added once per table; adding a column with DefaultValue gives existing rows the
            // current user code. ColumnAdded applies the same header test to it.
            if (dt != null && !dt.Columns.Contains("usercode"))
            {
                DataColumn userCode = new DataColumn("usercode");
                userCode.DefaultValue = AppUtil.CurrentUserCode;
                dt.Columns.Add(userCode);
            }

            ComboxItem rs = cbReportStyle.SelectedItem as ComboxItem;

            // When no style is selected, the usercode column has already been added and stays on
            // the table.
            if (_v.IsNull(rs))
            {
                btnEditRS.Enabled = true;
                return;
            }
            
            ser.DataSource = dt;
            //在线时为服务器上的样式编号
            if (IsOnline) ser.StyleId = rs.Value;
            else ser.StyleFileName = rs.Value;
            ser.ShowDesign();
            // Reloads the style list so new or changed styles appear; it also rebinds the
            // warehouse and count-mode combos and reselects the first style.
            InitializeData();

            btnEditRS.Enabled = true;
        }

        private void gvDetail_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // Every user delete is cancelled, so the detail rows always match what the server
            // returned.
            e.Cancel = true;
        }

        /// <summary>
        /// 打印清零按钮
        /// </summary>
        private void btnSetEmpty_Click(object sender, EventArgs e)
        {
            DataGridViewCell cell = this.gvDetail.CurrentCell;
            // Clearing the current cell ends any edit so the loop can overwrite that cell too; the
            // cell is restored afterwards.
            gvDetail.CurrentCell = null;

            foreach (DataGridViewRow dr in gvDetail.Rows)
            {
                dr.Cells["打印张数"].Value = 0;
            }

            gvDetail.CurrentCell = cell;
        }

        /// <summary>
        /// 包装数量改变事件
        /// </summary>
        private void txtBZ_KeyUp(object sender, KeyEventArgs e)
        {
            if (gvDetail.SelectedRows.Count <= 0) { return; }
            int packNumber;
            // Text that is not an integer is ignored until it parses.
            if (!int.TryParse(txtBZ.Text, out packNumber)) { return; }
            string packText = packNumber.ToString();
            // Pads to three digits: 5 becomes "005" and 12 becomes "012"; values of four or more
            // digits stay as they are.
            if (packText.Length != 3)
            {
                packText = packText.PadLeft(3, '0');
            }

            // Replacing the text moves the caret, so it is put back at the end for continued
            // typing.
            txtBZ.Text = packText; txtBZ.SelectionStart = txtBZ.Text.Length;

            string barcode = gvDetail.SelectedRows[0].Cells["条形码"].Value.ToString();
            // Requires a barcode of at least three characters; its last three are replaced by the
            // padded pack, e.g. "ABC123" with pack 5 becomes "ABC005". The print count is
            // recomputed only on Leave.
            barcode = barcode.Substring(0, barcode.Length - 3);
            gvDetail.SelectedRows[0].Cells["条形码"].Value = barcode + packText;
            gvDetail.SelectedRows[0].Cells["包装数"].Value = packText;
        }

        /// <summary>
        /// 编辑设置可见性
        /// </summary>
        private void tbpDetail_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking the panel toggles the style-edit button, which the designer hides.
            btnEditRS.Visible = !btnEditRS.Visible;
        }

        /// <summary>
        /// 按包装数重算打印张数
        /// </summary>
        private void txtBZ_Leave(object sender, EventArgs e)
        {
            decimal bz = _c.ToDecimal(txtBZ.Text);

            // Only the selected row is recomputed; other rows keep their counts.
            if (gvDetail.SelectedRows.Count > 0 && gvDetail.Columns.Contains("数量"))
            {
                decimal count = _c.ToDecimal(gvDetail.SelectedRows[0].Cells["数量"].Value);
                // Here the line's quantity is divided by the pack size, e.g. quantity 10 and pack
                // 3 gives 4. A pack of 0 or unreadable text gives 0.
                gvDetail.SelectedRows[0].Cells["打印张数"].Value = (bz == 0 ? 0 : Math.Ceiling(count / bz));
            }
        }

        private void gvBill_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            string headerText = e.Column.HeaderText;
            // Columns whose header fails AppUtil.REG_INCLUDE_CHN stay in the table but are hidden.
            if (!AppUtil.REG_INCLUDE_CHN.IsMatch(headerText))
            {
                e.Column.Visible = false;
            }
        }

        private void gvDetail_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            string headerText = e.Column.HeaderText;
            // Hidden columns such as prodid, whid and bznumber remain in the table, and printing
            // and the count rules still read them.
            if (!AppUtil.REG_INCLUDE_CHN.IsMatch(headerText))
            {
                e.Column.Visible = false;
            }
        }

        private void nudPrintCnt_ValueChanged(object sender, EventArgs e)
        {
            if (gvDetail.SelectedRows.Count <= 0) { return; }
            // Writes the spinner value into the selected row; the ceiling keeps it a whole number.
            gvDetail.SelectedRows[0].Cells["打印张数"].Value =
                Math.Ceiling(nudPrintCnt.Value);
        }

        private void cbCntField_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching the mode recomputes every row, overwriting counts edited by hand.
            ResetDetailPrintNumber();
        }

        private void btnSearch_Det_Click(object sender, EventArgs e)
        {
            this.Invoke((Action)(() =>
            {
                btnSearch_Det.Enabled = false;
            }));

            // Empty boxes add no condition, so clicking with all three empty reloads every line of
            // the bill.
            BindDetailData(txtProdCode.Text, txtProdName.Text, txtBarCode.Text);
            btnSearch_Det.Enabled = true;
        }

        private void winFormPager1_PageChanged(object sender, EventArgs e)
        {
            // Reruns the full search with the current filters and sort, not OnRead.
            btnSearch_Click_1(sender, e);
        }

        private void gvBill_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Column 0 is ignored. A column showing ascending switches to descending, and any
            // other state switches to ascending, so a first click sorts ascending.
            if(e.ColumnIndex >0){
            sortColumn = e.ColumnIndex;
            if (gvBill.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection == SortOrder.Ascending)
            {
                gvDirection = SortOrder.Descending;
            }

            else
            {
                gvDirection = SortOrder.Ascending;

            }
            // Returns to page 1 because the new order changes which rows each page holds.
            winFormPager1.CurrentPage = 1;
            btnSearch_Click_1(sender, e);
            }
        }

        private void btnSaveDisplay_Click(object sender, EventArgs e)
        {
            // Saves the detail grid layout under "TPD", which BindDetailData applies on each bind.
            bool resultSave = AppUtil.SaveDisplayConfig(gvDetail, "TPD");
            if (resultSave)
            {
                MessageBox.Show("保存成功");
            }
            else
            {
                MessageBox.Show("保存失败");
            }
        }

    }
}
