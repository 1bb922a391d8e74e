/*
 * Prints or previews one bill with a Stimulsoft report, driven entirely by the key/value pairs in
 * FrmArgs. The constructor reads bill identifiers and flags from those pairs and unpacks the JSON
 * array under tabledata, whose Key/Value items carry XML for the report data set, the style table
 * and separate main, body and third tables. BillPrint, run from Load, rebuilds DataTables from
 * that XML, registers them with the report under names chosen by mode, loads the layout bytes from
 * the style's reports column and renders. It then either prints silently and closes, or shows the
 * viewer and a print dialog; Shown closes the form once that dialog returned OK.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Data;
using Zenberex.BelreMex.Contract.Data;
using Stimulsoft.Report;
using Stimulsoft.Report.Preview;
using Client.BELROBEX.BLL;
using XFrame.Util;
using XFrame.Security;
using Newtonsoft.Json.Linq;
using Stimulsoft.Report.Viewer;
using Stimulsoft.Report.Design;

namespace Client.BELROBEX.Forms
{
    public partial class BrowserPrintBill : Form
    {
        private string BillType { get; set; }

        private string BillId { get; set; }

        private string RdlcId { get; set; }

        private string ModuleId { get; set; }

        private string Action { get; set; }

        private string ParamsIsEncrypted { get; set; }

        public string ParameterId { get; set; } //数据源对象
        public int IsView { get; set; } //是否预览单据

        public int PrintNumber { get; set; } //打印张数 0未确定,1无格式 2补打 其他正常打印
        /// <summary>
        /// Holds the IsRDLCPrint argument. A value of 2 selects the background mode, where the
        /// Style table names the data sources; any other value selects the foreground mode.
        /// </summary>
        public int IsRdlcPrint { get; set; }

        /// <summary>
        /// Print报表数据源
        /// </summary>
        public string dsReports { get; set; }
        /// <summary>
        /// 报表信息如纸型模板等
        /// </summary>
        public string dtReportStyles { get; set; }

        public string tabledata { get; set; }

        public string main_name { get; set; }
        public string body_name { get; set; }
        public string main_data { get; set; }
        public string body_data { get; set; }

        public string third_name { get; set; }
        public string third_data { get; set; }
        public string nuber { get; set; }
        public bool ShowPrintDialog { get; set; }
        /// <summary>
        /// Same dictionary instance as the caller's FrmArgs.KeyValues, so the isPintNumber flag
        /// written in BillPrint is visible to the caller.
        /// </summary>
        public Dictionary<string, string> DictionaryArgs { get; set; }
        public BrowserPrintBill(FrmArgs currentArgs)
        {
            InitializeComponent();
            this.WindowState = FormWindowState.Maximized;
            DictionaryArgs = currentArgs.KeyValues;
            IsRdlcPrint = _c.ToInt(GetDictionaryValue(DictionaryArgs, "IsRDLCPrint"));
            // In background mode the bill type comes from billtype and BillId is fixed to -1.
            // Otherwise flagid and orderid supply them.
            if (IsRdlcPrint == 2)//后台打印
            {
                BillType = _c.IfNull(GetDictionaryValue(DictionaryArgs, "billtype"));
                BillId = "-1";
            }
            else
            {
                BillType = _c.IfNull(GetDictionaryValue(DictionaryArgs, "flagid"));
                BillId = _c.IfNull(GetDictionaryValue(DictionaryArgs, "orderid"));
            }
            PrintNumber = _c.ToInt(GetDictionaryValue(DictionaryArgs, "num"));
            ModuleId = _c.IfNull(GetDictionaryValue(DictionaryArgs, "moduleid"));
            Action = _c.IfNull(GetDictionaryValue(DictionaryArgs, "action"));
            RdlcId = _c.IfNull(GetDictionaryValue(DictionaryArgs, "rdlcid"));
            dsReports = string.Empty;
            dtReportStyles = string.Empty;
            main_name = string.Empty;
            body_name = string.Empty;
            main_data = string.Empty;
            body_data = string.Empty;
            third_name = string.Empty;
            third_data = string.Empty;
            // Reads isencrypt directly, using "0" when it is absent. It decides below whether
            // parameterid, BillType and BillId are passed through Security.DecryptQueryString.
            ParamsIsEncrypted = _c.IfNull(DictionaryArgs.ContainsKey("isencrypt") ? DictionaryArgs["isencrypt"] : "0");
            tabledata = _c.IfNull(GetDictionaryValue(DictionaryArgs, "tabledata"));

            // tabledata must be a JSON array of objects with Key and Value, such as
            // [{"Key":"main_name","Value":"Main"}]. A missing tabledata gives an empty string,
            // which does not parse, so the constructor throws.
            JToken tableItems = JToken.Parse(tabledata);
            foreach (var item in tableItems)
            {
                // Unknown keys are ignored, and a repeated key keeps its last value. Keys that
                // never appear leave their string empty.
                switch (item.Value<string>("Key"))
                {
                    case "dsReport":
                        dsReports = item.Value<string>("Value");
                        break;

                    case "dtReportStyle":
                        dtReportStyles = item.Value<string>("Value");
                        break;
                    case "main_name":
                        main_name = item.Value<string>("Value");
                        break;
                    case "body_name":
                        body_name = item.Value<string>("Value");
                        break;
                    case "main_data":
                        main_data = item.Value<string>("Value");
                        break;
                    case "body_data":
                        body_data = item.Value<string>("Value");
                        break;
                    case "third_name":
                        third_name = item.Value<string>("Value");
                        break;
                    case "third_data":
                        third_data = item.Value<string>("Value");
                        break;
                    default:
                        break;
                }
            }


            // Without a parameterid key, ParameterId stays null, which BillPrint treats like an
            // empty id when choosing how to register data.
            if (DictionaryArgs.ContainsKey("parameterid"))
            {
                if (_c.ToInt(ParamsIsEncrypted) == 1)
                {
                    ParameterId = new Security().DecryptQueryString(GetDictionaryValue(DictionaryArgs, "parameterid"));
                }
                else
                {
                    ParameterId = _c.IfNull(GetDictionaryValue(DictionaryArgs, "parameterid"));
                }
            }
            if (DictionaryArgs.ContainsKey("isview"))
            {
                IsView = _c.ToInt(GetDictionaryValue(DictionaryArgs, "isview")); //是否预览单据
            }
            // Runs after the mode branch, so whichever BillType and BillId were chosen above are
            // passed through DecryptQueryString when isencrypt is exactly "1".
            if (ParamsIsEncrypted.Equals("1"))
            {
                Security security = new Security();
                BillType = security.DecryptQueryString(BillType);
                BillId = security.DecryptQueryString(BillId);
            }



        }
        /// <summary>
        /// BillPrint builds this report and Shown inspects it. The Report property below is a
        /// separate holder, read only by Showreport, Printreport and the background worker, which
        /// all do nothing while it is null.
        /// </summary>
        private Stimulsoft.Report.StiReport report;
        protected Stimulsoft.Report.StiReport Report { get; set; }
        private void PrintBill_Load(object sender, EventArgs e)
        {
            // BillPrint runs inside Load, so a silent print can close the form before it is ever
            // shown.
            this.BillPrint();
        }
        /// <summary>
        /// 报表打印
        /// </summary>
        public void BillPrint()
        {
            try
            {
                //报表对象先建好：Mono在Load中关闭后仍触发Shown，Shown读取它
                this.report = new Stimulsoft.Report.StiReport();
                //增加判断，如果没有报表样式，不进行打印
                if (_c.ToInt(this.RdlcId) == 0)
                {
                    MessageBox.Show("单据信息不完整,打印样式信息为空,打印失败！");
                    this.Close();
                    return;
                }
                string printername = string.Empty;
                DataTable reportStyle = new DataTable();
                StringReader srDtReportStyle = null;
                XmlTextReader xmlDtReportStyle = null;
                srDtReportStyle = new StringReader(dtReportStyles);
                xmlDtReportStyle = new XmlTextReader(srDtReportStyle);
                // XmlResolver is null on each reader, so no external entity or DTD reference is
                // fetched while the XML is read.
                xmlDtReportStyle.XmlResolver = null;
                // dtReportStyles carries the style rows: layout bytes in reports and an optional
                // printername. dsReports carries the data tables.
                reportStyle.ReadXml(xmlDtReportStyle);
                DataSet ds_Print = new DataSet();
                StringReader sr = null;
                XmlTextReader xml = null;
                sr = new StringReader(dsReports);
                xml = new XmlTextReader(sr);
                xml.XmlResolver = null;
                ds_Print.ReadXml(xml);
                //后台Print单据打印
                if (IsRdlcPrint == 2)
                {
                    // Without a style row nothing is rendered or printed, and the form stays open
                    // with an empty viewer.
                    if (reportStyle == null || reportStyle.Rows.Count <= 0)
                    {
                        return;
                    }
                    /* 注册数据源对象 */
                    if (ds_Print.Tables.Contains("Style"))//判断表中是否存在Style
                    {
                        if (ds_Print.Tables["Style"].Rows.Count > 0)
                        {
                            DataRow dr = ds_Print.Tables["Style"].Rows[0];
                            if (!string.IsNullOrEmpty(_c.IfNull(dr["headerdata"])))
                            {
                                this.report.RegData(_c.IfNull(dr["headerdata"]), ds_Print.Tables["Table1"].Copy());
                                ds_Print.Tables.Remove("Table1");
                            }
                            if (!string.IsNullOrEmpty(_c.IfNull(dr["bodydata"])))
                            {
                                this.report.RegData(_c.IfNull(dr["bodydata"]), ds_Print.Tables["Table"].Copy());
                                ds_Print.Tables.Remove("Table");
                            }
                            if (!string.IsNullOrEmpty(_c.IfNull(dr["childname"])))
                            {
                                this.report.RegData(_c.IfNull(dr["childname"]), ds_Print.Tables["Table2"].Copy());
                                ds_Print.Tables.Remove("Table2");
                            }
                        }
                        ds_Print.Tables.Remove("Style");//删除Style表中的数据
                    }
                    if (ds_Print.Tables.Count > 0)
                    {
                        this.report.RegData(ds_Print);
                    }
                    // Layout bytes come from the first style row's "reports" column and are loaded
                    // after the data has been registered. A missing layout skips Load, as below.
                    if (!reportStyle.Rows[0]["reports"].ToString().Equals(""))
                    {
                        // The reports cell must hold a byte array. A DBNull cell turns into an
                        // empty string in the check above, and Load is skipped.
                        byte[] rdlcData_client = (byte[])reportStyle.Rows[0]["reports"];
                        this.report.Load(rdlcData_client);
                    }
                }
                else
                {
                    // Main and body tables are parsed in every foreground case, although only one
                    // branch below registers them.
                    DataTable main_Table = new DataTable();
                    StringReader main_sr = null;
                    XmlTextReader main_xml = null;
                    main_sr = new StringReader(main_data);
                    main_xml = new XmlTextReader(main_sr);
                    main_xml.XmlResolver = null;
                    main_Table.ReadXml(main_xml);


                    DataTable body_Table = new DataTable();
                    StringReader body_sr = null;
                    XmlTextReader body_xml = null;
                    body_sr = new StringReader(body_data);
                    body_xml = new XmlTextReader(body_sr);
                    body_xml.XmlResolver = null;
                    body_Table.ReadXml(body_xml);

                    DataTable third_Table;

                    // Stays empty when there is no style row or its reports cell is empty, and
                    // then no layout is loaded.
                    byte[] rdlcData_client = new byte[] { };
                    if (reportStyle != null && reportStyle.Rows.Count > 0)
                    {
                        if (!reportStyle.Rows[0]["reports"].ToString().Equals(""))
                        {
                            rdlcData_client = (byte[])reportStyle.Rows[0]["reports"];
                        }
                    }

                    // IsView 3 with _v.IsEmpty(BillType) true, or a BillType of 235, registers the
                    // whole data set as is.
                    if ((IsView == 3 && _v.IsEmpty(BillType)) || _c.ToInt(BillType) == 235)//单据直接打印不再做权限判断
                    {
                        //注册数据集
                        this.report.RegData(ds_Print);
                    }
                    else
                    {
                        // IsView 0 with no ParameterId registers the tables under the names sent
                        // in tabledata. The third table is parsed and registered only when
                        // third_name is set.
                        if (IsView == 0 && string.IsNullOrEmpty(ParameterId))
                        {
                            this.report.RegData(main_name, main_Table);
                            this.report.RegData(body_name, body_Table);
                            if (!string.IsNullOrEmpty(third_name))
                            {
                                third_Table = new DataTable();
                                StringReader third_sr = null;
                                XmlTextReader third_xml = null;
                                third_sr = new StringReader(third_data);
                                third_xml = new XmlTextReader(third_sr);
                                third_xml.XmlResolver = null;
                                third_Table.ReadXml(third_xml);
                                this.report.RegData(third_name, third_Table);
                            }
                        }
                        else
                        {
                            // Otherwise tables are registered by position; with three tables the
                            // names are Datatable_Report, Datatable_Report1 and Datatable_Report2.
                            // ds_Print needs at least one table here, or Tables[0] throws.
                            this.report.RegData("Datatable_Report", ds_Print.Tables[0]);
                            for (int i = 1; i < ds_Print.Tables.Count; i++)
                            {
                                this.report.RegData("Datatable_Report" + i, ds_Print.Tables[i]);
                            }
                        }
                    }
                    if (rdlcData_client.Length > 0)
                    {
                        // In both modes the layout is loaded after the data has been registered.
                        this.report.Load(rdlcData_client);
                    }
                }
                if (this.report == null)
                {
                    return;
                }
                // Render runs before the printer name is applied, and that name is set on
                // CompiledReport rather than on the template.
                this.report.Render(this.ShowPrintDialog);
                //判断DataTable是否有printername 字段
                if (reportStyle != null && reportStyle.Columns.Contains("printername") && reportStyle.Rows.Count > 0)
                {
                    if (_v.IsNotEmpty(printername = _c.IfNull(reportStyle.Rows[0]["printername"])))
                    {
                        this.report.CompiledReport.PrinterSettings.PrinterName = printername;
                    }
                }
                // Silent path: Copies takes PrintNumber from the num argument, the report prints
                // without a dialog, and the form closes.
                if (this.ShowPrintDialog == false)
                {
                    this.report.PrinterSettings.Copies = this.PrintNumber;
                    this.report.Print(false);
                    this.Close();
                    return;
                }
                //预览设置
                this.stiViewerControl1.Report = this.report;
                this.stiViewerControl1.FirstPage();
                // Reset to 0 before the dialog. It becomes 1 only when the dialog returns OK,
                // confirm is 1, billtype is SS and UpdatePrintQty reports State 1.
                DictionaryArgs["isPintNumber"] = "0";
                this.report.Print(true);//打印对话框
                if (this.report.CompiledReport.PrinterSettings.PrintDialogResult == DialogResult.OK)
                {
                    // The dictionary indexer throws when confirm or billtype is absent, and for SS
                    // bills id and userid must be present too.
                    if (_c.ToInt(DictionaryArgs["confirm"]) == 1 && _c.ToString(DictionaryArgs["billtype"]) == "SS")
                    {
                        BLL.BLLPrint bllPrint = new BLL.BLLPrint();
                        ResponsePacket response = bllPrint.UpdatePrintQty(_c.ToString(DictionaryArgs["billtype"]), _c.ToInt(DictionaryArgs["id"]), _c.ToInt(DictionaryArgs["userid"]));
                        if (response.State == 1)
                        {
                            DictionaryArgs["isPintNumber"] = "1";
                        }
                        // Only this branch closes here. In the other OK cases, PrintBill_Shown
                        // closes the form.
                        this.Close();
                    }

                }
            }
            catch (Exception error)
            {
                // The error is logged, the form closed and the exception rethrown to whatever
                // raised Load.
                Loger.WriteServerLog(error.Message, "PrintBill.PrintBill_Load", error);
                this.Close();
                throw error;
            }
        }
        protected void Showreport()
        {
            if (Report != null)
            {
                try
                {
                    Report.Render(true);
                    stiViewerControl1.Report = Report;
                    stiViewerControl1.FirstPage();
                }
                catch (Exception ex) { throw ex; }
            }
        }
        protected void Printreport()
        {
            if (Report != null)
            {
                try
                {
                    Report.Print();
                }
                catch (Exception ex)
                { throw ex; }
            }
        }
        private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (Report != null)
            {
                // DoWork runs on a worker thread, so Showreport, which touches the viewer control,
                // is marshalled to the UI thread with Invoke.
                this.Invoke(new MethodInvoker(Showreport));
            }
        }

        private void PrintBill_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyPreview is on, so this fires whichever control has focus.
            if (e.KeyChar == (char)Keys.Escape)
            {
                // Escape disposes the form directly instead of calling Close.
                this.Dispose();
            }
        }
        public string GetDictionaryValue(Dictionary<string, string> dic, string key)
        {
            // A missing key yields an empty string instead of KeyNotFoundException. Unlike
            // FrmArgs.GetKeyValue, this does not check dic for null.
            if (!dic.ContainsKey(key))
            {
                return string.Empty;
            }
            return dic[key];
        }
        /// <summary>
        /// 报表展示后直接关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintBill_Shown(object sender, EventArgs e)
        {
            // After a print dialog the result sits on CompiledReport's settings; when no report
            // was compiled, the template's settings are checked instead. Either way the form
            // closes only on OK.
            if (this.report.CompiledReport != null)
            {
                if (this.report.CompiledReport.PrinterSettings.PrintDialogResult == DialogResult.OK)
                {
                    this.Close();
                }
            }
            else
            {
                if (this.report.PrinterSettings.PrintDialogResult == DialogResult.OK)
                {
                    this.Close();
                }
            }

        }
    }
}
