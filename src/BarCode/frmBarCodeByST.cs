/*
 * Lets a user find bills, page through them in gvBill, load their detail lines into gvDetail,
 * adjust print counts and pack sizes per line, and send the lines to a report style to print or
 * design. On load, InitializeData fills the report-style, store, count-field, payment and route
 * lists, and btnSearch_Click then builds a SQL filter string and fetches one page of bills.
 * Switching tabs calls BindDetailData, which loads lines for the highlighted bill, or for every
 * ticked bill when IsMergePrint is 1, and fills 打印张数 for each line. The handlers share
 * IsMergePrint, sortColumn, gvDirection and CurrentBillType. Printing first writes the print
 * counts back through BLLBarCode and only then opens the print dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Stimulsoft.Report;
using Newtonsoft.Json;
using XFrame.Util;
using XFrame.Json;
using System.Data;
using System.Text;
using XFrame.Win.Forms;
using System.Linq;
using System.IO;
using Stimulsoft.Report.Print;

namespace BarCode
{
    public partial class frmBarCodeByST : BaseForm
    {
        /// <summary>
        /// Backing field for CurrentBillType; it stays null until the first read or an explicit
        /// assignment.
        /// </summary>
        BillType _bt = null;
        /// <summary>
        /// Chooses where report styles come from and whether ShowEditRS receives a StyleId (online)
        /// or a StyleFileName (offline).
        /// </summary>
        public bool IsOnline { get; set; } = false;
        /// <summary>
        /// On first read, builds a BillType from Parameter and the form's Text. A caller that wants
        /// another code or Mid must assign the property before Load; once built, later changes to
        /// Parameter or Text are not picked up.
        /// </summary>
        public BillType CurrentBillType
        {
            get
            {
                if (_bt == null)
                {
                    _bt = new BillType();
                    _bt.Code = Parameter;
                    _bt.Title = Text;
                }
                return _bt;
            }
            set
            {
                _bt = value;
            }
        }

        /// <summary>
        /// 1 means merge mode, in which BindDetailData loads lines for all ticked bills.
        /// btnMerge_Click sets it to 1, and every run of btnSearch_Click, including page changes,
        /// sets it back to 0.
        /// </summary>
        public int IsMergePrint { get; set; } = 0;

        public frmBarCodeByST()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void InitializeData()
        {
            lblBillName.Text = CurrentBillType.Title;
            // InitializeData runs again after the style designer closes, so the items are cleared
            // first to avoid duplicates.
            cbReportStyle.Items.Clear();

            BLLBarCode bllBarCode = new BLLBarCode();
            // Online, each style row supplies reportname as the text and id as the value. Offline,
            // each style file for the bill type is listed with its full path as the value.
            // btnPrint_Click and btnEditRS_Click pass this value on.
            if (IsOnline)
            {
                DataTable dt = bllBarCode.GetReportStyle(CurrentBillType.Code);
                
                foreach (DataRow item in dt.Rows)
                {
                    cbReportStyle.Items.Add(new ComboxItem { Text = _c.ToString(item["reportname"]), Value = _c.ToString(item["id"]) });
                }
            }
            else
            {
                List<FileInfo> fls = AppUtil.GetPrintStyles(CurrentBillType);
                foreach (FileInfo item in fls)
                {
                    cbReportStyle.Items.Add(new ComboxItem { Text = item.Name, Value = item.FullName });
                }
            }
            if (cbReportStyle.Items.Count > 0)
            {
                // With a style preselected, printing needs no extra choice. With no styles,
                // SelectedItem stays null and both print and design return early.
                cbReportStyle.SelectedIndex = 0;
            }

            // Only bill code "ST" gets the store filter and the count-field choice. The empty row
            // inserted at index 0 lets the store combo represent "no store".
            if (CurrentBillType.Code == "ST")
            {
                DataTable dtstore = new BLLBarCode().GetStore();
                DataRow drst = dtstore.NewRow();
                dtstore.Rows.InsertAt(drst, 0);
                this.cbx_store.DisplayMember = "Name";
                this.cbx_store.ValueMember = "Id";
                this.cbx_store.DataSource = dtstore;

                // If binding this list triggers cbCntField_SelectedIndexChanged,
                // ResetDetailPrintNumber returns at once while gvDetail has no table, so nothing
                // is recomputed yet.
                cbCntField.Visible = true;
                cbCntField.DisplayMember = "Text";
                cbCntField.ValueMember = "Value";
                // The value "qty" prints one label per unit of 数量. Any other value, including
                // "pageqty", divides 数量 by the pack count.
                cbCntField.DataSource = new List<ComboxItem> {
                    new ComboxItem("数量/包装数","pageqty"),
                    new ComboxItem("数量","qty")
                };
            }
            else
            {
                // For other bill types, cbCntField also stays hidden and unbound, so its
                // SelectedValue is null and the count-field value read elsewhere is built from
                // null.
                this.lb_store.Visible = false;
                this.cbx_store.Visible = false;
            }

            //获取结算方式、线路
            DataSet ds = bllBarCode.GetPaymentAndRoute();
            // Each returned table gets an empty row at index 0 so the dropdown can show nothing;
            // btnSearch_Click skips the payment and route filters when the combo text is empty.
            // Tables are matched by name case-insensitively, and the row-count checks always pass
            // after the insert.
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataTable dt in ds.Tables)
                {
                    DataRow row = dt.NewRow();
                    dt.Rows.InsertAt(row, 0);
                    if (dt.TableName.Equals("payment", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            ddlPayment.DataSource = dt;
                            ddlPayment.DisplayMember = "name";
                            ddlPayment.ValueMember = "id";
                        }
                    }
                    else if (dt.TableName.Equals("route", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            ddlRoute.DataSource = dt;
                            ddlRoute.DisplayMember = "name";
                            ddlRoute.ValueMember = "id";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 查询订单
        /// </summary>
        private void OnRead()
        {
            // Builds the bill-number, stock-in date, tenant, chain and Mid filters that
            // btnSearch_Click also uses, but without the customer, payment, route, creator and
            // bill-date filters or a sort.
            StringBuilder strSql = new StringBuilder();

            if (txtBillCode.Text != "")
            {
                // The bill number is matched as an upper-case substring, and single quotes are
                // doubled so the text stays inside the SQL literal.
                strSql.Append(" and upper(v.单号) like '%" + txtBillCode.Text.Trim().ToUpper().Replace("'", "''") + "%'");
            }

            #region 日期
            // Both sides are compared as yyyy-MM-dd strings, which sort the same way as dates, so
            // each end of the range includes the whole day.
            DateTime stockInBegin = dtpDateBegin.Value.Date, stockInEnd = dtpDateEnd.Value.Date;
            strSql.Append(" and to_char(v.入库日期,'yyyy-mm-dd')>= '" + stockInBegin.ToString("yyyy-MM-dd") + "'");
            strSql.Append(" and to_char(v.入库日期,'yyyy-mm-dd')<= '" + stockInEnd.ToString("yyyy-MM-dd") + "'");
            if (!string.IsNullOrEmpty(_c.IfNull(AppUtil.CurrentRentId)))
            {
                strSql.Append(" and v.rentid=" +AppUtil.CurrentRentId);
            }
            if (!string.IsNullOrEmpty(AppUtil.CurrentChainId.ToString()))
            {
                strSql.Append(" and v.chainid=" + AppUtil.CurrentChainId);
            }
            #endregion

            // A non-empty Mid on the bill type narrows the search to that one bill id.
            if (!string.IsNullOrEmpty(CurrentBillType.Mid))
            {
                strSql.Append(" and v.id=" + CurrentBillType.Mid);
            }

            BLLBarCode bllBarCode = new BLLBarCode();
            // Table 0 holds the rows of the requested page and table 1 a single row whose "cn" is
            // the total count for the pager. RecordCount is zeroed before the null check so a
            // failed query leaves the pager empty.
            DataSet ds = bllBarCode.GetBarCodeMasterInFo(CurrentBillType.Code, strSql.ToString(), "", winFormPager1.CurrentPage, (int)winFormPager1.PageSize, "");
            winFormPager1.RecordCount = 0;
            if (ds == null)
            {
                gvBill.DataSource = null;
                return;
            }
            gvBill.DataSource = ds.Tables[0];
            DataTable dtPage = ds.Tables[1];
            winFormPager1.RecordCount = _c.ToInt(dtPage.Rows[0]["cn"]);
            winFormPager1.InitPageInfo();

            if (gvBill.DataSource != null)
            {
                // AddCheckBoxColumn skips an existing check column, so repeated searches add it
                // only once. Programmatic sort mode stops the grid from sorting locally.
                AddCheckBoxColumn();
                foreach (DataGridViewColumn dc in gvBill.Columns)
                {
                    dc.SortMode = DataGridViewColumnSortMode.Programmatic;
                }
            }
        }

        /// <summary>
        /// Recomputes 打印张数 in the bound detail table after the count field changes, using the ST
        /// rules of BindDetailData, then copies the selected row's count into nudPrintCnt. Manual
        /// edits to 打印张数 are overwritten.
        /// </summary>
        private void ResetDetailPrintNumber()
        {
            DataTable dt = gvDetail.DataSource as DataTable;
            if (dt == null)
            {
                return;
            }
            string countField = _c.IfNull(cbCntField.SelectedValue);
            switch (CurrentBillType.Code)
            {
                case "ST":
                    if (dt.Columns.Contains("数量") && dt.Columns.Contains("bznumber"))
                    {
                        if (countField.Equals("qty", StringComparison.CurrentCultureIgnoreCase))
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                dr["打印张数"] = Math.Ceiling(_c.ToDecimal(dr["数量"]));
                            }
                        }
                        else
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                // Example: 数量 10 and bznumber 3 gives Math.Ceiling(10/3) = 4
                                // pages. A bznumber of 0 or below counts as 1, so 数量 10 then gives
                                // 10 pages.
                                decimal bznumber = _c.ToDecimal(dr["bznumber"]);
                                if (bznumber <= 0)
                                {
                                    bznumber = 1;
                                }
                                dr["打印张数"] = Math.Ceiling(_c.ToDecimal(dr["数量"]) / bznumber);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            if (gvDetail.SelectedRows.Count > 0)
            {
                // nudPrintCnt accepts 0 to 9999, so a negative count is raised to 0. Setting Value
                // fires nudPrintCnt_ValueChanged, which writes the same count back to the row.
                decimal iPrintCnt = Math.Ceiling(_c.ToDecimal(gvDetail.SelectedRows[0].Cells["打印张数"].Value));
                if (iPrintCnt < 0)
                {
                    iPrintCnt = 0;
                }
                nudPrintCnt.Value = iPrintCnt;
            }
         }

        /// <summary>
        /// 装载明细数据
        /// </summary>
        /// <param name="prodCode">零件编码</param>
        /// <param name="prodName">零件名称</param>
        /// <param name="barCode">条码</param>
        void BindDetailData(string prodCode = "", string prodName = "", string barCode = "")
        {
            // A highlighted bill row is needed even in merge mode; otherwise the method returns
            // and the grid keeps its previous lines.
            if (gvBill.SelectedRows.Count == 0)
            {
                return;
            }

            string strWhere = string.Empty;
            var lstMids = GetMids();
            // Merge mode uses the IN list of the ticked bills.
            if (IsMergePrint == 1 && lstMids.Count > 0)
            {
                strWhere += " and v.mid in(" + string.Join(",", lstMids.ToArray()) + ")";
            }
            else
            {
                string id = gvBill.SelectedRows[0].Cells["ID"].Value.ToString();
                // Without merge mode only the highlighted bill row is used, even if bills are
                // ticked. The "ID" cell must hold a value, because a null would throw here.
                strWhere += " and v.mid=" + id;
            }
            // Unlike the bill search, tenant and chain are always appended here, even when empty.
            strWhere += " and v.rentid="+ AppUtil.CurrentRentId +" and v.chainid=" + AppUtil.CurrentChainId + " ";

            // Each optional filter is a substring match on its column, with single quotes doubled.
            if (!string.IsNullOrEmpty(prodCode))
            {
                strWhere += " and v.配件编码 like '%" + prodCode.Replace("'", "''") + "%'";
            }
            if (!string.IsNullOrEmpty(prodName))
            {
                strWhere += " and v.配件名称 like '%" + prodName.Replace("'", "''") + "%'";
            }
            if (!string.IsNullOrEmpty(barCode))
            {
                strWhere += " and v.基本条码 like '%" + barCode.Replace("'", "''") + "%'";
            }
            // The store filter applies only to ST and only when the selected store value is
            // positive, so the empty first row adds no filter.
            if (_c.ToInt(cbx_store.SelectedValue) > 0 & CurrentBillType.Code == "ST")
            {
                strWhere = strWhere + " and v.wid=" + cbx_store.SelectedValue;
            }

            BLLBarCode bllBarCode = new BLLBarCode();
            // Page 1 with a page size of 99999 loads all matching lines in one call; the detail
            // grid is not paged.
            DataSet ds = bllBarCode.GetBarCodeDetailInFo(CurrentBillType.Code, strWhere, "", "", 1, 99999);
            if (ds == null)
            {
                return;
            }
            DataTable dt = ds.Tables[0];
            string countField = _c.IfNull(cbCntField.SelectedValue);
            switch (CurrentBillType.Code)
            {
                case "ST":
                    // For ST, 打印张数 comes from 数量 according to the count field, and then 包装数 is set
                    // from bznumber, again with 0 or below replaced by 1. Example: 数量 5 with
                    // bznumber 0 gives 包装数 1 and 打印张数 5.
                    if (dt.Columns.Contains("数量") && dt.Columns.Contains("bznumber"))
                    {
                        if (countField.Equals("qty", StringComparison.CurrentCultureIgnoreCase))
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                dr["打印张数"] = Math.Ceiling(_c.ToDecimal(dr["数量"]));
                            }
                        }
                        else
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                decimal bznumber = _c.ToDecimal(dr["bznumber"]);
                                if (bznumber <= 0)
                                {
                                    bznumber = 1;
                                }
                                dr["打印张数"] = Math.Ceiling(_c.ToDecimal(dr["数量"]) / bznumber);
                            }
                        }
                        foreach (DataRow dr in dt.Rows)
                        {
                            decimal bznumber = _c.ToDecimal(dr["bznumber"]);
                            if (bznumber <= 0)
                            {
                                bznumber = 1;
                            }
                            dr["包装数"] = bznumber;
                        }
                    }
                    break;
                case "SE":
                case "SK":
                    // For SE and SK the count column is whatever cbCntField holds. cbCntField is
                    // only filled for ST, so here countField is usually empty and the block is skipped
                    // unless a column with that name exists.
                    if (dt.Columns.Contains(countField) && dt.Columns.Contains("bznumber"))
                    {
                        //数量/包装数，向上取整 
                        foreach (DataRow dr in dt.Rows)
                        {
                            decimal bznumber = _c.ToDecimal(dr["bznumber"]);
                            if (bznumber <= 0)
                            {
                                bznumber = 1;
                            }
                            dr["打印张数"] = Math.Ceiling(_c.ToDecimal(dr[countField]) / bznumber);
                        }
                    }
                    break;
                default:
                    break;
            }
            // Binding raises ColumnAdded for each column, which hides some of them. For ST the
            // "cb_checks" column is added afterwards, and btnPrint_Click uses it to pick the lines
            // to print.
            gvDetail.DataSource = dt;
            if (CurrentBillType.Code == "ST")
                gvDetailAddButton();

            // These code columns are made read-only; the barcode changes only through txtBZ_KeyUp.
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
                gvDetail.Columns["条形码"].ReadOnly = true;
            }
            if (gvDetail.Columns["配件资料供应商"] != null)
            {
                gvDetail.Columns["配件资料供应商"].Visible = false;
            }

            DataTable dtPara = AppUtil.UserParameters;
            if (dtPara != null && dtPara.Rows.Count > 0)
            {
                // 配件资料供应商 is hidden above and shown again only when UserParameters contains a row
                // with key 'VendorSecret'.
                DataRow[] drs = dtPara.Select("key='VendorSecret'");
                if (drs.Length > 0)
                {
                    if (gvDetail.Columns["配件资料供应商"] != null)
                    {
                        gvDetail.Columns["配件资料供应商"].Visible = true;
                    }
                }
            }
            // The saved layout for key "STD" is applied last, after all columns exist and
            // visibility is set. btnSaveDisplay_Click saves under the same key.
            AppUtil.SetDisplayConfig(this.gvDetail, "STD");
        }

        private void frmBarCodeByBill_Load(object sender, EventArgs e)
        {
            ControlBox = true;
            // Only the stock-in range is preset, to the last seven days; dateBegin and dateEnd
            // keep whatever values they already hold.
            dtpDateBegin.Value = DateTime.Now.Date.AddDays(-7);
            InitializeData();
            // The first search runs after InitializeData, so the payment and route combos already
            // have their empty first row.
            btnSearch_Click(sender, e);
        }

        #region 单据
        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Invoke runs the lambda synchronously on the UI thread, so the button is disabled
            // before the query starts.
            Invoke(new Action(() => { btnSearch.Enabled = false; }));
            // Any new search, page change or sort ends merge mode.
            IsMergePrint = 0;

            #region 单据查询
            DateTime beginDate, endDate;
            StringBuilder strSql = new StringBuilder();

            if (!String.IsNullOrEmpty(txtCustomer.Text))
            {
                // The customer text is matched as typed against 客户名称 and in lower case against
                // customerpycode.
                strSql.Append(string.Format(" and ( v.客户名称 like '%{0}%'or lower(v.customerpycode) like '%{1}%')", txtCustomer.Text.Replace("'", "''"), txtCustomer.Text.ToLower().Replace("'", "''")));
            }
            // Payment and route are matched exactly by their displayed text, not by their id
            // values.
            if (!String.IsNullOrEmpty(ddlPayment.Text))
            {
                strSql.Append(string.Format(" and v.结算方式 = '{0}'", ddlPayment.Text.Trim().Replace("'", "''")));
            }
            if (!String.IsNullOrEmpty(ddlRoute.Text))
            {
                strSql.Append(string.Format(" and v.线路 = '{0}'", ddlRoute.Text.Trim().Replace("'", "''")));
            }
            if (!String.IsNullOrEmpty(txtCreater.Text))
            {
                strSql.Append(string.Format(" and v.建立人名称 like '%{0}%'", txtCreater.Text.Replace("'", "''")));
            }

            #region 日期
            beginDate = dateBegin.Value.Date;
            endDate = dateEnd.Value.Date;
            strSql.Append(" and to_char(v.开单日期,'yyyy-mm-dd')>= '" + beginDate.ToString("yyyy-MM-dd") + "'");
            strSql.Append(" and to_char(v.开单日期,'yyyy-mm-dd')<= '" + endDate.ToString("yyyy-MM-dd") + "'");
            #endregion

            if (txtBillCode.Text != "")
            {
                strSql.Append(" and upper(v.单号) like '%" + txtBillCode.Text.Trim().ToUpper().Replace("'", "''") + "%'");
            }

            #endregion

            #region 入库日期
            DateTime stockInBegin = dtpDateBegin.Value.Date, stockInEnd = dtpDateEnd.Value.Date;
            strSql.Append(" and to_char(v.入库日期,'yyyy-mm-dd')>= '" + stockInBegin.ToString("yyyy-MM-dd") + "'");
            strSql.Append(" and to_char(v.入库日期,'yyyy-mm-dd')<= '" + stockInEnd.ToString("yyyy-MM-dd") + "'");

            if (!string.IsNullOrEmpty(_c.IfNull(AppUtil.CurrentRentId)))
            {
                strSql.Append(" and v.rentid=" + AppUtil.CurrentRentId);
            }
            if (!string.IsNullOrEmpty(AppUtil.CurrentChainId.ToString()))
            {
                strSql.Append(" and v.chainid=" + AppUtil.CurrentChainId);
            }
            if (!string.IsNullOrEmpty(CurrentBillType.Mid))
            {
                strSql.Append(" and v.id=" + CurrentBillType.Mid);
            }

            string sort = string.Empty;
            // sortColumn 0 means no sort; column 0 is the check column once it exists. The grid
            // column Name is used as the SQL column and wrapped in nlssort with SCHINESE_PINYIN_M,
            // so Chinese text is ordered by pinyin.
            if (sortColumn > 0)
            {
                sort = string.Format(@"nlssort({0},'NLS_SORT=SCHINESE_PINYIN_M')", gvBill.Columns[sortColumn].Name);
                if (gvDirection == SortOrder.Descending)
                {
                    sort += " desc ";
                }
            }
            #endregion
            
            BLLBarCode bllBarCode = new BLLBarCode();
            DataSet ds = bllBarCode.GetBarCodeMasterInFo(CurrentBillType.Code, strSql.ToString(), "", winFormPager1.CurrentPage, (int)winFormPager1.PageSize, sort);
            winFormPager1.RecordCount = 0;
            // The button is re-enabled before the null check, so both outcomes leave it enabled.
            btnSearch.Enabled = true;
            if (ds == null)
            {
                gvBill.DataSource = null;
                return;
            }
            gvBill.DataSource = ds.Tables[0];
            DataTable dtPage = ds.Tables[1];
            winFormPager1.RecordCount = _c.ToInt(dtPage.Rows[0]["cn"]);
            winFormPager1.InitPageInfo();

            // The glyph is set again after binding because gvBill_ColumnHeaderMouseClick reads it
            // to choose the next direction.
            if(sortColumn>0)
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

            if (gvBill.DataSource != null && gvBill.ColumnCount > 0)
            {
                AddCheckBoxColumn();
                foreach (DataGridViewColumn dc in gvBill.Columns)
                {
                    dc.SortMode = DataGridViewColumnSortMode.Programmatic;
                }
            }
        }

        /// <summary>
        /// 单据头添加勾选按钮
        /// </summary>
        private void AddCheckBoxColumn()
        {
            // The column is inserted at index 0 only once, and its DataPropertyName "ids" binds it
            // to a data column of that name when the table has one. GetMids reads the tick state
            // from it.
            if (!gvBill.Columns.Contains("cb_check"))
            {
                DataGridViewCheckBoxColumn col = new DataGridViewCheckBoxColumn();
                col.HeaderText = "选择";
                col.Name = "cb_check";

                col.FalseValue = false;
                col.TrueValue = true;
                col.DataPropertyName = "ids";
                gvBill.Columns.Insert(0, col);
            }
        }
        /// <summary>
        /// 明细添加选择
        /// </summary>
        private void gvDetailAddButton()
        {
            // Same pattern for the detail grid with "cb_checks"; clicking its header ticks or
            // clears all rows in gvDetail_ColumnHeaderMouseClick.
            if (!gvDetail.Columns.Contains("cb_checks"))
            {
                DataGridViewCheckBoxColumn col = new DataGridViewCheckBoxColumn();
                col.HeaderText = "全选";
                col.Name = "cb_checks";

                col.FalseValue = false;
                col.TrueValue = true;
                col.DataPropertyName = "ids";
                gvDetail.Columns.Insert(0, col);
            }
        }

        /// <summary>
        /// Returns the id of each ticked bill on the loaded page only, since gvBill holds one page.
        /// The list is empty when the grid is unbound or nothing is ticked.
        /// </summary>
        private List<int> GetMids()
        {
            List<int> list = new List<int>();
            DataTable dtHeader = gvBill.DataSource as DataTable;
            if (dtHeader != null && dtHeader.Rows.Count > 0)
            {
                for (int i = 0; i < gvBill.Rows.Count; i++)
                {
                    if (_c.ToBoolean(gvBill.Rows[i].Cells["cb_check"].Value))
                    {
                        list.Add(_c.ToInt(gvBill.Rows[i].Cells["id"].Value));
                    }
                }
            }
            return list;
        }

        private void gvBill_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Switching to the detail tab raises tabMain.Selected, which loads the lines of the
            // highlighted bill.
            tabMain.SelectTab(tabMain.TabPages[1]);
        }
        #endregion

        #region 明细
        private void tabControl1_Selected(object sender, TabControlEventArgs e)
        {
            e.TabPage.Show();//先显示页面：表格初次显示时会重新生成列，丢掉已设的布局
            // Runs when either tab is selected, so going back to the bill tab also reloads the
            // details with no product filters.
            BindDetailData();
        }

        /// <summary>
        /// 行选中后刷新包装数
        /// </summary>
        private void gvDetail_SelectionChanged(object sender, EventArgs e)
        {
            if (gvDetail.SelectedRows.Count > 0)
            {
                // Mirrors the selected line into the editors, showing "001" when 包装数 is empty.
                // Setting txtBZ.Text does not raise KeyUp, so the barcode is left unchanged.
                string packSize = gvDetail.SelectedRows[0].Cells["包装数"].Value.ToString();
                txtBZ.Text = string.IsNullOrEmpty(packSize) ? "001" : packSize;

                decimal iPrintCnt = Math.Ceiling(_c.ToDecimal(gvDetail.SelectedRows[0].Cells["打印张数"].Value));
                if (iPrintCnt < 0)
                {
                    iPrintCnt = 0;
                }
                // nudPrintCnt_ValueChanged fires here and writes the same count back to the cell.
                nudPrintCnt.Value = iPrintCnt;
                txtBaseBarCode.Text = gvDetail.SelectedRows[0].Cells["基本条码"].Value.ToString();
            }

        }

        private void gvDetail_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            //点击第一列全选
            if (e.ColumnIndex == 0 && gvDetail.Rows.Count > 0 && gvDetail.Columns.Contains("cb_checks"))
            {
                if (gvDetail.CurrentCell != null) gvDetail.CurrentCell.OwningColumn.Selected = false;
                // Toggles every row based on the first row: if it is ticked, all rows are cleared;
                // otherwise all are ticked. EndEdit commits the values shown in the grid.
                if (_c.ToBoolean(gvDetail.Rows[0].Cells["cb_checks"].Value))
                {
                    foreach (DataGridViewRow dr in gvDetail.Rows)
                    {
                        dr.Cells["cb_checks"].Value = false;
                    }
                }
                else
                {
                    foreach (DataGridViewRow dr in gvDetail.Rows)
                    {
                        dr.Cells["cb_checks"].Value = true;
                    }
                }
                gvDetail.EndEdit();
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Pending grid edits, such as ticks and counts, are committed before the data is read.
            AppUtil.EndGridEdit(gvDetail);
            ComboxItem fileName = cbReportStyle.SelectedItem as ComboxItem;
            if (_v.IsNull(fileName))
            {
                return;
            }
            Invoke(new Action(() => { btnPrint.Enabled = false; }));
            var printHelper = new ShowEditRS(CurrentBillType);
            if (CurrentBillType.Code == "ST")
            {
                DataTable dt = gvDetail.DataSource as DataTable;
                if (dt == null)
                {
                    MessageBox.Show("没有要打印的数据！");
                    btnPrint.Enabled = true;
                    return;
                }
                DataTable dtPrintRS = new DataTable();
                DataRow drNew = dt.NewRow();
                // For ST only the ticked lines are copied into a clone of the table. All other
                // bill types print the whole bound table.
                if (dt != null && dt.Rows.Count > 0)
                {
                    dtPrintRS = dt.Clone();
                    for (int i = 0; i < gvDetail.Rows.Count; i++)
                    {
                        if (_c.ToBoolean(gvDetail.Rows[i].Cells["cb_checks"].Value))
                        {
                            // The data row is found by detailId, not by grid position, so a
                            // reordered grid still maps to the correct row; if several rows match,
                            // the first one is used.
                            var dr = dt.Select(string.Format("detailId='{0}'", _c.IfNull(gvDetail.Rows[i].Cells["detailId"].Value)));
                            if (dr.Length > 0)
                            {
                                drNew = dr[0];
                                dtPrintRS.ImportRow(drNew);
                            }
                        }
                    }
                }
                if (dtPrintRS.Rows.Count <= 0)
                {
                   MessageBox.Show("请选择要打印的数据！");
                    btnPrint.Enabled = true;
                    return;
                }
                // dtPrintRS holds copies of the rows, so the reload after the count update does
                // not change what is printed.
                printHelper.DataSource = dtPrintRS;
            }
            else
            {
                printHelper.DataSource = gvDetail.DataSource as DataTable;
                if (printHelper.DataSource == null)
                {
                    MessageBox.Show("没有要打印的数据！");
                    btnPrint.Enabled = true;
                    return;
                }
            }
            if (IsOnline)
            {
                // Online the style id is passed on; offline the full file path is.
                printHelper.StyleId = fileName.Value;
            }
            else
            {
                printHelper.StyleFileName = fileName.Value;
            }
            StringBuilder sb = new StringBuilder(256);
            List<string> strPrintNumRecords = new List<string>();
            foreach (DataRow dr in printHelper.DataSource.Rows)
            {
                sb.AppendFormat("{0}_{1},", _c.ToInt(dr["detailId"]), _c.ToInt(dr["打印张数"]));
            }
            string jsonPrintNumRecords = JsonUtil.ObjectToJson(strPrintNumRecords);
            var bbc = new BLLBarCode();
            if (bbc.UpdatePrintNumByST(sb.ToString(), jsonPrintNumRecords) == 1)
            {
                // When the update returns 1, the details are reloaded with the current filter
                // boxes. For non-ST bills printHelper keeps the table bound before the reload.
                BindDetailData(txtProdCode.Text, txtProdName.Text, txtBarCode.Text);
            }
            //修改实物售出条码替换标识
            StringBuilder sbIsReplay = new StringBuilder(256);
            foreach (DataRow dr in printHelper.DataSource.Rows)
            {
                // Sends "prodid_wid," pairs for each printed line, in the same comma-terminated
                // format.
                sbIsReplay.AppendFormat("{0}_{1},", _c.ToInt(dr["prodid"]), _c.ToInt(dr["wid"]));
            }
            bbc.UpdateIsReplay(sbIsReplay.ToString());

            // The button is re-enabled before the print dialog opens.
            btnPrint.Enabled = true;
            printHelper.ShowPrint();
        }

        private void btnEditRS_Click(object sender, EventArgs e)
        {
            var printHelper = new ShowEditRS(CurrentBillType);
            DataTable dt = (DataTable)gvDetail.DataSource;
            // Adds a usercode column to the bound table, defaulting to the current user code, so
            // report designs can use it; the column stays in the table afterwards.
            if (dt != null && !dt.Columns.Contains("usercode"))
            {
                DataColumn dcNew = new DataColumn("usercode");
                dcNew.DefaultValue = AppUtil.CurrentUserCode;
                dt.Columns.Add(dcNew);
            }
            ComboxItem fileName = cbReportStyle.SelectedItem as ComboxItem;
            if (_v.IsNull(fileName))
            {
                return;
            }
            Invoke(new Action(() => { btnEditRS.Enabled = false; }));
            printHelper.DataSource = dt;
            //在线时为服务器上的样式编号
            if (IsOnline) printHelper.StyleId = fileName.Value;
            else printHelper.StyleFileName = fileName.Value;
            printHelper.ShowDesign();
            // Reloads the style list after the designer closes so new or renamed styles appear;
            // the selection goes back to the first style.
            InitializeData();
            btnEditRS.Enabled = true;
        }

        private void gvDetail_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // Wired to both grids, so row deletion by keyboard is always cancelled.
            e.Cancel = true;
        }

        private void btnSetEmpty_Click(object sender, EventArgs e)
        {
            DataGridViewCell cell = gvDetail.CurrentCell;
            // The current cell is cleared while values are written and then restored. nudPrintCnt
            // is not updated here.
            gvDetail.CurrentCell = null;
            foreach (DataGridViewRow dr in gvDetail.Rows)
            {
                dr.Cells["打印张数"].Value = 0;
            }
            gvDetail.CurrentCell = cell;
        }

        private void txtBZ_KeyUp(object sender, KeyEventArgs e)
        {
            if (gvDetail.SelectedRows.Count > 0)
            {
                int packetNum;
                // Non-integer text is ignored. The number is zero-padded to three digits: 5
                // becomes "005", while 1234 stays "1234" and makes the barcode one character
                // longer.
                if (!int.TryParse(txtBZ.Text, out packetNum))
                {
                    return;
                }
                string packText = packetNum.ToString();
                if (packText.Length != 3)
                {
                    packText = packText.PadLeft(3, '0');
                }
                txtBZ.Text = packText;
                // The caret is moved to the end because rewriting Text resets it.
                txtBZ.SelectionStart = txtBZ.Text.Length;
                string barcode = gvDetail.SelectedRows[0].Cells["条形码"].Value.ToString();
                // The last three characters of the barcode are taken to be the pack-size suffix
                // and are replaced with packText. A barcode shorter than 3 characters makes Substring
                // throw.
                barcode = barcode.Substring(0, barcode.Length - 3);
                // Example: barcode "ABC012" with pack 5 becomes "ABC005", and 包装数 receives the
                // padded text "005".
                gvDetail.SelectedRows[0].Cells["条形码"].Value = barcode + packText;
                gvDetail.SelectedRows[0].Cells["包装数"].Value = packText;
            }
        }

        private void tbpDetail_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking the detail search area shows or hides the style designer button,
            // which the designer hides by default.
            btnEditRS.Visible = !btnEditRS.Visible;
        }

        /// <summary>
        /// 包装数离开事件
        /// </summary>
        private void txtBZ_Leave(object sender, EventArgs e)
        {
            decimal decBZ = _c.ToDecimal(txtBZ.Text);//包装数
            if (gvDetail.SelectedRows.Count > 0 && gvDetail.Columns.Contains("数量"))
            {
                decimal decQty = _c.ToDecimal(gvDetail.SelectedRows[0].Cells["数量"].Value);//数量
                //包装数改变之后打印张数按数量重新计算
                gvDetail.SelectedRows[0].Cells["打印张数"].Value = decBZ == 0 ? 0 : Math.Ceiling(decQty / decBZ);
            }

        }
        #endregion

        #region 共通
        private void tsbClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void gvBill_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            string columnName = e.Column.HeaderText;
            // Columns whose header text fails AppUtil.REG_INCLUDE_CHN are hidden but stay bound,
            // so code can still read cells such as "id" and "detailId".
            if (!AppUtil.REG_INCLUDE_CHN.IsMatch(columnName))
            {
                e.Column.Visible = false;
            }
        }

        private void gvDetail_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            string columnName = e.Column.HeaderText;
            if (!AppUtil.REG_INCLUDE_CHN.IsMatch(columnName))
            {
                e.Column.Visible = false;
            }
        }
        #endregion



        private void nudPrintCnt_ValueChanged(object sender, EventArgs e)
        {
            if (gvDetail.SelectedRows.Count > 0)
            {
                // Math.Ceiling keeps the stored count a whole number.
                gvDetail.SelectedRows[0].Cells["打印张数"].Value = Math.Ceiling(nudPrintCnt.Value);
            }
        }

        private void cbCntField_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the count field recomputes every row and overwrites manual edits.
            ResetDetailPrintNumber();
        }


        private void btnSearch_Det_Click(object sender, EventArgs e)
        {
            Invoke(new Action(() => { btnSearch_Det.Enabled = false; }));
            // Passes the three detail filter boxes; the merge state and store filter come from the
            // form.
            BindDetailData(txtProdCode.Text, txtProdName.Text, txtBarCode.Text);
            btnSearch_Det.Enabled = true;
        }

        private void btnMerge_Click(object sender, EventArgs e)
        {
            Invoke(new Action(() => { btnMerge.Enabled = false; }));
            var lstMids = GetMids();
            btnMerge.Enabled = true;
            // Merge needs at least one ticked bill.
            if (lstMids.Count == 0)
            {
                 MessageBox.Show("请选择要合并打印的单号");
                return;
            }
            // Merge mode is set before switching tabs, so the Selected handler loads the lines of
            // all ticked bills.
            IsMergePrint = 1;
            tabMain.SelectTab(tabMain.TabPages[1]);
        }

        private void winFormPager1_PageChanged(object sender, EventArgs e)
        {
            // Reruns the full bill search for the new CurrentPage, which also leaves merge mode.
            btnSearch_Click(sender, e);
        }




        /// <summary>
        /// sortColumn is the gvBill column index used for the server sort, with 0 meaning none;
        /// gvDirection is its direction.
        /// </summary>
        int sortColumn = 0;
        SortOrder gvDirection = SortOrder.Ascending;
        private void gvBill_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Clicking the check column (index 0) does not sort. The same column flips between
            // ascending and descending, and a new column starts ascending because its glyph is not
            // Ascending.
            if (e.ColumnIndex > 0)
            {
                sortColumn = e.ColumnIndex;
                if (gvBill.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection == SortOrder.Ascending)
                {
                    gvDirection = SortOrder.Descending;
                }
                else
                {
                    gvDirection = SortOrder.Ascending;
                }
                // The sort restarts at page 1 so the first rows of the new order are shown.
                winFormPager1.CurrentPage = 1;
                btnSearch_Click(sender, e);
            }
        }

        private void btnSaveDisplay_Click(object sender, EventArgs e)
        {
            // Saves the detail grid layout under "STD", the key BindDetailData applies.
            bool saved = AppUtil.SaveDisplayConfig(gvDetail, "STD");
            if (saved)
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
