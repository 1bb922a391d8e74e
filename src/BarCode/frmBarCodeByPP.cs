/*
 * Lists bill headers in gvBill, filtered by bill number, date range, tenant and chain. When a tab
 * is selected, it loads the detail lines of the selected bill, or of all checked bills during a
 * merge print, into gvDetail and computes a 打印张数 for each row. CurrentBillType.Code decides which
 * controls are shown, which count bases cbCntField offers, and which BLLBarCode update runs after
 * printing. Printing copies the checked detail rows into a cloned table, hands them to ShowEditRS
 * with the chosen style, reports the printed counts, and rebinds the grid. IsMergePrint is shared
 * state: the merge button sets it to 1, and searches, double-clicks and the header tab reset it to
 * 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using XFrame.Json;
using XFrame.Util;
using System.IO;
using System.Linq;

namespace BarCode
{
    /// <summary>
    /// 配件采购入库
    /// </summary>
    public partial class frmBarCodeByPP : XFrame.Win.Forms.BaseForm
    {
        #region 属性定义
        /// <summary>
        /// 单据类型
        /// </summary>
        private BillType _bt;

        /// <summary>
        /// 单据排序列
        /// </summary>
        private int sortColumn;

        /// <summary>
        /// 单据排序方向
        /// </summary>
        private SortOrder gvDirection;

        /// <summary>
        /// 是否在线打印
        /// </summary>
        public bool IsOnline { get; set; }

        /// <summary>
        /// 单据类型
        /// </summary>
        public BillType CurrentBillType
        {
            // Built on first read and then cached. Code comes from Parameter and Title from the
            // form caption, so later changes to either are not seen until the setter replaces the
            // instance.
            get {
                if (_bt == null)
                {
                    _bt = new BillType();
                    _bt.Code = Parameter;
                    _bt.Title = this.Text;
                }

                return _bt;
            }
            // Assigning null makes the next read rebuild the BillType from Parameter and the
            // current caption.
            set { _bt = value; }
        }
        /// <summary>
        /// 是否合并打印
        /// </summary>
        public int IsMergePrint { get; set; }
        #endregion

        #region 界面事件
        /// <summary>
        /// 设计器
        /// </summary>
        public frmBarCodeByPP()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// Runs on Load and again after the style designer closes. Each run rebinds cbIsPrint,
        /// cbCntField and cbType, which resets their selections, and reloads the style list.
        /// </summary>
        private void InitializeData()
        {
            lblBillName.Text = CurrentBillType.Title;

            //是否已打印
            this.cbIsPrint.DisplayMember = "Text";
            this.cbIsPrint.ValueMember = "Value";
            // BindDetailData reads these values: "-1" adds no filter, "0" keeps rows with 已打印数=0,
            // and "1" keeps rows with 已打印数>0.
            this.cbIsPrint.DataSource = new List<ComboxItem>() { new ComboxItem("全部", "-1"), new ComboxItem("未打印", "0"), new ComboxItem("已打印", "1") };
            //按单据类型设置界面
            switch (CurrentBillType.Code)
            {
                case "PP":
                case "PO":
                    txtVendor.Visible = true;
                    lblVendor.Visible = true;
                    cbCntField.Visible = true;
                    cbCntField.DisplayMember = "Text";
                    cbCntField.ValueMember = "Value";
                    // ResetDetailPrintNumber and BindDetailData only compare against "qty". Any
                    // other value, including pageqty, makes them divide the quantity by bznumber.
                    cbCntField.DataSource = new List<ComboxItem>() { new ComboxItem("数量/包装数", "pageqty"), new ComboxItem("数量", "qty") };
                    btnSearch.Location = new Point(839, btnSearch.Location.Y);

                    this.cbType.DisplayMember = "Text";
                    this.cbType.ValueMember = "Value";
                    // Choosing "PPYC" makes BindDetailData query with that code instead of the
                    // bill code. It also makes btnPrint match source rows by batchcode, through
                    // the value copied into cbType.Tag.
                    cbType.DataSource = new List<ComboxItem>() { new ComboxItem("条形码", "PP"), new ComboxItem("批次码", "PPYC") };

                    break;
                case "SK":
                case "SE":
                    cbCntField.Visible = true;
                    cbCntField.DisplayMember = "Text";
                    cbCntField.ValueMember = "Value";
                    // These values are used directly as DataTable column names. If the query
                    // result has no column with the selected name, the print counts stay as they
                    // are.
                    cbCntField.DataSource = new List<ComboxItem>() { new ComboxItem("盈亏数", "qty"), new ComboxItem("实盘数", "realqty"), new ComboxItem("账面数", "paperqty") };
                    break;
            }

            //样式
            cbReportStyle.Items.Clear();
            // The meaning of Value depends on IsOnline here: online it is the server style id,
            // offline it is a full file path. The print handlers pass it as StyleId or
            // StyleFileName by the same flag.
            if (IsOnline)
            {
                DataTable dt = new BLLBarCode().GetReportStyle(CurrentBillType.Code);
                foreach (DataRow row in dt.Rows)
                {
                    cbReportStyle.Items.Add(new ComboxItem() { Text = _c.ToString(row["reportname"]), Value = _c.ToString(row["id"]) });
                }
            }
            else
            {
                List<FileInfo> fis = AppUtil.GetPrintStyles(CurrentBillType);
                foreach (FileInfo fi in fis)
                {
                    cbReportStyle.Items.Add(new ComboxItem() { Text = fi.Name, Value = fi.FullName });
                }
            }
            // With no styles, nothing is selected, SelectedItem stays null, and both print paths
            // return without printing.
            if (cbReportStyle.Items.Count > 0)
            {
                cbReportStyle.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// 重置明细的打印数量
        /// </summary>
        private void ResetDetailPrintNumber()
        {
            // Recomputes 打印张数 in place on the table already bound, without querying again. Nothing
            // happens when the grid is not bound to a DataTable.
            DataTable dt = gvDetail.DataSource as DataTable;
            if (dt == null) return;

            string curSelected = _c.IfNull(cbCntField.SelectedValue);
            //更新打印张数
            switch (CurrentBillType.Code)
            {
                case "PP":
                case "PO":
                    if (dt.Columns.Contains("printNumber")
                        && dt.Columns.Contains("bznumber")
                        )
                    {
                        // In "qty" mode the count is the ceiling of the quantity, for example
                        // printNumber 7.2 gives 8 sheets. Otherwise it is quantity divided by pack
                        // size, for example 25 / 10 = 2.5, which becomes 3. Rows with
                        // isbatchcontrol_ = 1 use printNumberBatch instead of printNumber.
                        if (curSelected.Equals("qty", StringComparison.CurrentCultureIgnoreCase))
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                // Only printNumber and bznumber are checked above. The rows must
                                // also carry isbatchcontrol_, printNumberBatch and 打印张数, or the
                                // indexers throw.
                                int isbatchcontrol = _c.ToInt(row["isbatchcontrol_"]);
                                //是否批次管理
                                if (isbatchcontrol.Equals(1))
                                    row["打印张数"] = Math.Ceiling(_c.ToDecimal(row["printNumberBatch"]));
                                else
                                    row["打印张数"] = Math.Ceiling(_c.ToDecimal(row["printNumber"]));
                            }
                        }
                        else
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                decimal bzNumber = _c.ToDecimal(row["bznumber"]);
                                // A zero or negative pack size is treated as 1, so the division
                                // never divides by zero and the quantity passes through unchanged.
                                if (bzNumber <= 0) bzNumber = 1;
                                int isbatchcontrol = _c.ToInt(row["isbatchcontrol_"]);
                                //是否批次管理
                                if (isbatchcontrol.Equals(1))
                                    row["打印张数"] = Math.Ceiling(_c.ToDecimal(row["printNumberBatch"]) / bzNumber);
                                else
                                    row["打印张数"] = Math.Ceiling(_c.ToDecimal(row["printNumber"]) / bzNumber);
                            }
                        }
                    }
                    break;
                case "SE":
                case "SK":
                    // Batch-controlled rows keep their existing 打印张数 here. Other rows get
                    // ceiling(selected column / bznumber), for example realqty 13 with bznumber 5
                    // gives 3.
                    if (dt.Columns.Contains(curSelected) && dt.Columns.Contains("bznumber"))
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            decimal bzNumber = _c.ToDecimal(row["bznumber"]);
                            if (bzNumber <= 0) bzNumber = 1;
                            int isbatchcontrol = _c.ToInt(row["isbatchcontrol_"]);
                            //是否批次管理
                            if (!(isbatchcontrol.Equals(1)))
                                row["打印张数"] = Math.Ceiling(_c.ToDecimal(row[curSelected]) / bzNumber);
                        }
                    }
                    break;
            }

            //更新所选中的记录
            if (gvDetail.SelectedRows.Count > 0)
            {
                decimal d = Math.Ceiling(_c.ToDecimal(gvDetail.SelectedRows[0].Cells["打印张数"].Value));
                if (d < 0) d = 0;
            }
            // Clearing and then restoring CurrentCell makes the grid leave the current cell and
            // enter it again, so the recomputed values are shown.
            DataGridViewCell dgvc = gvDetail.CurrentCell;
            gvDetail.CurrentCell = null;
            gvDetail.CurrentCell = dgvc;
        }
        /// <summary>
        /// Builds a condition string, queries up to 99999 detail rows, and computes print counts
        /// the same way ResetDetailPrintNumber does. It then binds the table, optionally reapplies
        /// the previous sort, adds the check column, and applies price visibility and the saved
        /// layout. It returns untouched when no header row is selected.
        /// </summary>
        private void BindDetailData(string prodCode = "", string prodName = "", string barCode = "", string prodArea = "", string prodCar = "", string orderBy = "", bool isSort = false)
        {
            if (gvBill.SelectedRows.Count == 0) return;

            //主表ID
            List<int> list = GetMids();

            string mId = gvBill.SelectedRows[0].Cells["ID"].Value.ToString();
            // Records the cbType value the grid is being loaded with. btnPrint reads this Tag
            // rather than the live selection, so a later change in cbType does not change how
            // printed rows are matched.
            cbType.Tag = cbType.SelectedValue;
            // With bills 12 and 15 checked this gives "and v.mid in(12,15)". If the merge flag is
            // set but nothing is checked, the single selected bill is used instead.
            if (IsMergePrint == 1 && list.Count > 0)//合并打印
            {
                mId = "and v.mid in(" + string.Join(",", list.ToArray()) + ")";
            }
            else
            {
                mId = " and v.mid=" + mId;
            }


            string condition = mId
                             + "and v.rentid='" + AppUtil.CurrentRentId + "'"
                             + "and v.chainid='" + AppUtil.CurrentChainId + "' ";
            // Each non-empty text filter adds a substring LIKE with single quotes doubled. Empty
            // fields add nothing.
            if (!string.IsNullOrEmpty(prodCode))
            {
                condition += " and v.配件编码 like '%" + prodCode.Replace("'", "''") + "%'";
            }
            if (!string.IsNullOrEmpty(prodName))
            {
                condition += " and v.配件名称 like '%" + prodName.Replace("'", "''") + "%'";
            }
            if (!string.IsNullOrEmpty(barCode))
            {
                condition += " and v.基本条码 like '%" + barCode.Replace("'", "''") + "%'";
            }
            if (!string.IsNullOrEmpty(prodCar))
            {
                condition += " and v.适用车型 like '%" + prodCar.Replace("'", "''") + "%'";
            }
            if (!string.IsNullOrEmpty(prodArea))
            {
                condition += " and v.产地 like '%" + prodArea.Replace("'", "''") + "%'";
            }
            
            if (_c.ToInt(cbIsPrint.SelectedValue)>=0)
            {
                condition += cbIsPrint.SelectedValue.ToString() == "0" ? " and v.已打印数=0 " : " and v.已打印数>0 ";

            }
            // The warehouse filter applies only to PP and PO, and only when the selected Id is
            // positive.
            if (_c.ToInt(comboBox1.SelectedValue) > 0)
            {
                if (this.CurrentBillType.Code == "PP" || this.CurrentBillType.Code == "PO")
                {
                    condition += " and v.whid=" + this.comboBox1.SelectedValue;
                }
            }

             

            //查询数据
            string BILL_TYPE = string.Empty;
            // Only the query code switches to PPYC. The print-count switch below still uses
            // CurrentBillType.Code.
            if (_c.IfNull(cbType.SelectedValue) == "PPYC")
            {
                BILL_TYPE = "PPYC";
            }
            else {
                BILL_TYPE = CurrentBillType.Code;
            }
            // One page of 99999 rows loads the whole result at once. A null result leaves the grid
            // bound to its previous table.
            DataSet ds = new BLLBarCode().GetBarCodeDetailInFo(BILL_TYPE, condition, orderBy, "", 1, 99999);
            if (ds == null)
                return;
            DataTable dt = ds.Tables[0];

            //处理打印数量
            string curSelected = _c.IfNull(cbCntField.SelectedValue);
            // Same computation as ResetDetailPrintNumber. A change to the counting rules must be
            // made in both places.
            switch (CurrentBillType.Code)
            {
                case "PP":
                case "PO":
                    if (dt.Columns.Contains("printNumber")
                        && dt.Columns.Contains("bznumber")
                        )
                    {
                        if (curSelected.Equals("qty", StringComparison.CurrentCultureIgnoreCase))
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                int isbatchcontrol = _c.ToInt(row["isbatchcontrol_"]);
                                //是否批次管理
                                if (isbatchcontrol.Equals(1))
                                    row["打印张数"] = Math.Ceiling(_c.ToDecimal(row["printNumberBatch"]));
                                else
                                    row["打印张数"] = Math.Ceiling(_c.ToDecimal(row["printNumber"]));
                            }
                        }
                        else
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                decimal bzNumber = _c.ToDecimal(row["bznumber"]);
                                if (bzNumber <= 0) bzNumber = 1;
                                int isbatchcontrol = _c.ToInt(row["isbatchcontrol_"]);
                                //是否批次管理
                                if (isbatchcontrol.Equals(1))
                                    row["打印张数"] = Math.Ceiling(_c.ToDecimal(row["printNumberBatch"]) / bzNumber);
                                else
                                    row["打印张数"] = Math.Ceiling(_c.ToDecimal(row["printNumber"]) / bzNumber);
                            }
                        }
                    }
                    break;
                case "SE":
                case "SK":
                    if (dt.Columns.Contains(curSelected) && dt.Columns.Contains("bznumber"))
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            decimal bzNumber = _c.ToDecimal(row["bznumber"]);
                            if (bzNumber <= 0) bzNumber = 1;
                            int isbatchcontrol = _c.ToInt(row["isbatchcontrol_"]);
                            //是否批次管理
                            if (!(isbatchcontrol.Equals(1)))
                                row["打印张数"] = Math.Ceiling(_c.ToDecimal(row[curSelected]) / bzNumber);
                        }
                    }
                    break;
            }

            //指定数据源
            SortOrder so = gvDetail.SortOrder;
            DataGridViewColumn dc = gvDetail.SortedColumn;
            gvDetail.DataSource = dt;
            if (isSort && dc != null)
            {
                if (so.ToString() == "Ascending")
                {
                    gvDetail.Sort(gvDetail.Columns[dc.Name], System.ComponentModel.ListSortDirection.Ascending);
                }
                else
                {
                    gvDetail.Sort(gvDetail.Columns[dc.Name], System.ComponentModel.ListSortDirection.Descending);
                }
            }

            //增加按钮列
            gvDetailAddButton();

            //列描述
            if (gvDetail.Columns["仓位"] != null) gvDetail.Columns["仓位"].ReadOnly = true;
            // These columns are read-only only for user editing. txtBZ_KeyUp still rewrites 条形码
            // from code.
            if (gvDetail.Columns["基本条码"] != null) gvDetail.Columns["基本条码"].ReadOnly = true;
            if (gvDetail.Columns["条形码"] != null) gvDetail.Columns["条形码"].ReadOnly = true;

            //设置价格列、金额列(价格必须根据授权设置)
            if (gvDetail.Columns["单价"] != null) gvDetail.Columns["单价"].Visible = false;
            // Price and amount start hidden, and user parameters may turn them back on.
            if (gvDetail.Columns["金额"] != null) gvDetail.Columns["金额"].Visible = false;
            DataTable userParameters = AppUtil.UserParameters;
            DataRow[] rows;
            DataRow[] levelRows;
            bool showPriceLevel = false;

            // Traced cases: IsSelectPurPrice alone shows 单价, but then 金额 is hidden and the loop
            // below hides every 价 column, 单价 included. PurchaseShowPriceLevel alone keeps 价
            // columns but hides 金额. Both show 单价 and 金额. With neither, every price column is
            // hidden.
            if (userParameters != null && userParameters.Rows.Count > 0)
            {
                rows = userParameters.Select("key='IsSelectPurPrice'");
                if (rows.Length > 0)
                {
                    gvDetail.Columns["单价"].Visible = true;
                    gvDetail.Columns["金额"].Visible = true;
                }

                levelRows = userParameters.Select("key='PurchaseShowPriceLevel'");
                if (levelRows.Length > 0)
                {
                    showPriceLevel = true;
                    gvDetail.Columns["金额"].Visible = true;
                }

                if (rows.Length > 0 && levelRows.Length > 0)
                {
                    gvDetail.Columns["金额"].Visible = true;
                }
                else
                {
                    gvDetail.Columns["金额"].Visible = false;
                }
            }

            // Hides every column whose header contains 价. This runs even when the user-parameter
            // table is empty.
            if (!showPriceLevel)//如果不显示价格等级权限，则把价格等级列改为不可见
            {
                for (int j = 0; j < gvDetail.Columns.Count; j++)
                {
                    if (gvDetail.Columns[j].HeaderText.Contains("价"))
                    {
                        gvDetail.Columns[j].Visible = showPriceLevel;
                    }
                }
            }
            // Runs last, after all visibility rules, so the saved layout acts on the final column
            // set. It uses the same key that btnSaveDisplay writes.
            AppUtil.SetDisplayConfig(gvDetail, CurrentBillType.Code + "D");
        }

        /// <summary>
        /// Collects the id of every header row whose cb_check box is ticked. The list is empty when
        /// the grid is unbound or has no rows.
        /// </summary>
        private List<int> GetMids()
        {
            List<int> list = new List<int>();
            DataTable dt = gvBill.DataSource as DataTable;
            if (dt != null && dt.Rows.Count > 0)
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

        /// <summary>
        /// 添加按钮
        /// </summary>
        private void gvDetailAddButton()
        {
            // Inserted at index 0 only once. gvDetail_ColumnHeaderMouseClick treats column 0 as
            // the select-all header, and the Chinese header keeps it visible through
            // gvDetail_ColumnAdded.
            if (!gvDetail.Columns.Contains("cb_checks"))
            {
                DataGridViewCheckBoxColumn dtc = new DataGridViewCheckBoxColumn();
                dtc.HeaderText = "全选";
                dtc.Name = "cb_checks";
                dtc.FalseValue = false;
                dtc.TrueValue = true;
                dtc.DataPropertyName = "ids";
                gvDetail.Columns.Insert(0,dtc);
            }
        }

        /// <summary>
        /// Put at index 0 of gvBill before the first OnRead. That is why
        /// gvBill_ColumnHeaderMouseClick ignores column 0 and the search only sorts when sortColumn
        /// &gt; 0.
        /// </summary>
        private void AddCheckBoxColumn()
        {
            DataGridViewCheckBoxColumn dtc = new DataGridViewCheckBoxColumn();
            dtc.HeaderText = "选择";
            dtc.Name = "cb_check";
            dtc.FalseValue = false;
            dtc.TrueValue = true;
            dtc.DataPropertyName = "ids";
            gvBill.Columns.Insert(0, dtc);
        }
 
         

        /// <summary> 
        /// 窗体类的加载事件
        /// </summary>
        private void frmBarCodeByBill_Load(object sender, EventArgs e)
        {
            this.ControlBox = true;
            // The default range is the last seven days up to the picker's current value.
            this.dtpDateBegin.Value = DateTime.Now.Date.AddDays(-7);
            this.InitializeData();
            // Only PP and PO load warehouses, add the header check column and read headers on
            // open. Other codes hide the warehouse controls and wait for a search.
            if (CurrentBillType.Code == "PP" || CurrentBillType.Code == "PO")
            {
                DataTable dt = new BLLBarCode().GetStore();
                // The blank first row is the no-filter choice that tabControl1_Selected resets
                // comboBox1 to.
                DataRow dr = dt.NewRow();
                dt.Rows.InsertAt(dr,0);
                this.comboBox1.DisplayMember = "Name";
                this.comboBox1.ValueMember = "Id";
                this.comboBox1.DataSource = dt;
                if (CurrentBillType.Code == "PO")
                {
                    this.lblDateFrom.Text = "订货日期 从";
                }
                AddCheckBoxColumn();
                OnRead();

                
            }
            else
            {
                label5.Visible = false;
                this.comboBox1.Visible = false;
            }
        }
        /// <summary>
        /// 读取单据查询数据
        /// </summary>
        private void OnRead()
        {
            // Same header query as btnSearch_Click, but without the vendor filter or sorting, and
            // limited to CurrentBillType.Mid when that is set.
            StringBuilder condition = new StringBuilder();
            

            if (this.txtBillCode.Text!="")
            {
                condition.Append(" and upper(v.单号) like '%" + this.txtBillCode.Text.Trim().ToUpper().Replace("'", "''") + "%'");
            }
            //单据日期采购订货使用
            DateTime dateBegin = this.dtpDateBegin.Value.Date;//查询开始时间
            DateTime dateEnd = this.dtpDateEnd.Value.Date;//结束时间

            // PO filters on 单据日期 and every other code on 入库日期. Both ends are inclusive, and the
            // zero-padded yyyy-mm-dd strings compare in date order.
            if (CurrentBillType.Code == "PO")
            {
                condition.Append(" and to_char(v.单据日期,'yyyy-mm-dd')>= '" + dateBegin.ToString("yyyy-MM-dd") + "'");
                condition.Append(" and to_char(v.单据日期,'yyyy-mm-dd')<= '" + dateEnd.ToString("yyyy-MM-dd") + "'");
            }
            else
            {
                condition.Append(" and to_char(v.入库日期,'yyyy-mm-dd')>= '" + dateBegin.ToString("yyyy-MM-dd") + "'");
                condition.Append(" and to_char(v.入库日期,'yyyy-mm-dd')<= '" + dateEnd.ToString("yyyy-MM-dd") + "'");
            }

            if (!string.IsNullOrEmpty(_c.IfNull(AppUtil.CurrentRentId)))
            {
                condition.Append(" and v.rentid=" + AppUtil.CurrentRentId);
            }

            if (!string.IsNullOrEmpty(AppUtil.CurrentChainId.ToString()))
            {
                condition.Append(" and v.chainid=" + AppUtil.CurrentChainId);
            }

            if (!string.IsNullOrEmpty(CurrentBillType.Mid))
                condition.Append(" and v.id=" + CurrentBillType.Mid);

            // The second table's first row holds the total count in "cn", which drives the pager.
            DataSet ds = new BLLBarCode().GetBarCodeMasterInFo(CurrentBillType.Code, condition.ToString(), "", winFormPager1.CurrentPage, (int)winFormPager1.PageSize, "");
            
            // The count is cleared before the null check, so a failed query leaves the pager at
            // zero and the grid empty.
            winFormPager1.RecordCount = 0;
            if (ds == null)
            {
                gvBill.DataSource = null;
                return;
            }
            gvBill.DataSource = ds.Tables[0];

            DataTable dtPager = ds.Tables[1];
            winFormPager1.RecordCount = _c.ToInt(dtPager.Rows[0]["cn"]);
            winFormPager1.InitPageInfo();

            //定义排序方式
            foreach (DataGridViewColumn dc in gvBill.Columns)
            {
                // With programmatic mode, a header click does not sort locally.
                // gvBill_ColumnHeaderMouseClick queries again with ORDER BY, so sorting covers
                // every page.
                dc.SortMode = DataGridViewColumnSortMode.Programmatic;
            }

            //订单、入库总金额， 订货金额、金额列是否可见
            if (gvBill.Columns["订货金额"] != null)  gvBill.Columns["订货金额"].Visible = false;
            if (gvBill.Columns["总金额"] != null)  gvBill.Columns["总金额"].Visible = false;

            DataTable userParameters = AppUtil.UserParameters;
            {
                DataRow[] rows;
                if (userParameters != null && userParameters.Rows.Count > 0)
                {
                    rows = userParameters.Select("key='IsSelectPurPrice'");
                    if (rows.Length > 0)
                    {
                        if (gvBill.Columns["订货金额"] != null) gvBill.Columns["订货金额"].Visible = true;
                        if (gvBill.Columns["总金额"] != null) gvBill.Columns["总金额"].Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// 查询单据
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Runs for the search button, page changes and header sorts, so each of them clears
            // merge mode.
            IsMergePrint = 0;//查询之后恢复合并打印数

            this.Invoke(new Action(()=> {
                this.btnSearch.Enabled = false;
            }));
            //查询条件
            StringBuilder condition = new StringBuilder();
            if (!string.IsNullOrEmpty(txtVendor.Text))
            {
                // A vendor matches on either the supplier name or the lower-cased pinyin code
                // field.
                condition.Append(string.Format(" and ( v.供应商名称 like '%{0}%' or lower(v.customerpycode) like '%{1}%')", txtVendor.Text.Replace("'", "''"), txtVendor.Text.ToLower().Replace("'", "''")));
            }
            if (this.txtBillCode.Text != "")
            {
                condition.Append(" and upper(v.单号) like '%" + this.txtBillCode.Text.Trim().ToUpper().Replace("'", "''") + "%'");
            }

            //单据日期采购订货使用
            DateTime dateBegin = this.dtpDateBegin.Value.Date;//查询开始时间
            DateTime dateEnd = this.dtpDateEnd.Value.Date;//结束时间

            if (CurrentBillType.Code == "PO")
            {
                condition.Append(" and to_char(v.单据日期,'yyyy-mm-dd')>= '" + dateBegin.ToString("yyyy-MM-dd") + "'");
                condition.Append(" and to_char(v.单据日期,'yyyy-mm-dd')<= '" + dateEnd.ToString("yyyy-MM-dd") + "'");
            }
            else
            {
                condition.Append(" and to_char(v.入库日期,'yyyy-mm-dd')>= '" + dateBegin.ToString("yyyy-MM-dd") + "'");
                condition.Append(" and to_char(v.入库日期,'yyyy-mm-dd')<= '" + dateEnd.ToString("yyyy-MM-dd") + "'");
            }

            if (!string.IsNullOrEmpty(_c.IfNull(AppUtil.CurrentRentId)))
            {
                condition.Append(" and v.rentid=" + AppUtil.CurrentRentId);
            }

            if (!string.IsNullOrEmpty(AppUtil.CurrentChainId.ToString()))
            {
                condition.Append(" and v.chainid=" + AppUtil.CurrentChainId);
            }

            string orderBy =string.Empty;
            // Index 0 is the check column, so only data columns sort. For example, column 供应商名称
            // descending gives "nlssort(供应商名称,'NLS_SORT=SCHINESE_PINYIN_M') desc ", which orders
            // Chinese text by pinyin.
            if (sortColumn > 0) {
                orderBy = string.Format("nlssort({0},'NLS_SORT=SCHINESE_PINYIN_M')", gvBill.Columns[sortColumn].Name);
                if(gvDirection == SortOrder.Descending)
                {
                    orderBy += " desc ";
                }
            }
            DataSet ds = new BLLBarCode().GetBarCodeMasterInFo(CurrentBillType.Code, condition.ToString(), "", winFormPager1.CurrentPage, (int)winFormPager1.PageSize, orderBy);
            this.btnSearch.Enabled = true;
            winFormPager1.RecordCount = 0;
            if (ds == null)
            {
                gvBill.DataSource = null;
                return;
            }
            gvBill.DataSource = ds.Tables[0];

            DataTable dtPager = ds.Tables[1];
            winFormPager1.RecordCount = _c.ToInt(dtPager.Rows[0]["cn"]);
            winFormPager1.InitPageInfo();

            //设置排序方式并保持用户选择的排序不变化
            if (sortColumn > 0) {
                if (gvDirection == SortOrder.Descending)
                {
                    gvBill.Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                }else
                {
                    gvBill.Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                }
            }
        }
        /// <summary>
        /// 双击切换到明细进行操作打印
        /// </summary>
        private void gvBill_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only switches tabs. The Selected handler then binds the details of the row that was
            // double-clicked and is now selected.
            IsMergePrint = 0;//双击单号查询数据后恢复单号合并打印数

            this.tabMain.SelectTab(tabMain.TabPages[1]);
        }
        /// <summary>
        /// 选择页
        /// </summary>
        private void tabControl1_Selected(object sender, TabControlEventArgs e)
        {
            // The pager is shown only on the header tab. Selecting tab 0 also clears merge mode,
            // while tab 1 keeps the flag set by the merge button.
            if (e.TabPageIndex == 0)
            {
                IsMergePrint = 0;
                this.winFormPager1.Visible = true;
            }
            else
            {
                this.winFormPager1.Visible = false;
            }
           // Status and warehouse filters go back to their "all" entries before each detail load.
           this.cbIsPrint.SelectedIndex =  0;//重置打印状态为全部
           if (this.comboBox1.Items.Count > 0)
               this.comboBox1.SelectedIndex = 0;//重置仓库为全部

            e.TabPage.Show();//先显示页面：表格初次显示时会重新生成列，丢掉已设的布局
            BindDetailData();
        }
        /// <summary>
        /// 明细行选中时
        /// </summary>
        private void gvDetail_SelectionChanged(object sender, EventArgs e)
        {
            // Copies the selected row's pack size into txtBZ, with "001" when empty, and its base
            // barcode into the label beside 条形码.
            if (gvDetail.SelectedRows.Count <= 0) return;


            //读取
            string bzNumber = gvDetail.SelectedRows[0].Cells["包装数"].Value.ToString();
            txtBZ.Text = string.IsNullOrEmpty(bzNumber) ? "001" : bzNumber;

            decimal d = Math.Ceiling(_c.ToDecimal(gvDetail.SelectedRows[0].Cells["打印张数"].Value));
            if (d < 0) d = 0;

            txtBaseBarCode.Text = gvDetail.SelectedRows[0].Cells["基本条码"].Value.ToString();
        }
        /// <summary>
        /// Commits the pending grid edit first, so freshly clicked cb_checks boxes count when the
        /// rows are gathered.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            AppUtil.EndGridEdit(gvDetail);
            ComboxItem item = cbReportStyle.SelectedItem as ComboxItem;
            if (_v.IsNull(item))
                return;
            this.Invoke(new Action(()=> {
                this.btnPrint.Enabled=false;
            }));
            ShowEditRS srs = new ShowEditRS(CurrentBillType);
            DataTable dt = gvDetail.DataSource as DataTable;
            if (dt == null)
            {
                MessageBox.Show("没有要打印的数据！");
                btnPrint.Enabled = true;
                return;
            }
            // For each checked grid row, the source DataRow is found by detailId, plus batchcode
            // in PPYC mode, and imported into the cloned table. Rows are looked up in the table
            // rather than by grid index, so sorting the grid does not matter.
            DataTable dtResult = new DataTable();

            DataRow matchedRow = dt.NewRow();
            if (dt != null && dt.Rows.Count > 0)
            {   
                dtResult = dt.Clone();
                for (int i = 0; i < gvDetail.Rows.Count; i++)
                {
                    if (_c.ToBoolean(gvDetail.Rows[i].Cells["cb_checks"].Value))
                    {
                        string detailId = _c.IfNull(gvDetail.Rows[i].Cells["detailId"].Value);
                        string select = string.Format("detailId='{0}'", detailId);
                        //扫批次码
                        if (_c.IfNull(cbType.Tag)=="PPYC")
                        {
                            string batchcode = _c.IfNull(gvDetail.Rows[i].Cells["batchcode"].Value);
                            if (!string.IsNullOrWhiteSpace(batchcode)) {
                                select += string.Format(" and batchcode='{0}'", batchcode);
                            } 
                        }
                        DataRow[] matchedRows = dt.Select(select);
                        
                        if (matchedRows.Length > 0)
                        {
                            matchedRow = matchedRows[0];
                            string rowFlagId = _c.ToString(gvDetail.Rows[i].Cells["rowflagid"].Value);
                            // When several rows share a detailId, the last one whose rowflagid
                            // equals the grid row's wins. For example, detailId 8 with rowflagids
                            // 3 and 5 and a grid row with 5 imports the row with 5. Without a
                            // match the first row is used.
                            if (!string.IsNullOrEmpty(rowFlagId))
                            {
                                for (int j = 0; j < matchedRows.Length; j++)
                                {
                                    if (rowFlagId.Equals(_c.ToString(matchedRows[j]["rowflagid"])))
                                    {
                                        matchedRow = matchedRows[j];
                                    }
                                }
                            }
                            
                            dtResult.ImportRow(matchedRow);

                        }
                    }
                }
            }
            if (dtResult.Rows.Count <= 0)
            {
                MessageBox.Show("请选择要打印的数据！");
                btnPrint.Enabled = true;
                return;
            }
            //打印
            srs.DataSource = dtResult;
            if (IsOnline)
            {
                srs.StyleId = item.Value;
            }
            else
            {
                srs.StyleFileName = item.Value;
            }

            // Rows with a zero count are skipped. For example, rows 101 with 3 sheets and 102 with
            // 0 give "101_3,", keeping the trailing comma.
            StringBuilder sb = new StringBuilder(256);
            List<string> lstBatchCode=new List<string>();
            List<object> batchProducts = new List<object>();
            foreach (DataRow row in srs.DataSource.Rows)
            {
                if (_c.ToInt(row["打印张数"]) != 0)
                {
                    sb.AppendFormat("{0}_{1},", _c.ToInt(row["detailId"]), _c.ToInt(row["打印张数"]));

                    if (!string.IsNullOrEmpty(row["batchcode"].ToString()))
                    {
                        lstBatchCode.Add(row["batchcode"].ToString());
                    }
                    //记录打印的批次条码
                    if(!string.IsNullOrEmpty(row["批次条码"].ToString())){
                        batchProducts.Add(new {
                            detailid = _c.ToInt(row["detailId"]),//明细id
                            prodbarcode = row["批次条码"],
                            printtimes = _c.ToInt(row["打印张数"]),
                            producttime = _c.ToDate(row["批次时间"],"yyyy-MM-dd"),
                            prodid = _c.ToInt(row["rowflagid"])
                        });
                    }
                }
            }
            BLLBarCode bl = new BLLBarCode();
            // PP reports counts with the batch codes, and only on a return of 1 records batch
            // products and rebinds. PO uses UpdatePrintNumFor. Other codes update no counts and do
            // not rebind.
            if (CurrentBillType.Code.Equals("PP", StringComparison.OrdinalIgnoreCase))
            {
                string batchCodesJson = JsonUtil.ObjectToJson(lstBatchCode);
                if (bl.UpdatePrintNumByPP(sb.ToString(), batchCodesJson) == 1)
                {
                    if (batchProducts != null && batchProducts.Count > 0) {
                        bl.UpdatePrintNumByPPProduct(sb.ToString(), JsonUtil.ObjectToJson(batchProducts));
                    } 

                    BindDetailData(txtProdCode.Text, txtProdName.Text, txtBarCode.Text, txtProdarea.Text, txtProdCar.Text, "", true);
                }
            }
            else if (CurrentBillType.Code.Equals("PO", StringComparison.OrdinalIgnoreCase))
            {
                if (bl.UpdatePrintNumFor(sb.ToString(), this.CurrentBillType.Code) == 1)
                {
                    BindDetailData(txtProdCode.Text, txtProdName.Text, txtBarCode.Text, txtProdarea.Text, txtProdCar.Text, "", true);
                }
            }
            // Unlike the count string, this includes every selected row, zero counts too, as
            // "prodid_whid," pairs, and it is sent for every bill code.
            StringBuilder sbProduct = new StringBuilder(256);
            foreach (DataRow row in srs.DataSource.Rows)
            {

                sbProduct.AppendFormat("{0}_{1},", _c.ToInt(row["prodid"]), _c.ToInt(row["whid"]));
            }
            bl.UpdateIsReplay(sbProduct.ToString());
            // Printing runs last from dtResult, which holds imported copies, so rebinding the grid
            // above does not change what prints.
            btnPrint.Enabled = true;
            srs.ShowPrint();
        }

        /// <summary>
        /// Opens the style designer on the current detail table. Afterwards the style list is
        /// reloaded, so new or renamed styles appear in cbReportStyle.
        /// </summary>
        private void btnEditRS_Click(object sender, EventArgs e)
        {
            this.Invoke(new Action(() => {
                this.btnEditRS.Enabled = false;
            }));

            ShowEditRS srs = new ShowEditRS(CurrentBillType);
            DataTable dt = (DataTable)gvDetail.DataSource;
            // Adds a usercode column, filled with the current user, to the bound table when
            // missing. It stays only until the next rebind replaces the table.
            if (dt != null && !dt.Columns.Contains("usercode"))
            {
                DataColumn dc = new DataColumn("usercode");
                dc.DefaultValue = AppUtil.CurrentUserCode;
                dt.Columns.Add(dc);
            }
            ComboxItem item = cbReportStyle.SelectedItem as ComboxItem;
            if (_v.IsNull(item))
            {
                btnEditRS.Enabled = true;
                return;
            }

            srs.DataSource = dt;
            //在线时为服务器上的样式编号
            if (IsOnline) srs.StyleId = item.Value;
            else srs.StyleFileName = item.Value;
            srs.ShowDesign();
            InitializeData();
            btnEditRS.Enabled = true;
        }
        /// <summary>
        /// 禁止删除行
        /// </summary>
        private void gvDetail_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // Attached to both grids, so no row can be deleted from either.
            e.Cancel = true;
        }
        /// <summary>
        /// 全部清零
        /// </summary>
        private void btnSetEmpty_Click(object sender, EventArgs e)
        {
            // Setting 打印张数 to 0 makes btnPrint leave these rows out of the reported counts. The
            // current cell is cleared first so no open editor holds an old value.
            DataGridViewCell dgvc = gvDetail.CurrentCell;
            gvDetail.CurrentCell = null;
            foreach (DataGridViewRow row in gvDetail.Rows)
            {
                row.Cells["打印张数"].Value = 0;
            }
            gvDetail.CurrentCell = dgvc;
        }
        /// <summary>
        /// Pads the typed number to three digits, for example 5 becomes "005", while 1234 stays as
        /// it is. Then it replaces the last three characters of 条形码: "ABC123010" becomes
        /// "ABC123005". Non-numeric or empty text changes nothing. The barcode must be at least
        /// three characters long.
        /// </summary>
        private void txtBZ_KeyUp(object sender, KeyEventArgs e)
        {
            if (gvDetail.SelectedRows.Count <= 0 || string.IsNullOrEmpty(txtBZ.Text.Trim())) return;

            int packageNumber;
            if (!int.TryParse(txtBZ.Text, out packageNumber)) return;
            string packageCnt = packageNumber.ToString();
            if (packageCnt.Length != 3)
            {
                packageCnt = packageCnt.PadLeft(3, '0');
            }
            txtBZ.Text = packageCnt;
            // The text was rewritten, so the caret is moved back to the end for further typing.
            txtBZ.SelectionStart = txtBZ.Text.Length;

            //打印条码：修改最后三位
            string barcode = gvDetail.SelectedRows[0].Cells["条形码"].Value.ToString();
            barcode = barcode.Substring(0, barcode.Length - 3);
            gvDetail.SelectedRows[0].Cells["条形码"].Value = (barcode + packageCnt);

            //修改包装数
            gvDetail.SelectedRows[0].Cells["包装数"].Value = packageCnt;
        }
        /// <summary>
        /// 隐藏或显示编辑样式按钮
        /// </summary>
        private void tbpDetail_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking the detail filter area toggles the designer button, which starts
            // hidden.
            this.btnEditRS.Visible = !this.btnEditRS.Visible;
        }
        /// <summary>
        /// 修改包装数
        /// </summary>
        private void txtBZ_Leave(object sender, EventArgs e)
        {

            if (string.IsNullOrEmpty(txtBZ.Text) || gvDetail.SelectedRows.Count <= 0) return;

            // Sets the selected row's count to ceiling(spinner / pack size), for example 25 with
            // "010" gives 3. A zero pack size gives 0.
            decimal bzNum = _c.ToDecimal(txtBZ.Text);//包装数
            decimal printCount = nudPrintCnt.Value;

            gvDetail.SelectedRows[0].Cells["打印张数"].Value = bzNum == 0 ? 0 : Math.Ceiling(printCount / bzNum);
        }

        private void tsbClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 隐藏GridView列
        /// </summary>
        private void gvBill_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            // Columns whose header text fails AppUtil.REG_INCLUDE_CHN are hidden. The print code
            // still reads them by name, so hiding them leaves the data in place.
            string colname = e.Column.HeaderText;
            if (!AppUtil.REG_INCLUDE_CHN.IsMatch(colname))
            {
                e.Column.Visible = false;
            }
        }
        /// <summary>
        /// 隐藏GridView列
        /// </summary>
        private void gvDetail_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            // Same rule for the detail grid. It runs for every column generated on each rebind.
            string colname = e.Column.HeaderText;
            if (!AppUtil.REG_INCLUDE_CHN.IsMatch(colname))
            {
                e.Column.Visible = false;
            }
        }


        private void nudPrintCnt_ValueChanged(object sender, EventArgs e)
        {
            // Overwrites every row's computed count with the spinner value, discarding the per-row
            // calculation until the next rebind or count-basis change.
            foreach (DataGridViewRow row in gvDetail.Rows)
            {
                row.Cells["打印张数"].Value = Math.Ceiling(nudPrintCnt.Value);
            }
        }
        private void cbCntField_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the count basis recomputes the counts on the loaded rows without a new
            // query.
            ResetDetailPrintNumber();
        }


        private void btnSearch_Det_Click(object sender, EventArgs e)
        {
            this.Invoke(new Action(() => {
                this.btnSearch_Det.Enabled = false;
            }));


            // A new detail query does not keep the previous grid sort, because isSort is false.
            BindDetailData(txtProdCode.Text, txtProdName.Text, txtBarCode.Text, txtProdarea.Text, txtProdCar.Text, "", false);

            this.btnSearch_Det.Enabled = true;
        }
        /// <summary>
        /// 标记打印的颜色
        /// </summary>
        private void gvDetail_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            if (gvDetail.Columns.Contains("状态"))
            {
                // Only marks 未打印 cells red. Cells with any other status keep their current style.
                if (_c.IfNull(gvDetail.Rows[e.RowIndex].Cells["状态"].Value).Equals("未打印", StringComparison.CurrentCultureIgnoreCase))
                {
                    gvDetail.Rows[e.RowIndex].Cells["状态"].Style.ForeColor = Color.Red;
                }
            }
        }
        private void gvDetail_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Responds only to clicks in a column named gvOption. It copies the rows with that
            // row's detailId and prints them alone.
            if (gvDetail.Columns[e.ColumnIndex].Name.Equals("gvOption"))
            {
                //判断行ID
                DataTable dt = gvDetail.DataSource as DataTable;
                DataTable copyDt = dt.Select(string.Format("detailId={0}", _c.ToInt(gvDetail.Rows[e.RowIndex].Cells["detailId"].Value))).CopyToDataTable();
                gvDetail_Print(copyDt);
            }
        }
        /// <summary>
        /// 单条打印
        /// </summary>
        private void gvDetail_Print(DataTable tb)
        {
            // Unlike btnPrint, this path sends zero-count rows too, always calls
            // UpdatePrintNumByPP with no batch codes whatever the bill code, and skips
            // UpdateIsReplay.
            ComboxItem item = cbReportStyle.SelectedItem as ComboxItem;
            if (_v.IsNull(item) || tb == null || tb.Rows.Count == 0)
                return;
            ShowEditRS srs = new ShowEditRS(CurrentBillType);
            srs.DataSource = tb;
            if (IsOnline)
            {
                srs.StyleId = item.Value;
            }
            else
            {
                srs.StyleFileName = item.Value;
            }

            StringBuilder sb = new StringBuilder(256);
            foreach (DataRow row in srs.DataSource.Rows)
            {
                sb.AppendFormat("{0}_{1},", _c.ToInt(row["detailId"]), _c.ToInt(row["打印张数"]));
            }

            BLLBarCode bl = new BLLBarCode();
            if (bl.UpdatePrintNumByPP(sb.ToString(), string.Empty) == 1)
            {
                BindDetailData(txtProdCode.Text, txtProdName.Text, txtBarCode.Text, txtProdarea.Text, txtProdCar.Text, "", true);
            }

            srs.ShowPrint();
        }
        private void btnMergePrint_Click(object sender, EventArgs e)
        {
            this.Invoke(new Action(()=> {
                this.btnMergePrint.Enabled = false;
            }));
            //合并打印
            List<int> list = GetMids();
            // With no bills checked it only shows a message. Otherwise it turns on merge mode, and
            // the details tab's Selected handler loads the lines of every checked bill.
            this.btnMergePrint.Enabled = true;
            if (list.Count == 0)
            {
                MessageBox.Show("请选择要合并打印的单号");
                return;
            }
            IsMergePrint = 1;
            this.tabMain.SelectTab(tabMain.TabPages[1]);
        }

        /// <summary>
        /// 全选（货品）
        /// </summary>
        private void gvDetail_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Column 0 is cb_checks. The first row decides the action: if it is checked, every row
            // is cleared, otherwise every row is checked. For example, three of five checked with
            // row 0 clear leads to all five checked.
            if (e.ColumnIndex == 0)//全选
            {
                if (gvDetail.Rows.Count > 0)
                {
                    //先清空列选中背景，这里：让货品页面清空ColumnIndex为0列的选中的背景
                    if (gvDetail.CurrentCell != null) gvDetail.CurrentCell.OwningColumn.Selected = false;
                    if (_c.ToBoolean(gvDetail.Rows[0].Cells["cb_checks"].Value)) //清空当前所有的选择
                    {
                        foreach (DataGridViewRow row in gvDetail.Rows)
                        {
                            row.Cells["cb_checks"].Value = false;
                        }
                    }
                    else //全选
                    {
                        foreach (DataGridViewRow row in gvDetail.Rows)
                        {
                            row.Cells["cb_checks"].Value = true;
                        }
                    }
                    gvDetail.EndEdit();
                }
            }
            else //排序
            {
                int col = e.ColumnIndex;

                // Only the 配件名称 header is switched to programmatic sorting here. Columns in any
                // other mode are left alone.
                if ("配件名称".Equals(gvDetail.Columns[col].HeaderText))
                {
                    //只让配件名称列排序
                    gvDetail.Columns[col].SortMode = DataGridViewColumnSortMode.Programmatic;
                }
                if (gvDetail.Columns[col].SortMode != DataGridViewColumnSortMode.Programmatic)
                {
                    return;//只让配件名称列排序
                }

                //当排序列改变时清除其他列的排序箭头
                for (int i = 0; i < gvDetail.ColumnCount; i++)
                {
                    if (i != col)
                    {
                        gvDetail.Columns[i].HeaderCell.SortGlyphDirection = SortOrder.None;
                    }
                }

                // A new query runs with the name order, so the sort covers the whole result. The
                // glyph stores the direction: None or Ascending goes to descending, Descending
                // goes to ascending, so the first click sorts descending.
                switch (gvDetail.Columns[col].HeaderCell.SortGlyphDirection)
                {
                    case SortOrder.None:
                    case SortOrder.Ascending:
                        BindDetailData(txtProdCode.Text, txtProdName.Text, txtBarCode.Text, txtProdarea.Text, txtProdCar.Text, " v.配件名称 desc", true);

                        //设置排序方式箭头的样式
                        gvDetail.Columns[col].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                        break;
                    case SortOrder.Descending:
                        BindDetailData(txtProdCode.Text, txtProdName.Text, txtBarCode.Text, txtProdarea.Text, txtProdCar.Text, " v.配件名称 asc", true);

                        gvDetail.Columns[col].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                        break;
                    default:
                        break;
                }

            }
        }

        private void tbpDetail_Paint(object sender, PaintEventArgs e)
        {

        }

        private void label6_Click(object sender, EventArgs e)
        {

        }

        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            
        }

        private void winFormPager1_PageChanged(object sender, EventArgs e)
        {
            // Searches again for the page the pager now shows, keeping the current sort column and
            // direction.
            this.btnSearch_Click(sender, e);
        }

        private void gvBill_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Column 0 is the check column and is ignored. An ascending glyph switches to
            // descending, anything else to ascending, and the search restarts at page 1.
            if (e.ColumnIndex > 0)
            {
                sortColumn = e.ColumnIndex;
                if (gvBill.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection == SortOrder.Ascending)
                {
                    gvDirection = SortOrder.Descending;
                }
                else {
                    gvDirection = SortOrder.Ascending;
                }
                winFormPager1.CurrentPage = 1;
                btnSearch_Click(sender,e);
            }
        }

        private void btnSaveDisplay_Click(object sender, EventArgs e)
        {
            // Saves the detail grid layout under the bill code plus "D", the key BindDetailData
            // applies on every load.
            bool blnRst = AppUtil.SaveDisplayConfig(gvDetail,CurrentBillType.Code+"D");
            if (blnRst)
            {
                MessageBox.Show("保存成功");
            }
            else {
                MessageBox.Show("保存失败");
            }
        }
        #endregion
    }
}
