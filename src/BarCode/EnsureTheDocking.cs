/*
 * A search-and-invoice form: it lists sales, return, repair, claim and transfer-out documents that
 * match the filters, one page at a time, with totals, and turns the checked rows into invoice
 * bills. Load fills the drop-downs. Search gathers the filters into the shared conditions field
 * and binds page 1. Paging and header clicks rebind using that same field and the stored sort
 * column and direction. Checkbox clicks and select-all recompute the selected totals. The invoice
 * button, or a row's own invoice button after a customer dialog, builds bills with their detail
 * lines, saves them locally, and then reports the invoiced ids to the server.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using XFrame.Json;
using XFrame.Util;
using BarCode.DAO;
using XFrame.Win.Forms;
using BarCode.Forms;
using BarCode.Entity;
using Zenberex.BelreMex.Contract.Data;
using Zenberex.BelreMex.Contract;
using BarCode.Util;
using BarCode.Forms.DbCommon;

namespace BarCode
{
    public partial class EnsureTheDocking : BaseForm
    {
        /// <summary>
        /// Grid column index to sort by. DataBind ignores any value of 1 or less, so the starting 0
        /// means no ordering is requested.
        /// </summary>
        int sortColumn = 0;
        /// <summary>
        /// Sort direction for sortColumn. Header clicks flip it, and DataBind turns it into " desc
        /// " or nothing.
        /// </summary>
        SortOrder gvDirection = SortOrder.None;
        /// <summary>
        /// Filters from the last search. They stay null until the first search, and paging reuses
        /// them, so filter controls edited afterwards take effect only when Search is clicked
        /// again.
        /// </summary>
        Dictionary<string, string> conditions;
        /// <summary>
        /// The customer dialog from the last row-button click. BtnAdd_Click reads its values only
        /// while SelectCustomer is true.
        /// </summary>
        EnsureCustomer FrmCustomer;
        /// <summary>
        /// Set true only after the customer dialog returns OK. It is reset on every exit path of
        /// BtnAdd_Click, so later toolbar invoicing falls back to each row's own customer data.
        /// </summary>
        bool SelectCustomer = false;
        public EnsureTheDocking()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 加载补充数据
        /// </summary>
        private void InitializeData()
        {
            // Moves the start date back to the first of the current month while keeping the time
            // of day: on the 17th, AddDays(1 - 17) = AddDays(-16) gives the 1st.
            txtBeginDate.Value = DateTime.Now.AddDays(1 - DateTime.Now.Day);

            DataSet ds = new BLLBarCode().GetPaymentAndRoute();
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataTable tb in ds.Tables)
                {
                    // Every returned table gets an empty first row, giving its drop-down a "no
                    // choice" entry.
                    DataRow nr = tb.NewRow();
                    tb.Rows.InsertAt(nr, 0);

                    // Only the table named payment (in any letter case) is bound here. Delivery
                    // types come from their own call below.
                    if (tb.TableName.Equals("payment", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (tb != null && tb.Rows.Count > 0)
                        {
                            ddlplayment.DataSource = tb;
                            ddlplayment.DisplayMember = "name";
                            ddlplayment.ValueMember = "id";
                        }
                    }
                }
            }

            DataTable deliverTypes = new BLLBarCode().GetDiliverType();
            if (deliverTypes != null)
            {
                DataRow nr1 = deliverTypes.NewRow();
                deliverTypes.Rows.InsertAt(nr1, 0);
                ddlDeliver.DataSource = deliverTypes;
                ddlDeliver.DisplayMember = "name";
                ddlDeliver.ValueMember = "id";
            }
            ddlMakeinvoice.DisplayMember = "Text";
            ddlMakeinvoice.ValueMember = "Value";
            ddlMakeinvoice.DataSource = new List<ComboxItem> { new ComboxItem("", ""), new ComboxItem("否", "0"), new ComboxItem("是", "1") };
            // Index 1 is the "否" item with value "0", so by default a search sends hastax=0 unless
            // the user picks the blank entry.
            ddlMakeinvoice.SelectedIndex = 1;

            ddlTransactiontype.DisplayMember = "Text";
            ddlTransactiontype.ValueMember = "Value";
            // Items carry values "0" to "4", and these are sent as the dnotype filter. The blank
            // first item sends no filter.
            ddlTransactiontype.DataSource = new List<ComboxItem> { new ComboxItem("", ""), new ComboxItem("销售单", "0"), new ComboxItem("销售退货单", "1"), new ComboxItem("维修单", "2"), new ComboxItem("理赔订单", "3"), new ComboxItem("调拨出库", "4") };
        }

        /// <summary>
        /// 点击设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void llSetting_Click(object sender, EventArgs e)
        {
            EnsureThedockingIp ip = new EnsureThedockingIp();
            ip.ShowDialog();
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSerch_Click(object sender, EventArgs e)
        {
            Invoke(new Action(() => { BtnSerch.Enabled = false; }));
            Dictionary<string, string> conditions = new Dictionary<string, string>();
            if (txtBeginDate.Text.Trim() != "")
            {
                // The picker uses the custom format yyyy-MM-dd, so its Text arrives in that form,
                // without a time.
                conditions["begin"] = txtBeginDate.Text.Trim();
            }
            if (txtEndDate.Text.Trim() != "")
            {
                conditions["endt"] = txtEndDate.Text.Trim();
            }
            if (!string.IsNullOrEmpty(_c.IfNull(ddlTransactiontype.SelectedValue)))
            {
                conditions["dnotype"] = ddlTransactiontype.SelectedValue.ToString();
            }
            if (txtDocno.Text.Trim() != "")
            {
                conditions["docno"] = txtDocno.Text.Trim();
            }
            if (!string.IsNullOrEmpty(txtInvoiceunit.Text))
            {
                conditions["invoiceunit"] = txtInvoiceunit.Text.Trim();
            }
            if (!string.IsNullOrEmpty(txtEmp.Text))
            {
                conditions["empname"] = txtEmp.Text.Trim();
            }
            if (txtCustomer.Text.Trim() != "")
            {
                conditions["custname"] = txtCustomer.Text.Trim();
                // The exact-match flag goes out only together with a customer name. Without a name
                // it has no effect.
                conditions["ischeck"] = ischeck.Checked ? "1" : "0";
            }
            // Adds the filter only when the selected id converts to a number greater than zero.
            if (_c.ToInt(ddlDeliver.SelectedValue) > 0)
            {
                conditions["deliverid"] = ddlDeliver.SelectedValue.ToString();
            }
            if (_c.ToInt(ddlplayment.SelectedValue) > 0)
            {
                conditions["paymentid"] = ddlplayment.SelectedValue.ToString();
            }
            if (!string.IsNullOrEmpty(_c.IfNull(ddlMakeinvoice.SelectedValue)))
            {
                // Sends the selected value converted to an integer, so "0" or "1" for the two
                // non-blank items.
                conditions["hastax"] = _c.ToInt(ddlMakeinvoice.SelectedValue).ToString();
            }
            if (txtRemarks.Text.Trim() != "")
            {
                conditions["remarks"] = txtRemarks.Text.Trim();
            }
            // Stored so that page changes can rebind with the same filters without reading the
            // controls again.
            this.conditions = conditions;
            // A new search always starts at page 1, whatever page was showing before.
            winFormPager1.CurrentPage = 1;
            DataBind();
            BtnSerch.Enabled = true;
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        private void DataBind()
        {
            gvDetail.AutoGenerateColumns = false;
            // All six total labels go back to 0 first, so they read 0 when the query returns no
            // rows.
            lb_selectamt.Text = "0";
            lb_selectdec.Text = "0";
            lb_selectfamt.Text = "0";
            labSaleAmt.Text = "0";
            lbFamt.Text = "0";
            lbdecAmt.Text = "0";
            string sortstr = string.Empty;
            // Index 0 is the button column and index 1 is the checkbox column, so only data
            // columns from index 2 upward can sort. The string is the grid column's Name, for
            // example "TLAMT", with " desc " appended for descending and nothing appended for
            // ascending.
            if (sortColumn > 1)
            {
                sortstr = gvDetail.Columns[sortColumn].Name;
                if (gvDirection == SortOrder.Descending)
                    sortstr += " desc ";
            }
            int recordcount = 0;
            DataTable detail = null;
            // Returns the requested page of rows and fills recordcount by ref with the total
            // matching count, which the pager needs. The filters travel as JSON.
            DataSet ds = new BLLBarCode().GetEnsureTheDockingDnocno(ref recordcount, JsonUtil.ObjectToJson(this.conditions), this.winFormPager1.CurrentPage, (int)this.winFormPager1.PageSize, sortstr);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                detail = ds.Tables[0];

                // The second table's first row holds totals from the server for the whole result
                // set, not just this page.
                DataTable totals = ds.Tables[1];
                labSaleAmt.Text = _c.ToDecimal(totals.Rows[0]["tlamt"]).ToString();
                lbFamt.Text = _c.ToDecimal(totals.Rows[0]["tlfamt"]).ToString();
                lbdecAmt.Text = _c.ToDecimal(totals.Rows[0]["autamt"]).ToString();
            }
            // When nothing matches, detail stays null and the grid is emptied.
            gvDetail.DataSource = detail;
            this.winFormPager1.RecordCount = recordcount;
            this.winFormPager1.InitPageInfo();
            // Runs after binding so the button column is added only once and stays at index 0,
            // ahead of the designer's checkbox column.
            gvDetailAddButton();

            // The glyph is set again after each rebind so the header keeps showing the server-side
            // order.
            if (this.sortColumn > 1)
            {
                if (this.gvDirection == SortOrder.Descending)
                    gvDetail.Columns[this.sortColumn].HeaderCell.SortGlyphDirection = System.Windows.Forms.SortOrder.Descending;
                else
                    gvDetail.Columns[this.sortColumn].HeaderCell.SortGlyphDirection = System.Windows.Forms.SortOrder.Ascending;
            }
            foreach (DataGridViewColumn dc in gvDetail.Columns)
            {
                // Programmatic mode stops the grid from sorting the current page by itself. Header
                // clicks instead go to gvDetail_ColumnHeaderMouseClick, which asks the server.
                dc.SortMode = DataGridViewColumnSortMode.Programmatic;
            }
        }

        private void gvDetailAddButton()
        {
            // Inserting at position 0 shifts every designer column up by one. The fixed cell
            // indexes in TotalSelectRows depend on this shift.
            if (!gvDetail.Columns.Contains("gvOption"))
            {
                DataGridViewButtonColumn editbtn = new DataGridViewButtonColumn();
                editbtn.Name = "gvOption";
                editbtn.HeaderText = "操作";
                editbtn.Text = "开票";
                editbtn.UseColumnTextForButtonValue = true;
                gvDetail.Columns.Insert(0, editbtn);
            }
        }

        /// <summary>
        /// 操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gvDetail_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            // The row's invoice button checks only its own row, asks for customer details, and
            // then invoices that single row through BtnAdd_Click.
            if (gvDetail.Columns[e.ColumnIndex].Name.Equals("gvOption"))
            {
                for (int i = 0; i < gvDetail.Rows.Count; i++)
                {
                    gvDetail.Rows[i].Cells["colChecked"].Value = false;
                }
                gvDetail.Rows[e.RowIndex].Cells["colChecked"].Value = true;
                TotalSelectRows();
                SelectCustomer = false;
                FrmCustomer = new EnsureCustomer();
                DataGridViewRow row = gvDetail.Rows[e.RowIndex];
                if (row != null)
                {
                    DataRow dr = (row.DataBoundItem as DataRowView).Row;
                    FrmCustomer.CustomerId = _c.ToInt(dr["customerid"]);
                    FrmCustomer.CustomerCode = _c.IfNull(dr["customercode"]);
                    FrmCustomer.CustomerName = _c.IfNull(dr["custname"]);
                    FrmCustomer.INVOICEUNIT = _c.IfNull(dr["invoiceunit"]);
                    FrmCustomer.TAXPAYERNO = _c.IfNull(dr["taxpayerno"]);
                    FrmCustomer.INVOICE_ADDR = _c.IfNull(dr["invoice_addr"]);
                    FrmCustomer.INVOICE_TEL = _c.IfNull(dr["invoice_tel"]);
                    FrmCustomer.FINANCE_TEL = _c.IfNull(dr["finance_tel"]);
                    FrmCustomer.INVOICE_BANK = _c.IfNull(dr["invoice_bank"]);
                    FrmCustomer.INVOICE_BANKNO = _c.IfNull(dr["invoice_bankno"]);
                    // OK makes BtnAdd_Click take the customer name, code, tax number, address,
                    // phones, bank and invoice unit from this dialog instead of the row. Any other
                    // result leaves the row checked and invoices nothing.
                    var dialogResult = FrmCustomer.ShowDialog();
                    if (dialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        SelectCustomer = true;
                    }
                    else
                    {
                        SelectCustomer = false;
                        return;
                    }
                }
                this.BtnAdd_Click(sender, e);
            }
            else if (gvDetail.Columns[e.ColumnIndex].Name.Equals("colChecked", StringComparison.CurrentCultureIgnoreCase))
            {
                // Clicking a checkbox cell only recomputes the selected totals.
                TotalSelectRows();
            }
        }

        /// <summary>
        /// 汇总所有被选中行
        /// </summary>
        public void TotalSelectRows()
        {
            decimal tlamt = 0, tlfamt = 0, autamt = 0;
            for (int i = 0; i < gvDetail.Rows.Count; i++)
            {
                // EditedFormattedValue picks up a checkbox the user has just clicked but not yet
                // committed, so the totals match what is shown on screen.
                if (_c.ToBoolean(gvDetail.Rows[i].Cells["colChecked"].EditedFormattedValue))
                {
                    // With the button column at 0, index 9 is TLAMT (sales), 12 is TLFAMT (cost)
                    // and 11 is AUTAMT (after reduction). Two checked rows with TLAMT 100 and 50
                    // show 150.
                    tlamt += _c.ToDecimal(gvDetail.Rows[i].Cells[9].Value);
                    tlfamt += _c.ToDecimal(gvDetail.Rows[i].Cells[12].Value);
                    autamt += _c.ToDecimal(gvDetail.Rows[i].Cells[11].Value);
                }
            }
            lb_selectamt.Text = tlamt.ToString();
            lb_selectdec.Text = autamt.ToString();
            lb_selectfamt.Text = tlfamt.ToString();
        }

        /// <summary>
        /// 汇总查询结果
        /// </summary>
        public void TotalRow()
        {
            decimal tlamt = 0, tlfamt = 0, autamt = 0;

            // Sums only the rows bound to the grid, which is the current page. The server totals
            // used in DataBind cover every matching row.
            DataTable dt = gvDetail.DataSource as DataTable;
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    tlamt += _c.ToDecimal(dt.Rows[i]["tlamt"]);
                    tlfamt += _c.ToDecimal(dt.Rows[i]["tlfamt"]);
                    autamt += _c.ToDecimal(dt.Rows[i]["autamt"]);
                }
            }
            labSaleAmt.Text = tlamt.ToString();
            lbFamt.Text = tlfamt.ToString();
            lbdecAmt.Text = autamt.ToString();
        }

        private void EnsureTheDocking_Load(object sender, EventArgs e)
        {
            this.InitializeData();
        }

        /// <summary>
        /// 点击全选触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbAll_CheckedChanged(object sender, EventArgs e)
        {
            // Copies the header checkbox state to every row, then recomputes the selected totals.
            for (int i = 0; i < gvDetail.Rows.Count; i++)
            {
                gvDetail.Rows[i].Cells["colChecked"].Value = cbAll.Checked;
            }
            this.TotalSelectRows();
        }

        /// <summary>
        /// 开票
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAdd_Click(object sender, EventArgs e)
        {
            IDBSetting setting = AppUtil.EnsuretheDBSetting;
            // Invoicing stops at once, before any rows are read, unless the target database
            // setting has both a server and a database name.
            if (setting == null || string.IsNullOrEmpty(setting.Database) || string.IsNullOrEmpty(setting.Server))
            {
                MessageBox.Show("请先完成配置数据库");
                return;
            }
            frmLoading loading = new frmLoading();
            // Shows the loading form and disables the button before the long loop, so repeated
            // clicks cannot start a second run.
            this.Invoke(new EventHandler((s, i) =>
            {
                loading.Show();
                this.BtnAdd.Enabled = false;
                Application.DoEvents();
            }));
            List<EnsureThe> taxBills = new List<EnsureThe>();
            List<Dictionary<string, string>> invoicedBills = new List<Dictionary<string, string>>();
            foreach (DataGridViewRow row in this.gvDetail.Rows)
            {
                var datas = row.DataBoundItem as DataRowView;
                var checkCell = (row.Cells[this.colChecked.Name] as DataGridViewCheckBoxCell);
                // Reads the committed Value of each row's checkbox. Rows without a bound
                // DataRowView are skipped.
                if (datas != null && checkCell != null && _c.ToBoolean(checkCell.Value))
                {
                    int id = _c.ToInt(datas["Id"]);
                    string billNo = _c.IfNull(datas["docno"]);
                    string custname = "";
                    // When "以开票单位" is checked, the billed name is the row's invoice unit, or the
                    // customer name if the unit is empty. This wins over any dialog choice.
                    if (cbunity.Checked)
                    {
                        custname = string.IsNullOrEmpty(_c.IfNull(datas["invoiceunit"])) ? _c.IfNull(datas["custname"]) : _c.IfNull(datas["invoiceunit"]);
                    }
                    else
                    {
                        custname = SelectCustomer ? _c.IfNull(FrmCustomer.CustomerName) : _c.IfNull(datas["custname"]);
                    }
                    // Each of these fields uses the dialog value when SelectCustomer is set, and
                    // otherwise uses the row's column.
                    string custcode = SelectCustomer ? _c.IfNull(FrmCustomer.CustomerCode) : _c.IfNull(datas["customercode"]);
                    string remarks = _c.IfNull(datas["remarks"]);
                    string date = _c.IfNull(datas["auditdate"]);
                    decimal amt = _c.ToDecimal(datas["AUTAMT"]);
                    string typ = _c.IfNull(datas["dnotype"]);
                    string taxpayerno = SelectCustomer ? _c.IfNull(FrmCustomer.TAXPAYERNO) : _c.IfNull(datas["taxpayerno"]);
                    string invoice_addr = SelectCustomer ? _c.IfNull(FrmCustomer.INVOICE_ADDR) : _c.IfNull(datas["invoice_addr"]);
                    string invoice_tel = SelectCustomer ? _c.IfNull(FrmCustomer.INVOICE_TEL) : _c.IfNull(datas["invoice_tel"]);
                    string finance_tel = SelectCustomer ? _c.IfNull(FrmCustomer.FINANCE_TEL) : _c.IfNull(datas["finance_tel"]);
                    string invoice_bank = SelectCustomer ? _c.IfNull(FrmCustomer.INVOICE_BANK) : _c.IfNull(datas["invoice_bank"]);
                    string invoice_bankno = SelectCustomer ? _c.IfNull(FrmCustomer.INVOICE_BANKNO) : _c.IfNull(datas["invoice_bankno"]);
                    string invoiceunit = SelectCustomer ? _c.IfNull(FrmCustomer.INVOICEUNIT) : _c.IfNull(datas["invoiceunit"]);
                    // BZ is always empty, and DATE1 is the audit date reformatted as yyyy-MM-dd
                    // HH:mm:ss, or empty when the row has none.
                    EnsureThe taxBill = new EnsureThe
                    {
                        XSDH = billNo,
                        KHDM = custcode,
                        KHMC = custname,
                        BZ = string.Empty,
                        DATE1 = !string.IsNullOrEmpty(date) ? DateTime.Parse(date).ToString("yyyy-MM-dd HH:mm:ss") : string.Empty,
                        AMT = amt,
                        taxpayerno = taxpayerno,
                        invoice_addr = invoice_addr,
                        invoice_tel = invoice_tel,
                        finance_tel = finance_tel,
                        invoice_bank = invoice_bank,
                        invoice_bankno = invoice_bankno,
                        invoiceunit = invoiceunit
                    };
                    // Records each invoiced document's id and type for the server update. The same
                    // pair is used below to fetch the detail lines.
                    invoicedBills.Add(new Dictionary<string, string> { { "id", id.ToString() }, { "bt", typ } });
                    DataTable dtdetail = new BLLBarCode().GetEnsureTheDetail(id, typ);
                    // One document without detail lines cancels the whole batch: nothing is saved
                    // and the server is not told.
                    if (dtdetail == null || dtdetail.Rows.Count == 0)
                    {
                        SelectCustomer = false;
                        MessageBox.Show("无明细数据");
                        loading.Hide();
                        this.BtnAdd.Enabled = true;
                        return;
                    }
                    foreach (DataRow d in dtdetail.Rows)
                    {
                        // The unit becomes "升" whenever cpy equals 1, and otherwise comes from
                        // unitname. The discount rate zkl is fixed at 1.
                        taxBill.Items.Add(new EnsureTheItem
                        {
                            CPDM = _c.IfNull(d["prodcode"]),
                            cpmc = _c.IfNull(d["prodname"]),
                            cpmc2 = _c.IfNull(d["prodname"]),
                            cpdw = _c.ToDecimal(d["cpy"]) == 1 ? "升" : _c.IfNull(d["unitname"]),
                            cpsl = _c.ToDecimal(d["qty"]),


                            cpdj = _c.ToDecimal(d["ORPRICE"]),
                            hsdj = _c.ToDecimal(d["taxPrice"]),
                            bhsje = _c.ToDecimal(d["NotaxAmt"]),
                            se = _c.ToDecimal(d["AmountofTax"]),
                            hsje = _c.ToDecimal(d["taxAmt"]),
                            sl = _c.ToDecimal(d["tax"]),
                            zkl = 1,
                            cpy = _c.ToDecimal(d["cpy"]),
                            tax_categorycode = _c.IfNull(d["tax_categorycode"]),
                            packnumber = _c.IfNull(d["packnumber"])
                        });
                    }
                    taxBills.Add(taxBill);
                }
            }
            // Cleared before saving so a later toolbar click does not reuse this dialog's
            // customer.
            SelectCustomer = false;
            BLLEnsurethe bll = new BLLEnsurethe();
            loading.Hide();
            // The server is told which documents were invoiced only after the local save succeeds.
            // The refresh and success message come only when the server state is zero or above;
            // otherwise the server's message is shown.
            if (bll.Save(taxBills))
            {
                BelreMexERPServerCaller caller = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
                RequestPacket pak = new RequestPacket("BarCodeAction.UpdateEnsureThe");
                pak.SetParameter("bills", JsonUtil.ObjectToJson(invoicedBills));
                pak.SetParameter("rentid", AppUtil.CurrentRentId);
                pak.SetParameter("chainid", AppUtil.CurrentChainId);
                var retPakSync = caller.Entrance(pak);
                this.BtnAdd.Enabled = true;
                // Zero or any positive state counts as success.
                if (retPakSync.State >= 0)
                {
                    MessageBox.Show("开票成功");
                    // The refresh rebuilds the filters from the current controls and returns to
                    // page 1.
                    this.BtnSerch_Click(null, null);
                    return;
                }
                MessageBox.Show(retPakSync.Message);
            }
            else
            {
                MessageBox.Show(string.Join(Environment.NewLine, bll.Logger.EMessages));
            }
            this.BtnAdd.Enabled = true;
        }

        /// <summary>
        /// 同步票号,同步新erp的税控信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_sync_Click(object sender, EventArgs e)
        {
            // The sync form opens modally with this form as its owner. The button stays disabled
            // until that form closes.
            this.Invoke(new Action(() => { btn_sync.Enabled = false; }));
            EnsureSyncTicketno es = new EnsureSyncTicketno();
            es.Owner = this;
            es.ShowDialog();
            btn_sync.Enabled = true;
        }

        private void winFormPager1_PageChanged(object sender, EventArgs e)
        {
            // With no search yet, a page change runs a full search, which also resets the page to
            // 1.
            if (this.conditions == null)
            {
                this.BtnSerch_Click(sender, e);
                return;
            }
            this.DataBind();
        }

        private void gvDetail_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {

            // Index 0, the button column, is ignored. A click on the checkbox column still
            // triggers a search, but DataBind sends no order for it.
            if (e.ColumnIndex > 0)
            {
                this.sortColumn = e.ColumnIndex;
                // Reads the glyph left by the last DataBind: an ascending column flips to
                // descending, and any other column becomes ascending.
                if (this.gvDetail.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection == System.Windows.Forms.SortOrder.Ascending)
                    this.gvDirection = SortOrder.Descending;
                else
                    this.gvDirection = SortOrder.Ascending;
                winFormPager1.CurrentPage = 1;
                this.BtnSerch_Click(sender, e);
            }
        }
    }
}
