/*
 * Shows a bill printout in a Stimulsoft viewer and also holds static application helpers.
 * PrintBill takes its parameters from the command line and validates the token through BLLBarCode.
 * It then fetches print data and the template through BLLPrint, keeps the .mrt template and its
 * compiled assembly in the ReportStyle folder beside the executable, binds the returned tables and
 * renders. AppUtil reads and writes appSettings in the exe config, and caches the company ID, mall
 * domain and user parameter table for the current chain. It also builds label tables with QR-code
 * link columns and one row per printed copy. Its Current* properties read the config on every
 * access, so SaveConfig must refresh the loaded settings before new values can be read back.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Stimulsoft.Report;
using XFrame.Util;
using BarCode.Util;
using BarCode.Entity;
using Zenberex.BelreMex.Contract.Data;

namespace BarCode
{
    public partial class PrintBill : Form
    {
        /// <summary>
        /// These values are filled only by the constructor from the command-line arguments and are
        /// read later by PrintBillView_Load. BillType and RdlcId also form the cached template file
        /// name.
        /// </summary>
        private string Token { get; set; }
        private string BillType { get; set; }
        private string BillId { get; set; }
        private string RdlcId { get; set; }

        /// <summary>
        /// ChainId is sent with the token to CheckUserByToken. ParamsIsEncrypted is "1" when
        /// BillType and BillId arrive encrypted.
        /// </summary>
        private string ChainId { get; set; }
        private string ParamsIsEncrypted { get; set; }
        /// <summary>
        /// Short layout: 0 token, 1 bill type, 2 bill ID, 3 style ID, 4 encrypted flag, 5 chain.
        /// With eight or more arguments, the long layout then overwrites every field, so a launch
        /// with args 0..7 takes its token from args[7] and its chain from args[6].
        /// </summary>
        public PrintBill(String[] args)
        {
            InitializeComponent();
            this.WindowState = FormWindowState.Maximized;
            // Fewer than six arguments would make the indexing below throw, so the form shows an
            // error and closes instead.
            if (args.Length < 6)
            {
                MessageBox.Show("参数异常，打印失败？");
                this.Close();
                return;
            }
            this.Token = args[0];
            this.BillType = args[1];
            BillId = args[2];
            RdlcId = args[3];
            this.ParamsIsEncrypted = args[4];
            this.ChainId = args[5];
            // 长参数（StyleList 打印）：0 单据类型，1 单据ID，2 样式ID，6 机构，7 token，不加密
            if (args.Length > 7)
            {
                this.Token = args[7];
                this.BillType = args[0];
                BillId = args[1];
                RdlcId = args[2];
                this.ParamsIsEncrypted = "0";
                this.ChainId = args[6];
            }
            
            // Only BillType and BillId are decrypted. The long layout forces the flag to "0", so
            // decryption applies to the short layout only.
            if ("1".Equals(this.ParamsIsEncrypted))
            {
                Zenberex.VCS_SAAS.Common.Security security = new Zenberex.VCS_SAAS.Common.Security();
                this.BillType = security.DecryptQueryString(this.BillType);
                BillId = security.DecryptQueryString(BillId);
            }
        }
        /// <summary>
        /// The order is: validate the user, find the local template version, request data, refresh
        /// the cached template, load or compile the report, bind the data, then render. Any failure
        /// before rendering shows a message and closes the form.
        /// </summary>
        private void PrintBillView_Load(object sender, EventArgs e)
        {
            // A result of 0 means the token and chain were not accepted, and nothing is printed.
            int UserId = new BLLBarCode().CheckUserByToken(this.Token, this.ChainId);
            if (UserId == 0)
            {
                MessageBox.Show("登录失败，请重试？");
                this.Close();
                return;
            }
            string RdlcVersion = string.Empty;
            // For example, BillType "SO " and RdlcId " 3" give "SO-3.mrt" once trimmed. The check
            // below rejects any name holding separators or other invalid file-name characters, so
            // the name cannot point outside ReportStyle.
            string reportName = string.Format("{0}-{1}.mrt", this.BillType.Trim(), this.RdlcId.Trim());
            if (reportName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show("参数异常，打印失败？");
                this.Close();
                return;
            }
            string path = Application.StartupPath + "\\ReportStyle\\" + reportName;
            // The cached file's creation time is sent as a yyyyMMddHHmmss version string. If no
            // file exists, the version is empty. Either way, the server decides whether
            // report_style carries template bytes.
            if (File.Exists(path))
            {
                FileInfo cachedFile = new FileInfo(path);
                RdlcVersion = cachedFile.CreationTime.ToString("yyyyMMddHHmmss");
            }
            // With IsView 0, the server is expected to return main and body tables. Otherwise it
            // returns a DataSet for the ParameterId variant, and the binding step below follows
            // the same split.
            ResponsePacket response = this.IsView == 0 ? new BLLPrint().GetPrintInfo(this.BillType, this.BillId, this.RdlcId,RdlcVersion)
                : new BLLPrint().GetPrintInfo(this.BillType, this.BillId, this.RdlcId, RdlcVersion, this.IsView, this.ParameterId);
            if (response.State > 0)
            {
                StiReport report = new StiReport();
                DataTable dtStyle = response.GetResultItemValue("report_style") as DataTable;
                byte[] styleBytes = new byte[0];
                // Template bytes are written to the cache only when the first style row has a
                // non-empty "reports" value. Otherwise styleBytes stays empty and the cached file at path
                // is loaded instead.
                if (dtStyle != null && dtStyle.Rows.Count > 0 && !dtStyle.Rows[0]["reports"].ToString().Equals(""))
                {
                    styleBytes = (byte[])dtStyle.Rows[0]["reports"];
                    if (styleBytes.Length > 0)
                    {
                        if (!Directory.Exists(Application.StartupPath + "\\ReportStyle\\"))
                        {
                            Directory.CreateDirectory(Application.StartupPath + "\\ReportStyle\\");
                        }
                        MemoryStream ms = new MemoryStream(styleBytes);
                        // FileMode.Create truncates any older cached template, so the file always
                        // holds exactly the bytes just received.
                        FileStream file = new FileStream(path, FileMode.Create);
                        ms.WriteTo(file);
                        ms.Close();
                        file.Close();
                        ms = null;
                        file = null;  //释放资源
                        FileInfo fi = new FileInfo(path);
                        // The creation and write times are set to the server's edit date, not the
                        // download time. The version sent on the next run therefore matches the
                        // server's edit date. An empty editdate leaves the file times as written.
                        string styleVersion = _c.IfNull(Zenberex.VCS_SAAS.Common.Utils.ToStr(dtStyle.Rows[0]["editdate"]));
                        if (!string.IsNullOrEmpty(styleVersion.Trim()))
                        {
                            fi.CreationTime = DateTime.Parse(styleVersion);
                            // Mono 不能设置创建时间，它取修改时间与状态改变时间中较早者为创建时间
                            fi.LastWriteTime = DateTime.Parse(styleVersion);
                        }
                    }
                }

                // Fresh bytes load straight from memory. Otherwise the template comes from the
                // cached file; if that file does not exist either, Load fails.
                if (styleBytes.Length > 0)
                {
                    report.Load(styleBytes);
                }
                else
                {
                    report.Load(path);
                }
                // 1.先查看程序运行目录 dll\\****.dll是否存在，存在直接读取它产生报表

                string cacheReportPath = Path.Combine(".", "\\ReportStyle\\");
                // The cache name comes from the loaded report, so the compiled assembly file is
                // tied to that template's content. The compiled DLL is stored next to the .mrt
                // files in ReportStyle.
                string successCompileReportPath = Path.Combine(cacheReportPath, report.GetReportAssemblyCacheName());

                // If a matching compiled assembly exists, the report is rebuilt from it, skipping
                // compilation. Otherwise Compile writes the assembly there for the next run.
                if (System.IO.File.Exists(Application.StartupPath + successCompileReportPath))
                {
                    // 说明之前缓存成功，直接读取缓存文件
                    Application.DoEvents();
                    report = Stimulsoft.Report.StiReport.GetReportFromAssembly(Application.StartupPath + successCompileReportPath);
                }
                else
                {
                    // 2.不存在缓存，编译当前rdlc文件为DLL文件
                    Application.DoEvents();
                    if (!System.IO.Directory.Exists(Application.StartupPath + "\\ReportStyle\\"))
                    {
                        System.IO.Directory.CreateDirectory(Application.StartupPath + "\\ReportStyle\\");
                    }
                    report.Compile(Application.StartupPath + successCompileReportPath);
                }

                // Main and body data are registered under the names the server returns, which the
                // template's data sources refer to. This follows the cache step, whose compiled
                // report replaces the one loaded above.
                if (this.IsView == 0)
                {
                    report.RegData(_c.ToString(response.GetResultItemValue("main_name")), response.GetResultItemValue("main_data") as DataTable);
                    report.RegData(_c.ToString(response.GetResultItemValue("body_name")), response.GetResultItemValue("body_data") as DataTable);
                }
                else
                {
                    // 同 StyleEdit：数据集的表依次注册为 Datatable_Report、Datatable_Report1…
                    DataSet ds = response.GetResultItemValue("ds") as DataSet;
                    // The first table must exist; ds.Tables[0] is indexed without a count check.
                    // Tables 1..n-1 follow as Datatable_Report1, Datatable_Report2, and so on.
                    report.RegData("Datatable_Report", ds.Tables[0]);
                    for (int i = 1; i < ds.Tables.Count; i++)
                    {
                        report.RegData("Datatable_Report" + i, ds.Tables[i]);
                    }
                }

                Application.DoEvents();
                // Rendering happens before the report is handed to the viewer, so the viewer shows
                // finished pages starting from the first.
                report.Render(true);
                this.stiViewerControl1.Report = report;
                this.stiViewerControl1.FirstPage();

            }
            else
            {
                MessageBox.Show(response.Message);
                this.Close();
            }

        }

    }




    /// <summary>
    /// Static configuration and data helpers shared by the application. State lives in the exe
    /// config file, in two fields for the current company and in a cached user parameter table.
    /// </summary>
    public static class AppUtil
    {
        /// <summary>
        /// Cached result of GetUserParameters. It is refetched whenever it is null or has no rows.
        /// </summary>
        private static DataTable _userParameters;

        /// <summary>
        /// 询配地址
        /// </summary>
        public static string XunPeiSoaUrl
        {
            // Any exception while reading the setting gives an empty string. A missing key gives
            // null.
            get
            {
                try
                {
                    return System.Configuration.ConfigurationManager.AppSettings["XunPei.SOA.URL"];
                }
                catch
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// 前置EPC地址
        /// </summary>
        public static string BarCodeSoaUrl
        {
            // When use.local is 1 and BarCode.SOA.URL.LOCAL is non-empty, the local address wins.
            // Otherwise BarCode.SOA.URL is returned, which may be null if the key is absent.
            get
            {
                try
                {
                    string rtnValue = System.Configuration.ConfigurationManager.AppSettings["BarCode.SOA.URL"];
                    if (XFrame.Util._c.ToInt(System.Configuration.ConfigurationManager.AppSettings["use.local"]) == 1)
                    {
                        string localSOAUrl = XFrame.Util._c.IfNull(System.Configuration.ConfigurationManager.AppSettings["BarCode.SOA.URL.LOCAL"]);
                        if (!string.IsNullOrEmpty(localSOAUrl))
                        {
                            return localSOAUrl;
                        }
                    }
                    return rtnValue;
                }
                catch
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// 官方EPC地址
        /// </summary>
        public static string EpcSoaUrl
        {
            get
            {
                try
                {
                    return System.Configuration.ConfigurationManager.AppSettings["EPC.SOA.URL"];
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// The setter stores the token through SaveConfig, and the getter reads it back from
        /// appSettings.
        /// </summary>
        public static string LocalToken
        {
            get
            {
                try
                {
                    return System.Configuration.ConfigurationManager.AppSettings["LoginToken"];
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                SaveConfig("LoginToken", value.ToString());
            }
        }

        //是否写调用日志
        public static void WriteLog(string log)
        {
            bool canWriteLog = _c.IfNull(System.Configuration.ConfigurationManager.AppSettings["IsWriteLog"]).
                Equals("1", StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// _c.ToInt converts the stored string, so the getter reads the saved config value each
        /// time rather than a field.
        /// </summary>
        public static int CurrentRentId
        {
            get
            {
                return _c.ToInt(System.Configuration.ConfigurationManager.AppSettings["Rent"]);
            }
            set
            {
                SaveConfig("Rent", value.ToString());
            }
        }

        /// <summary>
        /// The setter clears the cached company ID and mall domain, saves the chain, then reloads
        /// both from the server. GetCompanyByCurrentChain reads CurrentChainId back from config, so
        /// it depends on SaveConfig refreshing appSettings first. If the call fails, the ID stays 0
        /// and the domain stays empty.
        /// </summary>
        public static int CurrentChainId
        {
            get
            {
                return _c.ToInt(System.Configuration.ConfigurationManager.AppSettings["Chain"]);
            }
            set
            {
                _currentMallDomain = string.Empty;
                _currentZenberexId = 0;
                SaveConfig("Chain", value.ToString());
                GetCompanyByCurrentChain();
            }
        }

        public static int CurrentUserId
        {
            get
            {
                return _c.ToInt(System.Configuration.ConfigurationManager.AppSettings["User"]);
            }
            set
            {
                SaveConfig("User", value.ToString());
            }
        }

        /// <summary>
        /// Unlike the other user properties, DcsUserId lives only in memory and is not saved to
        /// config.
        /// </summary>
        public static int DcsUserId { get; set; }

        public static string CurrentUserCode
        {
            get
            {
                return _c.IfNull(System.Configuration.ConfigurationManager.AppSettings["Code"]);
            }
            set
            {
                SaveConfig("Code", value.ToString());
            }
        }

        /// <summary>
        /// 当前客户端企业ID
        /// </summary>
        private static int _currentZenberexId = 0;
        /// <summary>
        /// Set only by GetCompanyByCurrentChain and cleared by the CurrentChainId setter. It is
        /// embedded in the generated QR-code links.
        /// </summary>
        public static int CurrentZenberexId { get { return _currentZenberexId; } }

        /// <summary>
        /// Holds the mall second-level domain returned as "sld", used as the host prefix of the
        /// 本店电商二维码 link.
        /// </summary>
        private static string _currentMallDomain = string.Empty;
        /// <summary>
        /// 当前客户端商城域名
        /// </summary>
        public static string CurrentMallDomain { get { return _currentMallDomain; } }

        /// <summary>
        /// Reads the MS SQL settings from config/EnsuretheDBSetting.config under the application
        /// folder. Any read or parse failure yields a default MsSQLDBSetting. The setter writes
        /// only MsSQLDBSetting instances and ignores other IDBSetting types.
        /// </summary>
        public static IDBSetting EnsuretheDBSetting
        {
            get
            {
                IDBSetting rtnValue;
                try
                {
                    string path = FileUtil.CombinePath(EnvironmentUtil.FolderPath4App, "config/EnsuretheDBSetting.config");
                    rtnValue = _c.XmlFile2Object<MsSQLDBSetting>(path);
                }
                catch
                {
                    rtnValue = new MsSQLDBSetting();
                }
                return rtnValue;
            }
            set
            {
                if (value is MsSQLDBSetting)
                {
                    string path = FileUtil.CombinePath(EnvironmentUtil.FolderPath4App, "config/EnsuretheDBSetting.config");
                    _c.Object2XmlFile(value, path);
                }
            }
        }

        public static DataTable UserParameters
        {
            get
            {
                // An empty table from a failed request is not cached, so each access retries until
                // rows come back.
                if (AppUtil._userParameters == null || AppUtil._userParameters.Rows.Count <= 0)
                {
                    AppUtil._userParameters = GetUserParameters();
                }
                return AppUtil._userParameters;
            }
        }

        public const string LABEL_MODEL_FOLDER_DIV = "labelModel/div";
        public const string LABEL_MODEL_FOLDER_PART = "labelModel/part";
        public const string LABEL_MODEL_FOLDER_COMPILED = "CompiledReports";

        public static string GetStyleSaveFolder(BillType bt)
        {
            string folder = EnvironmentUtil.FolderPath4App;
            // Codes "XX" and "STK" use labelModel/div, and every other code uses labelModel/part.
            // The folder is created on demand, so callers always get an existing path.
            switch (bt.Code)
            {
                case "XX":
                case "STK":
                    folder = FileUtil.CombinePath(folder, LABEL_MODEL_FOLDER_DIV);
                    break;
                default:
                    folder = FileUtil.CombinePath(folder, LABEL_MODEL_FOLDER_PART);
                    break;
            }
            if (!FileUtil.ExistsFolder(folder))
            {
                FileUtil.CreateFolder(folder);
            }

            return folder;
        }

        public static List<FileInfo> GetPrintStyles(BillType bt)
        {
            // Collects .mrt files from the bill type's style folder and then from the application
            // folder. If the first search returns null, an empty list is returned and the
            // application folder is not searched.
            List<FileInfo> rtnValue = FileUtil.FindFiles(AppUtil.GetStyleSaveFolder(bt), "*.mrt", false);
            if (rtnValue == null) return new List<FileInfo>();
            rtnValue.AddRange(FileUtil.FindFiles(EnvironmentUtil.FolderPath4App, "*.mrt", false));
            List<FileInfo> items = new List<FileInfo>();
            foreach (FileInfo fi in rtnValue)
            {
                // Templates whose names contain 采购-, 退货- or 移仓-, and the four 货架位 layouts
                // (compared case-insensitively), are left out of the list.
                if (fi.Name.Contains("采购-") || fi.Name.Contains("退货-") || fi.Name.Contains("移仓-")
                    || fi.Name.Equals("货架位6x4.mrt", StringComparison.CurrentCultureIgnoreCase)
                    || fi.Name.Equals("货架位7x4.mrt", StringComparison.CurrentCultureIgnoreCase)
                    || fi.Name.Equals("货架位7x5.mrt", StringComparison.CurrentCultureIgnoreCase)
                    || fi.Name.Equals("货架位8x5.mrt", StringComparison.CurrentCultureIgnoreCase)
                    ) continue;
                items.Add(fi);
            }
            return items;
        }

        /// <summary>
        /// Adds the key if absent, otherwise overwrites it, then saves the exe config. It returns
        /// false on any exception, including when the config file cannot be written.
        /// </summary>
        public static bool SaveConfig(string key, string value)
        {
            try
            {
                System.Configuration.Configuration conf = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
                System.Configuration.KeyValueConfigurationElement setting = conf.AppSettings.Settings[key];
                if (setting == null)
                { conf.AppSettings.Settings.Add(key, value); }
                else
                {
                    setting.Value = value;
                }
                conf.Save();
                // 保存后重新读取配置（Mono 的 AppSettings 只读且缓存首次读取的配置）
                System.Configuration.ConfigurationManager.RefreshSection("appSettings");
                // Both reflection lookups use null-conditional calls. If the non-public property
                // or the cfg field does not exist on the running framework, this step does nothing
                // and the method still returns true.
                object configSystem = typeof(System.Configuration.ConfigurationManager).GetProperty("ConfigurationSystem", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)?.GetValue(null, null);
                configSystem?.GetType().GetField("cfg", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.SetValue(configSystem, null);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Matches one or more characters in the CJK range 一 to 龥. It is used to test whether text
        /// contains Chinese.
        /// </summary>
        public static readonly System.Text.RegularExpressions.Regex REG_INCLUDE_CHN = new System.Text.RegularExpressions.Regex("[一-龥]+");

        /// <summary>
        /// 处理条码需要的表格数据
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static System.Data.DataTable GenBarCodePrintTable(System.Data.DataTable source)
        {
            string batchCode = "";
            if (source == null)
            {
                return null;
            }
            // The copy lets columns be added and cells filled without touching the source. Clone
            // then takes the widened schema with no rows.
            source = source.Copy();
            bool containsPart = source.Columns.Contains("prodcode");
            bool containsProdId = source.Columns.Contains("prodid");
            bool containWhId = source.Columns.Contains("whid");
            bool containStkId = source.Columns.Contains("stkid");
            if (containsPart)
            {
                if (!source.Columns.Contains("汽配云统一二维码")) { source.Columns.Add(new System.Data.DataColumn("汽配云统一二维码", typeof(string))); }
            }
            if (containsPart)
            {
                if (containsProdId)
                {
                    if (!source.Columns.Contains("本店电商二维码")) { source.Columns.Add(new System.Data.DataColumn("本店电商二维码", typeof(string))); }
                }
            }
            if (containWhId)
            {
                if (containStkId)
                {
                    if (!source.Columns.Contains("仓位统一二维码")) { source.Columns.Add(new System.Data.DataColumn("仓位统一二维码", typeof(string))); }
                }
            }
            if (containsProdId)
            {
                if (!source.Columns.Contains("小程序二维码")) { source.Columns.Add(new System.Data.DataColumn("小程序二维码", typeof(string))); }
            }
            string writeSwitch = ConfigurationManager.AppSettings["WriteLine"];
            DataTable rtnValue = source.Clone();
            foreach (DataRow dr in source.Rows)
            {
                if (containsProdId)
                {
                    if (containsPart)
                    {
                        try
                        {
                            // A missing 批次条码 column throws, the exception is caught, and batchCode
                            // keeps its previous value. When non-empty, it is added as a batchcode
                            // query parameter.
                            batchCode = _c.ToString(dr["批次条码"]);
                        }
                        catch { }
                        dr["汽配云统一二维码"] = string.Format("https://r.labelhub.example?a=p&pcd={0}&pid={1}&x={2}", dr["prodcode"], dr["prodid"], CurrentZenberexId);
                        if (!string.IsNullOrEmpty(batchCode))
                        {
                            dr["汽配云统一二维码"] = string.Format("https://r.labelhub.example?a=p&pcd={0}&pid={1}&x={2}&batchcode={3}", dr["prodcode"], dr["prodid"], CurrentZenberexId, batchCode);
                        }
                        dr["本店电商二维码"] = string.Format("http://{0}.labelhub.example?pcd={1}&pid={2}", CurrentMallDomain, dr["prodcode"], dr["prodid"]);
                    }
                }
                if (containWhId)
                {
                    if (containStkId)
                    {
                        dr["仓位统一二维码"] = string.Format("https://r.labelhub.example?a=hj&id={0}&c={1}&x={2}", dr["whid"], dr["stkid"], CurrentZenberexId);
                    }
                }
                if (containsProdId)
                {
                    dr["小程序二维码"] = string.Format("https://{0}.labelhub.example/weidian/Product/MiniProductDetailPage?pid={1}", CurrentZenberexId, dr["prodid"]);
                }
                // 打印张数 is rounded up, so 2.3 gives three imported rows. A value of 0 or below, or
                // one that converts to 0, drops the row entirely.
                decimal copies = System.Math.Ceiling(_c.ToDecimal(dr["打印张数"]));
                if (copies <= 0)
                {
                    continue;
                }
                for (int i = 0; i < copies; i++)
                {
                    rtnValue.ImportRow(dr);

                }
                // When the WriteLine setting is exactly "true", an odd copy count gets one blank
                // row appended. Three copies thus take four rows, and each source row occupies an
                // even number of rows.
                if (writeSwitch == "true")
                {

                    if (copies % 2 != 0)
                    {
                        rtnValue.Rows.Add(rtnValue.NewRow());
                    }
                }
            }
            return rtnValue;
        }
        //用chainId 获取CompanyId和MallDomain
        private static void GetCompanyByCurrentChain()
        {
            RequestPacket request = new RequestPacket("CompanyAction.GetCompanyInfoByChainId");
            request.SetParameter("chainid", CurrentChainId);
            request.SetParameter("rentid", CurrentRentId);
            DataCenterServerCaller caller = new DataCenterServerCaller();
            ResponsePacket response = caller.Entrance(request);
            if (response.State > 0)
            {
                _currentZenberexId = _c.ToInt(response.GetResultItemValue("companyid"));
                _currentMallDomain = _c.IfNull(response.GetResultItemValue("sld"));
            }
        }

        /// <summary>
        /// Requests four named parameters for the current chain, rent and user from the BarCode
        /// service. A failed State returns an empty table. A successful response returns the "dt"
        /// item, or null if that item is not a DataTable.
        /// </summary>
        public static DataTable GetUserParameters()
        {
            RequestPacket request = new RequestPacket("CommonAction.GetUserParameterBarCode");            
            request.SetParameter("chainid", CurrentChainId);
            request.SetParameter("rentid", CurrentRentId);
            request.SetParameter("keys", "SALEVIEWFPRICE,VENDORSECRET,ISSELECTPURPRICE,PurchaseShowPriceLevel");
            request.SetParameter("userId", CurrentUserId);
            BelreMexERPServerCaller caller = new BelreMexERPServerCaller(CurrentRentId, AppUtil.BarCodeSoaUrl);
            ResponsePacket response = caller.Entrance(request);
            if (response.State <= 0)
            {
                return new DataTable();
            }
            return response.GetResultItemValue("dt") as DataTable;
        }

        /// <summary>
        /// Saves each column's Name, Width and DisplayIndex as XML in
        /// Config/&lt;configName&gt;.config under the application folder, for SetDisplayConfig to
        /// read back.
        /// </summary>
        public static bool SaveDisplayConfig(DataGridView gv, string configName)
        {
            List<ColumnItem> listColumn = new List<ColumnItem>();
            for (int i = 0; i < gv.Columns.Count; i++)
            {
                listColumn.Add(new ColumnItem() { Name = gv.Columns[i].Name, Width = gv.Columns[i].Width, DisplayIndex = gv.Columns[i].DisplayIndex });
            }
            string path = XFrame.Util.EnvironmentUtil.FolderPath4App + "/Config/" + configName + ".config";
            return _c.Object2XmlFile(listColumn, path);
        }

        /// <summary>
        /// Columns are matched by name, so columns added or removed since saving are simply
        /// skipped. Errors from setting a single column, such as a saved DisplayIndex beyond the
        /// current column count, are swallowed, and the remaining columns are still applied.
        /// </summary>
        public static void SetDisplayConfig(DataGridView gv, string configName)
        {
            string path = XFrame.Util.EnvironmentUtil.FolderPath4App + "/Config/" + configName + ".config";
            List<ColumnItem> savedColumns = _c.XmlFile2Object<List<ColumnItem>>(path);
            if (savedColumns != null && savedColumns.Count > 0)
            {
                for (int i = 0; i < gv.Columns.Count; i++)
                {
                    ColumnItem column = MatchColumnItem(savedColumns, gv.Columns[i].Name);
                    if (column != null)
                    {
                        try
                        {
                            gv.Columns[i].DisplayIndex = column.DisplayIndex;
                            gv.Columns[i].Width = column.Width;
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// 提交表格当前行的修改（Mono 下代码改写当前行的单元格，如清零、张数、包装数，该行仍在编辑中，
        /// 复制数据行时取到的还是旧值）
        /// </summary>
        public static void EndGridEdit(DataGridView gv)
        {
            // Without a data source or binding context there is no pending edit to commit, so
            // nothing is done.
            if (gv.DataSource != null && gv.BindingContext != null)
            {
                gv.BindingContext[gv.DataSource, gv.DataMember].EndCurrentEdit();
            }
        }

        /// <summary>
        /// A linear search where the first item with an equal name wins. Duplicate names in the
        /// saved file are therefore ignored after the first.
        /// </summary>
        private static ColumnItem MatchColumnItem(List<ColumnItem> listColumn, string name)
        {
            foreach (ColumnItem item in listColumn)
            {
                if (item.Name == name) return item;
            }
            return null;
        }

        /// <summary>
        /// 获取系统参数中某个具体的值
        /// </summary>
        public static string GetSystemUerParamenters(string keyword)
        {
            RequestPacket request = new RequestPacket("CommonAction.GetUserParameter");
            request.SetParameter("chainid", CurrentChainId);
            request.SetParameter("rentid", CurrentRentId);
            request.SetParameter("keyword", keyword);
            BelreMexERPServerCaller caller = new BelreMexERPServerCaller(CurrentRentId, AppUtil.BarCodeSoaUrl);
            ResponsePacket response = caller.Entrance(request);
            if (response.State <= 0)
            {
                return "0";
            }
            return response.GetResultItemValue("parameterValue").ToString();
        }
    }
}
