/*
 * Lists bills of the current bill type in a paged grid, one page at a time through BLLBarCode, and
 * prints or designs label styles for them through ShowEditRS. On load the start date is set, the
 * style list is filled, and a first search runs. btnSearch_Click turns the filter boxes, tenant
 * ids, the pager's page and the stored sort column and direction into one query. Header clicks and
 * pager changes change that state and run the search again. Printing for bill code "PK" sends only
 * the checked rows and passes their product and warehouse pairs to UpdateIsReplay before the print
 * is shown.
 */
using XFrame.Util;
using XFrame.Win.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Text;
using System.ComponentModel;


namespace BarCode
{
    public partial class frmBarCodeByPK : BaseForm
    {
        public frmBarCodeByPK()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chooses where styles come from: server styles known by id, or local style files known by
        /// full path. InitializeData, print and design all branch on it, so it must not change
        /// between filling the list and using an item.
        /// </summary>
        public bool IsOnline { get; set; }

        private BillType _bt;

        /// <summary>
        /// Grid column index of the active server-side sort; 0, the default, means no sort, which
        /// also keeps the checkbox column at index 0 from ever being a sort key.
        /// </summary>
        private int sortColumn;

        private SortOrder gvDirection;

        /// <summary>
        /// On the first read with nothing set, builds a bill type whose Code is the form's
        /// Parameter and whose Title is the window text; Code keys the query, the style lookup and
        /// the saved layout.
        /// </summary>
        public BillType CurrentBillType
        {
            get
            {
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

        /// <summary>
        /// Rebuilds the style list from scratch, so calling it again after a design session picks
        /// up changed styles. With no styles nothing is selected, and print and design then return
        /// early.
        /// </summary>
        private void InitializeData()
        {
            this.lblBillName.Text = this.CurrentBillType.Title;
            this.cbReportStyle.Items.Clear();
            if (this.IsOnline == true)
            {
                // Each row's reportname is shown and its id is kept as the item value, later
                // passed as StyleId.
                DataTable dtStyle = new BLLBarCode().GetReportStyle(this.CurrentBillType.Code);
                foreach (DataRow dr in dtStyle.Rows)
                {
                    ComboxItem item = new ComboxItem()
                    {
                        Text = _c.ToString(dr["reportname"]),
                        Value = _c.ToString(dr["id"])
                    };
                    this.cbReportStyle.Items.Add(item);
                }
            }
            else
            {
                // The file name is shown and the full path is kept as the value, later passed as
                // StyleFileName.
                List<FileInfo> fiStyleList = AppUtil.GetPrintStyles(this.CurrentBillType);
                foreach (FileInfo fi in fiStyleList)
                {
                    ComboxItem item = new ComboxItem()
                    {
                        Text = fi.Name,
                        Value = fi.FullName
                    };
                    this.cbReportStyle.Items.Add(item);
                }
            }

            if (this.cbReportStyle.Items.Count > 0)
                this.cbReportStyle.SelectedIndex = 0;
        }

        private void frmBarCodeByPK_Load(object sender, EventArgs e)
        {
            this.ControlBox = true;

            // Start date becomes midnight seven days ago; the end picker keeps its default of now,
            // so the first search covers the last seven days plus today.
            this.dtpDateBegin.Value = System.DateTime.Now.Date.AddDays(-7);
            this.InitializeData();

            // Runs after the style list is filled so both the grid and the combo are ready when
            // the form shows.
            this.btnSearch_Click(sender, e);
        }


        /// <summary>
        /// Also called from load, from header clicks and from the pager; it reads the pager's
        /// CurrentPage and PageSize each time, so callers set the page before calling.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            frmLoading loading = new frmLoading();

            // DoEvents lets the loading form and the disabled button paint before the blocking
            // query.
            this.Invoke(new EventHandler((dp, s) =>
            {
                loading.Show();
                btnSearch.Enabled = false;

                Application.DoEvents();
            }));


            // Each condition starts with " and ", so the fragment can follow an existing where
            // clause.
            StringBuilder sbWhere = new StringBuilder(256);

            sbWhere.Append(" and assemblymid = 0 ");
            if (this.txtBillCode.Text != "")
            {
                // Case-insensitive substring match on the bill number; single quotes are doubled
                // so they stay inside the literal.
                sbWhere.Append(" and upper(v.单号) like '%" + this.txtBillCode.Text.Trim().ToUpper().Replace("'", "''") + "%'");
            }

            DateTime dtBegin = dtpDateBegin.Value.Date;
            DateTime dtEnd = dtpDateEnd.Value.Date;
            // Dates are compared as yyyy-mm-dd text, which orders like the dates and makes both
            // ends inclusive: a bill at 23:59 on the end day still matches.
            sbWhere.Append(" and to_char(v.单据日期,'yyyy-mm-dd')>= '" + dtBegin.ToString("yyyy-MM-dd") + "'");
            sbWhere.Append(" and to_char(v.单据日期,'yyyy-mm-dd')<= '" + dtEnd.ToString("yyyy-MM-dd") + "'");

            string objectName = this.txtObjectName.Text.Trim();
            if (!string.IsNullOrEmpty(objectName))
            {
                sbWhere.Append(" and v.对象 like '%" + objectName.Replace("'", "''") + "%'");
            }

            if (!string.IsNullOrEmpty(_c.IfNull(AppUtil.CurrentRentId)))
            {
                sbWhere.Append(" and v.rentid=" + AppUtil.CurrentRentId);
            }

            if (!string.IsNullOrEmpty(AppUtil.CurrentChainId.ToString()))
            {
                sbWhere.Append(" and v.chainid=" + AppUtil.CurrentChainId);
            }

            // Empty sort leaves the order to BLLBarCode; otherwise the column is ordered by
            // Chinese pinyin, descending only when gvDirection says so.
            string sort = string.Empty;
            if (this.sortColumn > 0)
            {
                sort = string.Format("nlssort({0},'NLS_SORT=SCHINESE_PINYIN_M')", this.gvBill.Columns[sortColumn].Name);
                if (this.gvDirection == SortOrder.Descending)
                {
                    sort += " desc ";
                }
            }

            DataSet ds;
            // The loading form is closed and the button enabled again also when the query throws.
            try
            {
                // Tables[0] holds the page's rows and Tables[1] holds the total count in column
                // cn.
                ds = new BLLBarCode().GetBarCodeMasterInFo(this.CurrentBillType.Code,sbWhere.ToString(), "", this.winFormPager1.CurrentPage, (int)this.winFormPager1.PageSize, sort);
            }
            finally
            {
                btnSearch.Enabled = true;
                loading.Close();
            }
            // Cleared before the null check, so a null result leaves the pager at zero records and
            // an empty grid.
            this.winFormPager1.RecordCount = 0;

            if (ds == null)
            {
                this.gvBill.DataSource = null;
                return;
            }
            // The checkbox column goes in before binding, so it stays at index 0 ahead of the
            // generated columns; the header click handler depends on that index.
            gvDetailAddButton();
            this.gvBill.DataSource = ds.Tables[0];
            //设置只读

            if(gvBill.Columns["仓位"] != null)
            gvBill.Columns["仓位"].ReadOnly =true;
            if (gvBill.Columns["基本条码"] != null)
                gvBill.Columns["基本条码"].ReadOnly = true;

            if (gvBill.Columns["条形码"] != null)
                gvBill.Columns["条形码"].ReadOnly = true;

            DataTable dt = ds.Tables[1];
            // Total count drives the pager's page count; InitPageInfo refreshes its display.
            this.winFormPager1.RecordCount = _c.ToInt(dt.Rows[0]["cn"]);
            this.winFormPager1.InitPageInfo();

            // Rebinding drops the glyph, so it is set again here; the next header click reads it
            // to decide the new direction.
            if (sortColumn > 0)
            {
                if (this.gvDirection == SortOrder.Descending)
                {
                    gvBill.Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                }
                else
                {
                    gvBill.Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                }
            }

            foreach (DataGridViewColumn column in this.gvBill.Columns)
            {
                // Programmatic mode stops the grid from sorting only the current page itself;
                // clicks go to the server-side sort instead.
                column.SortMode = DataGridViewColumnSortMode.Programmatic;
            }

            // Applies the saved layout under the same key that btnSaveDisplay_Click writes.
            AppUtil.SetDisplayConfig(this.gvBill, "BillDetail_" + this.CurrentBillType.Code);
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Commits a pending checkbox edit first, so the checked state read below is current.
            AppUtil.EndGridEdit(gvBill);
            ComboxItem ci = cbReportStyle.SelectedItem as ComboxItem;
            if (_v.IsNull(ci))
                return;
            Invoke(new Action(() =>
            {
                btnPrint.Enabled = false;
            }));
            ShowEditRS sr = new ShowEditRS(CurrentBillType);
            // For PK only checked rows print: each checked row's detailId is looked up in the
            // bound table and the first match is imported, e.g. rows 1 and 3 of 5 checked give a
            // two-row table. Other codes print the whole current page.
            if (CurrentBillType.Code=="PK")
            {
                DataTable dtPrintDetail = gvBill.DataSource as DataTable;

                if (dtPrintDetail == null)
                {
                    MessageBox.Show("没有要打印的数据！");
                    btnPrint.Enabled = true;
                    return;
                }

                DataTable dtPrint = new DataTable();
                DataRow drPrint = dtPrintDetail.NewRow();
                if (dtPrintDetail != null && dtPrintDetail.Rows.Count > 0)
                {
                    dtPrint = dtPrintDetail.Clone();
                    for (int i = 0; i < gvBill.Rows.Count; i++)
                    {
                        if (_c.ToBoolean(gvBill.Rows[i].Cells["cb_checks"].Value) == true)
                        {
                            DataRow[] drPrintSelected = dtPrintDetail.Select(string.Format("detailId='{0}'",
                                XFrame.Util._c.IfNull(gvBill.Rows[i].Cells["detailId"].Value)));
                            if (drPrintSelected.Length > 0)
                            {
                                drPrint = drPrintSelected[0];
                                dtPrint.ImportRow(drPrint);
                            }
                        }
                    }
                }

                if (dtPrint.Rows.Count <= 0)
                {
                    MessageBox.Show("请选择要打印的数据！");
                    btnPrint.Enabled = true;
                    return;
                }

                sr.DataSource = dtPrint;
            }
            else
            {
                sr.DataSource = gvBill.DataSource as DataTable;

                if (sr.DataSource == null)
                {
                    MessageBox.Show("没有要打印的数据！");
                    btnPrint.Enabled = true;
                    return;
                }
            }

            if (this.IsOnline == true)
            {
                sr.StyleId = ci.Value;
            }
            else
            {
                sr.StyleFileName = ci.Value;
            }

            
            // Builds "prodid_whid," pairs, e.g. prodid 12 and whid 3 give "12_3,"; for codes other
            // than PK the string stays empty.
            System.Text.StringBuilder strProdAndWare = new System.Text.StringBuilder(256);
            foreach (DataRow row in sr.DataSource.Rows)
            {
                switch (this.CurrentBillType.Code)
                {
                    case "PK":
                        { strProdAndWare.AppendFormat("{0}_{1},", _c.ToInt(row["prodid"]), _c.ToInt(row["whid"])); break; }
                }
            }

            new BLLBarCode().UpdateIsReplay(strProdAndWare.ToString()); 
           
            btnPrint.Enabled = true;

            sr.ShowPrint();
        }

        /// <summary>
        /// The button is hidden at start; double-clicking the search panel or the button panel
        /// toggles it.
        /// </summary>
        private void btnEditRS_Click(object sender, EventArgs e)
        {
            Invoke(new Action(() =>
            {
                btnEditRS.Enabled = false;
            }));

            ShowEditRS sr = new ShowEditRS(CurrentBillType);
            // The designer gets the grid's own table, so the added column also stays on the bound
            // data until the next search.
            DataTable dt = (DataTable)gvBill.DataSource;
            // The column is added to the grid's own table, only once, and each row gets the
            // current user's code as its default value. Without a table ShowDesign says so.
            if (dt != null && !dt.Columns.Contains("usercode"))
            {
                System.Data.DataColumn dc = new System.Data.DataColumn("usercode");
                dc.DefaultValue = AppUtil.CurrentUserCode;
                dt.Columns.Add(dc);

            }
            ComboxItem ci = cbReportStyle.SelectedItem as ComboxItem;

            if (_v.IsNull(ci))
            {
                btnEditRS.Enabled = true;
                return;
            }

            sr.DataSource = dt;
            //在线时为服务器上的样式编号
            if (IsOnline) sr.StyleId = ci.Value;
            else sr.StyleFileName = ci.Value;

            // After the designer closes, the style list is rebuilt and its first item is selected
            // again.
            sr.ShowDesign();
            this.InitializeData();
            btnEditRS.Enabled = true;
        }

        private void tsbClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void gvBill_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            // Every column whose header text does not match AppUtil.REG_INCLUDE_CHN is hidden as
            // it is added.
            string colTitle = e.Column.HeaderText;
            if (!(AppUtil.REG_INCLUDE_CHN.IsMatch(colTitle)))
            {
                e.Column.Visible = false;
            }
        }

        /// <summary>
        /// Adds the checkbox column only once; it is bound to the "ids" field of the data.
        /// </summary>
        private void gvDetailAddButton()
        {
            if (!gvBill.Columns.Contains("cb_checks"))
            {
                var ck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
                ck.HeaderText = "全选";
                ck.Name = "cb_checks";
                ck.FalseValue = false;
                ck.TrueValue = true;
                ck.DataPropertyName = "ids";
                gvBill.Columns.Insert(0, ck);
            }
        }


        private void gvBill_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A click on the checkbox header sets every row to the opposite of the first row's
            // state: if row 0 is checked all are cleared, otherwise all are checked.
            if (e.ColumnIndex == 0 && gvBill.Rows.Count>0)
            {
                gvBill.CurrentCell.OwningColumn.Selected = false;

                if (_c.ToBoolean(gvBill.Rows[0].Cells["cb_checks"].Value) == true)
                {
                    foreach (DataGridViewRow oDataRow in gvBill.Rows)
                        oDataRow.Cells["cb_checks"].Value = false;
                }
                else
                {
                    foreach (DataGridViewRow oDataRow in gvBill.Rows)
                        oDataRow.Cells["cb_checks"].Value = true;
                }
                gvBill.EndEdit();
            }

            // The same column clicked again flips the direction; a column without an ascending
            // glyph starts ascending. The page is reset to 1 because the ordering changes.
            if (e.ColumnIndex > 0)
            {
                this.sortColumn = e.ColumnIndex;
                if (gvBill.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection == SortOrder.Ascending)
                {
                    this.gvDirection = SortOrder.Descending;
                }
                else
                {
                    this.gvDirection = SortOrder.Ascending;
                }
                this.winFormPager1.CurrentPage = 1;
                this.btnSearch_Click(sender, e);
            }
        }

        private void winFormPager1_PageChanged(object sender, EventArgs e)
        {
            this.btnSearch_Click(sender, e);
        }

        private void btnSaveDisplay_Click(object sender, EventArgs e)
        {
            // Saves under the key that btnSearch_Click applies after each load.
            bool saved = AppUtil.SaveDisplayConfig(this.gvBill, "BillDetail_" + this.CurrentBillType.Code);
            if (saved)
            {
                MessageBox.Show("保存成功");
            }
            else
            {
                MessageBox.Show("保存失败");
            }
        }

        private void tlpSearch_DoubleClick(object sender, EventArgs e)
        {
            this.btnEditRS.Visible = !this.btnEditRS.Visible;
        }

        private void gvBill_SelectionChanged(object sender, EventArgs e)
        {
            // Returns early when no row is selected, as happens while the grid is being rebound.
            if (this.gvBill.SelectedRows.Count <= 0)
            {
                return;
            }
            // Rounds the selected row's print count up, e.g. 2.1 becomes 3, and clamps negatives
            // to 0.
            decimal printCount = Math.Ceiling(_c.ToDecimal(this.gvBill.SelectedRows[0].Cells["打印张数"].Value));
            if (printCount < 0)
            {
                printCount = 0;
            }
        }

        private void panel1_DoubleClick(object sender, EventArgs e)
        {
            this.btnEditRS.Visible = !this.btnEditRS.Visible;
        }
    }
}
