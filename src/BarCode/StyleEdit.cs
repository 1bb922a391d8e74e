/*
 * Hosts a Stimulsoft designer for creating or editing a print style that the server stores for one
 * bill. The caller sets the properties before the form loads. Load decrypts BillType and BillId
 * when they are flagged as encrypted and then calls InitReport, which fetches the bill's data
 * through BLLPrint.GetPrintInfo and registers it on a new report; in edit mode it also loads the
 * stored style. Save sends the designer's report bytes to BLLBarCode.PrintStyleOperation, and a
 * successful add switches the form to edit mode for the new id.
 */
using System;
using System.Data;
using System.Windows.Forms;
using XFrame.Util;
using Stimulsoft.Report;
using System.IO;
using Zenberex.BelreMex.Contract.Data;
using Zenberex.VCS_SAAS.Common;

namespace BarCode
{
    public partial class StyleEdit : Form
    {
        /// <summary>
        /// 编辑类型
        /// </summary>
        public string Action { get; set; }
        /// <summary>
        /// 用户标识
        /// </summary>
        public string Token { get; set; }
        /// <summary>
        /// 单据类型
        /// </summary>
        public string BillType { get; set; }
        /// <summary>
        /// 单据ID
        /// </summary>
        public string BillId { get; set; }
        /// <summary>
        /// 参数
        /// </summary>
        public string ParameterId { get; set; }
        /// <summary>
        /// 打印样式ID
        /// </summary>
        public string RdlcId { get; set; }
        /// <summary>
        /// 报表集合的序号，0：表示选定主体，1：表示表体
        /// </summary>
        public int  IsView { get; set; }
        /// <summary>
        /// 参数是否加密
        /// </summary>
        public string ParamsIsEncrypted { get; set; }
        public StyleEdit()
        {
            InitializeComponent();
        }
        public void InitReport()
        {
            ResponsePacket response;
            // Action must be set before Load, because ToLower throws on null. Actions other than
            // add and edit, or a response with State 0 or lower, leave the designer without a
            // report.
            switch (Action.ToLower())
            {
                case "add":
                case "edit":
                    response = new BLLPrint().GetPrintInfo(BillType, BillId, RdlcId, string.Empty, IsView, ParameterId);
                    if (response.State > 0)
                    {
                        StiReport report = new StiReport();
                        stiDesignerControl1.SetZoom(1.5);
                        //是否杂项类单据
                        if (IsView == 0)
                        {
                            // With IsView 0, exactly two tables are registered, main and body,
                            // under names that the response supplies.
                            DataTable mainTable = response.GetResultItemValue("main_data") as DataTable;
                            DataTable bodyTable = response.GetResultItemValue("body_data") as DataTable;
                            report.RegData(_c.ToString(response.GetResultItemValue("main_name")), mainTable);
                            report.RegData(_c.ToString(response.GetResultItemValue("body_name")), bodyTable);

                        }
                        else
                        {
                            // For any other IsView, every table in the returned set is registered,
                            // e.g. three tables as Datatable_Report, Datatable_Report1 and
                            // Datatable_Report2.
                            DataSet ds = response.GetResultItemValue("ds") as DataSet;
                            report.RegData("Datatable_Report", ds.Tables[0]);
                            for (int i = 1; i < ds.Tables.Count; i++)
                            {
                                report.RegData("Datatable_Report" + i, ds.Tables[i]);
                            }
                        }
                        // Edit loads the stored style from the first row of report_style and locks
                        // the name box, so saving keeps the stored name.
                        if (Action.Equals("edit", StringComparison.CurrentCultureIgnoreCase))
                        {
                            DataTable styleTable = response.GetResultItemValue("report_style") as DataTable;
                            textBox1.Text = _c.IfNull(styleTable.Rows[0]["reportname"]);
                            textBox1.Enabled = false;
                            report.Load((byte[])styleTable.Rows[0]["reports"]);
                        }
                        report.Render(false);
                        stiDesignerControl1.Report = report;
                    }
                    break;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Names that are empty or only whitespace are rejected.
            if (string.IsNullOrEmpty(textBox1.Text.Trim()))
            {
                MessageBox.Show("请输入名称！");
                return;
            }
            // The button is disabled through Invoke, which returns only after the change is
            // applied, and it is re-enabled after the request whatever the outcome.
            this.Invoke(new Action(() =>
            {
                btnSave.Enabled = false;
            }));
            // The designer's current report, including any edits not yet saved, is serialized and
            // sent together with its ReportGuid.
            byte[] bytes = this.stiDesignerControl1.Report.SaveToByteArray();
            ResponsePacket saveResponse = new BLLBarCode().PrintStyleOperation(
                Action, BillType, BillId, RdlcId,
                    textBox1.Text, this.stiDesignerControl1.Report.ReportGuid,
                    bytes, 0, IsView.ToString());
            if (saveResponse.State > 0)
            {
                // After a successful add, the returned id becomes RdlcId and Action switches to
                // edit, so later saves update that style instead of adding another. Every "1:" is
                // removed from the result, e.g. "1:57" gives "57".
                if (Action.Equals("add", StringComparison.CurrentCultureIgnoreCase))
                {
                    string reportid = _c.IfNull(saveResponse.GetResultItemValue("result"));
                    reportid = reportid.Replace("1:", "").Trim();
                    RdlcId = reportid;
                    Action = "edit";
                }
            }
            btnSave.Enabled = true;
            // The server's message is shown for success and failure alike.
            MessageBox.Show(saveResponse.Message);
        }

        /// <summary>
        /// Writes the bytes to the ReportStyle folder under the startup folder as
        /// BillType-RdlcId.mrt, e.g. SO and 12 give SO-12.mrt. It creates the folder first and
        /// overwrites any existing file; an empty array writes nothing.
        /// </summary>
        private void SaveDataFile(byte[] fileData)
        {
            if (fileData.Length > 0)
            {
                string strFileName = string.Format("{0}-{1}.mrt", BillType.Trim(), RdlcId.Trim());
                string path = Application.StartupPath + "\\ReportStyle\\" + strFileName;
                if (!Directory.Exists(Application.StartupPath + "\\ReportStyle\\"))
                {
                    Directory.CreateDirectory(Application.StartupPath + "\\ReportStyle\\");
                }
                MemoryStream stream = new MemoryStream(fileData);
                FileStream fileStream = new FileStream(path, FileMode.Create);
                stream.WriteTo(fileStream);
                stream.Close();
                fileStream.Close();
                stream = null;
                fileStream = null;
                //更新修改时间
                FileInfo f = new FileInfo(path);
                f.CreationTime = System.DateTime.Now;
            }
        }

        private void StyleEdit_Load(object sender, EventArgs e)
        {
            // Only the exact string "1" triggers decryption, and an empty BillType or BillId is
            // left as it is.
            if ("1".Equals(this.ParamsIsEncrypted))
            {
                try
                {
                    Security security = new Security();
                    if (!string.IsNullOrEmpty(this.BillType))
                    {
                        this.BillType = security.DecryptQueryString(this.BillType);
                    }
                    if (!string.IsNullOrEmpty(this.BillId))
                    {
                        this.BillId = security.DecryptQueryString(this.BillId);
                    }
                }
                catch (Exception ex)
                {
                    // After a failure the form closes without querying the server with values
                    // that are still, or only half, encrypted.
                    MessageBox.Show(ex.Message);
                    this.Close();
                    return;
                }
            }
            // InitReport runs only after decryption, so GetPrintInfo receives plain values.
            InitReport();
        }
    }
}
