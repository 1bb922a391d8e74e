/*
 * A Windows Forms screen for printing barcode labels from stock records. The search button turns
 * the filter controls into a SQL WHERE fragment and stores it in sqlDataWhere. PageDataBinds sends
 * that fragment to BLLBarCode for one page of rows, shows them in gvStkDetail and sets which
 * columns are visible. The user ticks rows in a checkbox column and sets a per-row 打印张数 count,
 * either calculated or typed. The print button copies the ticked rows into a separate table, flags
 * them through UpdateIsReplay and opens the selected report style. Paging, header sorting and the
 * refresh after printing all reuse sqlDataWhere, sortColumn and gvDirection rather than reading
 * the filter controls again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;

using XFrame.Util;
using XFrame.Win.Controls;
using XFrame.Win.Forms;
using BelreMex.Service.Utils;
using BarCode;

namespace BarCode 
{
    public class frmKCBarCodeBill : BaseForm 
    {
        /// <summary>
        /// Holds the last WHERE fragment built by btnSerch_Click. It starts empty, so a page change
        /// before any search binds with no filter at all.
        /// </summary>
        string sqlDataWhere = string.Empty;
        public frmKCBarCodeBill()
        {
            InitializeComponent();
        }

        #region 基本数据

        /// <summary>
        /// 初始化基础数据
        /// </summary>
        protected void InitializeData()
        {
            // The list is cleared first because btnEditStyle_Click calls this method again after a
            // style is designed; without the clear, the styles would be added twice.
            cbReportStyle.Items.Clear();
            // Each style file becomes a ComboxItem whose Value is the full path, and
            // btnPrint_Click and btnEditStyle_Click pass that path on as StyleFileName.
            List<System.IO.FileInfo> fileNames = AppUtil.GetPrintStyles(BillType);
            foreach (System.IO.FileInfo fi in fileNames)
            {
                cbReportStyle.Items.Add(new ComboxItem() { Text = fi.Name, Value = fi.FullName });
            }
            // A style is selected only when at least one exists. With none, SelectedItem stays
            // null and btnPrint_Click returns without doing anything.
            if (cbReportStyle.Items.Count > 0)
            {
                cbReportStyle.SelectedIndex = 0;

            }
            DataTable dtStore = new BLLBarCode().GetStore();
            if (dtStore != null && dtStore.Rows.Count > 0)
            {
                // A blank row at index 0 lets the warehouse box show nothing, and empty display
                // text adds no warehouse clause in btnSerch_Click. When the table is null or
                // empty, the combo gets no data source at all.
                var drNull = dtStore.NewRow();
                dtStore.Rows.InsertAt(drNull, 0);
                cbbwhname.DisplayMember = "Name";
                cbbwhname.ValueMember = "Id";
                cbbwhname.DataSource = dtStore;
            }

            // "pageqty" divides the quantity by the package count and "qty" uses the quantity as
            // is; cbCntField_SelectedIndexChanged does the calculation. Binding here can raise
            // that handler, which returns early while the grid has no table.
            this.cbCntField.Visible = true;
            this.cbCntField.DisplayMember = "Text";
            this.cbCntField.ValueMember = "Value";
            this.cbCntField.DataSource = new List<ComboxItem>()
            {
                new ComboxItem("数量/包装数","pageqty"),
                new ComboxItem("数量","qty")
            };
            
        }

        /// <summary>
        /// 获取单据类型
        /// </summary>
        public BillType BillType 
        {
            get
            {
                // The BillType is built on first read from Parameter and the current form Text,
                // then cached. A later Text change does not reach Title, and assigning null
                // through the setter makes the next read build it again.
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
        #endregion

        #region 事件
        /// <summary>
        /// 页面初始化
        /// </summary>
        private void frmKCBarCodeBill_Load(object sender, EventArgs e)
        {
            ControlBox = true;
            // InitializeData runs first. The filter combos are then set to index 0, which each
            // switch in btnSerch_Click treats as its default (contains match, or no filter).
            InitializeData();
            this.cbxStkEx.SelectedIndex = 0;
            this.cbxName.SelectedIndex = 0;
            this.cbxAdress.SelectedIndex = 0;
            this.cbxZeroStk.SelectedIndex = 0;
            this.cbbProdCodeOpera.SelectedIndex = 0;
            this.cbxIsReplay.SelectedIndex = 0;
            this.cbxIsStop.SelectedIndex = 0;
            // A single-space CustomFormat shows the pickers as blank, which replaces the
            // designer's "yyyy-MM-dd". btnSerch_Click adds a date clause only when the format is
            // "yyyy-MM-dd", and the ValueChanged handlers set that format once the user picks a
            // date.
            dateBegins.CustomFormat = " ";
            dateEnds.CustomFormat = " ";
            // The checkbox column is added once, before any data is bound, so it sits at index 0.
            // The sorting code skips index 0 for that reason.
            this.AddCheckBoxColumn();
        }

        /// <summary>
        /// 显示/隐藏编辑样式按钮
        /// </summary>
        private void tlpSearch_DoubleClick(object sender, EventArgs e)
        {
            // The style-edit button starts hidden in the designer, and double-clicking the search
            // layout shows or hides it.
            btnEditStyle.Visible = !btnEditStyle.Visible;
        }

        /// <summary>
        /// 显示/隐藏编辑样式按钮
        /// </summary>
        private void tlpSearch2_DoubleClick(object sender, EventArgs e)
        {
            btnEditStyle.Visible = !btnEditStyle.Visible;
        }

        /// <summary>
        /// 显示/隐藏编辑样式按钮
        /// </summary>
        private void tableLayoutPanel4_DoubleClick(object sender, EventArgs e)
        {
            btnEditStyle.Visible = !btnEditStyle.Visible;
        }

        //查询按钮
        private void btnSerch_Click(object sender, EventArgs e)
        {
            // The fixed storeflag clause is always present, so every clause after it can simply
            // begin with " and".
            string strWhere = " and v.storeflag=1";
            // When this system parameter parses to a number above 0, the part code and drawing
            // number are compared with whitespace removed on both sides. On the database side this
            // is done with regexp_replace on \s.
            string removeSpace = AppUtil.GetSystemUerParamenters("IsRemoveFieldSpace4Search");

            if (this.txtProdCode.Text != "")
            {
                string prodCode = _c.ConvertQuotation(txtProdCode.Text.ToUpper());
                if (_c.ToInt(removeSpace) > 0)
                {
                    // In strip mode the input is trimmed and its spaces removed, so typing "AB 12"
                    // matches a stored "AB 12" or "AB12".
                    prodCode = _c.ConvertQuotation(txtProdCode.Text.Trim().Replace(" ", "").ToUpper());
                    // The match mode by index: 1 means the value ends with the input ('%x'), 2
                    // means it starts with it ('x%'), 3 means an exact match, and anything else
                    // means contains. Each mode tests both 配件编码 and oldcode, joined with OR.
                    switch (cbbProdCodeOpera.SelectedIndex)
                    {
                        case 1: strWhere += string.Format(" and (upper(regexp_replace(v.配件编码,'\\s','')) like '%{0}' or upper(regexp_replace(v.oldcode,'\\s','')) like '%{0}')",prodCode); break;
                        case 2: strWhere += string.Format(" and (upper(regexp_replace(v.配件编码,'\\s','')) like '{0}%' or upper(regexp_replace(v.oldcode,'\\s','')) like '{0}%')", prodCode); break;
                        case 3: strWhere += string.Format(" and (upper(regexp_replace(v.配件编码,'\\s','')) = '{0}' or upper(regexp_replace(v.oldcode,'\\s','')) = '{0}')", prodCode); break;
                        default: strWhere += string.Format(" and (upper(regexp_replace(v.配件编码,'\\s','')) like '%{0}%' or upper(regexp_replace(v.oldcode,'\\s','')) like '%{0}%')", prodCode); break;
                    }
                    
                }
                else
                {
                    switch (cbbProdCodeOpera.SelectedIndex)
                    {
                        case 1: strWhere += string.Format(" and (upper(v.配件编码) like '%{0}' or upper(v.oldcode) like '%{0}')", prodCode); break;
                        case 2: strWhere += string.Format(" and (upper(v.配件编码) like '{0}%' or upper(v.oldcode) like '{0}%')", prodCode); break;
                        case 3: strWhere += string.Format(" and (upper(v.配件编码) = '{0}' or upper(v.oldcode) = '{0}')", prodCode); break;
                        default: strWhere += string.Format(" and (upper(v.配件编码) like '%{0}%' or upper(v.oldcode) like '%{0}%')", prodCode); break;
                    }
                }                
            }
            // Uses the same index scheme as the part-code box. Both sides are upper-cased, so the
            // name match ignores letter case.
            if (this.txtProdName.Text != "")
            {
                string ProdName = _c.ConvertQuotation(txtProdName.Text.ToUpper());
                switch (this.cbxName.SelectedIndex)
                {
                    case 1: strWhere += " and upper(v.配件名称) like '%" + ProdName + "'"; break;
                    case 2: strWhere += " and upper(v.配件名称) like '" + ProdName + "%'"; break;
                    case 3: strWhere += " and upper(v.配件名称) = '" + ProdName + "'"; break;
                    default: strWhere += " and upper(v.配件名称) like '%" + ProdName + "%'"; break;
                }
            }
            //规格
            string SpecName = _c.ConvertQuotation(txtSpec.Text).ToUpper();
            // The check runs after conversion, so input that is only whitespace adds no clause.
            // The code and name boxes, by contrast, test only for empty text.
            if (!string.IsNullOrWhiteSpace(SpecName))
            {
                strWhere += " and upper(v.规格) like '%" + SpecName + "%'";
            }
            //图号
            string drawingNo = _c.ConvertQuotation(txtDRAWINGNO.Text).ToUpper();
            // The drawing number is matched against both 图号 and drawingnumbers_. In strip mode the
            // spaces are removed first, so input made only of spaces adds nothing.
            if (_c.ToInt(removeSpace) > 0)
            {
                drawingNo = _c.ConvertQuotation(txtDRAWINGNO.Text.Trim().Replace(" ", "").ToUpper());
                if (!string.IsNullOrWhiteSpace(drawingNo))
                {
                    strWhere += " and (upper(regexp_replace(v.图号,'\\s','')) like '%" + drawingNo + "%' or upper(regexp_replace(v.drawingnumbers_,'\\s','')) like '%" + drawingNo + "%')";
                }
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(drawingNo))
                {
                    strWhere += " and( upper(v.图号) like '%" + drawingNo + "%' or upper(v.drawingnumbers_) like '%" + drawingNo + "%' )";
                }
            }
             
            if (this.txtadress.Text != "")
            {
                string Address = _c.ConvertQuotation(txtadress.Text);
                // Uses the same index scheme. Neither side is upper-cased here, so letter case
                // follows the database comparison.
                switch (this.cbxAdress.SelectedIndex)
                {
                    case 1: strWhere += " and v.产地 like '%" + Address + "'"; break;
                    case 2: strWhere += " and v.产地 like '" + Address + "%'"; break;
                    case 3: strWhere += " and v.产地 = '" + Address + "'"; break;
                    default: strWhere += " and v.产地 like '%" + Address + "%'"; break;
                }
            }
            if (txtSupplyName.Text != "")
            {
                // A supplier matches when its name contains the text or when the lower-cased
                // customerpycode column contains the lower-cased text. Single quotes are doubled
                // before they go into the SQL.
                strWhere += " and( v.供应商 like '%" + txtSupplyName.Text.Replace("'", "''") + "%' or lower(v.customerpycode) like '%"+txtSupplyName.Text.Replace("'", "''").ToLower()+"%')";
            }

            if (txtFitcarName.Text != "")
            {
                strWhere += " and upper(v.适用车型) like '%" + txtFitcarName.Text.Replace("'", "''").ToUpper() + "%'";
            }
            if(txt_brand.Text.Trim()!="")
            {
                strWhere += " and upper(v.品牌) like '%" + txt_brand.Text.Replace("'", "''").ToUpper() + "%'";
            }
            if (txtFeaturecodes.Text != "")
            {
                strWhere += " and upper(v.featurecodes) like '%" + txtFeaturecodes.Text.Replace("'", "''").ToUpper() + "%'";
            }
            // Index 4 adds "仓位 is null" even when the text box is empty, while the other modes
            // need text before any clause is added.
            if (txtStkid.Text != "" || cbxStkEx.SelectedIndex == 4)
            {
                switch (this.cbxStkEx.SelectedIndex)
                {
                    case 1: strWhere += " and upper(v.仓位) like '%" + txtStkid.Text.Replace("'", "''").ToUpper() + "'"; break;
                    case 2: strWhere += " and upper(v.仓位) like '" + txtStkid.Text.Replace("'", "''").ToUpper() + "%'"; break;
                    case 3: strWhere += " and upper(v.仓位) = '" + txtStkid.Text.Replace("'", "''").ToUpper() + "'"; break;
                    case 4: strWhere += " and v.仓位 is null"; break;
                    default: strWhere += " and upper(v.仓位) like '%" + txtStkid.Text.Replace("'", "''").ToUpper() + "%'"; break;
                }
            }
            // Tenant and chain ids are appended unquoted whenever their string form is not empty.
            if (!string.IsNullOrEmpty(_c.IfNull(AppUtil.CurrentRentId)))
                strWhere += " and v.rentid=" + AppUtil.CurrentRentId;
            if (!string.IsNullOrEmpty(AppUtil.CurrentChainId.ToString()))
                strWhere += " and v.chainid=" + AppUtil.CurrentChainId;
            // The warehouse is filtered by the combo's displayed name as a contains match on 仓库,
            // not by the selected Id. The blank first row therefore adds nothing.
            if (cbbwhname.Text.Trim() != "")
            {
                strWhere += " and upper(v.仓库) like '%" + cbbwhname.Text.Trim().Replace("'", "''").ToUpper() + "%'";
            }
            // Index 1 keeps rows where qty is exactly 0, index 2 keeps rows where it is not 0, and
            // index 0 (blank) adds no clause.
            if (cbxZeroStk.SelectedIndex != 0)
            {
                if (cbxZeroStk.SelectedIndex == 1)
                {
                    strWhere += " and qty=0";
                } 
                else
                {
                    strWhere += " and qty<>0";
                }
            }
            if(this.txtTypeName.Text!="")
            {
                strWhere += string.Format(" and (upper(v.类别) like '%{0}%')", this.txtTypeName.Text.Replace("'", "''").ToUpper());
            }

            if (!string.IsNullOrEmpty(this.txtReferscode.Text.Trim()))
            {
                strWhere += string.Format(" and (upper(v.厂家编码) like '%{0}%')", _c.ConvertQuotation(txtReferscode.Text.Trim()).ToUpper());
            }

            // Index 1 keeps rows where isreplay=1 and index 2 keeps rows where it is 0.
            // btnPrint_Click can change this flag through UpdateIsReplay.
            switch (this.cbxIsReplay.SelectedIndex)
            {
                case 1: strWhere += " and v.isreplay=1 "; break;
                case 2: strWhere += " and v.isreplay=0 "; break;
            }

            // Both sides are compared as fixed-width yyyy-mm-dd strings, so the order of the text
            // matches the order of the dates. Both bounds include the whole day.
            if (dateBegins.CustomFormat == "yyyy-MM-dd")
            {
                strWhere += string.Format(" and to_char(v.匹配时间,'yyyy-mm-dd')>= '" +dateBegins.Value.ToString("yyyy-MM-dd")+ "'");
            }
            if (dateEnds.CustomFormat == "yyyy-MM-dd")
            {
                strWhere += string.Format(" and to_char(v.匹配时间,'yyyy-mm-dd')<= '" + dateEnds.Value.ToString("yyyy-MM-dd") + "'");
            }


            // Index 1 (启用) selects isstop=0 and index 2 (停用) selects isstop=1.
            switch (this.cbxIsStop.SelectedIndex)
            {
                case 1: strWhere += " and v.isstop=0 "; break;
                case 2: strWhere += " and v.isstop=1 "; break;
            }

            // The page is reset to 1 before the new filter is stored and bound, so a narrower
            // result never opens on a page past its end.
            this.winFormPager1.CurrentPage = 1;
            sqlDataWhere = strWhere;
            PageDataBinds(strWhere);
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        /// <param name="strWhere"></param>
        private void PageDataBinds(string strWhere)
        {
            // The search button is disabled while the query runs and enabled again once
            // GetBarCodeDetailInFo returns.
            this.Invoke(new Action(()=> 
            {
                BtnSerch.Enabled = false;
            }));
            string orderBy = string.Empty;
            // A sortColumn of 0 means no ordering, because index 0 is the checkbox column.
            // Otherwise the grid column's Name is used as the SQL column inside nlssort with the
            // SCHINESE_PINYIN_M collation, and " desc " is appended for descending order.
            if (sortColumn > 0)
            {
                orderBy = string.Format("nlssort({0},'NLS_SORT=SCHINESE_PINYIN_M')", gvStkDetail.Columns[sortColumn].Name);
                if (gvDirection == SortOrder.Descending)
                {
                    orderBy += " desc ";
                }
            }
            
            // The result is expected to hold two tables: table 0 has the rows for this page, and
            // table 1 has a single row whose "cn" column is the total count across all pages.
            DataSet ds = new BLLBarCode().GetBarCodeDetailInFo("KC", strWhere, orderBy, "", winFormPager1.CurrentPage, (int)winFormPager1.PageSize);
            // The count is reset before the null check, so the pager shows zero records when
            // nothing comes back.
            winFormPager1.RecordCount = 0;
            BtnSerch.Enabled = true;
            if (ds == null)
            {
                this.gvStkDetail.DataSource = null;
                return;
            }

            this.gvStkDetail.DataSource = ds.Tables[0];

            DataTable dtCount = ds.Tables[1];
            // The pager takes its total from cn, and InitPageInfo then recalculates what the pager
            // displays.
            winFormPager1.RecordCount = _c.ToInt(dtCount.Rows[0]["cn"]);
            winFormPager1.InitPageInfo();

            //设置列样式
            gvStkDetail.Columns["包装数"].DefaultCellStyle.ForeColor = Color.Blue;


            // Each bind sets the count mode back to "pageqty". Only an actual change of selection
            // raises cbCntField_SelectedIndexChanged and recalculates 打印张数. If "pageqty" was
            // already selected, the counts stay as the query returned them.
            cbCntField.SelectedValue = "pageqty";

            // The sort arrow is set from the stored state, and gvStkDetail_ColumnHeaderMouseClick
            // reads it on the next click to decide which way to flip.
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
            foreach (DataGridViewColumn col in gvStkDetail.Columns)
            {
                // Programmatic mode turns off the grid's own sorting, so a header click sorts only
                // through gvStkDetail_ColumnHeaderMouseClick. That sort runs in the database over
                // all pages, not just the rows on screen.
                col.SortMode = DataGridViewColumnSortMode.Programmatic;
            }

            // The location and barcode columns are made read-only, while columns such as 打印张数 stay
            // editable.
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
            // Supplier, amount and price are hidden by default, and the user-parameter checks
            // below can show them again.
            if (gvStkDetail.Columns["供应商"] != null)
            {
                gvStkDetail.Columns["供应商"].Visible = false;
            }
            if (gvStkDetail.Columns["金额"] != null)
            {
                gvStkDetail.Columns["金额"].Visible = false;
            }
            if (gvStkDetail.Columns["单价"] != null)
            {
                gvStkDetail.Columns["单价"].Visible = false;
            }
            DataTable dtUsercfg = AppUtil.UserParameters;
            bool showPriceLevel = false;
            {
                if (dtUsercfg != null && dtUsercfg.Rows.Count > 0)
                {
                    // Only whether each key row exists matters; its value is never read.
                    // VendorSecret shows the supplier column, IsSelectPurPrice shows price and
                    // amount, and PurchaseShowPriceLevel sets showPriceLevel.
                    DataRow[] vendorSecretRows = dtUsercfg.Select("key='VendorSecret'");
                    if (vendorSecretRows.Length > 0 && gvStkDetail.Columns["供应商"] != null)
                    {
                        gvStkDetail.Columns["供应商"].Visible = true;
                    }
                    DataRow[] purPriceRows = dtUsercfg.Select("key='IsSelectPurPrice'");
                    if (purPriceRows.Length > 0)
                    {
                        gvStkDetail.Columns["单价"].Visible = true;
                        gvStkDetail.Columns["金额"].Visible = true;
                    }
                    DataRow[] priceLevelRows = dtUsercfg.Select("key='PurchaseShowPriceLevel'");
                    if (priceLevelRows.Length > 0)
                    {
                        showPriceLevel = true;
                    }
                    // The amount column stays visible only when both IsSelectPurPrice and
                    // PurchaseShowPriceLevel are present. This overrides the Visible = true set
                    // just above it.
                    if(purPriceRows.Length>0 && priceLevelRows.Length>0)
                    {
                        gvStkDetail.Columns["金额"].Visible = true;
                    }
                    else
                    {
                        gvStkDetail.Columns["金额"].Visible = false;
                    }
                }
            }
            // Without PurchaseShowPriceLevel, every column whose header contains "价" is hidden.
            // This includes 单价 even when IsSelectPurPrice showed it: with only IsSelectPurPrice
            // present, 单价 is shown and then hidden again here.
            if (!showPriceLevel)
            {
                for (int i = 0; i < gvStkDetail.Columns.Count; i++)
                {
                    if (gvStkDetail.Columns[i].HeaderText.Contains("价"))
                    {
                        gvStkDetail.Columns[i].Visible = showPriceLevel;
                    }
                }
            }

            // Called last, after every visibility change, with the same "BarCode" key that
            // btnSaveDisplay_Click saves under.
            AppUtil.SetDisplayConfig(gvStkDetail, "BarCode");


        }

        private void AddCheckBoxColumn()
        {
            DataGridViewCheckBoxColumn col = new DataGridViewCheckBoxColumn();
            col.HeaderText = "选择";
            // Code elsewhere finds this column by the name cb_check. Its cell value is read as
            // true or false to decide whether a row is ticked.
            col.Name = "cb_check";
            col.FalseValue = false;
            col.TrueValue = true;
            col.DataPropertyName = "id";

            gvStkDetail.Columns.Insert(0, col);
        }

        /// <summary>
        /// 打印
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Any edit still in progress in the grid is ended first, so a count or tick the user
            // is typing counts before the cells are read.
            AppUtil.EndGridEdit(gvStkDetail);
            ComboxItem style = cbReportStyle.SelectedItem as ComboxItem;
            if (style == null)
            {
                return;
            }

            this.Invoke(new Action(() =>
            {
                btnPrint.Enabled = false;
            }));

            ShowEditRS edit = new ShowEditRS(BillType);
            DataTable source = gvStkDetail.DataSource as DataTable;
            if (source == null)
            {
                MessageBox.Show("没有要打印的数据！");
                btnPrint.Enabled = true;
                return;
            }


            // dt takes the schema of the bound table and receives only the ticked rows. It is a
            // separate table, so rebinding the grid later does not change what gets printed.
            DataTable dt = new DataTable();
            DataRow dr = source.NewRow();
            if (source != null && source.Rows.Count > 0)
            {
                dt = source.Clone();
                for (int i = 0; i < gvStkDetail.Rows.Count; i++)
                {
                    if (_c.ToBoolean(gvStkDetail.Rows[i].Cells["cb_check"].Value))
                    {
                        // Each ticked grid row is matched back to the bound table by whprodid.
                        // When several rows share that whprodid, rowflagid picks the exact one. If
                        // rowflagid is empty or matches none of them, the first match is used.
                        var whprodid = _c.IfNull(gvStkDetail.Rows[i].Cells["whprodid"].Value);
                        var whprods = source.Select("whprodid='" + whprodid+ "'");
                        if (whprods.Length > 0)
                        {
                            dr = whprods[0];
                            var rowflagid = _c.ToString(gvStkDetail.Rows[i].Cells["rowflagid"].Value);
                            if (!string.IsNullOrEmpty(rowflagid))
                            {
                                for (int m = 0; m < whprods.Length; m++)
                                {
                                    if (rowflagid.Equals(_c.ToString(whprods[m]["rowflagid"])))
                                    {
                                        dr = whprods[m];
                                    }
                                }
                            }
                            dt.ImportRow(dr);

                            // The first column of the imported copy is compared with the source
                            // row as integers, and the source value is written back when they
                            // differ.
                            if (_c.ToInt(dt.Rows[dt.Rows.Count - 1][0]) != _c.ToInt(dr[0]))
                            {
                                dt.Rows[dt.Rows.Count - 1][0] = dr[0];
                            }
                        }


                    }
                }
            }

            if (dt.Rows.Count <= 0)
            {
                MessageBox.Show("请选择要打印的数据！");
                btnPrint.Enabled = true;
                return;
            }

            edit.DataSource = dt;
            edit.StyleFileName = style.Value;

            StringBuilder prodList = new StringBuilder(256);

            // Builds a list of "prodid_whid," pairs, one for each printed row. Rows (12, 3) and
            // (45, 3) give "12_3,45_3,", with a trailing comma.
            foreach (DataRow dtr in edit.DataSource.Rows)
            {
                prodList.AppendFormat("{0}_{1},", _c.ToInt(dtr["prodid"]), _c.ToInt(dtr["whid"]));
            }

            BLLBarCode bll = new BLLBarCode();
            // When the update returns 1, the grid is rebound with the stored filter on the current
            // page so the changed flag shows. This happens before the print dialog opens, and dt
            // is not affected by the rebind.
            if (bll.UpdateIsReplay(prodList.ToString()) == 1)
            {
                PageDataBinds(sqlDataWhere);
            }
            btnPrint.Enabled = true;
            edit.ShowPrint();
        }

        /// <summary>
        /// 全部清理
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            // Each assignment raises gvStkDetail_CellValueChanged, so clearing every count also
            // unticks every row.
            foreach (DataGridViewRow dr in gvStkDetail.Rows)
            {
                dr.Cells["打印张数"].Value = 0;
            }
        }

        /// <summary>
        /// 清理选择的
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow dr in gvStkDetail.Rows)
            {
                // Only ticked rows are set to 0 and then unticked.
                if (Convert.ToBoolean(dr.Cells["cb_check"].Value))
                {
                    dr.Cells["打印张数"].Value = 0;
                    dr.Cells["cb_check"].Value = false;
                }

            }
        }

        /// <summary>
        /// 设置报表样式
        /// </summary>
        private void btnEditStyle_Click(object sender, EventArgs e)
        {
            this.Invoke(new Action(() =>
            {
                this.btnEditStyle.Enabled = false;
            }));
            ShowEditRS edit = new ShowEditRS(BillType);
            // The report designer receives the whole bound table as sample data, plus the selected
            // style path when there is one.
            edit.DataSource = (DataTable)gvStkDetail.DataSource;
            ComboxItem ci = cbReportStyle.SelectedItem as ComboxItem;
            if (ci != null)
            {
                edit.StyleFileName = _c.IfNull(ci.Value);
            }
            edit.ShowDesign();

            // After the designer closes, the style list is reloaded so newly saved files appear.
            // This call also rebinds the warehouse and count-mode lists, which resets what is
            // selected in them.
            this.InitializeData();
            btnEditStyle.Enabled = true;
        }

        /// <summary>
        /// 设置column visible
        /// </summary>
        private void gvStkDetail_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            string headerName = e.Column.HeaderText;
            // A column is hidden when its header does not match AppUtil.REG_INCLUDE_CHN, unless it
            // is whprodid. Hidden columns stay in the grid, so btnPrint_Click can still read cells
            // such as rowflagid by name.
            if (!AppUtil.REG_INCLUDE_CHN.IsMatch(headerName) && headerName.ToLower() != "whprodid")
            {
                e.Column.Visible = false;
            }
        }

        private void btn_checkAll_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow dr in gvStkDetail.Rows)
            {
                // Each row's tick is inverted rather than all being set. If row A is ticked and
                // row B is not, A becomes unticked and B becomes ticked.
                dr.Cells["cb_check"].Value = !_c.ToBoolean(dr.Cells["cb_check"].Value);
            }
        }

        private void gvStkDetail_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Any change to a row's 打印张数, whether the user edits it or code sets it, unticks that
            // row.
            if (gvStkDetail.Columns[e.ColumnIndex].DataPropertyName == "打印张数")
            {
                gvStkDetail.Rows[e.RowIndex].Cells["cb_check"].Value = false;
            }
            
        }
        
        private void dateBegins_ValueChanged(object sender, EventArgs e)
        {
            // Once the user picks a date, the format becomes the one btnSerch_Click checks for,
            // and the date clause takes effect.
            dateBegins.CustomFormat = "yyyy-MM-dd";
        }

        private void dateEnds_ValueChanged(object sender, EventArgs e)
        {
            dateEnds.CustomFormat = "yyyy-MM-dd";
        }

        private void cbCntField_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Returns while no table is bound, for example when InitializeData binds the list
            // before the first search.
            DataTable dtSource = gvStkDetail.DataSource as DataTable;
            if (dtSource == null)
            {
                return;
            }

            string cfgvalue = _c.IfNull(cbCntField.SelectedValue);
            // Both printNumber and bznumber must exist. The isbatchcontrol_ and printNumberBatch
            // columns are then read as well.
            if (!dtSource.Columns.Contains("printNumber") || !dtSource.Columns.Contains("bznumber"))
            {
                return;
            }

            // In "qty" mode, rows with isbatchcontrol_ equal to 1 use printNumberBatch and all
            // other rows use printNumber, rounded up. A value of 2.3 becomes 3.
            if (cfgvalue.Equals("qty", StringComparison.CurrentCultureIgnoreCase))
            {
                foreach (DataRow drr in dtSource.Rows)
                {
                    int isbatchcontrol= _c.ToInt(drr["isbatchcontrol_"]);
                    if (isbatchcontrol.Equals(1))
                    {
                        drr["打印张数"] = Math.Ceiling(_c.ToDecimal(drr["printNumberBatch"]));
                    }
                    else
                    {
                        drr["打印张数"] = Math.Ceiling(_c.ToDecimal(drr["printNumber"]));
                    }
                    
                }

            }
            else
            {
                foreach (DataRow drr in dtSource.Rows)
                {
                    // In "pageqty" mode the quantity is divided by the package count, and a count
                    // of 0 or less is treated as 1 so the division cannot fail. printNumber 25
                    // with bznumber 10 gives Ceiling(2.5) = 3, and with bznumber 0 it gives 25.
                    decimal bzval = _c.ToDecimal(drr["bznumber"]);
                    if (bzval <= 0)
                    {
                        bzval = 1;
                    }
                    var isbatchcontrol = _c.ToInt(drr["isbatchcontrol_"]);
                    if (isbatchcontrol.Equals(1))
                    {
                        drr["打印张数"] = Math.Ceiling(_c.ToDecimal(drr["printNumberBatch"]) / bzval);

                    }
                    else
                    {
                        drr["打印张数"] = Math.Ceiling(_c.ToDecimal(drr["printNumber"]) / bzval);

                    }
                }
            }


            // The first selected row's count is copied into the spinner, with negatives clamped to
            // 0, the spinner's default Minimum. Assigning a different value raises
            // nudPrintCnt_ValueChanged, which writes that number into 打印张数 on every row.
            if (gvStkDetail.SelectedRows.Count > 0)
            {
                decimal nudValue = Math.Ceiling(_c.ToDecimal(gvStkDetail.SelectedRows[0].Cells["打印张数"].Value));
                if (nudValue < 0)
                {
                    nudValue = 0;
                }
                nudPrintCnt.Value = nudValue;
            }

            // Clearing CurrentCell and then restoring it makes the grid leave and re-enter the
            // focused cell, so that cell is read again after the table values changed.
            DataGridViewCell dgCell = gvStkDetail.CurrentCell;
            gvStkDetail.CurrentCell = null;
            gvStkDetail.CurrentCell = dgCell;


        }

        /// <summary>
        /// 改变打印数量
        /// </summary>
        private void nudPrintCnt_ValueChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow dr in gvStkDetail.Rows)
            {
                // Every row gets the same count. Each assignment raises
                // gvStkDetail_CellValueChanged, so all rows end up unticked.
                dr.Cells["打印张数"].Value = Math.Ceiling(nudPrintCnt.Value);
            }
        }

        private void gvStkDetail_SelectionChanged(object sender, EventArgs e)
        {
            if (gvStkDetail.SelectedRows.Count <= 0)
            {
                return;
            }
            string bz = gvStkDetail.SelectedRows[0].Cells["包装数"].Value.ToString();
            decimal nudValue = Math.Ceiling(_c.ToDecimal(gvStkDetail.SelectedRows[0].Cells["打印张数"].Value));
            if (nudValue < 0)
            {
                nudValue = 0;
            }
            
        }

        private void btnUpdateCb_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow dr in gvStkDetail.Rows)
            {
                // This handler is wired to the "打印一张" button. It sets every row's count to 1,
                // which also unticks every row.
                dr.Cells["打印张数"].Value = "1";
            }
        }

        private void winFormPager1_PageChanged(object sender, EventArgs e)
        {
            // A page change keeps the stored filter and the current sort.
            PageDataBinds(this.sqlDataWhere);
        }

        private void gvStkDetail_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Index 0 is the checkbox column and is ignored. If the arrow currently shows
            // ascending the order flips to descending; otherwise it is ascending, so the first
            // click on a column sorts ascending.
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
                // Sorting restarts at page 1 because the database orders across all pages.
                winFormPager1.CurrentPage = 1;
                PageDataBinds(sqlDataWhere);
            }
        }

        private void btnSaveDisplay_Click(object sender, EventArgs e)
        {
            // Saves under "BarCode", the same key PageDataBinds applies on every bind.
            bool bSuccess = AppUtil.SaveDisplayConfig(gvStkDetail, "BarCode");
            if (bSuccess)
            {
                MessageBox.Show("保存成功");
            }
            else
            {
                MessageBox.Show("保存失败");
            }
        }
        #endregion


        /// <summary>
        /// 0 means unsorted. gvDirection keeps its default until a header is clicked, and it is
        /// read only when sortColumn is above 0.
        /// </summary>
        private int sortColumn = 0;
        private SortOrder gvDirection;

        #region 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // Releases the components container only when disposing is true, then lets the base
            // form finish.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the events. The designer sets gvStkDetail to full-row
        /// selection without a new-row line, so its Rows loops visit data rows only. nudPrintCnt
        /// has a maximum of 99999999, the pager's page size is PageSize30, and btnprintone's Click
        /// goes to btnUpdateCb_Click.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmKCBarCodeBill));
            this.pnlSearch = new System.Windows.Forms.Panel();
            this.tlpSearch = new System.Windows.Forms.TableLayoutPanel();
            this.cbxIsReplay = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cbxStkEx = new System.Windows.Forms.ComboBox();
            this.cbxName = new System.Windows.Forms.ComboBox();
            this.txtSupplyName = new TextBoxExt();
            this.lblVendor = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.lblCode = new System.Windows.Forms.Label();
            this.lblSpec = new System.Windows.Forms.Label();
            this.txtSpec = new System.Windows.Forms.TextBox();
            this.lblDrawingNo = new System.Windows.Forms.Label();
            this.txtDRAWINGNO = new TextBoxExt();
            this.lblFeaturecodes = new System.Windows.Forms.Label();
            this.txtFeaturecodes = new System.Windows.Forms.TextBox();
            this.lblFitCar = new System.Windows.Forms.Label();
            this.txtFitcarName = new TextBoxExt();
            this.lblStk = new System.Windows.Forms.Label();
            this.lblWhid = new System.Windows.Forms.Label();
            this.lblProdArea = new System.Windows.Forms.Label();
            this.txtStkid = new System.Windows.Forms.TextBox();
            this.txtadress = new TextBoxExt();
            this.txtProdName = new TextBoxExt();
            this.cbxAdress = new System.Windows.Forms.ComboBox();
            this.cbbwhname = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbxZeroStk = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txt_brand = new TextBoxExt();
            this.txtTypeName = new TextBoxExt();
            this.tlpSearch2 = new System.Windows.Forms.TableLayoutPanel();
            this.label5 = new System.Windows.Forms.Label();
            this.dateBegins = new System.Windows.Forms.DateTimePicker();
            this.dateEnds = new System.Windows.Forms.DateTimePicker();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.cbReportStyle = new System.Windows.Forms.ComboBox();
            this.BtnSerch = new System.Windows.Forms.Button();
            this.btn_checkAll = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnEditStyle = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnSaveDisplay = new System.Windows.Forms.Button();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.button1 = new System.Windows.Forms.Button();
            this.btnprintone = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.cbCntField = new System.Windows.Forms.ComboBox();
            this.nudPrintCnt = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.cbxIsStop = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.txtReferscode = new TextBoxExt();
            this.pnlProdCode = new System.Windows.Forms.Panel();
            this.txtProdCode = new TextBoxExt();
            this.cbbProdCodeOpera = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.gvStkDetail = new System.Windows.Forms.DataGridView();
            this.winFormPager1 = new WinFormPager();
            ((System.ComponentModel.ISupportInitialize)(this._ep)).BeginInit();
            this.pnlSearch.SuspendLayout();
            this.tlpSearch.SuspendLayout();
            this.tlpSearch2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrintCnt)).BeginInit();
            this.pnlProdCode.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvStkDetail)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlSearch
            // 
            this.pnlSearch.Controls.Add(this.tlpSearch);
            this.pnlSearch.Dock = System.Windows.Forms.DockStyle.Top;
            this._iop.SetIOProperty(this.pnlSearch, new IOProperty());
            this.pnlSearch.Location = new System.Drawing.Point(0, 0);
            this.pnlSearch.Name = "pnlSearch";
            this.pnlSearch.Size = new System.Drawing.Size(1437, 170);
            this.pnlSearch.TabIndex = 27;
            // 
            // tlpSearch
            // 
            this.tlpSearch.ColumnCount = 10;
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 180F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 65F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 155F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 144F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 68F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 153F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSearch.Controls.Add(this.cbxIsReplay, 6, 3);
            this.tlpSearch.Controls.Add(this.label6, 5, 3);
            this.tlpSearch.Controls.Add(this.label4, 2, 3);
            this.tlpSearch.Controls.Add(this.cbxStkEx, 3, 2);
            this.tlpSearch.Controls.Add(this.cbxName, 3, 0);
            this.tlpSearch.Controls.Add(this.txtSupplyName, 6, 0);
            this.tlpSearch.Controls.Add(this.lblVendor, 5, 0);
            this.tlpSearch.Controls.Add(this.lblName, 2, 0);
            this.tlpSearch.Controls.Add(this.lblCode, 0, 0);
            this.tlpSearch.Controls.Add(this.lblSpec, 7, 0);
            this.tlpSearch.Controls.Add(this.txtSpec, 8, 0);
            this.tlpSearch.Controls.Add(this.lblDrawingNo, 0, 1);
            this.tlpSearch.Controls.Add(this.txtDRAWINGNO, 1, 1);
            this.tlpSearch.Controls.Add(this.lblFeaturecodes, 5, 1);
            this.tlpSearch.Controls.Add(this.txtFeaturecodes, 6, 1);
            this.tlpSearch.Controls.Add(this.lblFitCar, 7, 1);
            this.tlpSearch.Controls.Add(this.txtFitcarName, 8, 1);
            this.tlpSearch.Controls.Add(this.lblStk, 2, 2);
            this.tlpSearch.Controls.Add(this.lblWhid, 0, 2);
            this.tlpSearch.Controls.Add(this.lblProdArea, 2, 1);
            this.tlpSearch.Controls.Add(this.txtStkid, 4, 2);
            this.tlpSearch.Controls.Add(this.txtadress, 4, 1);
            this.tlpSearch.Controls.Add(this.txtProdName, 4, 0);
            this.tlpSearch.Controls.Add(this.cbxAdress, 3, 1);
            this.tlpSearch.Controls.Add(this.cbbwhname, 1, 2);
            this.tlpSearch.Controls.Add(this.label1, 5, 2);
            this.tlpSearch.Controls.Add(this.cbxZeroStk, 6, 2);
            this.tlpSearch.Controls.Add(this.label2, 7, 2);
            this.tlpSearch.Controls.Add(this.txt_brand, 8, 2);
            this.tlpSearch.Controls.Add(this.txtTypeName, 1, 3);
            this.tlpSearch.Controls.Add(this.tlpSearch2, 3, 3);
            this.tlpSearch.Controls.Add(this.panel1, 0, 5);
            this.tlpSearch.Controls.Add(this.tableLayoutPanel2, 4, 5);
            this.tlpSearch.Controls.Add(this.label7, 7, 5);
            this.tlpSearch.Controls.Add(this.tableLayoutPanel1, 8, 5);
            this.tlpSearch.Controls.Add(this.label8, 7, 3);
            this.tlpSearch.Controls.Add(this.cbxIsStop, 8, 3);
            this.tlpSearch.Controls.Add(this.label3, 0, 3);
            this.tlpSearch.Controls.Add(this.label9, 0, 4);
            this.tlpSearch.Controls.Add(this.txtReferscode, 1, 4);
            this.tlpSearch.Controls.Add(this.pnlProdCode, 1, 0);
            this.tlpSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this._iop.SetIOProperty(this.tlpSearch, new IOProperty());
            this.tlpSearch.Location = new System.Drawing.Point(0, 0);
            this.tlpSearch.Name = "tlpSearch";
            this.tlpSearch.RowCount = 7;
            this.tlpSearch.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlpSearch.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlpSearch.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlpSearch.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlpSearch.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlpSearch.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tlpSearch.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 9F));
            this.tlpSearch.Size = new System.Drawing.Size(1437, 170);
            this.tlpSearch.TabIndex = 34;
            this.tlpSearch.DoubleClick += new System.EventHandler(this.tlpSearch_DoubleClick);
            // 
            // cbxIsReplay
            // 
            this.cbxIsReplay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxIsReplay.FormattingEnabled = true;
            this._iop.SetIOProperty(this.cbxIsReplay, new IOProperty());
            this.cbxIsReplay.Items.AddRange(new object[] {
            "全部",
            "是",
            "否"});
            this.cbxIsReplay.Location = new System.Drawing.Point(583, 88);
            this.cbxIsReplay.Name = "cbxIsReplay";
            this.cbxIsReplay.Size = new System.Drawing.Size(138, 20);
            this.cbxIsReplay.TabIndex = 47;
            // 
            // label6
            // 
            this.label6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label6.AutoSize = true;
            this._iop.SetIOProperty(this.label6, new IOProperty());
            this.label6.Location = new System.Drawing.Point(524, 92);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 12);
            this.label6.TabIndex = 46;
            this.label6.Text = "是否重打";
            // 
            // label4
            // 
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label4.AutoSize = true;
            this._iop.SetIOProperty(this.label4, new IOProperty());
            this.label4.Location = new System.Drawing.Point(244, 92);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 12);
            this.label4.TabIndex = 45;
            this.label4.Text = "匹配时间";
            // 
            // cbxStkEx
            // 
            this.cbxStkEx.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxStkEx.FormattingEnabled = true;
            this._iop.SetIOProperty(this.cbxStkEx, new IOProperty());
            this.cbxStkEx.Items.AddRange(new object[] {
            "全模糊",
            "右匹配",
            "左匹配",
            "全匹配",
            "为空"});
            this.cbxStkEx.Location = new System.Drawing.Point(303, 60);
            this.cbxStkEx.Name = "cbxStkEx";
            this.cbxStkEx.Size = new System.Drawing.Size(59, 20);
            this.cbxStkEx.TabIndex = 14;
            // 
            // cbxName
            // 
            this.cbxName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxName.FormattingEnabled = true;
            this._iop.SetIOProperty(this.cbxName, new IOProperty());
            this.cbxName.Items.AddRange(new object[] {
            "全模糊",
            "右匹配",
            "左匹配",
            "全匹配"});
            this.cbxName.Location = new System.Drawing.Point(303, 4);
            this.cbxName.Name = "cbxName";
            this.cbxName.Size = new System.Drawing.Size(59, 20);
            this.cbxName.TabIndex = 32;
            // 
            // txtSupplyName
            // 
            this.txtSupplyName.AllowSpace = false;
            this.txtSupplyName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSupplyName.ChoiceArray = ((System.Collections.ArrayList)(resources.GetObject("txtSupplyName.ChoiceArray")));
            this.txtSupplyName.ChoicOnly = false;
            this.txtSupplyName.Filed = "SUGGESTSUPPLYNAME";
            this._iop.SetIOProperty(this.txtSupplyName, new IOProperty());
            this.txtSupplyName.Location = new System.Drawing.Point(583, 3);
            this.txtSupplyName.Name = "txtSupplyName";
            this.txtSupplyName.OffsetY = 0;
            this.txtSupplyName.Size = new System.Drawing.Size(138, 21);
            this.txtSupplyName.TabIndex = 5;
            // 
            // lblVendor
            // 
            this.lblVendor.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblVendor.AutoSize = true;
            this._iop.SetIOProperty(this.lblVendor, new IOProperty());
            this.lblVendor.Location = new System.Drawing.Point(524, 8);
            this.lblVendor.Name = "lblVendor";
            this.lblVendor.Size = new System.Drawing.Size(53, 12);
            this.lblVendor.TabIndex = 4;
            this.lblVendor.Text = "供 应 商";
            // 
            // lblName
            // 
            this.lblName.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblName.AutoSize = true;
            this._iop.SetIOProperty(this.lblName, new IOProperty());
            this.lblName.Location = new System.Drawing.Point(244, 8);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(53, 12);
            this.lblName.TabIndex = 2;
            this.lblName.Text = "零件名称";
            // 
            // lblCode
            // 
            this.lblCode.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblCode.AutoSize = true;
            this._iop.SetIOProperty(this.lblCode, new IOProperty());
            this.lblCode.Location = new System.Drawing.Point(4, 8);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new System.Drawing.Size(53, 12);
            this.lblCode.TabIndex = 0;
            this.lblCode.Text = "零件编码";
            // 
            // lblSpec
            // 
            this.lblSpec.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblSpec.AutoSize = true;
            this._iop.SetIOProperty(this.lblSpec, new IOProperty());
            this.lblSpec.Location = new System.Drawing.Point(736, 8);
            this.lblSpec.Name = "lblSpec";
            this.lblSpec.Size = new System.Drawing.Size(53, 12);
            this.lblSpec.TabIndex = 6;
            this.lblSpec.Text = "规    格";
            // 
            // txtSpec
            // 
            this.txtSpec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._iop.SetIOProperty(this.txtSpec, new IOProperty());
            this.txtSpec.Location = new System.Drawing.Point(795, 3);
            this.txtSpec.Name = "txtSpec";
            this.txtSpec.Size = new System.Drawing.Size(147, 21);
            this.txtSpec.TabIndex = 7;
            // 
            // lblDrawingNo
            // 
            this.lblDrawingNo.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblDrawingNo.AutoSize = true;
            this._iop.SetIOProperty(this.lblDrawingNo, new IOProperty());
            this.lblDrawingNo.Location = new System.Drawing.Point(4, 36);
            this.lblDrawingNo.Name = "lblDrawingNo";
            this.lblDrawingNo.Size = new System.Drawing.Size(53, 12);
            this.lblDrawingNo.TabIndex = 10;
            this.lblDrawingNo.Text = "图    号";
            // 
            // txtDRAWINGNO
            // 
            this.txtDRAWINGNO.AllowSpace = false;
            this.txtDRAWINGNO.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDRAWINGNO.ChoiceArray = ((System.Collections.ArrayList)(resources.GetObject("txtDRAWINGNO.ChoiceArray")));
            this.txtDRAWINGNO.ChoicOnly = false;
            this.txtDRAWINGNO.Filed = "";
            this._iop.SetIOProperty(this.txtDRAWINGNO, new IOProperty());
            this.txtDRAWINGNO.Location = new System.Drawing.Point(63, 31);
            this.txtDRAWINGNO.Name = "txtDRAWINGNO";
            this.txtDRAWINGNO.OffsetY = 0;
            this.txtDRAWINGNO.Size = new System.Drawing.Size(174, 21);
            this.txtDRAWINGNO.TabIndex = 11;
            // 
            // lblFeaturecodes
            // 
            this.lblFeaturecodes.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblFeaturecodes.AutoSize = true;
            this._iop.SetIOProperty(this.lblFeaturecodes, new IOProperty());
            this.lblFeaturecodes.Location = new System.Drawing.Point(524, 36);
            this.lblFeaturecodes.Name = "lblFeaturecodes";
            this.lblFeaturecodes.Size = new System.Drawing.Size(53, 12);
            this.lblFeaturecodes.TabIndex = 14;
            this.lblFeaturecodes.Text = "特 征 码";
            // 
            // txtFeaturecodes
            // 
            this.txtFeaturecodes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._iop.SetIOProperty(this.txtFeaturecodes, new IOProperty());
            this.txtFeaturecodes.Location = new System.Drawing.Point(583, 31);
            this.txtFeaturecodes.Name = "txtFeaturecodes";
            this.txtFeaturecodes.Size = new System.Drawing.Size(138, 21);
            this.txtFeaturecodes.TabIndex = 15;
            // 
            // lblFitCar
            // 
            this.lblFitCar.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblFitCar.AutoSize = true;
            this._iop.SetIOProperty(this.lblFitCar, new IOProperty());
            this.lblFitCar.Location = new System.Drawing.Point(736, 36);
            this.lblFitCar.Name = "lblFitCar";
            this.lblFitCar.Size = new System.Drawing.Size(53, 12);
            this.lblFitCar.TabIndex = 27;
            this.lblFitCar.Text = "适用车型";
            // 
            // txtFitcarName
            // 
            this.txtFitcarName.AllowSpace = false;
            this.txtFitcarName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFitcarName.ChoiceArray = ((System.Collections.ArrayList)(resources.GetObject("txtFitcarName.ChoiceArray")));
            this.txtFitcarName.ChoicOnly = false;
            this.txtFitcarName.Filed = "SUGGESTFITCARNAME";
            this._iop.SetIOProperty(this.txtFitcarName, new IOProperty());
            this.txtFitcarName.Location = new System.Drawing.Point(795, 31);
            this.txtFitcarName.Name = "txtFitcarName";
            this.txtFitcarName.OffsetY = 0;
            this.txtFitcarName.Size = new System.Drawing.Size(147, 21);
            this.txtFitcarName.TabIndex = 28;
            // 
            // lblStk
            // 
            this.lblStk.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblStk.AutoSize = true;
            this._iop.SetIOProperty(this.lblStk, new IOProperty());
            this.lblStk.Location = new System.Drawing.Point(244, 64);
            this.lblStk.Name = "lblStk";
            this.lblStk.Size = new System.Drawing.Size(53, 12);
            this.lblStk.TabIndex = 12;
            this.lblStk.Text = "货 架 位";
            // 
            // lblWhid
            // 
            this.lblWhid.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblWhid.AutoSize = true;
            this._iop.SetIOProperty(this.lblWhid, new IOProperty());
            this.lblWhid.Location = new System.Drawing.Point(4, 64);
            this.lblWhid.Name = "lblWhid";
            this.lblWhid.Size = new System.Drawing.Size(53, 12);
            this.lblWhid.TabIndex = 32;
            this.lblWhid.Text = "仓    库";
            // 
            // lblProdArea
            // 
            this.lblProdArea.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblProdArea.AutoSize = true;
            this._iop.SetIOProperty(this.lblProdArea, new IOProperty());
            this.lblProdArea.Location = new System.Drawing.Point(244, 36);
            this.lblProdArea.Name = "lblProdArea";
            this.lblProdArea.Size = new System.Drawing.Size(53, 12);
            this.lblProdArea.TabIndex = 8;
            this.lblProdArea.Text = "产    地";
            // 
            // txtStkid
            // 
            this.txtStkid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._iop.SetIOProperty(this.txtStkid, new IOProperty());
            this.txtStkid.Location = new System.Drawing.Point(368, 59);
            this.txtStkid.Name = "txtStkid";
            this.txtStkid.Size = new System.Drawing.Size(149, 21);
            this.txtStkid.TabIndex = 13;
            // 
            // txtadress
            // 
            this.txtadress.AllowSpace = false;
            this.txtadress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtadress.ChoiceArray = ((System.Collections.ArrayList)(resources.GetObject("txtadress.ChoiceArray")));
            this.txtadress.ChoicOnly = false;
            this.txtadress.Filed = "SUGGESTADDRESSNAME";
            this._iop.SetIOProperty(this.txtadress, new IOProperty());
            this.txtadress.Location = new System.Drawing.Point(368, 31);
            this.txtadress.Name = "txtadress";
            this.txtadress.OffsetY = 0;
            this.txtadress.Size = new System.Drawing.Size(149, 21);
            this.txtadress.TabIndex = 9;
            // 
            // txtProdName
            // 
            this.txtProdName.AllowSpace = false;
            this.txtProdName.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.txtProdName.ChoiceArray = ((System.Collections.ArrayList)(resources.GetObject("txtProdName.ChoiceArray")));
            this.txtProdName.ChoicOnly = false;
            this.txtProdName.Filed = "SUGGESTPRODUCTNAME";
            this._iop.SetIOProperty(this.txtProdName, new IOProperty());
            this.txtProdName.Location = new System.Drawing.Point(368, 3);
            this.txtProdName.Name = "txtProdName";
            this.txtProdName.OffsetY = 0;
            this.txtProdName.Size = new System.Drawing.Size(149, 21);
            this.txtProdName.TabIndex = 31;
            // 
            // cbxAdress
            // 
            this.cbxAdress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxAdress.FormattingEnabled = true;
            this._iop.SetIOProperty(this.cbxAdress, new IOProperty());
            this.cbxAdress.Items.AddRange(new object[] {
            "全模糊",
            "右匹配",
            "左匹配",
            "全匹配"});
            this.cbxAdress.Location = new System.Drawing.Point(303, 32);
            this.cbxAdress.Name = "cbxAdress";
            this.cbxAdress.Size = new System.Drawing.Size(59, 20);
            this.cbxAdress.TabIndex = 34;
            // 
            // cbbwhname
            // 
            this.cbbwhname.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbbwhname.FormattingEnabled = true;
            this._iop.SetIOProperty(this.cbbwhname, new IOProperty());
            this.cbbwhname.Location = new System.Drawing.Point(63, 60);
            this.cbbwhname.Name = "cbbwhname";
            this.cbbwhname.Size = new System.Drawing.Size(174, 20);
            this.cbbwhname.TabIndex = 33;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label1.AutoSize = true;
            this._iop.SetIOProperty(this.label1, new IOProperty());
            this.label1.Location = new System.Drawing.Point(524, 64);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 37;
            this.label1.Text = "零 库 存";
            // 
            // cbxZeroStk
            // 
            this.cbxZeroStk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxZeroStk.FormattingEnabled = true;
            this._iop.SetIOProperty(this.cbxZeroStk, new IOProperty());
            this.cbxZeroStk.Items.AddRange(new object[] {
            " ",
            "是",
            "否"});
            this.cbxZeroStk.Location = new System.Drawing.Point(583, 60);
            this.cbxZeroStk.Name = "cbxZeroStk";
            this.cbxZeroStk.Size = new System.Drawing.Size(138, 20);
            this.cbxZeroStk.TabIndex = 14;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label2.AutoSize = true;
            this._iop.SetIOProperty(this.label2, new IOProperty());
            this.label2.Location = new System.Drawing.Point(736, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 38;
            this.label2.Text = "品    牌";
            // 
            // txt_brand
            // 
            this.txt_brand.AllowSpace = true;
            this.txt_brand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_brand.ChoiceArray = ((System.Collections.ArrayList)(resources.GetObject("txt_brand.ChoiceArray")));
            this.txt_brand.ChoicOnly = false;
            this.txt_brand.Filed = "MYBRANDS";
            this._iop.SetIOProperty(this.txt_brand, new IOProperty());
            this.txt_brand.Location = new System.Drawing.Point(795, 59);
            this.txt_brand.Name = "txt_brand";
            this.txt_brand.OffsetY = 0;
            this.txt_brand.Size = new System.Drawing.Size(147, 21);
            this.txt_brand.TabIndex = 39;
            // 
            // txtTypeName
            // 
            this.txtTypeName.AllowSpace = true;
            this.txtTypeName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTypeName.ChoiceArray = ((System.Collections.ArrayList)(resources.GetObject("txtTypeName.ChoiceArray")));
            this.txtTypeName.ChoicOnly = false;
            this.txtTypeName.Filed = "";
            this._iop.SetIOProperty(this.txtTypeName, new IOProperty());
            this.txtTypeName.Location = new System.Drawing.Point(63, 87);
            this.txtTypeName.Name = "txtTypeName";
            this.txtTypeName.OffsetY = 0;
            this.txtTypeName.Size = new System.Drawing.Size(174, 21);
            this.txtTypeName.TabIndex = 42;
            // 
            // tlpSearch2
            // 
            this.tlpSearch2.ColumnCount = 3;
            this.tlpSearch.SetColumnSpan(this.tlpSearch2, 2);
            this.tlpSearch2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 101F));
            this.tlpSearch2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tlpSearch2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 101F));
            this.tlpSearch2.Controls.Add(this.label5, 0, 0);
            this.tlpSearch2.Controls.Add(this.dateBegins, 0, 0);
            this.tlpSearch2.Controls.Add(this.dateEnds, 2, 0);
            this._iop.SetIOProperty(this.tlpSearch2, new IOProperty());
            this.tlpSearch2.Location = new System.Drawing.Point(300, 84);
            this.tlpSearch2.Margin = new System.Windows.Forms.Padding(0);
            this.tlpSearch2.Name = "tlpSearch2";
            this.tlpSearch2.RowCount = 1;
            this.tlpSearch2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSearch2.Size = new System.Drawing.Size(217, 28);
            this.tlpSearch2.TabIndex = 41;
            this.tlpSearch2.DoubleClick += new System.EventHandler(this.tlpSearch2_DoubleClick);
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label5.AutoSize = true;
            this._iop.SetIOProperty(this.label5, new IOProperty());
            this.label5.Location = new System.Drawing.Point(104, 8);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(9, 12);
            this.label5.TabIndex = 39;
            this.label5.Text = "-";
            // 
            // dateBegins
            // 
            this.dateBegins.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dateBegins.CustomFormat = "yyyy-MM-dd";
            this.dateBegins.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this._iop.SetIOProperty(this.dateBegins, new IOProperty());
            this.dateBegins.Location = new System.Drawing.Point(3, 3);
            this.dateBegins.Name = "dateBegins";
            this.dateBegins.Size = new System.Drawing.Size(95, 21);
            this.dateBegins.TabIndex = 23;
            this.dateBegins.ValueChanged += new System.EventHandler(this.dateBegins_ValueChanged);
            // 
            // dateEnds
            // 
            this.dateEnds.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dateEnds.CustomFormat = "yyyy-MM-dd";
            this.dateEnds.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this._iop.SetIOProperty(this.dateEnds, new IOProperty());
            this.dateEnds.Location = new System.Drawing.Point(119, 3);
            this.dateEnds.Name = "dateEnds";
            this.dateEnds.Size = new System.Drawing.Size(95, 21);
            this.dateEnds.TabIndex = 24;
            this.dateEnds.ValueChanged += new System.EventHandler(this.dateEnds_ValueChanged);
            // 
            // panel1
            // 
            this.tlpSearch.SetColumnSpan(this.panel1, 6);
            this.panel1.Controls.Add(this.tableLayoutPanel4);
            this._iop.SetIOProperty(this.panel1, new IOProperty());
            this.panel1.Location = new System.Drawing.Point(3, 143);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(514, 23);
            this.panel1.TabIndex = 48;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 9;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 125F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 59F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 65F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32.09302F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 79F));
            this.tableLayoutPanel4.Controls.Add(this.cbReportStyle, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.BtnSerch, 3, 0);
            this.tableLayoutPanel4.Controls.Add(this.btn_checkAll, 2, 0);
            this.tableLayoutPanel4.Controls.Add(this.btnPrint, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.btnEditStyle, 4, 0);
            this.tableLayoutPanel4.Controls.Add(this.btnEdit, 7, 0);
            this.tableLayoutPanel4.Controls.Add(this.btnSaveDisplay, 8, 0);
            this._iop.SetIOProperty(this.tableLayoutPanel4, new IOProperty());
            this.tableLayoutPanel4.Location = new System.Drawing.Point(-3, -2);
            this.tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(525, 30);
            this.tableLayoutPanel4.TabIndex = 46;
            this.tableLayoutPanel4.DoubleClick += new System.EventHandler(this.tableLayoutPanel4_DoubleClick);
            // 
            // cbReportStyle
            // 
            this.cbReportStyle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbReportStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbReportStyle.FormattingEnabled = true;
            this._iop.SetIOProperty(this.cbReportStyle, new IOProperty());
            this.cbReportStyle.Location = new System.Drawing.Point(3, 5);
            this.cbReportStyle.Name = "cbReportStyle";
            this.cbReportStyle.Size = new System.Drawing.Size(119, 20);
            this.cbReportStyle.TabIndex = 24;
            // 
            // BtnSerch
            // 
            this.BtnSerch.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._iop.SetIOProperty(this.BtnSerch, new IOProperty());
            this.BtnSerch.Location = new System.Drawing.Point(248, 3);
            this.BtnSerch.Name = "BtnSerch";
            this.BtnSerch.Size = new System.Drawing.Size(54, 23);
            this.BtnSerch.TabIndex = 16;
            this.BtnSerch.Text = "查询";
            this.BtnSerch.UseVisualStyleBackColor = true;
            this.BtnSerch.Click += new System.EventHandler(this.btnSerch_Click);
            // 
            // btn_checkAll
            // 
            this._iop.SetIOProperty(this.btn_checkAll, new IOProperty());
            this.btn_checkAll.Location = new System.Drawing.Point(189, 3);
            this.btn_checkAll.Name = "btn_checkAll";
            this.btn_checkAll.Size = new System.Drawing.Size(53, 23);
            this.btn_checkAll.TabIndex = 28;
            this.btn_checkAll.Text = "全选";
            this.btn_checkAll.UseVisualStyleBackColor = true;
            this.btn_checkAll.Click += new System.EventHandler(this.btn_checkAll_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._iop.SetIOProperty(this.btnPrint, new IOProperty());
            this.btnPrint.Location = new System.Drawing.Point(128, 3);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(54, 23);
            this.btnPrint.TabIndex = 47;
            this.btnPrint.Text = "打印";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnEditStyle
            // 
            this.btnEditStyle.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._iop.SetIOProperty(this.btnEditStyle, new IOProperty());
            this.btnEditStyle.Location = new System.Drawing.Point(313, 3);
            this.btnEditStyle.Name = "btnEditStyle";
            this.btnEditStyle.Size = new System.Drawing.Size(62, 23);
            this.btnEditStyle.TabIndex = 23;
            this.btnEditStyle.Text = "编辑样式";
            this.btnEditStyle.UseVisualStyleBackColor = true;
            this.btnEditStyle.Visible = false;
            this.btnEditStyle.Click += new System.EventHandler(this.btnEditStyle_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._iop.SetIOProperty(this.btnEdit, new IOProperty());
            this.btnEdit.Location = new System.Drawing.Point(381, 3);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(62, 23);
            this.btnEdit.TabIndex = 29;
            this.btnEdit.Text = "全部清理";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnSaveDisplay
            // 
            this.btnSaveDisplay.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._iop.SetIOProperty(this.btnSaveDisplay, new IOProperty());
            this.btnSaveDisplay.Location = new System.Drawing.Point(449, 3);
            this.btnSaveDisplay.Name = "btnSaveDisplay";
            this.btnSaveDisplay.Size = new System.Drawing.Size(62, 23);
            this.btnSaveDisplay.TabIndex = 29;
            this.btnSaveDisplay.Text = "保存布局";
            this.btnSaveDisplay.UseVisualStyleBackColor = true;
            this.btnSaveDisplay.Click += new System.EventHandler(this.btnSaveDisplay_Click);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.button1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnprintone, 1, 0);
            this._iop.SetIOProperty(this.tableLayoutPanel2, new IOProperty());
            this.tableLayoutPanel2.Location = new System.Drawing.Point(580, 140);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(138, 29);
            this.tableLayoutPanel2.TabIndex = 50;
            // 
            // button1
            // 
            this.button1.AutoSize = true;
            this.button1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this._iop.SetIOProperty(this.button1, new IOProperty());
            this.button1.Location = new System.Drawing.Point(3, 3);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(63, 22);
            this.button1.TabIndex = 35;
            this.button1.TabStop = false;
            this.button1.Text = "清理选择";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnprintone
            // 
            this._iop.SetIOProperty(this.btnprintone, new IOProperty());
            this.btnprintone.Location = new System.Drawing.Point(72, 3);
            this.btnprintone.Name = "btnprintone";
            this.btnprintone.Size = new System.Drawing.Size(63, 23);
            this.btnprintone.TabIndex = 51;
            this.btnprintone.Text = "打印一张";
            this.btnprintone.UseVisualStyleBackColor = true;
            this.btnprintone.Click += new System.EventHandler(this.btnUpdateCb_Click);
            // 
            // label7
            // 
            this.label7.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label7.AutoSize = true;
            this._iop.SetIOProperty(this.label7, new IOProperty());
            this.label7.Location = new System.Drawing.Point(736, 148);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(53, 12);
            this.label7.TabIndex = 38;
            this.label7.Text = "打印张数";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 47F));
            this.tableLayoutPanel1.Controls.Add(this.cbCntField, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.nudPrintCnt, 1, 0);
            this._iop.SetIOProperty(this.tableLayoutPanel1, new IOProperty());
            this.tableLayoutPanel1.Location = new System.Drawing.Point(795, 143);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(147, 23);
            this.tableLayoutPanel1.TabIndex = 49;
            // 
            // cbCntField
            // 
            this.cbCntField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCntField.FormattingEnabled = true;
            this._iop.SetIOProperty(this.cbCntField, new IOProperty());
            this.cbCntField.Location = new System.Drawing.Point(3, 3);
            this.cbCntField.Name = "cbCntField";
            this.cbCntField.Size = new System.Drawing.Size(94, 20);
            this.cbCntField.TabIndex = 0;
            this.cbCntField.SelectedIndexChanged += new System.EventHandler(this.cbCntField_SelectedIndexChanged);
            // 
            // nudPrintCnt
            // 
            this._iop.SetIOProperty(this.nudPrintCnt, new IOProperty());
            this.nudPrintCnt.Location = new System.Drawing.Point(103, 3);
            this.nudPrintCnt.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.nudPrintCnt.Name = "nudPrintCnt";
            this.nudPrintCnt.Size = new System.Drawing.Size(41, 21);
            this.nudPrintCnt.TabIndex = 1;
            this.nudPrintCnt.ValueChanged += new System.EventHandler(this.nudPrintCnt_ValueChanged);
            // 
            // label8
            // 
            this.label8.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label8.AutoSize = true;
            this._iop.SetIOProperty(this.label8, new IOProperty());
            this.label8.Location = new System.Drawing.Point(736, 92);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(53, 12);
            this.label8.TabIndex = 51;
            this.label8.Text = "配件状态";
            // 
            // cbxIsStop
            // 
            this.cbxIsStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxIsStop.FormattingEnabled = true;
            this._iop.SetIOProperty(this.cbxIsStop, new IOProperty());
            this.cbxIsStop.Items.AddRange(new object[] {
            "全部",
            "启用",
            "停用"});
            this.cbxIsStop.Location = new System.Drawing.Point(795, 88);
            this.cbxIsStop.Name = "cbxIsStop";
            this.cbxIsStop.Size = new System.Drawing.Size(147, 20);
            this.cbxIsStop.TabIndex = 52;
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label3.AutoSize = true;
            this._iop.SetIOProperty(this.label3, new IOProperty());
            this.label3.Location = new System.Drawing.Point(4, 92);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 43;
            this.label3.Text = "类    别";
            // 
            // label9
            // 
            this.label9.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label9.AutoSize = true;
            this._iop.SetIOProperty(this.label9, new IOProperty());
            this.label9.Location = new System.Drawing.Point(4, 120);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(53, 12);
            this.label9.TabIndex = 53;
            this.label9.Text = "厂家编码";
            // 
            // txtReferscode
            // 
            this.txtReferscode.AllowSpace = true;
            this.txtReferscode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtReferscode.ChoiceArray = ((System.Collections.ArrayList)(resources.GetObject("txtReferscode.ChoiceArray")));
            this.txtReferscode.ChoicOnly = false;
            this.txtReferscode.Filed = "";
            this._iop.SetIOProperty(this.txtReferscode, new IOProperty());
            this.txtReferscode.Location = new System.Drawing.Point(63, 115);
            this.txtReferscode.Name = "txtReferscode";
            this.txtReferscode.OffsetY = 0;
            this.txtReferscode.Size = new System.Drawing.Size(174, 21);
            this.txtReferscode.TabIndex = 54;
            // 
            // pnlProdCode
            // 
            this.pnlProdCode.Controls.Add(this.txtProdCode);
            this.pnlProdCode.Controls.Add(this.cbbProdCodeOpera);
            this._iop.SetIOProperty(this.pnlProdCode, new IOProperty());
            this.pnlProdCode.Location = new System.Drawing.Point(63, 3);
            this.pnlProdCode.Name = "pnlProdCode";
            this.pnlProdCode.Size = new System.Drawing.Size(174, 22);
            this.pnlProdCode.TabIndex = 55;
            // 
            // txtProdCode
            // 
            this.txtProdCode.AllowSpace = true;
            this.txtProdCode.ChoiceArray = ((System.Collections.ArrayList)(resources.GetObject("txtProdCode.ChoiceArray")));
            this.txtProdCode.ChoicOnly = false;
            this.txtProdCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtProdCode.Filed = "";
            this._iop.SetIOProperty(this.txtProdCode, new IOProperty());
            this.txtProdCode.Location = new System.Drawing.Point(59, 0);
            this.txtProdCode.Name = "txtProdCode";
            this.txtProdCode.OffsetY = 0;
            this.txtProdCode.Size = new System.Drawing.Size(115, 21);
            this.txtProdCode.TabIndex = 30;
            // 
            // cbbProdCodeOpera
            // 
            this.cbbProdCodeOpera.Dock = System.Windows.Forms.DockStyle.Left;
            this.cbbProdCodeOpera.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbProdCodeOpera.FormattingEnabled = true;
            this._iop.SetIOProperty(this.cbbProdCodeOpera, new IOProperty());
            this.cbbProdCodeOpera.Items.AddRange(new object[] {
            "全模糊",
            "右匹配",
            "左匹配",
            "全匹配"});
            this.cbbProdCodeOpera.Location = new System.Drawing.Point(0, 0);
            this.cbbProdCodeOpera.Name = "cbbProdCodeOpera";
            this.cbbProdCodeOpera.Size = new System.Drawing.Size(59, 20);
            this.cbbProdCodeOpera.TabIndex = 0;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.gvStkDetail, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.winFormPager1, 0, 1);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this._iop.SetIOProperty(this.tableLayoutPanel3, new IOProperty());
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 170);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(1437, 341);
            this.tableLayoutPanel3.TabIndex = 28;
            // 
            // gvStkDetail
            // 
            this.gvStkDetail.AllowUserToAddRows = false;
            this.gvStkDetail.AllowUserToOrderColumns = true;
            this.gvStkDetail.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gvStkDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this._iop.SetIOProperty(this.gvStkDetail, new IOProperty());
            this.gvStkDetail.Location = new System.Drawing.Point(0, 0);
            this.gvStkDetail.Margin = new System.Windows.Forms.Padding(0);
            this.gvStkDetail.Name = "gvStkDetail";
            this.gvStkDetail.RowTemplate.Height = 23;
            this.gvStkDetail.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gvStkDetail.Size = new System.Drawing.Size(1437, 311);
            this.gvStkDetail.TabIndex = 17;
            this.gvStkDetail.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gvStkDetail_CellValueChanged);
            this.gvStkDetail.ColumnAdded += new System.Windows.Forms.DataGridViewColumnEventHandler(this.gvStkDetail_ColumnAdded);
            this.gvStkDetail.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gvStkDetail_ColumnHeaderMouseClick);
            this.gvStkDetail.SelectionChanged += new System.EventHandler(this.gvStkDetail_SelectionChanged);
            // 
            // winFormPager1
            // 
            this.winFormPager1.CurrentPage = 1;
            this.winFormPager1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.winFormPager1.Dock = System.Windows.Forms.DockStyle.Fill;
            this._iop.SetIOProperty(this.winFormPager1, new IOProperty());
            this.winFormPager1.Location = new System.Drawing.Point(3, 314);
            this.winFormPager1.Name = "winFormPager1";
            this.winFormPager1.PageSize = PageSizeRange.PageSize30;
            this.winFormPager1.RecordCount = 0;
            this.winFormPager1.Size = new System.Drawing.Size(1431, 24);
            this.winFormPager1.TabIndex = 18;
            this.winFormPager1.PageChanged += new PageChangedEventHandler(this.winFormPager1_PageChanged);
            // 
            // frmKCBarCodeBill
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1437, 511);
            this.Controls.Add(this.tableLayoutPanel3);
            this.Controls.Add(this.pnlSearch);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmKCBarCodeBill";
            this.Text = "条码打印";
            this.Load += new System.EventHandler(this.frmKCBarCodeBill_Load);
            ((System.ComponentModel.ISupportInitialize)(this._ep)).EndInit();
            this.pnlSearch.ResumeLayout(false);
            this.tlpSearch.ResumeLayout(false);
            this.tlpSearch.PerformLayout();
            this.tlpSearch2.ResumeLayout(false);
            this.tlpSearch2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudPrintCnt)).EndInit();
            this.pnlProdCode.ResumeLayout(false);
            this.pnlProdCode.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gvStkDetail)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel pnlSearch;
        private System.Windows.Forms.TableLayoutPanel tlpSearch;
        private System.Windows.Forms.ComboBox cbxIsReplay;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbxStkEx;
        private System.Windows.Forms.ComboBox cbxName;
        private TextBoxExt txtSupplyName;
        private System.Windows.Forms.Label lblVendor;
        private TextBoxExt txtProdCode;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblCode;
        private System.Windows.Forms.Label lblSpec;
        private System.Windows.Forms.TextBox txtSpec;
        private System.Windows.Forms.Label lblDrawingNo;
        private TextBoxExt txtDRAWINGNO;
        private System.Windows.Forms.Label lblFeaturecodes;
        private System.Windows.Forms.TextBox txtFeaturecodes;
        private System.Windows.Forms.Label lblFitCar;
        private TextBoxExt txtFitcarName;
        private System.Windows.Forms.Label lblStk;
        private System.Windows.Forms.Label lblWhid;
        private System.Windows.Forms.Label lblProdArea;
        private System.Windows.Forms.TextBox txtStkid;
        private TextBoxExt txtadress;
        private TextBoxExt txtProdName;
        private System.Windows.Forms.ComboBox cbxAdress;
        private System.Windows.Forms.ComboBox cbbwhname;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbxZeroStk;
        private System.Windows.Forms.Label label2;
        private TextBoxExt txt_brand;
        private TextBoxExt txtTypeName;
        private System.Windows.Forms.TableLayoutPanel tlpSearch2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.DateTimePicker dateBegins;
        private System.Windows.Forms.DateTimePicker dateEnds;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.ComboBox cbReportStyle;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnEditStyle;
        private System.Windows.Forms.Button BtnSerch;
        private System.Windows.Forms.Button btn_checkAll;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        /// <summary>
        /// The "清理选择" button, handled by button1_Click.
        /// </summary>
        private System.Windows.Forms.Button button1;
        /// <summary>
        /// The "打印一张" button. Its Click handler is btnUpdateCb_Click.
        /// </summary>
        private System.Windows.Forms.Button btnprintone;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ComboBox cbCntField;
        /// <summary>
        /// The spinner for a shared count. Changing it overwrites 打印张数 on every row.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nudPrintCnt;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cbxIsStop;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label9;
        private TextBoxExt txtReferscode;
        private WinFormPager winFormPager1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        /// <summary>
        /// The result grid. Its column 0 is the cb_check column added on Load, and its other
        /// columns come from the bound query table.
        /// </summary>
        private System.Windows.Forms.DataGridView gvStkDetail;
        private System.Windows.Forms.Panel pnlProdCode;
        private System.Windows.Forms.ComboBox cbbProdCodeOpera;
        private System.Windows.Forms.Button btnSaveDisplay;

        #endregion
    }
}
