/*
 * Lists bills of one type in a paged grid and, for the chosen bill, shows its detail lines with a
 * count of barcode labels per line. It then hands those lines to ShowEditRS, either to print them
 * (ShowPrint) or to design a print style (ShowDesign). The bill type code is built lazily from the
 * form parameter when none is assigned, and it decides the count-field choices, the date column
 * that is filtered, which amount and supplier columns show, and whether only ticked rows print.
 * Load calls InitializeData and then OnRead. After that, the search button, the pager and the
 * bill-grid header clicks rerun the bill query, and every tab selection rebinds the details from
 * the selected bill row. The sort fields and CurrentBillType are the state these handlers share,
 * and 打印张数 in the bound detail table is recomputed whenever details are bound or the count field
 * changes.
 */
namespace BarCode
{
    using XFrame.Util;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using XFrame;
    using XFrame.Win.Controls;
    using XFrame.Win.Forms;

    /// <summary>
    /// 按单据打印条码窗体
    /// </summary>
    public class frmBarCodeByBill : BaseForm
    {
        /// <summary>
        /// Backing field for CurrentBillType. It is created on first read when nothing has assigned
        /// it. Its Code, Title and Mid feed every query and switch in the form.
        /// </summary>
        private BillType _bt;
        /// <summary>
        /// Index of the bill-grid column the user last sorted by. 0 means no sort, because header
        /// clicks on column 0, which the bind code hides, are ignored.
        /// </summary>
        private int sortColumn;
        /// <summary>
        /// The same for the detail grid. It is kept across rebinds so BindDetailData can build the
        /// ORDER BY text and restore the header glyph. Column 0 there can be the inserted cb_checks
        /// column, which never sorts.
        /// </summary>
        private int detailSortColumn;
        /// <summary>
        /// Direction sent with the next bill query. It is set to the opposite of the clicked
        /// header's current glyph, so the first click on an unsorted column sorts ascending.
        /// </summary>
        private SortOrder gvDirection;
        /// <summary>
        /// Direction for the detail query. It is flipped the same way from the detail header glyph,
        /// which BindDetailData sets after each bind.
        /// </summary>
        private SortOrder gvDetailDirection;
        //按原字段排序（不做拼音排序）的列
        ArrayList orderByArr = new ArrayList() { "SE实盘数", "SE账面数" };

        /// <summary>
        /// Designer container, released in Dispose.
        /// </summary>
        private IContainer components;
        private TabControl tabMain;
        private TabPage tpgHeader;
        private TabPage tpgDetails;
        /// <summary>
        /// Read-only list of bills with single full-row selection. The ID cell of its selected row
        /// is what BindDetailData filters the detail lines by.
        /// </summary>
        private DataGridView gvBill;
        /// <summary>
        /// Detail grid bound to the DataTable from GetBarCodeDetailInFo. Cell edits such as 打印张数
        /// and 包装数 land in that table, and the table is what btnPrint_Click prints.
        /// </summary>
        private DataGridView gvDetail;
        private Panel pnlDetailSearch;
        private Label txtBaseBarCode;
        private Label lblBarCode;
        private TextBox txtBarCode;
        /// <summary>
        /// Shows the selected line's 包装数. Typing here pads the value to three digits, rewrites the
        /// barcode suffix on KeyUp, and recomputes 打印张数 on Leave.
        /// </summary>
        private TextBox txtBZ;
        private TextBox txtProdCode;
        private Label lblPrintCnt;
        private Label lblBaseCode;
        private Label lblDocno;
        private TextBox txtBillCode;
        private Button btnSearch;
        private Button btnPrint;
        private Button btnEditRS;
        private ComboBox cbReportStyle;
        private Button btnSetEmpty;
        private DateTimePicker dtpDateEnd;
        private DateTimePicker dtpDateBegin;
        private Label lblDateFrom;
        private Label lblDateTo;
        private Label lblBillName;
        private Label lblVendor;
        private TextBox txtVendor;
        private TableLayoutPanel tlpSearch;
        private TableLayoutPanel tbpDetail;
        private Label lblProdCode;
        private Label lblPacketNum;
        private Label lblStyle;
        private Panel pnlPrintCnt;
        /// <summary>
        /// Changing this value puts the same 打印张数 on every line. When txtBZ loses focus, this value
        /// is divided by the package number for the selected line only.
        /// </summary>
        private NumericUpDown nudPrintCnt;
        /// <summary>
        /// Holds the quantity field used to compute 打印张数. Its choices depend on the bill type, and
        /// it stays hidden for codes that InitializeData does not list.
        /// </summary>
        private ComboBox cbCntField;
        private Label label1;
        private Button btnSearch_Det;
        private Label label3;
        private Label label2;
        private TextBoxExt txtProdName;
        private TextBoxExt txtProdCar;
        private TextBoxExt txtProdarea;
        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Paging for the bill list only. It is hidden while the detail tab is shown, and a page
        /// change reruns btnSearch_Click with the current filters and sort.
        /// </summary>
        private WinFormPager winFormPager1;
        private Button btnSaveDisplay;

        /// <summary>
        /// 单据类型
        /// </summary>
        public BillType CurrentBillType
        {
            // Builds a default bill type on the first read, taking Code from Parameter and Title
            // from the window text. A caller can assign a full BillType before the form loads, for
            // example one carrying Mid, and the default is then never built.
            get
            {
                if (this._bt == null)
                {
                    this._bt = new BillType();
                    this._bt.Code = this.Parameter;
                    this._bt.Title = this.Text;
                }
                return this._bt;
            }
            // Assigning null makes the next read rebuild the default from Parameter and Text.
            set => this._bt = value;
        }

        //<summary>
        //是否在线
        //</summary>
        public bool IsOnline { get; set; }


        /// <summary>
        /// 构造方法
        /// </summary>
        public frmBarCodeByBill()
        {
            this.InitializeComponent();
        }

        #region 私有方法

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitializeData()
        {
            //初始化标题
            this.lblBillName.Text = this.CurrentBillType.Title;

            // The option values qty, pageqty, realqty, paperqty and printnumber are the strings
            // that ResetDetailPrintNumber and BindDetailData compare against. Renaming one here
            // needs the same change in both places.
            switch (this.CurrentBillType.Code)
            {
                ////采购入库
                case "PP":
                    {
                        // Only PP shows the vendor filter. btnSearch_Click adds the vendor
                        // condition for any type whenever that box holds text.
                        this.txtVendor.Visible = true;
                        this.lblVendor.Visible = true;
                        this.cbCntField.Visible = true;
                        this.cbCntField.DisplayMember = "Text";
                        this.cbCntField.ValueMember = "Value";
                        // DataSource is set after DisplayMember and ValueMember, so the list shows
                        // Text and SelectedValue returns Value.
                        this.cbCntField.DataSource = new List<ComboxItem>
                        {
                            new ComboxItem( "数量/包装数", "pageqty"),
                            new ComboxItem( "数量", "qty" )
                        };
                        this.btnSearch.Location = new System.Drawing.Point(839, this.btnSearch.Location.Y);
                    }
                    break;
                //盘点单
                case "SK":
                // SE and SK get three extra choices. qty, realqty and paperqty read columns of
                // those names and divide by the package number, and printnumber is used without
                // division.
                case "SE":
                    {
                        this.cbCntField.Visible = true;
                        this.cbCntField.DisplayMember = "Text";
                        this.cbCntField.ValueMember = "Value";
                        this.cbCntField.DataSource = new List<ComboxItem>
                        {
                            new ComboxItem( "盈亏数" ,"qty"),
                            new ComboxItem( "实盘数" ,"realqty"),
                            new ComboxItem( "账面数" ,"paperqty"),
                            new ComboxItem( "数量/包装数" ,"pageqty"),
                            new ComboxItem( "数量","printnumber")
                        };
                    }
                    break;
                //品种调价
                case "SS":
                    //报价单
                case "SQ":
                    //客户退货
                case "SO":
                    //移库单
                case "SM":
                    //配件组装
                case "OI":
                    //配件拆分
                case "OO":
                    //盘点盈亏
                case "PD":
                //配件报损
                case "PK":
                //委外入库
                case "SL":
                    {
                        this.cbCntField.Visible = true;
                        this.cbCntField.DisplayMember = "Text";
                        this.cbCntField.ValueMember = "Value";
                        this.cbCntField.DataSource = new List<ComboxItem>
                                                         {
                                                             new ComboxItem( "数量/包装数", "pageqty"),
                                                             new ComboxItem( "数量", "qty" )
                                                         };
                    }
                    break;
            }

            //填充打印样式下拉框
            this.cbReportStyle.Items.Clear();
            {
                // When online, styles come from the server for the bill code, with id as Value.
                // When offline, they are files from AppUtil.GetPrintStyles, with the full path as
                // Value. btnPrint_Click and btnEditRS_Click pass Value as StyleId or StyleFileName
                // on the same IsOnline test, so IsOnline must not change between filling and
                // printing.
                if (this.IsOnline)
                {
                    DataTable dt = new BLLBarCode().GetReportStyle(this.CurrentBillType.Code);

                    foreach (DataRow styleRow in dt.Rows)
                    {
                        this.cbReportStyle.Items.Add(new ComboxItem() { Text = _c.ToString(styleRow["reportname"]), Value = _c.ToString(styleRow["id"]) });
                    }
                }
                else
                {
                    List<System.IO.FileInfo> styleFiles = AppUtil.GetPrintStyles(this.CurrentBillType);
                    foreach (var styleFile in styleFiles)
                    {
                        this.cbReportStyle.Items.Add(new ComboxItem() { Text = styleFile.Name, Value = styleFile.FullName });
                    }
                }

                // With no styles the box stays empty, and both the print and design buttons return
                // before opening the dialog.
                if (this.cbReportStyle.Items.Count > 0)
                {
                    this.cbReportStyle.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        private void OnRead()
        {
            // First bill query, run on load. Unlike btnSearch_Click, it sends no vendor filter and
            // no sort order. It does limit the list to CurrentBillType.Mid when that is set, and
            // it switches every column to programmatic sorting.
            StringBuilder condition = new StringBuilder();
            if (this.txtBillCode.Text != "")
            {
                // The bill number match is case-insensitive and contains-style. Single quotes are
                // doubled so that a quote typed in the box stays inside the SQL literal.
                condition.Append(" and upper(v.单号) like '%" + this.txtBillCode.Text.Trim().ToUpper().Replace("'", "''") + "%'");
            }

            // Dates are compared as yyyy-mm-dd text, which sorts in the same order as the dates
            // themselves. Dropping the time on both sides makes each end include its whole day.
            string beginDate =
                this.dtpDateBegin.Value.Date.ToString("yyyy-MM-dd");

            string endDate = this.dtpDateEnd.Value.Date.ToString("yyyy-MM-dd");
            // PD and PK filter on 单据日期, and every other code filters on 入库日期.
            if (CurrentBillType.Code.Equals("PD", StringComparison.OrdinalIgnoreCase) || CurrentBillType.Code.Equals("PK", StringComparison.OrdinalIgnoreCase))
            {
                condition.Append(" and to_char(v.单据日期,'yyyy-mm-dd')>= '" + beginDate + "'");
                condition.Append(" and to_char(v.单据日期,'yyyy-mm-dd')<= '" + endDate + "'");
            }
            else
            {
                condition.Append(" and to_char(v.入库日期,'yyyy-mm-dd')>= '" + beginDate + "'");
                condition.Append(" and to_char(v.入库日期,'yyyy-mm-dd')<= '" + endDate + "'");
            }
            
            // rentid and chainid are appended here as unquoted values, while BindDetailData wraps
            // them in quotes.
            if (!string.IsNullOrEmpty(_c.IfNull(AppUtil.CurrentRentId)))
            {
                condition.Append(" and v.rentid=" + AppUtil.CurrentRentId);
            }

            if (!string.IsNullOrEmpty(AppUtil.CurrentChainId.ToString()))
            {
                condition.Append(" and v.chainid=" + AppUtil.CurrentChainId);
            }

            // Mid, when present, narrows the list to a single bill id.
            if (!string.IsNullOrEmpty(this.CurrentBillType.Mid))
            {
                condition.Append(" and v.id=" + this.CurrentBillType.Mid);
            }

            // Page number and page size come from the pager. Table 0 holds the page rows, and
            // table 1 holds one row whose cn column is the total count across all pages.
            DataSet ds =            
                new BLLBarCode().GetBarCodeMasterInFo(this.CurrentBillType.Code, condition.ToString(), "", this.winFormPager1.CurrentPage, (int)this.winFormPager1.PageSize, "");
            // RecordCount is reset first so that a null result leaves the pager showing no
            // records.
            this.winFormPager1.RecordCount = 0;
            if (ds == null)
            {
                this.gvBill.DataSource = null;
                return;
            }

            this.gvBill.DataSource = ds.Tables[0];
            DataTable dtp = ds.Tables[1];
            this.winFormPager1.RecordCount = _c.ToInt(dtp.Rows[0]["cn"]);
            // Recomputes the pager's page info after the total count is known.
            this.winFormPager1.InitPageInfo();

            if (this.gvBill.DataSource != null)
            {
                // Column 0 is hidden, and header-click sorting skips index 0 for the same column.
                this.gvBill.Columns[0].Visible = false;
                foreach (DataGridViewColumn item in this.gvBill.Columns)
                {
                    // Programmatic mode stops the grid from sorting the current page by itself. A
                    // header click then only reaches the handler that requeries the server with an
                    // ORDER BY.
                    item.SortMode = DataGridViewColumnSortMode.Programmatic;
                }
            }

            //是否显示金额
            switch (this.CurrentBillType.Code)
            {
                // The amount column is hidden for these codes by default and is shown again below
                // only when the user parameters contain SaleViewFprice.
                case "SE":
                case "SK":
                case "OI":
                case "OO":
                    if (this.gvBill.Columns["总金额"] != null)
                        this.gvBill.Columns["总金额"].Visible = false;
                    break;
                case "SM":
                    if (this.gvBill.Columns["移货总金额"] != null)
                        this.gvBill.Columns["移货总金额"].Visible = false;
                    break;
            }
            if (AppUtil.UserParameters != null && AppUtil.UserParameters.Rows.Count > 0)
            {
                // Only the presence of a row with this key is tested, not its value.
                DataRow[] dr = AppUtil.UserParameters.Select("key='SaleViewFprice'");
                if (dr.Length > 0)
                {
                    switch (this.CurrentBillType.Code)
                    {
                        case "SE":
                        case "SK":
                        case "OI":
                        case "OO":
                            if (gvBill.Columns["总金额"] != null)
                                gvBill.Columns["总金额"].Visible = true;
                            break;
                        case "SM":
                            if (gvBill.Columns["移货总金额"] != null)
                                gvBill.Columns["移货总金额"].Visible = true;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 重置打印张数
        /// </summary>
        private void ResetDetailPrintNumber()
        {
            // Recomputes 打印张数 in the bound detail table after the count field changes. It does
            // nothing until details have been bound, because the grid has no DataTable before
            // that.
            DataTable dt = this.gvDetail.DataSource as DataTable;
            if (dt == null) return;
            // The chosen field decides between a plain count and a count divided by the package
            // number, rounded up.
            string field = _c.IfNull(this.cbCntField.SelectedValue);

            switch (this.CurrentBillType.Code)
            {
                // For these codes, qty takes printNumber as it is; any other choice divides
                // printNumber by bznumber and rounds up. Example: printNumber 10 with bznumber 4
                // gives ceil(2.5) = 3. A bznumber of 0 or below counts as 1, giving 10. If either
                // column is missing, nothing changes.
                case "PP":
                case "OI":
                case "PD":
                case "PK":
                case "OO":
                    {
                        if (dt.Columns.Contains("printNumber") && dt.Columns.Contains("bznumber"))
                        {
                            if (field.Equals("qty", StringComparison.CurrentCultureIgnoreCase))
                            {
                                foreach (DataRow dr in dt.Rows)
                                {
                                    dr["打印张数"] = Math.Ceiling(_c.ToDecimal(dr["printNumber"]));
                                }
                            }
                            else
                            {
                                foreach (DataRow dr in dt.Rows)
                                {
                                    decimal packetNum = _c.ToDecimal(dr["bznumber"]);
                                    if (packetNum <= 0)
                                    {
                                        packetNum = 1;
                                    }
                                    dr["打印张数"] = Math.Ceiling(_c.ToDecimal(dr["printNumber"]) / packetNum);
                                }
                            }
                        }
                    }
                    break;
                case "SE":
                case "SK":
                    {
                        // pageqty is accepted without a column of its own because it reads
                        // printNumber. Every other field needs a column of that name and a
                        // bznumber column.
                        if (field.Equals("pageqty", StringComparison.CurrentCultureIgnoreCase)
                            || (dt.Columns.Contains(field) && dt.Columns.Contains("bznumber")))
                        {
                            // qty, realqty and paperqty are divided by the package number without
                            // Abs, so a negative value stays negative after rounding up. Example:
                            // -7 over package 2 gives ceil(-3.5) = -3.
                            if (field.Equals("qty", StringComparison.CurrentCultureIgnoreCase)
                                || field.Equals("realqty", StringComparison.CurrentCultureIgnoreCase)
                                || field.Equals("paperqty", StringComparison.CurrentCultureIgnoreCase))
                            {
                                foreach (DataRow dr in dt.Rows)
                                {
                                    decimal packetNum = _c.ToDecimal(dr["bznumber"]);
                                    if (packetNum <= 0)
                                    {
                                        packetNum = 1;
                                    }
                                    dr["打印张数"] = Math.Ceiling(_c.ToDecimal(dr[field]) / packetNum);
                                }
                            }
                            else if (field.Equals("printnumber", StringComparison.CurrentCultureIgnoreCase))
                            {
                                // printnumber takes the absolute count with no division, so -7
                                // gives 7.
                                foreach (DataRow dr in dt.Rows)
                                {
                                    dr["打印张数"] = Math.Ceiling(Math.Abs(_c.ToDecimal(dr["printNumber"])));
                                }
                            }
                            else
                            {
                                // The remaining choice, pageqty, divides printNumber by the
                                // package number and then takes Abs. Example: -7 over 2 gives 3.5,
                                // rounded up to 4.
                                foreach (DataRow dr in dt.Rows)
                                {
                                    decimal packetNum = _c.ToDecimal(dr["bznumber"]);
                                    if (packetNum <= 0)
                                    {
                                        packetNum = 1;
                                    }
                                    dr["打印张数"] = Math.Ceiling(Math.Abs(_c.ToDecimal(dr["printNumber"]) / packetNum));
                                }
                            }
                        }
                    }
                    break;
                case "SS":
                    {
                        // SS works from lqty in the same way that PP works from printNumber.
                        if (dt.Columns.Contains("lqty") && dt.Columns.Contains("bznumber"))
                        {
                            if (field.Equals("qty", StringComparison.CurrentCultureIgnoreCase))
                            {
                                foreach (DataRow dr in dt.Rows)
                                {
                                    dr["打印张数"] = Math.Ceiling(_c.ToDecimal(dr["lqty"]));
                                }
                            }
                            else
                            {
                                foreach (DataRow dr in dt.Rows)
                                {
                                    decimal packetNum = _c.ToDecimal(dr["bznumber"]);
                                    if (packetNum <= 0)
                                    {
                                        packetNum = 1;
                                    }
                                    dr["打印张数"] = Math.Ceiling(_c.ToDecimal(dr["lqty"]) / packetNum);
                                }
                            }
                        }
                    }
                    break;
                case "SM":
                case "SL":
                    {
                        {
                            // SM and SL use the 入库数 and 包装数 columns in place of printNumber and
                            // bznumber.
                            if (dt.Columns.Contains("入库数") && dt.Columns.Contains("包装数"))
                            {
                                if (field.Equals("qty", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    foreach (DataRow dr in dt.Rows)
                                    {
                                        dr["打印张数"] = Math.Ceiling(_c.ToDecimal(dr["入库数"]));
                                    }
                                }
                                else
                                {
                                    foreach (DataRow dr in dt.Rows)
                                    {
                                        decimal packetNum = _c.ToDecimal(dr["包装数"]);
                                        if (packetNum <= 0)
                                        {
                                            packetNum = 1;
                                        }
                                        dr["打印张数"] = Math.Ceiling(_c.ToDecimal(dr["入库数"]) / packetNum);
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 绑定明细数据
        /// </summary>
        /// <param name="prodCode">商品编码</param>
        /// <param name="prodName">商品名称</param>
        /// <param name="barCode">基本条码</param>
        /// <param name="prodArea">产地</param>
        /// <param name="prodCar">适用车型</param>
        private void BindDetailData(string prodCode = "", string prodName = "", string barCode = "", string prodArea = "", string prodCar = "")
        {
            // Needs a selected bill. With none, the detail grid keeps whatever it showed before.
            if (this.gvBill.SelectedRows.Count == 0)
            {
                return;
            }
            // The ID cell is read by name, so this works even though column 0 of the bill grid is
            // hidden.
            string mid = this.gvBill.SelectedRows[0].Cells["ID"].Value.ToString();
            // Restricts the query to the selected bill's lines within the current rentid and
            // chainid, which are quoted here.
            string where = " and v.mid='" + mid + "'"+ "and v.rentid='" + AppUtil.CurrentRentId+ "'" + "and v.chainid='"+AppUtil.CurrentChainId.ToString()+"' ";

            // Each non-empty product filter adds a contains match on its column, with quotes
            // doubled.
            if (!string.IsNullOrEmpty(prodCode))
            {
                where += " and v.配件编码 like '%" + prodCode.Replace("'", "''") + "%'";
            }
            if (!string.IsNullOrEmpty(prodName))
            {
                where += " and v.配件名称 like '%" + prodName.Replace("'", "''") + "%'";
            }
            if (!string.IsNullOrEmpty(barCode))
            {
                where += " and v.基本条码 like '%" + barCode.Replace("'", "''") + "%'";
            }
            if (!string.IsNullOrEmpty(prodCar))
            {
                where += " and v.适用车型 like '%" + prodCar.Replace("'", "''") + "%'";
            }
            if (!string.IsNullOrEmpty(prodArea))
            {
                where += " and v.产地 like '%" + prodArea.Replace("'", "''") + "%'";
            }

            string order = string.Empty;
            {
                // With no sorted column the order string stays empty and the server's own order is
                // used.
                if (this.detailSortColumn > 0)
                {
                    // The lookup key joins the bill code and the column name. For example, SE plus
                    // 实盘数 gives SE实盘数, which is in orderByArr, so that column sorts by its raw
                    // value. Every other column is sorted through Oracle nlssort with
                    // SCHINESE_PINYIN_M, which orders Chinese text by pinyin.
                    if (orderByArr.Contains(this.CurrentBillType.Code + this.gvDetail.Columns[this.detailSortColumn].Name))
                    {
                        order = this.gvDetail.Columns[this.detailSortColumn].Name;
                    }
                    else
                    {
                        order = string.Format("nlssort({0},'NLS_SORT=SCHINESE_PINYIN_M')",
                            this.gvDetail.Columns[this.detailSortColumn].Name);
                        //解决包装数转换字符串后，进行比大小异常
                        if (this.gvDetail.Columns[this.detailSortColumn].Name.Equals("包装数", StringComparison.OrdinalIgnoreCase))
                        {
                            // Example of why the cast matters: as text, '10' sorts before '9';
                            // after the cast, 9 comes first.
                            order=" cast(v.包装数 as number)";
                        }
                    }

                    // Ascending is the default, so only the descending keyword needs appending.
                    if (this.gvDetailDirection == SortOrder.Descending)
                    {
                        order += " desc ";
                    }
                }
            }

            // All lines come back in one request of up to 99999 rows, so the detail grid has no
            // paging.
            DataSet ds = new BLLBarCode().GetBarCodeDetailInFo(this.CurrentBillType.Code, where, order, "", 1, 99999);
            if (ds == null)
            {
                return;
            }
            DataTable dtSource = ds.Tables[0];

            string field = _c.IfNull(this.cbCntField.SelectedValue);
            
            // Print counts are computed before binding only for the codes below. For PP, SO, SQ,
            // PD and PK, the 打印张数 values are left as the query returned them.
            switch (this.CurrentBillType.Code)
            {
                case "SE":
                case "SK":
                    {
                        // Requires bznumber plus either the chosen field or, for pageqty,
                        // printNumber.
                        if (dtSource.Columns.Contains("bznumber")
                            && (dtSource.Columns.Contains(field)
                                || (field.Equals("pageqty", StringComparison.CurrentCultureIgnoreCase) && dtSource.Columns.Contains("printNumber"))))
                        {
                            foreach (DataRow dr in dtSource.Rows)
                            {
                                decimal packetNum = _c.ToDecimal(dr["bznumber"]);
                                if (packetNum <= 0)
                                {
                                    packetNum = 1;
                                }
                                //同 ResetDetailPrintNumber：数量/包装数、数量取 printNumber 的绝对值
                                if (field.Equals("pageqty", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    dr["打印张数"] = Math.Ceiling(Math.Abs(_c.ToDecimal(dr["printNumber"]) / packetNum));
                                }
                                else if (field.Equals("printnumber", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    dr["打印张数"] = Math.Ceiling(Math.Abs(_c.ToDecimal(dr["printNumber"])));
                                }
                                else
                                {
                                    // qty, realqty and paperqty are divided by the package number
                                    // without Abs, matching ResetDetailPrintNumber.
                                    dr["打印张数"] = Math.Ceiling(_c.ToDecimal(dr[field]) / packetNum);
                                }
                            }
                        }
                    }
                    break;
                case "SS":
                    {
                        // Counts are computed as in ResetDetailPrintNumber. Then 包装数 is
                        // overwritten with the cleaned package number, so a bznumber of 0 or below
                        // shows as 1 in the grid and in txtBZ.
                        if (dtSource.Columns.Contains("lqty") && (dtSource.Columns.Contains("bznumber")))
                        {
                            if (field.Equals("qty", StringComparison.CurrentCultureIgnoreCase))
                            {
                                foreach (DataRow dr in dtSource.Rows)
                                {
                                    dr["打印张数"] = Math.Ceiling(_c.ToDecimal(dr["lqty"]));
                                }
                            }
                            else
                            {
                                foreach (DataRow dr in dtSource.Rows)
                                {
                                    decimal packetNum = _c.ToDecimal(dr["bznumber"]);
                                    if (packetNum <= 0)
                                    {
                                        packetNum = 1;
                                    }
                                    dr["打印张数"] = Math.Ceiling(_c.ToDecimal(dr["lqty"]) / packetNum);
                                }
                            }

                            foreach (DataRow dr in dtSource.Rows)
                            {
                                decimal packetNum = _c.ToDecimal(dr["bznumber"]);
                                if (packetNum <= 0)
                                {
                                    packetNum = 1;
                                }

                                dr["包装数"] = packetNum;
                            }
                        }
                    }
                    break;
                case "SM":
                case "SL":
                    {
                        // Same pattern driven by 入库数. Here 包装数 is both the divisor and the column
                        // that gets rewritten, so a stored 0 becomes 1.
                        if (dtSource.Columns.Contains("入库数") && dtSource.Columns.Contains("包装数"))
                        {
                            if (field.Equals("qty", StringComparison.CurrentCultureIgnoreCase))
                            {
                                foreach (DataRow dr in dtSource.Rows)
                                {
                                    dr["打印张数"] = Math.Ceiling(_c.ToDecimal(dr["入库数"]));
                                }
                            }
                            else
                            {
                                foreach (DataRow dr in dtSource.Rows)
                                {
                                    decimal packetNum = _c.ToDecimal(dr["包装数"]);
                                    if (packetNum <= 0)
                                    {
                                        packetNum = 1;
                                    }
                                    dr["打印张数"] = Math.Ceiling(_c.ToDecimal(dr["入库数"]) / packetNum);
                                }
                            }

                            foreach (DataRow dr in dtSource.Rows)
                            {
                                decimal packetNum = _c.ToDecimal(dr["包装数"]);
                                if (packetNum <= 0)
                                {
                                    packetNum = 1;
                                }

                                dr["包装数"] = packetNum;
                            }
                        }
                    }
                    break;
                case "OI":
                case "OO":
                    {
                        // OI and OO count from printnumber, and 包装数 is filled from the cleaned
                        // bznumber.
                        if (dtSource.Columns.Contains("printnumber") && dtSource.Columns.Contains("bznumber"))
                        {
                            if (field.Equals("qty", StringComparison.CurrentCultureIgnoreCase))
                            {
                                foreach (DataRow dr in dtSource.Rows)
                                {
                                    dr["打印张数"] = Math.Ceiling(_c.ToDecimal(dr["printnumber"]));
                                }
                            }
                            else
                            {
                                foreach (DataRow dr in dtSource.Rows)
                                {
                                    decimal packetNum = _c.ToDecimal(dr["bznumber"]);
                                    if (packetNum <= 0)
                                    {
                                        packetNum = 1;
                                    }
                                    dr["打印张数"] = Math.Ceiling(_c.ToDecimal(dr["printnumber"]) / packetNum);
                                }
                            }

                            foreach (DataRow dr in dtSource.Rows)
                            {
                                decimal packetNum = _c.ToDecimal(dr["bznumber"]);
                                if (packetNum <= 0)
                                {
                                    packetNum = 1;
                                }

                                dr["包装数"] = packetNum;
                            }
                        }
                    }
                    break;
            }
            // These codes print only ticked rows, so the cb_checks column is inserted before the
            // DataSource is set. It is added only when missing, so repeated rebinds never add a
            // second one.
            if (this.CurrentBillType.Code == "OI"
                || this.CurrentBillType.Code == "SS"
                || this.CurrentBillType.Code == "SO"
                || this.CurrentBillType.Code == "SQ"
                || this.CurrentBillType.Code == "PD"
                || this.CurrentBillType.Code == "PK")
            {
                gvDetailAddButton();
            }
            this.gvDetail.DataSource = dtSource;
            // Lookup, barcode and location columns are locked against editing. 条形码 is editable
            // only for SS, although txtBZ_KeyUp still rewrites it from code for any type.
            if (this.gvDetail.Columns["仓位"] != null)
            {
                this.gvDetail.Columns["仓位"].ReadOnly = true;
            }
            if (this.gvDetail.Columns["基本条码"] != null)
            {
                this.gvDetail.Columns["基本条码"].ReadOnly = true;
            }
            
            if (this.gvDetail.Columns["条形码"] != null)
            {
                //品种调价可以改
                if (this.CurrentBillType.Code == "SS")
                {
                    this.gvDetail.Columns["条形码"].ReadOnly = false;
                }
                else
                {
                    this.gvDetail.Columns["条形码"].ReadOnly = true;
                }
            }
            if (this.gvDetail.Columns["移入仓位"] != null)
            {
                this.gvDetail.Columns["移入仓位"].ReadOnly = true;
            }

            if (this.gvDetail.Columns["移出仓位"] != null)
            {
                this.gvDetail.Columns["移出仓位"].ReadOnly = true;
            }
            // Price, amount and supplier columns are hidden per type here and may be shown again
            // below from the user parameters.
            switch (this.CurrentBillType.Code)
            {
                case "SE":
                case "OI":
                case "OO":
                    {
                        if (this.gvDetail.Columns["单价"] != null)
                            this.gvDetail.Columns["单价"].Visible = false;
                        if (this.gvDetail.Columns["金额"] != null)
                            this.gvDetail.Columns["金额"].Visible = false;

                        break;
                    }
                case "SM":
                    {
                        if (this.gvDetail.Columns["单价"] != null)
                            this.gvDetail.Columns["单价"].Visible = false;
                        if (this.gvDetail.Columns["金额"] != null)
                            this.gvDetail.Columns["金额"].Visible = false;
                        if (this.gvDetail.Columns["供应商名称"] != null)
                            this.gvDetail.Columns["供应商名称"].Visible = false;

                        break;
                    }
                case "SL":
                    {
                        if (this.gvDetail.Columns["供应商名称"] != null)
                            this.gvDetail.Columns["供应商名称"].Visible = false;
                        break;
                    }
                case "SK":
                    {
                        if (this.gvDetail.Columns["单价"] != null)
                            this.gvDetail.Columns["单价"].Visible = false;
                        if (this.gvDetail.Columns["金额"] != null)
                            this.gvDetail.Columns["金额"].Visible = false;
                        if (this.gvDetail.Columns["配件资料供应商"] != null)
                            this.gvDetail.Columns["配件资料供应商"].Visible = false;
                        break;
                    }
            }


            // SaleViewFprice shows 单价 and 金额 again, and VendorSecret shows the supplier columns
            // again. Only the presence of each key is tested.
            if (AppUtil.UserParameters != null && AppUtil.UserParameters.Rows.Count > 0)
            {
                DataRow[] dr = AppUtil.UserParameters.Select("key='SaleViewFprice'");
                //零售价显示配置
                if (dr.Length > 0)
                {
                    switch (this.CurrentBillType.Code)
                    {
                        case "SE":
                        case "OI":
                        case "OO":
                        case "SM":
                        case "SK":
                            {
                                if (this.gvDetail.Columns["单价"] != null)
                                    this.gvDetail.Columns["单价"].Visible = true;
                                if (this.gvDetail.Columns["金额"] != null)
                                    this.gvDetail.Columns["金额"].Visible = true;
                                break;
                            }
                    }
                }

                dr = AppUtil.UserParameters.Select("key='VendorSecret'");
                if (dr.Length > 0)
                {
                    switch (this.CurrentBillType.Code)
                    {
                        case "SM":
                        case "SL":
                            {
                                if (this.gvDetail.Columns["供应商名称"] != null)
                                    this.gvDetail.Columns["供应商名称"].Visible = true;
                                break;
                            }
                        case "SK":
                            {
                                if (this.gvDetail.Columns["配件资料供应商"] != null)
                                    this.gvDetail.Columns["配件资料供应商"].Visible = true;
                                break;
                            }
                    }
                }

            }
            // Restores the sort glyph. The next header click reads this glyph to choose the
            // opposite direction.
            if (this.detailSortColumn > 0)
            {
                if (this.gvDetailDirection == SortOrder.Descending)
                {
                    this.gvDetail.Columns[this.detailSortColumn].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                }
                else
                {
                    this.gvDetail.Columns[this.detailSortColumn].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                }
            }

            // Programmatic mode keeps the grid from sorting locally, so header clicks go through
            // the server query.
            foreach (DataGridViewColumn item in this.gvDetail.Columns)
            {
                item.SortMode = DataGridViewColumnSortMode.Programmatic;
            }
            // Applies the saved layout under a key per bill type. btnSaveDisplay_Click writes to
            // the same key.
            AppUtil.SetDisplayConfig(this.gvDetail, "BillDetail_" + this.CurrentBillType.Code);
        }

        #endregion 私有方法

        #region 事件

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmBarCodeByBill_Load(object sender, EventArgs e)
        {
            //设置控制盒为存在
            this.ControlBox = true;
            // The first list covers the last seven days, up to the end picker's value.
            this.dtpDateBegin.Value = DateTime.Now.Date.AddDays(-7);

            // InitializeData fills the title, the count-field box and the style box before OnRead
            // queries the bills.
            InitializeData();

            OnRead();
        }

        /// <summary>
        /// 查询单据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Shows the loading form and disables the button. DoEvents lets both paint before the
            // query blocks the UI thread.
            frmLoading loading = new frmLoading();
            this.Invoke(new EventHandler((o, s) => { loading.Show(); btnSearch.Enabled = false; Application.DoEvents(); }));

            StringBuilder condition = new StringBuilder();
            // The vendor text matches either the vendor name as typed or the lower-cased
            // customerpycode column, with quotes doubled in both.
            if (!string.IsNullOrEmpty(this.txtVendor.Text))
            {
                condition.Append(string.Format(" and ( v.供应商名称 like '%{0}%' or lower(v.customerpycode) like '%{1}%')", this.txtVendor.Text.Replace("'", "''"), this.txtVendor.Text.ToLower().Replace("'", "''")));
            }
            if (this.txtBillCode.Text != "")
            {
                condition.Append(" and upper(v.单号) like '%" + this.txtBillCode.Text.Trim().ToUpper().Replace("'", "''") + "%'");
            }

            string beginDate =
                this.dtpDateBegin.Value.Date.ToString("yyyy-MM-dd");

            string endDate = this.dtpDateEnd.Value.Date.ToString("yyyy-MM-dd");
            if (CurrentBillType.Code.Equals("PD", StringComparison.OrdinalIgnoreCase) || CurrentBillType.Code.Equals("PK", StringComparison.OrdinalIgnoreCase))
            {
                condition.Append(" and to_char(v.单据日期,'yyyy-mm-dd')>= '" + beginDate + "'");
                condition.Append(" and to_char(v.单据日期,'yyyy-mm-dd')<= '" + endDate + "'");
            }
            else
            {
                condition.Append(" and to_char(v.入库日期,'yyyy-mm-dd')>= '" + beginDate + "'");
                condition.Append(" and to_char(v.入库日期,'yyyy-mm-dd')<= '" + endDate + "'");
            }

            if (!string.IsNullOrEmpty(_c.IfNull(AppUtil.CurrentRentId)))
            {
                condition.Append(" and v.rentid=" + AppUtil.CurrentRentId);
            }

            if (!string.IsNullOrEmpty(AppUtil.CurrentChainId.ToString()))
            {
                condition.Append(" and v.chainid=" + AppUtil.CurrentChainId);
            }

            // The bill list always sorts through nlssort. orderByArr applies only to the detail
            // grid.
            string order = string.Empty;
            {
                if (sortColumn > 0)
                {
                    order = string.Format("nlssort({0},'NLS_SORT=SCHINESE_PINYIN_M')",
                        this.gvBill.Columns[this.sortColumn].Name);

                    if (this.gvDirection == SortOrder.Descending)
                    {
                        order += " desc ";
                    }
                }
            }
            DataSet ds;
            // finally re-enables the button and closes the loading form even if the query throws.
            try
            {
                ds = new BLLBarCode()
                    .GetBarCodeMasterInFo(this.CurrentBillType.Code,
                                          condition.ToString(), "",
                                          this.winFormPager1.CurrentPage, (int)this.winFormPager1.PageSize, order);
            }
            finally
            {
                this.btnSearch.Enabled = true;
                loading.Close();
            }
            // RecordCount is cleared first so that a null result shows no records.
            this.winFormPager1.RecordCount = 0;
            if (ds == null)
            {
                this.gvBill.DataSource = null;

                return;
            }

            this.gvBill.DataSource = ds.Tables[0];

            DataTable dtp = ds.Tables[1];
            this.winFormPager1.RecordCount = _c.ToInt(dtp.Rows[0]["cn"]);
            this.winFormPager1.InitPageInfo();
            // Restores the glyph that the next header click flips.
            if (this.sortColumn > 0)
            {
                if (this.gvDirection == SortOrder.Descending)
                {
                    this.gvBill.Columns[this.sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                }
                else
                {
                    this.gvBill.Columns[this.sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                }
            }

            if (this.gvBill.DataSource != null && this.gvBill.ColumnCount > 0)
            {
                this.gvBill.Columns[0].Visible = false;
            }

            // Goes back to the bill list. If the detail tab was open, this raises Selected, which
            // rebinds the details.
            tabMain.SelectTab(0);
        }

        /// <summary>
        /// 双击单据，切换到明细页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gvBill_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Switching to the detail tab raises Selected, which binds the lines of the row under
            // the double click, since full-row mode has selected it.
            tabMain.SelectTab(1);
        }

        /// <summary>
        /// Runs for both tabs. The pager is shown only with the bill list, and the details are
        /// rebound without the product filters until btnSearch_Det is pressed again.
        /// </summary>
        private void tabControl1_Selected(object sender, TabControlEventArgs e)
        {
            if (e.TabPageIndex == 0)
            {
                this.winFormPager1.Visible = true;
            }
            else
            {
                this.winFormPager1.Visible = false;
            }
            e.TabPage.Show();//先显示页面：表格初次显示时会重新生成列，丢掉已设的布局
            BindDetailData();
        }

        /// <summary>
        /// 切换明细行显示包装数及基本条码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gvDetail_SelectionChanged(object sender, EventArgs e)
        {
            // Copies the selected line's 包装数 into txtBZ, using 001 when it is empty, and copies
            // its 基本条码 into the label.
            if (this.gvDetail.SelectedRows.Count > 0)
            {
                string packetNum = this.gvDetail.SelectedRows[0].Cells["包装数"].Value.ToString();
                this.txtBZ.Text = string.IsNullOrEmpty(packetNum) ? "001" : packetNum;
                this.txtBaseBarCode.Text = this.gvDetail.SelectedRows[0].Cells["基本条码"].Value.ToString();
            }
        }

        /// <summary>
        /// 打印单据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Ends the open cell edit before the table is read, so a count that was just typed is
            // included.
            AppUtil.EndGridEdit(gvDetail);
            ComboxItem item = this.cbReportStyle.SelectedItem as ComboxItem;
            // Without a chosen style nothing happens and the button stays enabled.
            if (_v.IsNull(item)) return;
            this.Invoke(new Action(() => btnPrint.Enabled = false));
            ShowEditRS show = new ShowEditRS(this.CurrentBillType);
            // For these codes only ticked rows print. Each ticked grid row is found in the table
            // by detailId, and also by batchcode for OI when one is present. The first match is
            // imported into a clone, so the print order follows the grid rows.
            if (CurrentBillType.Code == "OI"
                || CurrentBillType.Code == "SS"
                || CurrentBillType.Code == "SO"
                || CurrentBillType.Code == "SQ"
                || CurrentBillType.Code == "PD"
                || CurrentBillType.Code == "PK")
            {

                var source = this.gvDetail.DataSource as DataTable;
                if (source == null)
                {
                    MessageBox.Show("没有要打印的数据！");
                    btnPrint.Enabled = true;
                    return;
                }
                DataTable dtsource = new DataTable();
                DataRow resultdr = source.NewRow();
                if (source != null && source.Rows.Count > 0)
                {
                    dtsource = source.Clone();
                    bool existsBatchcode = source.Columns.Contains("batchcode");
                    for (int i = 0; i < gvDetail.Rows.Count; i++)
                    {
                        if (_c.ToBoolean(gvDetail.Rows[i].Cells["cb_checks"].Value))
                        {
                            string batchCode = string.Empty;
                            if (existsBatchcode)
                            {
                                batchCode = _c.IfNull(gvDetail.Rows[i].Cells["batchcode"].Value);
                            }
                            var datarows = new DataRow[] { };
                            if (CurrentBillType.Code == "OI" && !string.IsNullOrWhiteSpace(batchCode))
                            {
                                datarows = source.Select(string.Format("detailId='{0}' and batchcode='{1}'",
                                    _c.IfNull(gvDetail.Rows[i].Cells["detailId"].Value), batchCode));
                            }
                            else
                            {
                                datarows = source.Select(string.Format("detailId='{0}'",
                                    _c.IfNull(gvDetail.Rows[i].Cells["detailId"].Value)));
                            }
                            if (datarows.Length > 0)
                            {
                                resultdr = datarows[0];
                                dtsource.ImportRow(resultdr);
                            }
                        }

                    }
                }
                // Nothing ticked, so the user is told and printing stops.
                if (dtsource.Rows.Count <= 0)
                {
                    MessageBox.Show("请选择要打印的数据！");
                    btnPrint.Enabled = true;
                    return;
                }
                show.DataSource = dtsource;
            }
            else
            {
                // All other codes print every line of the bound table.
                show.DataSource = this.gvDetail.DataSource as DataTable;
                if (show.DataSource == null)
                {
                    MessageBox.Show("没有要打印的数据！");
                    btnPrint.Enabled = true;
                    return;
                }
            }

            // The style reference follows the same IsOnline split used when the box was filled.
            if (this.IsOnline)
            {
                show.StyleId = item.Value;
            }
            else
            {
                show.StyleFileName = item.Value;
            }

            //调用更改状态存储过程
            var prodList = new System.Text.StringBuilder(256);

            // Builds a comma-terminated list of prodid_whid pairs; for example, prodid 12 with
            // whid 3 adds "12_3,". SM adds one pair for outwhid and one for inwhid, SL adds
            // outwhid only, and PP matches no case, so it sends an empty string.
            foreach (DataRow dr in show.DataSource.Rows)
            {
                switch (this.CurrentBillType.Code)
                {
                    case "SS":
                    case "SO":
                    case "SQ":
                    case "SK":
                    case "SE":
                    case "OI":
                    case "PD":
                    case "PK":
                    case "OO":
                        prodList.AppendFormat("{0}_{1},", _c.ToInt(dr["prodid"]), _c.ToInt(dr["whid"]));
                        break;
                    case "SM":
                        prodList.AppendFormat("{0}_{1},", _c.ToInt(dr["prodid"]), _c.ToInt(dr["outwhid"]));
                        prodList.AppendFormat("{0}_{1},", _c.ToInt(dr["prodid"]), _c.ToInt(dr["inwhid"]));
                        break;
                    case "SL":
                        {
                            prodList.AppendFormat("{0}_{1},", _c.ToInt(dr["prodid"]), _c.ToInt(dr["outwhid"]));
                        }
                        break;
                }
            }

            // Sent before ShowPrint is called, whatever the dialog then does.
            new BLLBarCode().UpdateIsReplay(prodList.ToString());

            btnPrint.Enabled = true;
            show.ShowPrint();
        }

        /// <summary>
        /// 设计打印样式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEditRS_Click(object sender, EventArgs e)
        {
            this.Invoke(new Action(() => btnEditRS.Enabled = false));
            ShowEditRS show = new ShowEditRS(this.CurrentBillType);
            DataTable dt = (DataTable)this.gvDetail.DataSource;
            // Gives the design dialog a usercode column. Because DefaultValue is set, rows already
            // in the table take the current user code. The column is added only once, since later
            // clicks find it already present.
            if (dt != null && !dt.Columns.Contains("usercode"))
            {
                DataColumn userCodeColumn = new DataColumn("usercode")
                {
                    DefaultValue = AppUtil.CurrentUserCode
                };
                dt.Columns.Add(userCodeColumn);
            }

            ComboxItem item = this.cbReportStyle.SelectedItem as ComboxItem;
            if (_v.IsNull(item))
            {
                btnEditRS.Enabled = true;
                return;
            }

            // The whole bound table is passed, ticked or not.
            show.DataSource = dt;
            //在线时为服务器上的样式编号
            if (IsOnline) show.StyleId = item.Value;
            else show.StyleFileName = item.Value;

            // After design, InitializeData refills the style list so a new or renamed style
            // appears.
            show.ShowDesign();

            //重新加载打印样式列表
            InitializeData();

            btnEditRS.Enabled = true;
        }

        /// <summary>
        /// 禁止删除行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gvDetail_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // Shared by both grids, so the Delete key never removes a bill or a detail line.
            e.Cancel = true;
        }

        /// <summary>
        /// Sets 打印张数 to 0 on every line. The current cell is cleared first so that a cell in edit
        /// mode is left and takes the new value, and the selection is restored afterwards.
        /// </summary>
        private void btnSetEmpty_Click(object sender, EventArgs e)
        {
            var currentCell = this.gvDetail.CurrentCell;
            this.gvDetail.CurrentCell = null;
            foreach (DataGridViewRow item in this.gvDetail.Rows)
            {
                item.Cells["打印张数"].Value = 0;
            }
            this.gvDetail.CurrentCell = currentCell;
        }

        /// <summary>
        /// 修改包装数键盘事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBZ_KeyUp(object sender, KeyEventArgs e)
        {
            // Needs a selected line and non-empty text. Non-numeric text is left as typed.
            if (this.gvDetail.SelectedRows.Count <= 0
                || string.IsNullOrEmpty(this.txtBZ.Text.Trim()))
            {
                return;
            }

            int packetValue;
            if (!int.TryParse(this.txtBZ.Text, out packetValue))
            {
                return;
            }
            // Normalises the value to three digits: 5 becomes 005, and 12 becomes 012. A value
            // above 999 keeps all its digits, so the barcode gains a character.
            string packetNum = packetValue.ToString();
            if (packetNum.Length != 3)
            {
                packetNum = packetNum.PadLeft(3, '0');
            }
            this.txtBZ.Text = packetNum;
            // The text was just replaced, so the caret is moved back to the end for further
            // typing.
            this.txtBZ.SelectionStart = this.txtBZ.Text.Length;
            // The last three characters of 条形码 are replaced by the package digits, so A1B2012 with
            // 005 becomes A1B2005. 包装数 receives the same text.
            string barcode = this.gvDetail.SelectedRows[0].Cells["条形码"].Value.ToString();
            barcode = barcode.Substring(0, barcode.Length - 3);
            this.gvDetail.SelectedRows[0].Cells["条形码"].Value = barcode + packetNum;

            this.gvDetail.SelectedRows[0].Cells["包装数"].Value = packetNum;
        }

        /// <summary>
        /// Double-clicking the detail search area shows or hides the style-design button, which the
        /// designer creates hidden.
        /// </summary>
        private void tbpDetail_DoubleClick(object sender, EventArgs e)
        {
            //显示与隐藏编辑打印样式
            this.btnEditRS.Visible = !this.btnEditRS.Visible;
        }
        /// <summary>
        /// On leaving the box, 打印张数 for the selected line becomes nudPrintCnt divided by the
        /// package number, rounded up. Example: 10 with package 3 gives 4, and package 0 gives 0.
        /// </summary>
        private void txtBZ_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.txtBZ.Text) || this.gvDetail.SelectedRows.Count <= 0) return;
            decimal packetNum = _c.ToDecimal(this.txtBZ.Text);
            decimal printNumber = this.nudPrintCnt.Value;
            this.gvDetail.SelectedRows[0].Cells["打印张数"].Value =
                packetNum == 0 ? 0 : Math.Ceiling(printNumber / packetNum);
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 隐藏中文列
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gvBill_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            // Columns whose header fails the REG_INCLUDE_CHN match are hidden as they are
            // generated. Their values stay in the bound table, where the count and print code
            // still read them.
            string headerText = e.Column.HeaderText;
            if (!AppUtil.REG_INCLUDE_CHN.IsMatch(headerText))
            {
                e.Column.Visible = false;
            }
        }

        /// <summary>
        /// 隐藏中文列
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gvDetail_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            // Same rule for the detail grid, applied to each column as binding generates it.
            string headerText = e.Column.HeaderText;
            if (!AppUtil.REG_INCLUDE_CHN.IsMatch(headerText))
            {
                e.Column.Visible = false;
            }
        }

        /// <summary>
        /// Overrides every computed count: each line gets the spinner value, rounded up.
        /// </summary>
        private void nudPrintCnt_ValueChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow dr in this.gvDetail.Rows)
            {
                dr.Cells["打印张数"].Value = Math.Ceiling(this.nudPrintCnt.Value);
            }
        }

        /// <summary>
        /// Recomputes 打印张数 for all lines from the newly chosen field.
        /// </summary>
        private void cbCntField_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.ResetDetailPrintNumber();
        }

        /// <summary>
        /// Rebinds the details with the five product filters. The current detail sort is kept.
        /// </summary>
        private void btnSearch_Det_Click(object sender, EventArgs e)
        {
            this.Invoke(new Action(() => btnSearch_Det.Enabled = false));
            BindDetailData(this.txtProdCode.Text, this.txtProdName.Text, this.txtBarCode.Text, this.txtProdarea.Text, this.txtProdCar.Text);
            this.btnSearch_Det.Enabled = true;
        }

        /// <summary>
        /// 增加复选框按钮
        /// </summary>
        private void gvDetailAddButton()
        {
            // Adds the tick column once, at index 0. The header click on index 0 uses it to tick
            // or clear all rows.
            if (!gvDetail.Columns.Contains("cb_checks"))
            {
                DataGridViewCheckBoxColumn chkColumn = new DataGridViewCheckBoxColumn();
                chkColumn.HeaderText = "全选";
                chkColumn.Name = "cb_checks";
                chkColumn.FalseValue = false;
                chkColumn.TrueValue = true;
                // DataPropertyName ids binds the box to an ids column when the table has one.
                chkColumn.DataPropertyName = "ids";
                this.gvDetail.Columns.Insert(0, chkColumn);
            }
        }

        private void gvDetail_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == 0
                && this.gvDetail.Rows.Count > 0
                && this.gvDetail.Columns.Contains("cb_checks"))
            {
                if (this.gvDetail.CurrentCell != null) this.gvDetail.CurrentCell.OwningColumn.Selected = false;
                // All rows take the opposite of row 0's tick: if the first row is ticked, every
                // row is cleared; otherwise every row is ticked.
                if (_c.ToBoolean(this.gvDetail.Rows[0].Cells["cb_checks"].Value))
                {
                    foreach (DataGridViewRow item in this.gvDetail.Rows)
                    {
                        item.Cells["cb_checks"].Value = false;
                    }
                }
                else
                {
                    foreach (DataGridViewRow item in this.gvDetail.Rows)
                    {
                        item.Cells["cb_checks"].Value = true;
                    }
                }
                // EndEdit commits the cell being edited so that it matches the others.
                this.gvDetail.EndEdit();
            }
            // Any header other than index 0 sorts. The direction is the opposite of the glyph set
            // by the last bind, and the details are requeried with the product filters.
            if (e.ColumnIndex > 0)
            {
                this.detailSortColumn = e.ColumnIndex;
                if (this.gvDetail.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection
                    == SortOrder.Ascending)
                {
                    this.gvDetailDirection = SortOrder.Descending;
                }
                else
                {
                    this.gvDetailDirection = SortOrder.Ascending;
                }

                this.winFormPager1.CurrentPage = 1;

                btnSearch_Det_Click(sender, e);
            }
        }

        private void winFormPager1_PageChanged(object sender, EventArgs e)
        {
            // A page change reruns the full bill search with the current filters and sort.
            btnSearch_Click(sender, e);
        }

        private void gvBill_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Column 0 is skipped; otherwise the list is requeried from page 1 in the new order.
            if (e.ColumnIndex > 0)
            {
                this.sortColumn = e.ColumnIndex;
                if (this.gvBill.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection
                    == SortOrder.Ascending)
                {
                    this.gvDirection = SortOrder.Descending;
                }
                else
                {
                    this.gvDirection = SortOrder.Ascending;
                }

                this.winFormPager1.CurrentPage = 1;

                btnSearch_Click(sender, e);
            }
        }

        /// <summary>
        /// 保存gvDetail布局到本地
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSaveDisplay_Click(object sender, EventArgs e)
        {
            // Saves the detail layout under the BillDetail_ key that BindDetailData reads back.
            bool saved = AppUtil.SaveDisplayConfig(this.gvDetail, "BillDetail_" + this.CurrentBillType.Code);

            if (saved)
            {
                MessageBox.Show("保存成功");
            }
            else
            {
                MessageBox.Show("保存失败");
            }
        }
        #endregion 事件

        #region 窗体设计

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created items. When disposing is false, only the base
            // cleanup runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a search strip docked at the top, and below it a table holding the
        /// two-tab control and the pager. It also wires every handler above, including the shared
        /// UserDeletingRow handler on both grids and the Selected event of tabMain.
        /// </summary>
        private void InitializeComponent()
        {
            IOProperty ioProperty1 = new IOProperty();
            IOProperty ioProperty2 = new IOProperty();
            IOProperty ioProperty3 = new IOProperty();
            IOProperty ioProperty4 = new IOProperty();
            IOProperty ioProperty5 = new IOProperty();
            IOProperty ioProperty6 = new IOProperty();
            IOProperty ioProperty7 = new IOProperty();
            IOProperty ioProperty8 = new IOProperty();
            IOProperty ioProperty9 = new IOProperty();
            IOProperty ioProperty10 = new IOProperty();
            IOProperty ioProperty11 = new IOProperty();
            IOProperty ioProperty12 = new IOProperty();
            IOProperty ioProperty13 = new IOProperty();
            IOProperty ioProperty14 = new IOProperty();
            IOProperty ioProperty15 = new IOProperty();
            IOProperty ioProperty16 = new IOProperty();
            IOProperty ioProperty17 = new IOProperty();
            IOProperty ioProperty18 = new IOProperty();
            IOProperty ioProperty19 = new IOProperty();
            IOProperty ioProperty20 = new IOProperty();
            IOProperty ioProperty21 = new IOProperty();
            IOProperty ioProperty22 = new IOProperty();
            IOProperty ioProperty23 = new IOProperty();
            IOProperty ioProperty24 = new IOProperty();
            IOProperty ioProperty25 = new IOProperty();
            IOProperty ioProperty26 = new IOProperty();
            IOProperty ioProperty27 = new IOProperty();
            IOProperty ioProperty28 = new IOProperty();
            IOProperty ioProperty29 = new IOProperty();
            IOProperty ioProperty30 = new IOProperty();
            IOProperty ioProperty31 = new IOProperty();
            IOProperty ioProperty32 = new IOProperty();
            IOProperty ioProperty33 = new IOProperty();
            IOProperty ioProperty34 = new IOProperty();
            IOProperty ioProperty35 = new IOProperty();
            IOProperty ioProperty36 = new IOProperty();
            IOProperty ioProperty37 = new IOProperty();
            IOProperty ioProperty38 = new IOProperty();
            IOProperty ioProperty39 = new IOProperty();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmBarCodeByBill));
            IOProperty ioProperty40 = new IOProperty();
            IOProperty ioProperty41 = new IOProperty();
            IOProperty ioProperty42 = new IOProperty();
            IOProperty ioProperty43 = new IOProperty();
            IOProperty ioProperty44 = new IOProperty();
            IOProperty ioProperty45 = new IOProperty();
            this.tlpSearch = new TableLayoutPanel();
            this.lblBillName = new Label();
            this.txtBillCode = new TextBox();
            this.lblDateFrom = new Label();
            this.dtpDateBegin = new DateTimePicker();
            this.lblDateTo = new Label();
            this.dtpDateEnd = new DateTimePicker();
            this.lblDocno = new Label();
            this.lblVendor = new Label();
            this.txtVendor = new TextBox();
            this.btnSearch = new Button();
            this.tabMain = new TabControl();
            this.tpgHeader = new TabPage();
            this.gvBill = new DataGridView();
            this.tpgDetails = new TabPage();
            this.gvDetail = new DataGridView();
            this.pnlDetailSearch = new Panel();
            this.tbpDetail = new TableLayoutPanel();
            this.label3 = new Label();
            this.label2 = new Label();
            this.cbReportStyle = new ComboBox();
            this.btnSearch_Det = new Button();
            this.btnSetEmpty = new Button();
            this.lblProdCode = new Label();
            this.txtProdCode = new TextBox();
            this.txtBZ = new TextBox();
            this.lblPacketNum = new Label();
            this.lblBarCode = new Label();
            this.txtBaseBarCode = new Label();
            this.txtBarCode = new TextBox();
            this.lblBaseCode = new Label();
            this.label1 = new Label();
            this.lblPrintCnt = new Label();
            this.pnlPrintCnt = new Panel();
            this.nudPrintCnt = new NumericUpDown();
            this.cbCntField = new ComboBox();
            this.btnEditRS = new Button();
            this.btnPrint = new Button();
            this.lblStyle = new Label();
            this.txtProdName = new TextBoxExt();
            this.txtProdCar = new TextBoxExt();
            this.txtProdarea = new TextBoxExt();
            this.btnSaveDisplay = new Button();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.winFormPager1 = new WinFormPager();
            ((ISupportInitialize)(this._ep)).BeginInit();
            this.tlpSearch.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.tpgHeader.SuspendLayout();
            ((ISupportInitialize)(this.gvBill)).BeginInit();
            this.tpgDetails.SuspendLayout();
            ((ISupportInitialize)(this.gvDetail)).BeginInit();
            this.pnlDetailSearch.SuspendLayout();
            this.tbpDetail.SuspendLayout();
            this.pnlPrintCnt.SuspendLayout();
            ((ISupportInitialize)(this.nudPrintCnt)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpSearch
            // 
            this.tlpSearch.ColumnCount = 11;
            this.tlpSearch.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 103F));
            this.tlpSearch.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 45F));
            this.tlpSearch.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 138F));
            this.tlpSearch.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 81F));
            this.tlpSearch.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.tlpSearch.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 25F));
            this.tlpSearch.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.tlpSearch.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 64F));
            this.tlpSearch.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 134F));
            this.tlpSearch.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 61F));
            this.tlpSearch.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 391F));
            this.tlpSearch.Controls.Add(this.lblBillName, 0, 0);
            this.tlpSearch.Controls.Add(this.txtBillCode, 2, 0);
            this.tlpSearch.Controls.Add(this.lblDateFrom, 3, 0);
            this.tlpSearch.Controls.Add(this.dtpDateBegin, 4, 0);
            this.tlpSearch.Controls.Add(this.lblDateTo, 5, 0);
            this.tlpSearch.Controls.Add(this.dtpDateEnd, 6, 0);
            this.tlpSearch.Controls.Add(this.lblDocno, 1, 0);
            this.tlpSearch.Controls.Add(this.lblVendor, 7, 0);
            this.tlpSearch.Controls.Add(this.txtVendor, 8, 0);
            this.tlpSearch.Controls.Add(this.btnSearch, 9, 0);
            this.tlpSearch.Dock = DockStyle.Top;
            this._iop.SetIOProperty(this.tlpSearch, ioProperty1);
            this.tlpSearch.Location = new Point(0, 0);
            this.tlpSearch.Name = "tlpSearch";
            this.tlpSearch.RowCount = 1;
            this.tlpSearch.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tlpSearch.Size = new Size(1206, 30);
            this.tlpSearch.TabIndex = 14;
            // 
            // lblBillName
            // 
            this.lblBillName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.lblBillName.AutoSize = true;
            this.lblBillName.Font = new Font("宋体", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.lblBillName.ForeColor = SystemColors.HotTrack;
            this._iop.SetIOProperty(this.lblBillName, ioProperty2);
            this.lblBillName.Location = new Point(3, 7);
            this.lblBillName.Name = "lblBillName";
            this.lblBillName.Size = new Size(97, 16);
            this.lblBillName.TabIndex = 11;
            this.lblBillName.Text = "单据名称";
            // 
            // txtBillCode
            // 
            this.txtBillCode.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this._iop.SetIOProperty(this.txtBillCode, ioProperty3);
            this.txtBillCode.Location = new Point(151, 4);
            this.txtBillCode.Name = "txtBillCode";
            this.txtBillCode.Size = new Size(132, 21);
            this.txtBillCode.TabIndex = 2;
            // 
            // lblDateFrom
            // 
            this.lblDateFrom.Anchor = AnchorStyles.Right;
            this.lblDateFrom.AutoSize = true;
            this._iop.SetIOProperty(this.lblDateFrom, ioProperty4);
            this.lblDateFrom.Location = new Point(293, 9);
            this.lblDateFrom.Name = "lblDateFrom";
            this.lblDateFrom.Size = new Size(71, 12);
            this.lblDateFrom.TabIndex = 9;
            this.lblDateFrom.Text = "入库日期 从";
            // 
            // dtpDateBegin
            // 
            this.dtpDateBegin.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.dtpDateBegin.CustomFormat = "yyyy-MM-dd";
            this.dtpDateBegin.Format = DateTimePickerFormat.Custom;
            this._iop.SetIOProperty(this.dtpDateBegin, ioProperty5);
            this.dtpDateBegin.Location = new Point(370, 4);
            this.dtpDateBegin.Name = "dtpDateBegin";
            this.dtpDateBegin.Size = new Size(94, 21);
            this.dtpDateBegin.TabIndex = 6;
            // 
            // lblDateTo
            // 
            this.lblDateTo.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.lblDateTo.AutoSize = true;
            this._iop.SetIOProperty(this.lblDateTo, ioProperty6);
            this.lblDateTo.Location = new Point(470, 9);
            this.lblDateTo.Name = "lblDateTo";
            this.lblDateTo.Size = new Size(19, 12);
            this.lblDateTo.TabIndex = 8;
            this.lblDateTo.Text = "到";
            // 
            // dtpDateEnd
            // 
            this.dtpDateEnd.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.dtpDateEnd.CustomFormat = "yyyy-MM-dd";
            this.dtpDateEnd.Format = DateTimePickerFormat.Custom;
            this._iop.SetIOProperty(this.dtpDateEnd, ioProperty7);
            this.dtpDateEnd.Location = new Point(495, 4);
            this.dtpDateEnd.Name = "dtpDateEnd";
            this.dtpDateEnd.Size = new Size(94, 21);
            this.dtpDateEnd.TabIndex = 7;
            // 
            // lblDocno
            // 
            this.lblDocno.Anchor = AnchorStyles.Right;
            this.lblDocno.AutoSize = true;
            this._iop.SetIOProperty(this.lblDocno, ioProperty8);
            this.lblDocno.Location = new Point(116, 9);
            this.lblDocno.Name = "lblDocno";
            this.lblDocno.Size = new Size(29, 12);
            this.lblDocno.TabIndex = 3;
            this.lblDocno.Text = "单号";
            // 
            // lblVendor
            // 
            this.lblVendor.Anchor = AnchorStyles.Right;
            this.lblVendor.AutoSize = true;
            this._iop.SetIOProperty(this.lblVendor, ioProperty9);
            this.lblVendor.Location = new Point(612, 9);
            this.lblVendor.Name = "lblVendor";
            this.lblVendor.Size = new Size(41, 12);
            this.lblVendor.TabIndex = 13;
            this.lblVendor.Text = "供应商";
            this.lblVendor.Visible = false;
            // 
            // txtVendor
            // 
            this.txtVendor.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this._iop.SetIOProperty(this.txtVendor, ioProperty10);
            this.txtVendor.Location = new Point(659, 4);
            this.txtVendor.Name = "txtVendor";
            this.txtVendor.Size = new Size(128, 21);
            this.txtVendor.TabIndex = 12;
            this.txtVendor.Visible = false;
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this._iop.SetIOProperty(this.btnSearch, ioProperty11);
            this.btnSearch.Location = new Point(793, 3);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new Size(55, 24);
            this.btnSearch.TabIndex = 1;
            this.btnSearch.Text = "查询";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tpgHeader);
            this.tabMain.Controls.Add(this.tpgDetails);
            this.tabMain.Dock = DockStyle.Fill;
            this._iop.SetIOProperty(this.tabMain, ioProperty12);
            this.tabMain.Location = new Point(0, 0);
            this.tabMain.Margin = new Padding(0);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new Size(1206, 513);
            this.tabMain.SizeMode = TabSizeMode.FillToRight;
            this.tabMain.TabIndex = 2;
            this.tabMain.Selected += new TabControlEventHandler(this.tabControl1_Selected);
            // 
            // tpgHeader
            // 
            this.tpgHeader.Controls.Add(this.gvBill);
            this._iop.SetIOProperty(this.tpgHeader, ioProperty13);
            this.tpgHeader.Location = new Point(4, 22);
            this.tpgHeader.Name = "tpgHeader";
            this.tpgHeader.Padding = new Padding(3);
            this.tpgHeader.Size = new Size(1198, 487);
            this.tpgHeader.TabIndex = 0;
            this.tpgHeader.Text = "单据";
            this.tpgHeader.UseVisualStyleBackColor = true;
            // 
            // gvBill
            // 
            this.gvBill.AllowUserToAddRows = false;
            this.gvBill.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gvBill.Dock = DockStyle.Fill;
            this._iop.SetIOProperty(this.gvBill, ioProperty14);
            this.gvBill.Location = new Point(3, 3);
            this.gvBill.MultiSelect = false;
            this.gvBill.Name = "gvBill";
            this.gvBill.ReadOnly = true;
            this.gvBill.RowTemplate.Height = 23;
            this.gvBill.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gvBill.Size = new Size(1192, 481);
            this.gvBill.TabIndex = 0;
            this.gvBill.CellDoubleClick += new DataGridViewCellEventHandler(this.gvBill_CellDoubleClick);
            this.gvBill.ColumnAdded += new DataGridViewColumnEventHandler(this.gvBill_ColumnAdded);
            this.gvBill.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.gvBill_ColumnHeaderMouseClick);
            this.gvBill.UserDeletingRow += new DataGridViewRowCancelEventHandler(this.gvDetail_UserDeletingRow);
            // 
            // tpgDetails
            // 
            this.tpgDetails.Controls.Add(this.gvDetail);
            this.tpgDetails.Controls.Add(this.pnlDetailSearch);
            this._iop.SetIOProperty(this.tpgDetails, ioProperty15);
            this.tpgDetails.Location = new Point(4, 22);
            this.tpgDetails.Name = "tpgDetails";
            this.tpgDetails.Padding = new Padding(3);
            this.tpgDetails.Size = new Size(1198, 487);
            this.tpgDetails.TabIndex = 1;
            this.tpgDetails.Text = "明细";
            this.tpgDetails.UseVisualStyleBackColor = true;
            // 
            // gvDetail
            // 
            this.gvDetail.AllowUserToAddRows = false;
            this.gvDetail.AllowUserToOrderColumns = true;
            this.gvDetail.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gvDetail.Dock = DockStyle.Fill;
            this._iop.SetIOProperty(this.gvDetail, ioProperty16);
            this.gvDetail.Location = new Point(3, 61);
            this.gvDetail.MultiSelect = false;
            this.gvDetail.Name = "gvDetail";
            this.gvDetail.RowTemplate.Height = 23;
            this.gvDetail.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gvDetail.Size = new Size(1192, 423);
            this.gvDetail.TabIndex = 0;
            this.gvDetail.ColumnAdded += new DataGridViewColumnEventHandler(this.gvDetail_ColumnAdded);
            this.gvDetail.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.gvDetail_ColumnHeaderMouseClick);
            this.gvDetail.SelectionChanged += new EventHandler(this.gvDetail_SelectionChanged);
            this.gvDetail.UserDeletingRow += new DataGridViewRowCancelEventHandler(this.gvDetail_UserDeletingRow);
            // 
            // pnlDetailSearch
            // 
            this.pnlDetailSearch.Controls.Add(this.tbpDetail);
            this.pnlDetailSearch.Dock = DockStyle.Top;
            this._iop.SetIOProperty(this.pnlDetailSearch, ioProperty17);
            this.pnlDetailSearch.Location = new Point(3, 3);
            this.pnlDetailSearch.Name = "pnlDetailSearch";
            this.pnlDetailSearch.Size = new Size(1192, 58);
            this.pnlDetailSearch.TabIndex = 6;
            this.pnlDetailSearch.DoubleClick += new EventHandler(this.tbpDetail_DoubleClick);
            // 
            // tbpDetail
            // 
            this.tbpDetail.ColumnCount = 12;
            this.tbpDetail.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 6.363636F));
            this.tbpDetail.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 12.72727F));
            this.tbpDetail.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 6.363636F));
            this.tbpDetail.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 12.72727F));
            this.tbpDetail.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 6.363636F));
            this.tbpDetail.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 12.65378F));
            this.tbpDetail.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 4.56942F));
            this.tbpDetail.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 11.81818F));
            this.tbpDetail.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 6.71141F));
            this.tbpDetail.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 8.473154F));
            this.tbpDetail.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 6.71141F));
            this.tbpDetail.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 6.795302F));
            this.tbpDetail.Controls.Add(this.label3, 6, 1);
            this.tbpDetail.Controls.Add(this.label2, 6, 0);
            this.tbpDetail.Controls.Add(this.cbReportStyle, 9, 1);
            this.tbpDetail.Controls.Add(this.btnSearch_Det, 8, 0);
            this.tbpDetail.Controls.Add(this.btnSetEmpty, 9, 0);
            this.tbpDetail.Controls.Add(this.lblProdCode, 0, 0);
            this.tbpDetail.Controls.Add(this.txtProdCode, 1, 0);
            this.tbpDetail.Controls.Add(this.txtBZ, 3, 1);
            this.tbpDetail.Controls.Add(this.lblPacketNum, 2, 1);
            this.tbpDetail.Controls.Add(this.lblBarCode, 0, 1);
            this.tbpDetail.Controls.Add(this.txtBaseBarCode, 1, 1);
            this.tbpDetail.Controls.Add(this.txtBarCode, 5, 0);
            this.tbpDetail.Controls.Add(this.lblBaseCode, 4, 0);
            this.tbpDetail.Controls.Add(this.label1, 2, 0);
            this.tbpDetail.Controls.Add(this.lblPrintCnt, 4, 1);
            this.tbpDetail.Controls.Add(this.pnlPrintCnt, 5, 1);
            this.tbpDetail.Controls.Add(this.btnEditRS, 10, 0);
            this.tbpDetail.Controls.Add(this.btnPrint, 10, 1);
            this.tbpDetail.Controls.Add(this.lblStyle, 8, 1);
            this.tbpDetail.Controls.Add(this.txtProdName, 3, 0);
            this.tbpDetail.Controls.Add(this.txtProdCar, 7, 0);
            this.tbpDetail.Controls.Add(this.txtProdarea, 7, 1);
            this.tbpDetail.Controls.Add(this.btnSaveDisplay, 11, 1);
            this.tbpDetail.Dock = DockStyle.Fill;
            this._iop.SetIOProperty(this.tbpDetail, ioProperty18);
            this.tbpDetail.Location = new Point(0, 0);
            this.tbpDetail.Name = "tbpDetail";
            this.tbpDetail.RowCount = 2;
            this.tbpDetail.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tbpDetail.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tbpDetail.Size = new Size(1192, 58);
            this.tbpDetail.TabIndex = 16;
            this.tbpDetail.DoubleClick += new EventHandler(this.tbpDetail_DoubleClick);
            // 
            // label3
            // 
            this.label3.Anchor = AnchorStyles.Right;
            this.label3.AutoSize = true;
            this._iop.SetIOProperty(this.label3, ioProperty19);
            this.label3.Location = new Point(674, 37);
            this.label3.Name = "label3";
            this.label3.Size = new Size(41, 12);
            this.label3.TabIndex = 23;
            this.label3.Text = "产地：";
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Right;
            this.label2.AutoSize = true;
            this._iop.SetIOProperty(this.label2, ioProperty20);
            this.label2.Location = new Point(674, 8);
            this.label2.Name = "label2";
            this.label2.Size = new Size(41, 12);
            this.label2.TabIndex = 21;
            this.label2.Text = "车型：";
            // 
            // cbReportStyle
            // 
            this.cbReportStyle.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.cbReportStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbReportStyle.FormattingEnabled = true;
            this._iop.SetIOProperty(this.cbReportStyle, ioProperty21);
            this.cbReportStyle.Location = new Point(936, 32);
            this.cbReportStyle.Name = "cbReportStyle";
            this.cbReportStyle.Size = new Size(92, 20);
            this.cbReportStyle.TabIndex = 12;
            // 
            // btnSearch_Det
            // 
            this.btnSearch_Det.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._iop.SetIOProperty(this.btnSearch_Det, ioProperty22);
            this.btnSearch_Det.Location = new Point(858, 3);
            this.btnSearch_Det.Name = "btnSearch_Det";
            this.btnSearch_Det.Size = new Size(72, 23);
            this.btnSearch_Det.TabIndex = 10;
            this.btnSearch_Det.Text = "查询";
            this.btnSearch_Det.UseVisualStyleBackColor = true;
            this.btnSearch_Det.Click += new EventHandler(this.btnSearch_Det_Click);
            // 
            // btnSetEmpty
            // 
            this.btnSetEmpty.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._iop.SetIOProperty(this.btnSetEmpty, ioProperty23);
            this.btnSetEmpty.Location = new Point(936, 3);
            this.btnSetEmpty.Name = "btnSetEmpty";
            this.btnSetEmpty.Size = new Size(92, 23);
            this.btnSetEmpty.TabIndex = 15;
            this.btnSetEmpty.Text = "全部清零";
            this.btnSetEmpty.UseVisualStyleBackColor = true;
            this.btnSetEmpty.Click += new EventHandler(this.btnSetEmpty_Click);
            // 
            // lblProdCode
            // 
            this.lblProdCode.Anchor = AnchorStyles.Right;
            this.lblProdCode.AutoSize = true;
            this._iop.SetIOProperty(this.lblProdCode, ioProperty24);
            this.lblProdCode.Location = new Point(6, 8);
            this.lblProdCode.Name = "lblProdCode";
            this.lblProdCode.Size = new Size(65, 12);
            this.lblProdCode.TabIndex = 0;
            this.lblProdCode.Text = "零件编码：";
            // 
            // txtProdCode
            // 
            this.txtProdCode.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._iop.SetIOProperty(this.txtProdCode, ioProperty25);
            this.txtProdCode.Location = new Point(77, 3);
            this.txtProdCode.Name = "txtProdCode";
            this.txtProdCode.Size = new Size(142, 21);
            this.txtProdCode.TabIndex = 4;
            // 
            // txtBZ
            // 
            this.txtBZ.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._iop.SetIOProperty(this.txtBZ, ioProperty26);
            this.txtBZ.Location = new Point(299, 32);
            this.txtBZ.Name = "txtBZ";
            this.txtBZ.Size = new Size(142, 21);
            this.txtBZ.TabIndex = 5;
            this.txtBZ.KeyUp += new KeyEventHandler(this.txtBZ_KeyUp);
            this.txtBZ.Leave += new EventHandler(this.txtBZ_Leave);
            // 
            // lblPacketNum
            // 
            this.lblPacketNum.Anchor = AnchorStyles.Right;
            this.lblPacketNum.AutoSize = true;
            this._iop.SetIOProperty(this.lblPacketNum, ioProperty27);
            this.lblPacketNum.Location = new Point(228, 37);
            this.lblPacketNum.Name = "lblPacketNum";
            this.lblPacketNum.Size = new Size(65, 12);
            this.lblPacketNum.TabIndex = 1;
            this.lblPacketNum.Text = "包 装 数：";
            // 
            // lblBarCode
            // 
            this.lblBarCode.Anchor = AnchorStyles.Right;
            this.lblBarCode.AutoSize = true;
            this._iop.SetIOProperty(this.lblBarCode, ioProperty28);
            this.lblBarCode.Location = new Point(18, 37);
            this.lblBarCode.Name = "lblBarCode";
            this.lblBarCode.Size = new Size(53, 12);
            this.lblBarCode.TabIndex = 8;
            this.lblBarCode.Text = "条形码：";
            // 
            // txtBaseBarCode
            // 
            this.txtBaseBarCode.Anchor = AnchorStyles.Left;
            this.txtBaseBarCode.AutoSize = true;
            this._iop.SetIOProperty(this.txtBaseBarCode, ioProperty29);
            this.txtBaseBarCode.Location = new Point(77, 37);
            this.txtBaseBarCode.Name = "txtBaseBarCode";
            this.txtBaseBarCode.Size = new Size(53, 12);
            this.txtBaseBarCode.TabIndex = 9;
            this.txtBaseBarCode.Text = "85412563";
            // 
            // txtBarCode
            // 
            this.txtBarCode.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._iop.SetIOProperty(this.txtBarCode, ioProperty30);
            this.txtBarCode.Location = new Point(521, 3);
            this.txtBarCode.Name = "txtBarCode";
            this.txtBarCode.Size = new Size(141, 21);
            this.txtBarCode.TabIndex = 6;
            // 
            // lblBaseCode
            // 
            this.lblBaseCode.Anchor = AnchorStyles.Right;
            this.lblBaseCode.AutoSize = true;
            this._iop.SetIOProperty(this.lblBaseCode, ioProperty31);
            this.lblBaseCode.Location = new Point(450, 8);
            this.lblBaseCode.Name = "lblBaseCode";
            this.lblBaseCode.Size = new Size(65, 12);
            this.lblBaseCode.TabIndex = 2;
            this.lblBaseCode.Text = "基本条码：";
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Right;
            this.label1.AutoSize = true;
            this._iop.SetIOProperty(this.label1, ioProperty32);
            this.label1.Location = new Point(228, 8);
            this.label1.Name = "label1";
            this.label1.Size = new Size(65, 12);
            this.label1.TabIndex = 20;
            this.label1.Text = "零件名称：";
            // 
            // lblPrintCnt
            // 
            this.lblPrintCnt.Anchor = AnchorStyles.Right;
            this.lblPrintCnt.AutoSize = true;
            this._iop.SetIOProperty(this.lblPrintCnt, ioProperty33);
            this.lblPrintCnt.Location = new Point(450, 37);
            this.lblPrintCnt.Name = "lblPrintCnt";
            this.lblPrintCnt.Size = new Size(65, 12);
            this.lblPrintCnt.TabIndex = 3;
            this.lblPrintCnt.Text = "打印张数：";
            // 
            // pnlPrintCnt
            // 
            this.pnlPrintCnt.Controls.Add(this.nudPrintCnt);
            this.pnlPrintCnt.Controls.Add(this.cbCntField);
            this._iop.SetIOProperty(this.pnlPrintCnt, ioProperty34);
            this.pnlPrintCnt.Location = new Point(521, 32);
            this.pnlPrintCnt.Name = "pnlPrintCnt";
            this.pnlPrintCnt.Size = new Size(138, 23);
            this.pnlPrintCnt.TabIndex = 18;
            // 
            // nudPrintCnt
            // 
            this.nudPrintCnt.Dock = DockStyle.Fill;
            this._iop.SetIOProperty(this.nudPrintCnt, ioProperty35);
            this.nudPrintCnt.Location = new Point(89, 0);
            this.nudPrintCnt.Maximum = new decimal(new int[] { 999999, 0, 0, 0 });
            this.nudPrintCnt.Name = "nudPrintCnt";
            this.nudPrintCnt.Size = new Size(49, 21);
            this.nudPrintCnt.TabIndex = 17;
            this.nudPrintCnt.ValueChanged += new EventHandler(this.nudPrintCnt_ValueChanged);
            // 
            // cbCntField
            // 
            this.cbCntField.Dock = DockStyle.Left;
            this.cbCntField.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbCntField.FormattingEnabled = true;
            this._iop.SetIOProperty(this.cbCntField, ioProperty36);
            this.cbCntField.Location = new Point(0, 0);
            this.cbCntField.Name = "cbCntField";
            this.cbCntField.Size = new Size(89, 20);
            this.cbCntField.TabIndex = 0;
            this.cbCntField.Visible = false;
            this.cbCntField.SelectedIndexChanged += new EventHandler(this.cbCntField_SelectedIndexChanged);
            // 
            // btnEditRS
            // 
            this.btnEditRS.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._iop.SetIOProperty(this.btnEditRS, ioProperty37);
            this.btnEditRS.Location = new Point(1034, 3);
            this.btnEditRS.Name = "btnEditRS";
            this.btnEditRS.Size = new Size(72, 23);
            this.btnEditRS.TabIndex = 11;
            this.btnEditRS.Text = "编辑样式";
            this.btnEditRS.UseVisualStyleBackColor = true;
            this.btnEditRS.Visible = false;
            this.btnEditRS.Click += new EventHandler(this.btnEditRS_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._iop.SetIOProperty(this.btnPrint, ioProperty38);
            this.btnPrint.Location = new Point(1034, 32);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new Size(72, 23);
            this.btnPrint.TabIndex = 10;
            this.btnPrint.Text = "打印";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
            // 
            // lblStyle
            // 
            this.lblStyle.Anchor = AnchorStyles.Right;
            this.lblStyle.AutoSize = true;
            this._ep.SetIconAlignment(this.lblStyle, ErrorIconAlignment.MiddleLeft);
            this._iop.SetIOProperty(this.lblStyle, ioProperty39);
            this.lblStyle.Location = new Point(865, 37);
            this.lblStyle.Name = "lblStyle";
            this.lblStyle.Size = new Size(65, 12);
            this.lblStyle.TabIndex = 16;
            this.lblStyle.Text = "打印样式：";
            // 
            // txtProdName
            // 
            this.txtProdName.AllowSpace = false;
            this.txtProdName.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtProdName.ChoiceArray = ((ArrayList)(resources.GetObject("txtProdName.ChoiceArray")));
            this.txtProdName.ChoicOnly = false;
            this.txtProdName.Filed = "SUGGESTPRODUCTNAME";
            this._iop.SetIOProperty(this.txtProdName, ioProperty40);
            this.txtProdName.Location = new Point(299, 3);
            this.txtProdName.Name = "txtProdName";
            this.txtProdName.OffsetY = 0;
            this.txtProdName.Size = new Size(142, 21);
            this.txtProdName.TabIndex = 19;
            // 
            // txtProdCar
            // 
            this.txtProdCar.AllowSpace = false;
            this.txtProdCar.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtProdCar.ChoiceArray = ((ArrayList)(resources.GetObject("txtProdCar.ChoiceArray")));
            this.txtProdCar.ChoicOnly = false;
            this.txtProdCar.Filed = "SUGGESTFITCARNAME";
            this._iop.SetIOProperty(this.txtProdCar, ioProperty41);
            this.txtProdCar.Location = new Point(721, 3);
            this.txtProdCar.Name = "txtProdCar";
            this.txtProdCar.OffsetY = 0;
            this.txtProdCar.Size = new Size(131, 21);
            this.txtProdCar.TabIndex = 22;
            // 
            // txtProdarea
            // 
            this.txtProdarea.AllowSpace = false;
            this.txtProdarea.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtProdarea.ChoiceArray = ((ArrayList)(resources.GetObject("txtProdarea.ChoiceArray")));
            this.txtProdarea.ChoicOnly = false;
            this.txtProdarea.Filed = "SUGGESTADDRESSNAME";
            this._iop.SetIOProperty(this.txtProdarea, ioProperty42);
            this.txtProdarea.Location = new Point(721, 32);
            this.txtProdarea.Name = "txtProdarea";
            this.txtProdarea.OffsetY = 0;
            this.txtProdarea.Size = new Size(131, 21);
            this.txtProdarea.TabIndex = 24;
            // 
            // btnSaveDisplay
            // 
            this.btnSaveDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._iop.SetIOProperty(this.btnSaveDisplay, ioProperty43);
            this.btnSaveDisplay.Location = new Point(1112, 32);
            this.btnSaveDisplay.Name = "btnSaveDisplay";
            this.btnSaveDisplay.Size = new Size(77, 23);
            this.btnSaveDisplay.TabIndex = 11;
            this.btnSaveDisplay.Text = "保存布局";
            this.btnSaveDisplay.UseVisualStyleBackColor = true;
            this.btnSaveDisplay.Click += new EventHandler(this.btnSaveDisplay_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tabMain, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.winFormPager1, 0, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this._iop.SetIOProperty(this.tableLayoutPanel1, ioProperty44);
            this.tableLayoutPanel1.Location = new Point(0, 30);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.Size = new Size(1206, 543);
            this.tableLayoutPanel1.TabIndex = 15;
            // 
            // winFormPager1
            // 
            this.winFormPager1.CurrentPage = 1;
            this.winFormPager1.Cursor = Cursors.Hand;
            this.winFormPager1.Dock = DockStyle.Fill;
            this._iop.SetIOProperty(this.winFormPager1, ioProperty45);
            this.winFormPager1.Location = new Point(3, 516);
            this.winFormPager1.Name = "winFormPager1";
            this.winFormPager1.PageSize = PageSizeRange.PageSize30;
            this.winFormPager1.RecordCount = 0;
            this.winFormPager1.Size = new Size(1200, 24);
            this.winFormPager1.TabIndex = 3;
            this.winFormPager1.PageChanged += new PageChangedEventHandler(this.winFormPager1_PageChanged);
            // 
            // frmBarCodeByBill
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1206, 573);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.tlpSearch);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmBarCodeByBill";
            this.Text = "汽配云条码打印系统";
            this.Load += new EventHandler(this.frmBarCodeByBill_Load);
            ((ISupportInitialize)(this._ep)).EndInit();
            this.tlpSearch.ResumeLayout(false);
            this.tlpSearch.PerformLayout();
            this.tabMain.ResumeLayout(false);
            this.tpgHeader.ResumeLayout(false);
            ((ISupportInitialize)(this.gvBill)).EndInit();
            this.tpgDetails.ResumeLayout(false);
            ((ISupportInitialize)(this.gvDetail)).EndInit();
            this.pnlDetailSearch.ResumeLayout(false);
            this.tbpDetail.ResumeLayout(false);
            this.tbpDetail.PerformLayout();
            this.pnlPrintCnt.ResumeLayout(false);
            ((ISupportInitialize)(this.nudPrintCnt)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion 窗体设计
    }
}
