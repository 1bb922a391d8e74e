/*
 * Lists the print styles for one bill type in a grid and lets the user print with, add, edit,
 * rename, copy, set as default, delete, set printers for, or change picture sharing on a style
 * through BLLBarCode calls. The constructor reads the form arguments into properties, decrypting
 * flagid and orderid when isencrypt is "1". Load checks the user token and then calls Bindata,
 * which builds a fresh table whose first four columns (编号, 报表样式, 是否默认样式, 样式类别) every button
 * handler reads by index 0 to 3. Handlers that change a style on the server call Bindata again to
 * reload, except delete, which removes the grid row itself.
 */
using System;
using System.Data;
using System.Windows.Forms;
using XFrame.Util;
using Zenberex.BelreMex.Contract.Data;
using Client.BELROBEX.BLL;
using XFrame.Security;
using BarCode;


namespace Client.BELROBEX.Forms
{
    public partial class StyleList : Client.BELROBEX.Forms.BaseForm
    {
        /// <summary>
        /// Sent as the bill type to GetPrintStyles and to every PrintStyleOperation call, and
        /// handed on to StyleEdit; it comes from flagid and may be decrypted or, in mode 3, taken
        /// from moduleid.
        /// </summary>
        public string BillType { get; set; }
        /// <summary>
        /// Comes from orderid and may be decrypted; it is sent only with the setdefault and copyadd
        /// operations and handed on to StyleEdit.
        /// </summary>
        private string BillId { get; set; }
        /// <summary>
        /// Only the exact value "1" turns on decryption of BillType and BillId in the constructor.
        /// </summary>
        private string ParamsIsEncrypted { get; set; }
        /// <summary>
        /// 打印标记：1-快速单清点打印；2-拣货单打印；3-出门单打印；（为零时标记时不启用）
        /// </summary>
        private string PrintFlag { get; set; }
        /// <summary>
        /// Set only in the printflag branch or in mode 3, so it stays null otherwise; it is passed
        /// on to StyleEdit and BrowserPrintBill.
        /// </summary>
        private string ParameterId { get; set; }
        /// <summary>
        /// Kept as a string: "0" by default, "1" after the printflag branch, or whatever the isview
        /// key holds; Bindata sends it as is and btnPrint converts it to int.
        /// </summary>
        private string IsView { get; set; }

        /// <summary>
        /// Set by each Bindata call; when true the grid has an extra 默认打印机 column, and the rename,
        /// printer and picture handlers read that cell by name only in that case.
        /// </summary>
        public bool HasPrinterNameColumn { get; private set; }

        public StyleList(FrmArgs args)
            : base(args)
        {
            InitializeComponent();

            this.BillType = args.GetKeyValue("flagid");
            this.BillId = args.GetKeyValue("orderid");
            this.ParamsIsEncrypted = args.GetKeyValue("isencrypt");
            this.IsView = "0";

            // Needs more than seven key/value pairs as well as the printflag key; with exactly
            // seven pairs including printflag the branch is skipped and IsView stays "0" unless
            // isview is given.
            if (args.KeyValues.Count > 7 && args.KeyValues.ContainsKey("printflag"))
            {
                IsView = "1";
                PrintFlag = _c.IfNull(args.GetKeyValue("printflag"));
                ParameterId = _c.IfNull(args.GetKeyValue("parameterid"));
                // Close disposes the form, which has no handle yet, so the caller does not show it.
                // Returning here also skips the isview override and the decryption below.
                if (string.IsNullOrEmpty(ParameterId))
                {
                    MessageBox.Show("请先查询！");
                    this.Close();
                    return;
                }

            }
            // Overrides either earlier value, so an isview key replaces the "1" set by the
            // printflag branch.
            if (args.KeyValues.ContainsKey("isview"))
            {
                IsView = args.GetKeyValue("isview");//isview如果是3，则代表是条码打印对应的样式设置菜单
            }

            // Each value is decrypted only when non-empty, so a missing flagid or orderid stays as
            // read.
            if (!String.IsNullOrEmpty(this.ParamsIsEncrypted) && "1".Equals(ParamsIsEncrypted))
            {
                try
                {
                    Security security = new Security();
                    if (!string.IsNullOrEmpty(BillType))
                    {
                        this.BillType = security.DecryptQueryString(BillType);
                    }
                    if (!string.IsNullOrEmpty(BillId))
                    {
                        this.BillId = security.DecryptQueryString(BillId);
                    }
                }
                catch (Exception err)
                {
                    // A failed decryption is only reported and construction goes on; if BillType
                    // was decrypted and BillId then failed, BillType keeps its decrypted value and
                    // BillId its raw one.
                    MessageBox.Show(err.Message);
                }
            }
            // This block runs after decryption, so in mode 3 BillId is replaced by the raw
            // parameterid. BillType is replaced by the raw moduleid when it is non-blank, and a
            // non-blank flagid keeps its value from above (decrypted when encrypted).
            if (_c.ToInt(IsView) == 3)//条码打印连接
            {
                // The saved copy is what lets the final flagid check put BillType back after the
                // moduleid assignment.
                string flagid = BillType;
                // Both fields get the same raw parameterid, so in this mode StyleEdit receives it
                // as BillId and as ParameterId.
                BillId=ParameterId = _c.IfNull(args.GetKeyValue("parameterid"));
                if (!String.IsNullOrWhiteSpace(args.GetKeyValue("moduleid")))
                    BillType = args.GetKeyValue("moduleid");

                if (!String.IsNullOrWhiteSpace(args.GetKeyValue("flagid")))
                    BillType = flagid;
            }
        }

        /// <summary>
        /// Rebuilds the grid from the server on every call; when the call fails or returns no table
        /// it shows the message and leaves the grid's previous data source in place.
        /// </summary>
        public void Bindata()
        {
            BLLBarCode bllBarCode = new BLLBarCode();
            #region  生成部分基础表
            // An empty or null PrintFlag is sent as "3".
            ResponsePacket result = bllBarCode.GetPrintStyles(IsView, this.BillType, string.IsNullOrEmpty(PrintFlag) ? "3" : PrintFlag);
            DataTable styleTable = new DataTable();
            // These four columns are added first so they sit at cell indexes 0 to 3, which every
            // button handler relies on.
            styleTable.Columns.Add(new DataColumn("编号", Type.GetType("System.Int32")));
            styleTable.Columns.Add(new DataColumn("报表样式", Type.GetType("System.String")));
            styleTable.Columns.Add(new DataColumn("是否默认样式", Type.GetType("System.String")));
            styleTable.Columns.Add(new DataColumn("样式类别", Type.GetType("System.String")));
            // Reset before the result is checked, so a load that returns no printername column, or
            // fails, clears a true value left from an earlier load.
            this.HasPrinterNameColumn = false;
            if (result.State > 0)
            {
                DataTable dt = result.GetResultItemValue("table") as System.Data.DataTable;
                if (dt != null)
                {
                    this.HasPrinterNameColumn = dt.Columns.Contains("printername");
                    DataTable distinctStyles =null;
                    if (!this.HasPrinterNameColumn)
                    {
                        // ToTable with true keeps one row per distinct combination of the listed
                        // columns, so server rows that differ only in other columns show up once;
                        // every listed column must exist in the returned table.
                        distinctStyles = dt.DefaultView.ToTable(true, new string[] { "reportid", "reportname", "isdefalutname", "rentid", "remarks", "REMOTEMAC", "ispicsharename" });
                    }
                    else
                    {
                        distinctStyles = dt.DefaultView.ToTable(true, new string[] { "reportid", "reportname", "isdefalutname", "rentid", "remarks", "printername", "REMOTEMAC", "ispicsharename" });
                        // Added only here, at index 4, so the columns after it shift by one; that
                        // is why handlers read 默认打印机 and 远程打印机 by name through DataRowView rather
                        // than by index.
                        styleTable.Columns.Add(new DataColumn("默认打印机", Type.GetType("System.String")));
                    }
                    styleTable.Columns.Add(new DataColumn("图片分享", Type.GetType("System.String")));
                    styleTable.Columns.Add(new DataColumn("远程打印机", Type.GetType("System.String")));
                    styleTable.Columns.Add(new DataColumn("备注", Type.GetType("System.String")));
                    DataRow drNew;
                    foreach (DataRow dr in distinctStyles.Rows)
                    {
                        drNew = styleTable.NewRow();
                        // Any rentid other than "-1" marks a private style; the "系统样式" text set
                        // for "-1" is what the delete, edit, rename and printer handlers match to
                        // refuse the action.
                        if (_c.IfNull(dr["rentid"]) != "-1")
                        {
                            drNew["样式类别"] = "私有样式";
                        }
                        else
                        {
                            drNew["样式类别"] = "系统样式";
                        }
                        drNew["编号"] = _c.ToInt(dr["reportid"]);
                        drNew["报表样式"] = _c.IfNull(dr["reportname"]);
                        drNew["是否默认样式"] = _c.IfNull(dr["isdefalutname"]);
                        drNew["远程打印机"] = _c.IfNull(dr["REMOTEMAC"]);
                        drNew["图片分享"] = _c.IfNull(dr["ispicsharename"]);
                        drNew["备注"] = _c.IfNull(dr["remarks"]);
                        if(this.HasPrinterNameColumn)
                        {
                            drNew["默认打印机"] = _c.IfNull(dr["printername"]);
                        }
                        styleTable.Rows.Add(drNew);
                    }
                    // Replaces the grid's data with the new table, dropping any selection the user
                    // had.
                    dGridView.DataSource = styleTable;
                    return;
                }
            }
            // Reached both when State is 0 or below and when the result holds no table.
            MessageBox.Show(result.Message.Trim());
            #endregion
        }

        /// <summary>
        /// Deletes the selected private style on the server and, on success, removes its row from
        /// the grid by index without reloading; the server's message is shown whether or not the
        /// call succeeded.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // With no whole row selected the handler falls back to the current cell's row; only
            // when neither exists is the user asked to pick one.
            if (dGridView.SelectedRows.Count == 0 && dGridView.CurrentCell == null)
            {
                MessageBox.Show("请选择一行样式！");
                return;
            }
            string repid = String.Empty;
            string styleKind = String.Empty;
            int SelRow = 0;
            if (dGridView.SelectedRows.Count == 0)
            {
                repid = _c.IfNull(dGridView.CurrentCell.OwningRow.Cells[0].Value);
                styleKind = _c.IfNull(dGridView.CurrentCell.OwningRow.Cells[3].Value).Trim();
                SelRow = dGridView.CurrentCell.OwningRow.Index;
            }
            else
            {
                // Only the first selected row is used, even when several rows are selected.
                repid = _c.IfNull(dGridView.SelectedRows[0].Cells[0].Value);
                styleKind = _c.IfNull(dGridView.SelectedRows[0].Cells[3].Value).Trim();
                SelRow = dGridView.SelectedRows[0].Index;
            }
            if (!String.IsNullOrEmpty(styleKind) && styleKind.Equals("系统样式", StringComparison.CurrentCultureIgnoreCase))
            {
                MessageBox.Show("系统样式不允许删除！");
                return;
            }
            BLLBarCode bllBarCode = new BLLBarCode();
            ResponsePacket response = bllBarCode.PrintStyleOperation("delete", this.BillType, "", repid, "", "", null, 0, "");
            if (response.State > 0)
            {
                dGridView.Rows.RemoveAt(SelRow);
            }
            MessageBox.Show(response.Message);
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            Bindata();
        }

        /// <summary>
        /// Opens StyleEdit in "add" mode with an empty RdlcId and the form's current bill context,
        /// then reloads the list after the dialog closes, whatever its result.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            StyleEdit frmedit = new StyleEdit(this.CurrentFrmArgs);
            frmedit.BillId = this.BillId;
            frmedit.BillType = this.BillType;
            frmedit.RdlcId = String.Empty;
            frmedit.IsView = this.IsView;
            frmedit.ParameterId = ParameterId;
            // BillName is set only when the arguments carry a billtype key; otherwise StyleEdit
            // keeps its own value.
            if (this.CurrentFrmArgs.KeyValues.ContainsKey("billtype"))
            {
                frmedit.BillName = this.CurrentFrmArgs.GetKeyValue("billtype");
            }
            frmedit.Action = "add";
            frmedit.ShowDialog();
            Bindata();
        }

        /// <summary>
        /// Opens StyleEdit in "edit" mode for the selected private style, passing its id as RdlcId,
        /// then reloads the list after the dialog closes, whatever its result.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (dGridView.SelectedRows.Count == 0 && dGridView.CurrentCell == null)
            {
                MessageBox.Show("请选择一行样式！");
                return;
            }
            string repid = String.Empty;
            string styleKind = String.Empty;
            if (dGridView.SelectedRows.Count == 0)
            {
                repid = _c.IfNull(dGridView.CurrentCell.OwningRow.Cells[0].Value);
                styleKind = _c.IfNull(dGridView.CurrentCell.OwningRow.Cells[3].Value).Trim();
            }
            else
            {
                repid = _c.IfNull(dGridView.SelectedRows[0].Cells[0].Value);
                styleKind = _c.IfNull(dGridView.SelectedRows[0].Cells[3].Value).Trim();
            }
            // The id is trimmed before the check, so a blank or whitespace-only 编号 stops the edit.
            if (string.IsNullOrEmpty(repid.Trim()))
            {
                MessageBox.Show("编号不存在！");
                return;
            }

            if (!String.IsNullOrEmpty(styleKind) && styleKind.Equals("系统样式", StringComparison.CurrentCultureIgnoreCase))
            {
                MessageBox.Show("系统样式不允许编辑修改！");
                return;
            }
            StyleEdit frmedit = new StyleEdit(this.CurrentFrmArgs);
            frmedit.BillId = this.BillId;
            frmedit.BillType = this.BillType;
            frmedit.IsView = this.IsView;
            frmedit.RdlcId = repid.Trim();
            frmedit.ParameterId = ParameterId;
            // BillType and BillId are handed over in the form they have after the constructor, and
            // the encryption flag passed with them is "0".
            frmedit.ParamsIsEncrypted = "0";
            if (this.CurrentFrmArgs.KeyValues.ContainsKey("billtype"))
            {
                frmedit.BillName = this.CurrentFrmArgs.GetKeyValue("billtype");
            }
            frmedit.Action = "edit";
            frmedit.ShowDialog();
            Bindata();
        }

        /// <summary>
        /// Asks for a new name and printer for the selected private style in a StyleName dialog and
        /// sends a "rename" operation; the list reloads only on success, and a failed call shows
        /// nothing.
        /// </summary>
        private void btnEditName_Click(object sender, EventArgs e)
        {
            if (dGridView.SelectedRows.Count == 0 && dGridView.CurrentCell == null)
            {
                MessageBox.Show("请选择一行样式！");
                return;
            }
            string repid = String.Empty;
            string styleKind = String.Empty;
            string repName = String.Empty;
            string isDefault = String.Empty;
            string defprinter = String.Empty;
            if (dGridView.SelectedRows.Count == 0)
            {
                repid = _c.IfNull(dGridView.CurrentCell.OwningRow.Cells[0].Value);
                repName = _c.IfNull(dGridView.CurrentCell.OwningRow.Cells[1].Value);
                isDefault = _c.IfNull(dGridView.CurrentCell.OwningRow.Cells[2].Value);
                styleKind = _c.IfNull(dGridView.CurrentCell.OwningRow.Cells[3].Value).Trim();
                if (HasPrinterNameColumn)
                {
                    // DataBoundItem is the DataRowView behind the row, which lets the printer
                    // column be read by name whatever its index.
                    defprinter = _c.IfNull(((DataRowView)dGridView.CurrentCell.OwningRow.DataBoundItem)["默认打印机"]);
                }
            }
            else
            {
                repid = _c.IfNull(dGridView.SelectedRows[0].Cells[0].Value);
                repName = _c.IfNull(dGridView.SelectedRows[0].Cells[1].Value);
                isDefault = _c.IfNull(dGridView.SelectedRows[0].Cells[2].Value);
                styleKind = _c.IfNull(dGridView.SelectedRows[0].Cells[3].Value).Trim();
                if (HasPrinterNameColumn)
                {
                    defprinter = _c.IfNull(((DataRowView)dGridView.SelectedRows[0].DataBoundItem)["默认打印机"]);
                }
            }
            if (string.IsNullOrEmpty(repid.Trim()))
            {
                MessageBox.Show("编号不存在！");
                return;
            }
            if (!String.IsNullOrEmpty(styleKind) && styleKind.Equals("系统样式", StringComparison.CurrentCultureIgnoreCase))
            {
                MessageBox.Show("系统样式不允许编辑！");
                return;
            }

            StyleName frm = new StyleName();
            frm.ReportName = repName.Trim();
            frm.PrinterName = defprinter;
            frm.ShowDialog();
            if (frm.DialogResult == DialogResult.OK)
            {
                // Single quotes are removed before sending, so "A'B" is sent as "AB".
                string newName = frm.ReportName.Replace("'", ""); 
                string printername = frm.PrinterName;
                frm.Close();
                frm.Dispose();

                // The row's current default flag is sent along, "是" as 1 and anything else as 0,
                // so the rename carries the style's existing default state.
                int bisdefault = isDefault.Equals("是", StringComparison.CurrentCultureIgnoreCase) ? 1 : 0;
                BLLBarCode bllBarCode = new BLLBarCode();
                ResponsePacket response = bllBarCode.PrintStyleOperation("rename", this.BillType, printername, repid, newName, "", null, bisdefault, "");
                if (response.State > 0)
                {
                    Bindata();
                }
            }
        }

        /// <summary>
        /// Marks the selected style as default, sending BillId and a flag of 1, and reloads on
        /// success; unlike edit and delete there is no system-style check, so system styles can be
        /// set as default.
        /// </summary>
        private void btnDefault_Click(object sender, EventArgs e)
        {
            if (dGridView.SelectedRows.Count == 0 && dGridView.CurrentCell == null)
            {
                MessageBox.Show("请选择一行样式！");
                return;
            }
            string repid = String.Empty;
            string repName = String.Empty;
            if (dGridView.SelectedRows.Count == 0)
            {
                repid = _c.IfNull(dGridView.CurrentCell.OwningRow.Cells[0].Value);
                repName = _c.IfNull(dGridView.CurrentCell.OwningRow.Cells[1].Value);
            }
            else
            {
                repid = _c.IfNull(dGridView.SelectedRows[0].Cells[0].Value);
                repName = _c.IfNull(dGridView.SelectedRows[0].Cells[1].Value);
            }
            if (string.IsNullOrEmpty(repid.Trim()))
            {
                MessageBox.Show("编号不存在！");
                return;
            }
            BLLBarCode bllBarCode = new BLLBarCode();
            ResponsePacket response = bllBarCode.PrintStyleOperation("setdefault", this.BillType, this.BillId, repid, repName, "", null, 1, "");
            if (response.State > 0)
            {
                Bindata();
            }
        }

        /// <summary>
        /// Asks the server to copy the selected style with a "copyadd" operation and reloads on
        /// success; system styles can also be copied, and a failed call shows nothing.
        /// </summary>
        private void btnCopyAdd_Click(object sender, EventArgs e)
        {
            if (dGridView.SelectedRows.Count == 0 && dGridView.CurrentCell == null)
            {
                MessageBox.Show("请选择一行样式！");
                return;
            }
            string repid = String.Empty;
            string repName = String.Empty;
            if (dGridView.SelectedRows.Count == 0)
            {
                repid = _c.IfNull(dGridView.CurrentCell.OwningRow.Cells[0].Value);
                repName = _c.IfNull(dGridView.CurrentCell.OwningRow.Cells[1].Value);
            }
            else
            {
                repid = _c.IfNull(dGridView.SelectedRows[0].Cells[0].Value);
                repName = _c.IfNull(dGridView.SelectedRows[0].Cells[1].Value);
            }
            if (string.IsNullOrEmpty(repid.Trim()))
            {
                MessageBox.Show("编号不存在！");
                return;
            }
            BLLBarCode bllBarCode = new BLLBarCode();
            ResponsePacket response = bllBarCode.PrintStyleOperation("copyadd", this.BillType, this.BillId, repid, repName, "", null, 0, "");
            if (response.State > 0)
            {
                Bindata();
            }
        }

        /// <summary>
        /// Opens BrowserPrintBill for the selected style, with the print dialog shown and the
        /// form's IsView and ParameterId passed on.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            if (dGridView.SelectedRows.Count == 0 && dGridView.CurrentCell == null)
            {
                MessageBox.Show("请选择一行样式！");
                return;
            }
            string repid = String.Empty;
            if (dGridView.SelectedRows.Count == 0)
            {
                repid = _c.IfNull(dGridView.CurrentCell.OwningRow.Cells[0].Value);
            }
            else
            {
                repid = _c.IfNull(dGridView.SelectedRows[0].Cells[0].Value);
            }
            if (string.IsNullOrEmpty(repid.Trim()))
            {
                MessageBox.Show("编号不存在！");
                return;
            }

            // This writes into the form's shared argument object, so the rdlcid key stays there
            // and is also in the arguments later given to StyleEdit by add and edit.
            this.CurrentFrmArgs.KeyValues["rdlcid"] = repid;
            BrowserPrintBill frmPrint = new BrowserPrintBill(CurrentFrmArgs);
            frmPrint.ShowPrintDialog = true;
            frmPrint.IsView = _c.ToInt(this.IsView);
            frmPrint.ParameterId = ParameterId;
            frmPrint.ShowDialog();
            
        }

        /// <summary>
        /// A check result of 0 closes the form before any data is loaded; any other value leads to
        /// the first Bindata call.
        /// </summary>
        private void StyleList_Load(object sender, EventArgs e)
        {
            BLLBarCode bllBarCode = new BLLBarCode();
            int checkResult = bllBarCode.CheckUserByToken(this.CurrentFrmArgs);

            if (checkResult == 0)
            {
                MessageBox.Show("验证失败，请重试？");
                this.Close();
                return;
            }
            Bindata();
        }

        private void StyleList_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes the form as soon as it closes, so an instance cannot be shown again after
            // closing.
            this.Dispose();
        }

        /// <summary>
        /// Lets the user change the default and remote printer of the selected private style in
        /// FrmPrintSet and saves both through RemoteMacSet, reloading on success; a failed call
        /// shows nothing.
        /// </summary>
        private void btnPrintset_Click(object sender, EventArgs e)
        {
            if (dGridView.SelectedRows.Count == 0 && dGridView.CurrentCell == null)
            {
                MessageBox.Show("请选择一行样式！");
                return;
            }
            // The id is kept as an int here because RemoteMacSet takes the numeric id; any 编号 that
            // converts to 0 or below is rejected below.
            int repid = 0;
            string repName = String.Empty;
            string isDefault = String.Empty;
            string styleKind = String.Empty;
            string defprinter = String.Empty;
            string remotemac = String.Empty;
            if (dGridView.SelectedRows.Count == 0)
            {
                repid = _c.ToInt(dGridView.CurrentCell.OwningRow.Cells[0].Value);
                repName = _c.IfNull(dGridView.CurrentCell.OwningRow.Cells[1].Value);
                isDefault = _c.IfNull(dGridView.CurrentCell.OwningRow.Cells[2].Value);
                styleKind = _c.IfNull(dGridView.CurrentCell.OwningRow.Cells[3].Value).Trim();

                if (HasPrinterNameColumn)
                {
                    defprinter = _c.IfNull(((DataRowView)dGridView.CurrentCell.OwningRow.DataBoundItem)["默认打印机"]);
                }
                // The remote printer column is always listed, so it is read with or without the
                // printer column.
                remotemac = _c.IfNull(((DataRowView)dGridView.CurrentCell.OwningRow.DataBoundItem)["远程打印机"]);
            }
            else
            {
                repid = _c.ToInt(dGridView.SelectedRows[0].Cells[0].Value);
                repName = _c.IfNull(dGridView.SelectedRows[0].Cells[1].Value);
                isDefault = _c.IfNull(dGridView.SelectedRows[0].Cells[2].Value);
                styleKind = _c.IfNull(dGridView.SelectedRows[0].Cells[3].Value).Trim();
                if (HasPrinterNameColumn)
                {
                    defprinter = _c.IfNull(((DataRowView)dGridView.SelectedRows[0].DataBoundItem)["默认打印机"]);
                }
                remotemac = _c.IfNull(((DataRowView)dGridView.SelectedRows[0].DataBoundItem)["远程打印机"]);
            }
            if (repid <= 0)
            {
                MessageBox.Show("编号不存在！");
                return;
            }
            if (!String.IsNullOrEmpty(styleKind) && styleKind.Equals("系统样式", StringComparison.CurrentCultureIgnoreCase))
            {
                MessageBox.Show("系统样式不允许编辑！");
                return;
            }

            FrmPrintSet frm = new FrmPrintSet();
            frm.PrintDefault = defprinter;
            frm.PrintRemote = remotemac;
            // Setting the owner ties the printer dialog to this form.
            frm.Owner = this;
            frm.ShowDialog();
            if (frm.DialogResult == DialogResult.OK)
            {
                // Single quotes are stripped from both printer values before they are sent, as in
                // the rename handler.
                string newdefaultPrint = frm.PrintDefault.Replace("'", ""); 
                string newremotePrint = frm.PrintRemote.Replace("'", ""); 
                frm.Close();
                frm.Dispose();

                BLLBarCode bllBarCode = new BLLBarCode();
                ResponsePacket response = bllBarCode.RemoteMacSet(repid, newdefaultPrint, newremotePrint);
                if (response.State > 0)
                {
                    Bindata();
                }
            }
        }

        /// <summary>
        /// Sends only the selected style's numeric id to EditStylePictureDefault; the name, default
        /// flag and printer values read below are not used in the call, and no system-style check
        /// is made.
        /// </summary>
        private void btnPicture_Click(object sender, EventArgs e)
        {
            if (dGridView.SelectedRows.Count == 0 && dGridView.CurrentCell == null)
            {
                MessageBox.Show("请选择一行样式！");
                return;
            }
            int repid = 0;
            string repName = String.Empty;
            string isDefault = String.Empty;
            string styleKind = String.Empty;
            string defprinter = String.Empty;
            string remotemac = String.Empty;
            if (dGridView.SelectedRows.Count == 0)
            {
                repid = _c.ToInt(dGridView.CurrentCell.OwningRow.Cells[0].Value);
                repName = _c.IfNull(dGridView.CurrentCell.OwningRow.Cells[1].Value);
                isDefault = _c.IfNull(dGridView.CurrentCell.OwningRow.Cells[2].Value);
                styleKind = _c.IfNull(dGridView.CurrentCell.OwningRow.Cells[3].Value).Trim();

                // Here the remote printer is read only when the printer column exists, unlike in
                // the printer-settings handler.
                if (HasPrinterNameColumn)
                {
                    defprinter = _c.IfNull(((DataRowView)dGridView.CurrentCell.OwningRow.DataBoundItem)["默认打印机"]);
                    remotemac = _c.IfNull(((DataRowView)dGridView.CurrentCell.OwningRow.DataBoundItem)["远程打印机"]);
                }
            }
            else
            {
                repid = _c.ToInt(dGridView.SelectedRows[0].Cells[0].Value);
                repName = _c.IfNull(dGridView.SelectedRows[0].Cells[1].Value);
                isDefault = _c.IfNull(dGridView.SelectedRows[0].Cells[2].Value);
                styleKind = _c.IfNull(dGridView.SelectedRows[0].Cells[3].Value).Trim();
                if (HasPrinterNameColumn)
                {
                    defprinter = _c.IfNull(((DataRowView)dGridView.SelectedRows[0].DataBoundItem)["默认打印机"]);
                    remotemac = _c.IfNull(((DataRowView)dGridView.SelectedRows[0].DataBoundItem)["远程打印机"]);
                }
            }
            if (repid <= 0)
            {
                MessageBox.Show("编号不存在！");
                return;
            }

            BLLBarCode bllBarCode = new BLLBarCode();
            ResponsePacket response = bllBarCode.EditStylePictureDefault(repid);
            // Success reloads the list without a message, while failure shows the server's message
            // and leaves the grid as it was.
            if (response.State > 0)
            {
                Bindata();
            }
            else
            {
                MessageBox.Show(response.Message);
            }

        }

    }
}
