/*
 * Lists the print templates for one bill type in a grid and lets the user print, add, edit,
 * rename, copy, set as default or delete them through calls to BLLBarCode. The constructor reads
 * positional arguments, decrypts bill type and id when asked to, checks the token, and ends the
 * whole process if decryption or the check fails; otherwise it loads the grid. Each action handler
 * takes its target row from the first selected row, or else from the current cell's row, and reads
 * cells by the fixed positions that Bindata lays out. Add and edit open a modal StyleEdit, rename
 * opens StyleName, and print opens a non-modal PrintBill with the shared argument array.
 */
using System;
using System.Data;
using System.Windows.Forms;
using XFrame.Util;
using Zenberex.BelreMex.Contract.Data;
using Zenberex.VCS_SAAS.Common;

namespace BarCode
{
    public partial class StyleList : Form
    {
        /// <summary>
        /// Sent with ChainId to CheckUserByToken; the short form reads it from position 0, the long
        /// form from position 7.
        /// </summary>
        private string Token { get; set; }
        private string BillType { get; set; }
        private string BillId { get; set; }        
        /// <summary>
        /// Only the exact string "1" triggers decryption in the constructor; the long form forces
        /// "0".
        /// </summary>
        private string ParamsIsEncrypted { get; set; }
        /// <summary>
        /// Set only by the long form; when it is empty, Bindata asks the server for print flag "3".
        /// </summary>
        private string PrintFlag { get; set; }
        /// <summary>
        /// The caller's array is kept by reference, and btnPrint_Click writes the chosen template
        /// id into it before handing it to PrintBill.
        /// </summary>
        private string[] Args { get; set; }
        /// <summary>
        /// Set only by the long form and passed unchanged to StyleEdit and PrintBill.
        /// </summary>
        private string ParameterId { get; set; }

        /// <summary>
        /// 是否快速打印标签
        /// </summary>
        private int IsView { get; set; }
        /// <summary>
        /// Read before the long-form check, so positions 4 and 5 must exist even when the long form
        /// later overwrites them.
        /// </summary>
        private string ChainId { get; set; }
        /// <summary>
        /// Reads a positional argument array that needs at least six entries. Short form: 0 token,
        /// 1 bill type, 2 bill id, 4 encrypted flag, 5 chain id. The long form (more than seven
        /// entries) reads 0 bill type, 1 bill id, 3 print flag, 4 parameter id, 6 chain id, 7 token
        /// and, when given, 8 user code.
        /// </summary>
        public StyleList(string[] args)
        {
            InitializeComponent();
            this.Args = args;
            Token = args[0];
            BillType = args[1];            
            BillId = args[2];
            ParamsIsEncrypted = args[4];
            this.ChainId = args[5];
            this.IsView = 0;
            // Eight or more entries switch to the long form, which overwrites bill type, bill id,
            // encrypted flag, chain id and token. Example: 8 entries give IsView 1 and leave
            // CurrentUserCode alone; 9 entries also set CurrentUserCode from position 8.
            if (args.Length > 7)
            {
                this.IsView = 1;
                this.BillType = args[0];
                this.BillId = args[1];
                this.PrintFlag = _c.IfNull(args[3]);
                ParameterId = _c.IfNull(args[4]);
                // Forcing "0" makes the long-form bill type and id be used exactly as given.
                this.ParamsIsEncrypted = "0";
                this.ChainId = _c.IfNull(args[6]);
                this.Token = _c.IfNull(args[7]);
                if (args.Length > 8)
                    AppUtil.CurrentUserCode = _c.IfNull(args[8]);
            }

            // If decryption throws, the message is shown and the program ends as after a failed
            // login, so no template is listed or saved under a still-encrypted bill type.
            if ("1".Equals(this.ParamsIsEncrypted))
            {
                try
                {
                    Security objSecurity = new Security();
                    // Empty values are skipped, so an empty bill type or id stays empty rather
                    // than being passed to the decryptor.
                    if (!string.IsNullOrEmpty(BillType))
                    {
                        BillType = objSecurity.DecryptQueryString(BillType);
                    }
                    if (!string.IsNullOrEmpty(BillId))
                    {
                        BillId = objSecurity.DecryptQueryString(BillId);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    // btnClose_Click ends with Environment.Exit, which does not return, so the
                    // token check and Bindata are not reached.
                    this.btnClose_Click(null, null);
                }
            }
            // A result of zero counts as a failed login; any other value lets the form load.
            int checkResult = new BLLBarCode().CheckUserByToken(this.Token, this.ChainId);
            if (checkResult == 0)
            {
                MessageBox.Show("登录失败，请重试？");
                this.btnClose_Click(null, null);
            }
            Bindata();
        }


        /// <summary>
        /// Builds a new DataTable on each call and binds it to the grid; the handlers depend on its
        /// column order, reading cell 0 as id, 1 as name, 2 as default flag and 3 as category.
        /// </summary>
        public void Bindata()
        {
            // Example: PrintFlag null or empty sends "3"; a long-form value such as "1" is sent
            // unchanged.
            ResponsePacket responsePacket = new BLLBarCode().GetPrintStyles(this.BillType, string.IsNullOrEmpty(this.PrintFlag) ? "3" : this.PrintFlag);
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(new DataColumn("编号", Type.GetType("System.Int32")));
            dataTable.Columns.Add(new DataColumn("报表样式", Type.GetType("System.String")));
            dataTable.Columns.Add(new DataColumn("是否默认样式", Type.GetType("System.String")));
            dataTable.Columns.Add(new DataColumn("样式类别", Type.GetType("System.String")));
            dataTable.Columns.Add(new DataColumn("备注", Type.GetType("System.String")));
            // State above zero means success; otherwise the server message is shown and the grid
            // keeps its previous rows.
            if (responsePacket.State > 0)
            {
                //打印取默认打印机信息
                DataTable dtResult = responsePacket.GetResultItemValue("table") as DataTable;
                if (dtResult != null)
                {
                    DataTable dtSelect = null;
                    // The printer column is optional in the result, and its presence decides
                    // whether a sixth grid column is added and filled for each row.
                    bool HaveReportPrinter = dtResult.Columns.Contains("printername");
                    if (!HaveReportPrinter)
                    {
                        // ToTable with true keeps only distinct combinations of the listed
                        // columns, so result rows that match on all of them appear once in the
                        // grid.
                        dtSelect = dtResult.DefaultView.ToTable(true, new string[] { "reportid", "reportname", "isdefalutname", "rentid", "remarks" });
                    }
                    else
                    {
                        dtSelect = dtResult.DefaultView.ToTable(true, new string[] { "reportid", "reportname", "isdefalutname", "rentid", "remarks", "printername" });
                        dataTable.Columns.Add(new DataColumn("默认打印机", Type.GetType("System.String")));
                    }
                    foreach (DataRow row in dtSelect.Rows)
                    {
                        DataRow dataRow = dataTable.NewRow();
                        // The tenant field decides the category: "-1" gives 系统样式, and any other
                        // value, for example "12", gives 私有样式, which the edit, rename and delete
                        // handlers then allow.
                        if (_c.IfNull(row["rentid"]) != "-1")
                        {
                            dataRow["样式类别"] = "私有样式";
                        }
                        else
                        {
                            dataRow["样式类别"] = "系统样式";
                        }
                        dataRow["编号"] = _c.ToInt(row["reportid"]);
                        dataRow["报表样式"] = _c.IfNull(row["reportname"]);
                        dataRow["是否默认样式"] = _c.IfNull(row["isdefalutname"]);
                        dataRow["备注"] = _c.IfNull(row["remarks"]);
                        //打印机
                        if (HaveReportPrinter)
                        {
                            dataRow["默认打印机"] = _c.IfNull(row["printername"]);
                        }
                        dataTable.Rows.Add(dataRow);
                    }
                    // The grid is rebound only when the result holds a table; a missing table
                    // shows the message and leaves old rows in place.
                    this.dGridView.DataSource = dataTable;
                }
                else
                {
                    MessageBox.Show(responsePacket.Message.Trim());
                }
            }
            else
            {
                MessageBox.Show(responsePacket.Message.Trim());
            }
        }

        /// <summary>
        /// Closes the form and then stops the message loop and the process; Environment.Exit
        /// terminates with the current exit code and never returns to the caller.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
            Application.ExitThread();
            Application.Exit();
            System.Environment.Exit(System.Environment.ExitCode);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // A row can come either from a full-row selection or from the current cell, so both
            // must be absent for the warning.
            if (dGridView.SelectedRows.Count == 0 && dGridView.CurrentCell == null)
            {
                MessageBox.Show("请选择一行样式！");
                return;
            }
            //删除
            string id = string.Empty;
            string vtype = string.Empty;
            int select_index = 0;
            // Only the first entry of SelectedRows is used when several rows are selected; its
            // grid index is kept so the same row can be found after the server call.
            if (dGridView.SelectedRows.Count == 0)
            {
                id = Utils.ToStr(dGridView.CurrentCell.OwningRow.Cells[0].Value);
                vtype = _c.IfNull(dGridView.CurrentCell.OwningRow.Cells[3].Value).Trim();
                select_index = dGridView.CurrentCell.OwningRow.Index;
            }
            else
            {
                id = Utils.ToStr(dGridView.SelectedRows[0].Cells[0].Value);
                vtype = _c.IfNull(dGridView.SelectedRows[0].Cells[3].Value).Trim();
                select_index = dGridView.SelectedRows[0].Index;
            }
            // The category is the text Bindata wrote into cell 3, so system templates are refused
            // before any server call.
            if (!string.IsNullOrEmpty(vtype) && vtype.Equals("系统样式", StringComparison.CurrentCultureIgnoreCase ))
            {
                MessageBox.Show("系统样式不允许删除！");
                return;
            }
            // Invoke from the UI thread runs the lambda at once, so the button is disabled before
            // the blocking server call and enabled again after the message box.
            this.Invoke(new Action(()=>{
                btnDelete.Enabled = false;
            }));
            // For deletion only the bill type and template id are filled; the other slots are
            // passed empty, null or zero.
            ResponsePacket responsePacket = new BLLBarCode().PrintStyleOperation("delete", this.BillType, "", id, "", "", null, 0, "");
            if (responsePacket.State > 0)
            {
                // Only the local row is removed. Other rows keep what they showed at the last
                // load.
                // Mono 的绑定表格用 Rows.RemoveAt 会删错行或添空行（删当前行后刷新即出错），故先取消当前格再从数据源删除该行
                dGridView.CurrentCell = null;
                (dGridView.Rows[select_index].DataBoundItem as DataRowView).Row.Delete();
            }
            // The server message is shown on success and on failure alike.
            MessageBox.Show(responsePacket.Message);
            btnDelete.Enabled = true;
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            this.Invoke(new Action(() => {
                btnRefresh.Enabled = false;
            }));
            // Reloads the whole list from the server, replacing the bound table.
            Bindata();
            btnRefresh.Enabled = true;
        }

        /// <summary>
        /// An empty RdlcId with action "add" asks StyleEdit for a new template; the list is
        /// reloaded after the dialog closes, whatever its result.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            new StyleEdit
            {
                BillId = BillId,
                BillType = this.BillType,
                RdlcId = string.Empty,
                IsView = this.IsView,               
                ParameterId = ParameterId,
                Action = "add"
            }.ShowDialog();
            Bindata();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (dGridView.SelectedRows.Count == 0 && dGridView.CurrentCell == null)
            {
                MessageBox.Show("请选择一行样式！");
                return;
            }

            string id = string.Empty;
            string vtype = string.Empty;
            if (dGridView.SelectedRows.Count == 0)
            {
                id = Utils.ToStr(dGridView.CurrentCell.OwningRow.Cells[0].Value);
                vtype = _c.IfNull(dGridView.CurrentCell.OwningRow.Cells[3].Value).Trim();
            }
            else
            {
                id = Utils.ToStr(dGridView.SelectedRows[0].Cells[0].Value);
                vtype = _c.IfNull(dGridView.SelectedRows[0].Cells[3].Value).Trim();
            }
            // Guards against a row whose id cell is empty, such as a blank row without a bound id.
            if (string.IsNullOrEmpty(id.Trim()))
            {
                MessageBox.Show("编号不存在！");
                return;
            }
            if (!string.IsNullOrEmpty(vtype) && vtype.Equals("系统样式", StringComparison.CurrentCultureIgnoreCase))
            {
                MessageBox.Show("系统样式不允许编辑修改！");
                return;
            }
            // The bill type and id passed here are the values held by this form, already decrypted
            // when needed, and the encrypted flag is set to "0".
            new StyleEdit
            {
                BillId = BillId,
                BillType = this.BillType,
                IsView=this.IsView,
                RdlcId = id.Trim(),
                ParameterId = ParameterId,
                ParamsIsEncrypted = "0",
                Action = "edit"
            }.ShowDialog();
            Bindata();
        }

        private void btnEditName_Click(object sender, EventArgs e)
        {
            if (dGridView.SelectedRows.Count == 0 && dGridView.CurrentCell == null)
            {
                MessageBox.Show("请选择一行样式！");
                return;
            }
            string id = string.Empty;
            string vname = string.Empty;
            string isdefault = string.Empty;
            string vtype = string.Empty;
            string printer = string.Empty;
            if (dGridView.SelectedRows.Count == 0)
            {
                id = Utils.ToStr(dGridView.CurrentCell.OwningRow.Cells[0].Value);
                vname = Utils.ToStr(dGridView.CurrentCell.OwningRow.Cells[1].Value);
                isdefault = Utils.ToStr(dGridView.CurrentCell.OwningRow.Cells[2].Value).Trim();
                vtype = _c.IfNull(dGridView.CurrentCell.OwningRow.Cells[3].Value).Trim();
                // The printer is read by column name from the bound row because that column exists
                // only when the server returned printer names.
                if (dGridView.DataSource is DataTable
                    &&
                    ((DataTable)dGridView.DataSource).Columns.Contains("默认打印机"))
                {
                    DataRow row = (dGridView.CurrentCell.OwningRow.DataBoundItem as DataRowView).Row;
                    printer = _c.IfNull(row["默认打印机"]);
                }
            }
            else
            {
                id = Utils.ToStr(dGridView.SelectedRows[0].Cells[0].Value);
                vname = Utils.ToStr(dGridView.SelectedRows[0].Cells[1].Value);
                isdefault = Utils.ToStr(dGridView.SelectedRows[0].Cells[2].Value).Trim();
                vtype = _c.IfNull(dGridView.SelectedRows[0].Cells[3].Value).Trim();
                if (dGridView.DataSource is DataTable
                    &&
                    ((DataTable)dGridView.DataSource).Columns.Contains("默认打印机"))
                {
                    DataRow row = (dGridView.SelectedRows[0].DataBoundItem as DataRowView).Row;
                    printer = _c.IfNull(row["默认打印机"]);
                }
            }
            if (string.IsNullOrEmpty(id.Trim()))
            {
                MessageBox.Show("编号不存在！");
                return;
            }
            if (!string.IsNullOrEmpty(vtype) && vtype.Equals("系统样式", StringComparison.CurrentCultureIgnoreCase))
            {
                MessageBox.Show("系统样式不允许编辑！");
                return;
            }
            StyleName styleName = new StyleName();
            styleName.ReportName = vname.Trim();
            styleName.PrinterName = printer;
            styleName.ShowDialog();
            // Nothing is sent unless the dialog returns OK.
            if (styleName.DialogResult == DialogResult.OK)
            {
                // Single quotes are removed from the new name, so a name typed as A'B is sent as
                // AB.
                string strName = styleName.ReportName.Replace("'", "");
                string strPrinter = styleName.PrinterName;
                styleName.Close();
                styleName.Dispose();
                // The default flag is passed as 1 when cell 2 reads 是 and 0 otherwise, with the
                // printer in the third slot; on failure no message is shown and the grid is left
                // unchanged.
                ResponsePacket responsePacket = new BLLBarCode().PrintStyleOperation("rename", this.BillType, strPrinter, id, strName, "", null, isdefault.Equals("是", StringComparison.CurrentCultureIgnoreCase) ? 1 : 0, "");
                if (responsePacket.State > 0)
                {
                    Bindata();
                }
            }
        }

        /// <summary>
        /// Unlike edit and delete, no category check is made here, so a system template can also be
        /// set as default.
        /// </summary>
        private void btnDefault_Click(object sender, EventArgs e)
        {
            if (dGridView.SelectedRows.Count == 0 && dGridView.CurrentCell == null)
            {
                MessageBox.Show("请选择一行样式！");
                return;
            }

            string id = string.Empty;
            string vname = string.Empty;
            if (dGridView.SelectedRows.Count == 0)
            {
                id = Utils.ToStr(dGridView.CurrentCell.OwningRow.Cells[0].Value);
                vname = Utils.ToStr(dGridView.CurrentCell.OwningRow.Cells[1].Value);
            }
            else
            {
                id = Utils.ToStr(dGridView.SelectedRows[0].Cells[0].Value);
                vname = Utils.ToStr(dGridView.SelectedRows[0].Cells[1].Value);
            }
            if (string.IsNullOrEmpty(id.Trim()))
            {
                MessageBox.Show("编号不存在！");
                return;
            }
            this.Invoke(new Action(() => {
                btnDefault.Enabled = false;
            }));
            // Passes the bill id in the third slot and 1 as the flag; the list is reloaded only
            // when State is above zero.
            ResponsePacket responsePacket = new BLLBarCode().PrintStyleOperation("setdefault", this.BillType, BillId, id, vname, "", null, 1, "");
            if (responsePacket.State > 0)
            {
                Bindata();
            }
            btnDefault.Enabled = true;
        }

        /// <summary>
        /// Copies the chosen template, system or private, since no category check is made.
        /// </summary>
        private void btnCopyAdd_Click(object sender, EventArgs e)
        {
            if (dGridView.SelectedRows.Count == 0 && dGridView.CurrentCell == null)
            {
                MessageBox.Show("请选择一行样式！");
                return;
            }

            string id = string.Empty;
            string vname = string.Empty;
            if (dGridView.SelectedRows.Count == 0)
            {
                id = Utils.ToStr(dGridView.CurrentCell.OwningRow.Cells[0].Value);
                vname = Utils.ToStr(dGridView.CurrentCell.OwningRow.Cells[1].Value);
            }
            else
            {
                id = Utils.ToStr(dGridView.SelectedRows[0].Cells[0].Value);
                vname = Utils.ToStr(dGridView.SelectedRows[0].Cells[1].Value);
            }
            if (string.IsNullOrEmpty(id.Trim()))
            {
                MessageBox.Show("编号不存在！");
                return;
            }
            this.Invoke(new Action(() => {
                btnCopyAdd.Enabled = false;
            }));
            // Passes the bill id and the source name with flag 0; the list is reloaded only on
            // success.
            ResponsePacket responsePacket = new BLLBarCode().PrintStyleOperation("copyadd", this.BillType, BillId, id, vname, "", null, 0, "");
            if (responsePacket.State > 0)
            {
                Bindata();
            }
            btnCopyAdd.Enabled = true;
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            if (dGridView.SelectedRows.Count == 0 && dGridView.CurrentCell == null)
            {
                MessageBox.Show("请选择一行样式！");
                return;
            }

            string id = string.Empty;
            if (dGridView.SelectedRows.Count == 0)
            {
                id = Utils.ToStr(dGridView.CurrentCell.OwningRow.Cells[0].Value);
            }
            else
            {
                id = Utils.ToStr(dGridView.SelectedRows[0].Cells[0].Value);
            }
            if (string.IsNullOrEmpty(id.Trim()))
            {
                MessageBox.Show("编号不存在！");
                return;
            }
            // The id goes into the shared argument array: position 2 in the long form, position 3
            // in the short form. Example: a six-entry array gets Args[3] set to "15"; later clicks
            // overwrite the same slot.
            if (Args.Length > 7)
            {
                Args[2] = id;
            }
            else
            {
                Args[3] = id;
            }
            // Show is non-modal, so the list stays usable while the print window is open.
            new PrintBill(Args) { IsView = this.IsView, ParameterId = ParameterId}.Show();
        }

        /// <summary>
        /// Disposing on close releases the form and, through Dispose, the designer components
        /// container.
        /// </summary>
        private void StyleList_FormClosed(object sender, FormClosedEventArgs e)
        {
            //退出
            Dispose();
        }
    }
}
