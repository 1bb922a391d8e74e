// Issue H's jobs: the web page's requests to the print service (FrmMain.Receiver over a real WebSocket), the port
// fallback, the session a HEARTBEAT hands on, and what Printer opens for a print request.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Client.BELROBEX;
using Client.Tests;
using Client.BELROBEX.BLL;
using Client.BELROBEX.Forms;
using log4net.Appender;
using log4net.Config;
using Newtonsoft.Json;
using Xunit;

namespace JalnoVan.Tests
{
    /// <summary>
    /// In the same collection as the phone tests: they share the ErpFixture and never run side by
    /// side, which matters because both change AppUtil's static session.
    /// </summary>
    [Collection("jalnovan")]
    public class PrintServiceTests
    {
        /// <summary>
        /// The session token sent as tt; the heartbeat and template list tests expect to find it
        /// again in AppUtil.Token and in the list's arguments.
        /// </summary>
        private const string Token = "8f14e45fceea167a5a36dedd4bea2543";

        public PrintServiceTests(ErpFixture erp)
        {
            // Each test starts with no session, so the heartbeat tests can tell exactly what a
            // heartbeat set.
            AppUtil.RentId = AppUtil.ChainId = AppUtil.ErpUserId = 0;
            AppUtil.Token = null;
        }

        internal static string Request(string action, string datas)
        {
            // The anonymous type's member names become the JSON keys action and datas, the shape
            // the service parses.
            return JsonConvert.SerializeObject(new { action, datas });
        }

        /// <summary>
        /// The page's heartbeat: company and branch DES-encrypted as the ERP sends them.
        /// </summary>
        internal static string Heartbeat(string xid)
        {
            // rid and cid are sent encrypted, uid and xid in plain text. The heartbeat tests show
            // rid 5022, cid 621, uid 11 and tt reaching AppUtil, and show that xid "0" leaves the
            // session unset.
            return JsonConvert.SerializeObject(new { action = "HEARTBEAT", datas = "1", xid, rid = Encrypt("5022"), cid = Encrypt("621"), uid = "11", tt = Token });
        }

        private static string Encrypt(string text)
        {
            // DES with the provider's defaults (CBC mode, PKCS7 padding), the key taken from the
            // string's UTF-8 bytes and a fixed 8-byte IV, then Base64. Key and IV must match the
            // service's decryption, or rid and cid come out wrong.
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(des.CreateEncryptor(Encoding.UTF8.GetBytes("YOUR_DES"), new byte[] { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF }).TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// A print request for sales bill 9001 with template 2 (printer "HP LaserJet 前台"), its data in tabledata as
        /// the ERP's print data gives it: background printing (IsRDLCPrint 2) takes a data set with its Style row,
        /// the other modes main and body tables by name.
        /// </summary>
        internal static string BillRequest(bool background)
        {
            // GetPrintInfo runs with rent 5022 in AppUtil, and the rent is reset to 0 afterwards,
            // so tests that expect an empty session are not affected by building a request.
            AppUtil.RentId = 5022;
            var info = new BLLPrint().GetPrintInfo("SS", "9001", "2", "", 0, "");
            AppUtil.RentId = 0;
            DataTable style = (DataTable)info.GetResultItemValue("report_style");
            DataTable main = (DataTable)info.GetResultItemValue("main_data");
            DataTable body = (DataTable)info.GetResultItemValue("body_data");
            // rdlcid 2 picks template 2, and num 2 is the copy count the background print test
            // finds as Copies: 2.
            var keys = new Dictionary<string, string> { { "billtype", "SS" }, { "rdlcid", "2" }, { "num", "2" } };
            var items = new List<object> { new { Key = "dtReportStyle", Value = Xml(style) } };
            DataSet ds = new DataSet();
            if (background)
            {
                keys["IsRDLCPrint"] = "2";
                // Background printing finds its tables through this Style row: header data named
                // Main, body data named Body, and an empty child name.
                DataTable names = ds.Tables.Add("Style");
                names.Columns.Add("headerdata");
                names.Columns.Add("bodydata");
                names.Columns.Add("childname");
                names.Rows.Add("Main", "Body", "");
                // Renamed before being copied into ds below, so the copies carry these names.
                main.TableName = "Table1";
                body.TableName = "Table";
            }
            else
            {
                // The other modes send the bill's flag and order id, plus each table's name and
                // XML as separate items.
                keys["flagid"] = "SS";
                keys["orderid"] = "9001";
                items.Add(new { Key = "main_name", Value = main.TableName });
                items.Add(new { Key = "main_data", Value = Xml(main) });
                items.Add(new { Key = "body_name", Value = body.TableName });
                items.Add(new { Key = "body_data", Value = Xml(body) });
            }
            // Copies are added because a DataTable already owned by a DataSet cannot join another;
            // this also leaves info's tables as they were.
            ds.Tables.Add(main.Copy());
            ds.Tables.Add(body.Copy());
            StringWriter w = new StringWriter();
            // WriteSchema puts the column definitions in the XML, so the receiver can rebuild
            // typed tables rather than plain strings.
            ds.WriteXml(w, XmlWriteMode.WriteSchema);
            items.Add(new { Key = "dsReport", Value = w.ToString() });
            // tabledata is itself a JSON string inside the request's JSON: a list of Key/Value
            // pairs.
            keys["tabledata"] = JsonConvert.SerializeObject(items);
            return JsonConvert.SerializeObject(keys);
        }

        private static string Xml(DataTable table)
        {
            StringWriter w = new StringWriter();
            table.WriteXml(w, XmlWriteMode.WriteSchema);
            return w.ToString();
        }

        [Fact]
        public void Mac_replies_this_machines_network_card()
        {
            using (Service service = new Service())
            using (Page page = service.Connect())
            {
                string mac = page.Ask(Request("MAC", "x"));
                // PhysicalAddress.ToString gives hex digits with no separators, so the colons are
                // removed before comparing.
                Assert.Contains(mac.Replace(":", ""), NetworkInterface.GetAllNetworkInterfaces().Select(n => n.GetPhysicalAddress().ToString()));
                Assert.NotEqual("", mac);
                // currentmac returns the same address wrapped in a reply that uses single quotes.
                Assert.Equal("{'action':'currentmac','mac':'" + mac + "'}", page.Ask(Request("currentmac", "x")));
            }
        }

        [Fact]
        public void Lanip_replies_this_machines_lan_address()
        {
            using (Service service = new Service())
            using (Page page = service.Connect())
            {
                string ip = page.Ask(Request("LANIP", "x"));
                // Any non-loopback IPv4 unicast address of any interface is accepted.
                Assert.Contains(ip, NetworkInterface.GetAllNetworkInterfaces().SelectMany(n => n.GetIPProperties().UnicastAddresses)
                    .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a.Address)).Select(a => a.Address.ToString()));
                Assert.Equal("{'action':'currentlanip','lanip':'" + ip + "'}", page.Ask(Request("CURRENTLANIP", "x")));
            }
        }

        [Fact]
        public void Any_other_action_replies_success_and_logs_the_connection()
        {
            using (Service service = new Service())
            using (Page page = service.Connect())
            {
                // ping stands for any action the service has no handler of its own for.
                Assert.Equal("success", page.Ask(Request("ping", "x")));
                Assert.Contains("连接成功！当前连接数：1", service.Log);
                Assert.Contains("打印服务已成功启动！", service.Log);
            }
        }

        [Fact]
        public void A_page_from_another_site_is_closed_and_the_ERP_sites_page_is_served()
        {
            // One page sends a foreign Origin; the other sends the scheme, host and port of
            // BarCode.SOA.URL, the ERP's own site.
            using (Service service = new Service())
            using (Page other = service.Connect("http://shop.example.com"))
            using (Page erp = service.Connect(new Uri(ConfigurationManager.AppSettings["BarCode.SOA.URL"]).GetLeftPart(UriPartial.Authority)))
            {
                // The foreign page must be closed within 10 seconds, and the count never reaching
                // 2 shows it was not counted as a connection.
                Assert.True(other.Closed(10000), "the other site's page stays connected");
                Assert.Equal("success", erp.Ask(Request("ping", "x")));
                Assert.Contains("连接成功！当前连接数：1", service.Log);
                Assert.DoesNotContain("当前连接数：2", service.Log);
            }
        }

        [Fact]
        public void Closing_the_window_minimises_it_but_a_logoff_or_shutdown_closes_it()
        {
            using (Service service = new Service())
            {
                // Closing from the UI thread turns into minimising: the message loop still runs a
                // second later and the window stays visible.
                service.OnUi(() => { service.Main.Close(); return 0; });
                Assert.True(service.Running(1000), "the print service ended");
                Assert.True(service.OnUi(() => service.Main.Visible)); // minimised (Xvfb has no window manager to show it)
                FormClosingEventArgs shutdown = new FormClosingEventArgs(CloseReason.WindowsShutDown, false);
                // OnFormClosing is protected, so it is called by reflection with a WindowsShutDown
                // reason; Cancel must stay false so the session can end.
                service.OnUi(() => typeof(Form).GetMethod("OnFormClosing", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service.Main, new object[] { shutdown }));
                Assert.False(shutdown.Cancel, "the window stops Windows from ending the session");
            }
        }

        [Fact]
        public void Empty_action_or_datas_and_bad_json_get_no_reply_but_a_log_line()
        {
            using (Service service = new Service())
            using (Page page = service.Connect())
            {
                // An empty action, an empty datas and JSON cut short below each get no reply; if
                // any did, Sync would read that reply instead of its own success.
                page.Send(Request("", "x"));
                page.Send(Request("MAC", ""));
                page.Send("{\"action\":\"MAC\"");
                page.Sync(); // the first reply is the sync's own
                // The request with empty datas is logged as received, and the broken one is logged
                // with the JSON reader's error.
                Assert.Contains("{\"action\":\"MAC\",\"datas\":\"\"}", service.Log);
                Assert.Contains("Unexpected end of content", service.Log);
            }
        }

        [Fact]
        public void Heartbeat_hands_the_session_on()
        {
            using (Service service = new Service())
            using (Page page = service.Connect())
            {
                page.Send(Heartbeat("7"));
                page.Sync();
                // rid and cid decrypt to 5022 and 621, uid gives 11, and tt gives the token.
                Assert.Equal(new object[] { 5022, 621, 11, Token }, new object[] { AppUtil.RentId, AppUtil.ChainId, AppUtil.ErpUserId, AppUtil.Token });
            }
        }

        [Fact]
        public void Heartbeat_without_a_user_is_ignored()
        {
            using (Service service = new Service())
            using (Page page = service.Connect())
            {
                page.Send(Heartbeat("0"));
                page.Sync();
                // xid 0 means no user, so every session field keeps the value the constructor
                // reset it to.
                Assert.Equal(new object[] { 0, 0, 0, null }, new object[] { AppUtil.RentId, AppUtil.ChainId, AppUtil.ErpUserId, AppUtil.Token });
            }
        }

        [Fact]
        public void Print_in_the_background_prints_the_bill()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Printed");
            Directory.CreateDirectory(folder);
            string[] before = Directory.GetFiles(folder);
            using (Service service = new Service())
            using (Page page = service.Connect())
            {
                page.Send(Request("PRINT", BillRequest(true)));
                string printed = null;
                // Polls Printed every 100 ms for up to 20 seconds for a file that was not there
                // before.
                for (DateTime end = DateTime.Now.AddSeconds(20); printed == null && DateTime.Now < end; Thread.Sleep(100))
                {
                    printed = Directory.GetFiles(folder).Except(before).FirstOrDefault();
                }
                Assert.NotNull(printed);
                // A short pause so the file is fully written before it is read.
                Thread.Sleep(200);
                string text = File.ReadAllText(printed);
                // The printer name comes from template 2 and the copy count from num.
                Assert.Contains("Printer: HP LaserJet 前台", text);
                Assert.Contains("Copies: 2", text);
                Assert.Contains("SS20240601001", text);
                // Background printing opens no preview window.
                Assert.Empty(service.OnUi(() => Application.OpenForms.OfType<BrowserPrintBill>().ToArray()));
            }
        }

        [Fact]
        public void Print_without_a_template_is_refused_and_the_service_keeps_running()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Printed");
            Directory.CreateDirectory(folder);
            string[] before = Directory.GetFiles(folder);
            using (Service service = new Service())
            using (Page page = service.Connect())
            {
                // rdlcid 0 names no template, so the service refuses the job.
                page.Send(Request("PRINT", JsonConvert.SerializeObject(new { billtype = "SS", rdlcid = "0", IsRDLCPrint = "2", tabledata = "[]" })));
                // The refusal is the modal form that is not a bill preview.
                Form refusal = service.WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && !(f is BrowserPrintBill)));
                // Setting DialogResult ends the modal dialog's loop.
                service.OnUi(() => { refusal.DialogResult = DialogResult.OK; return 0; });
                // A MAC reply after the refusal shows the socket is still being served.
                Assert.NotEqual("", page.Ask(Request("MAC", "x")));
                Assert.True(service.Running(2000), "the print service ended");
                Assert.Empty(service.OnUi(() => Application.OpenForms.OfType<BrowserPrintBill>().ToArray()));
                Assert.Empty(Directory.GetFiles(folder).Except(before));
            }
        }

        [Fact]
        public void Printwith_previews_the_bill_with_its_source_and_watermark()
        {
            using (Service service = new Service())
            using (Page page = service.Connect())
            {
                // PRINTWITH carries source beside action and datas; the non-background request
                // supplies orderid 9001 and the tables by name.
                page.Send(JsonConvert.SerializeObject(new { action = "PRINTWITH", datas = BillRequest(false), source = "mall" }));
                // the print dialog over the preview
                Form dialog = service.WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Text == "打印" && !(f is BrowserPrintBill)));
                BrowserPrintBill bill = service.OnUi(() => Application.OpenForms.OfType<BrowserPrintBill>().Single());
                Assert.Equal("mall", bill.DictionaryArgs["source"]);
                // watermark is not in the request, so this value comes from the service.
                Assert.Equal("1", bill.DictionaryArgs["watermark"]);
                Assert.Equal("9001", bill.DictionaryArgs["orderid"]);
                service.OnUi(() => { dialog.DialogResult = DialogResult.Cancel; return 0; });
                // After the print dialog is cancelled, it closes while the preview stays open.
                service.WaitFor(() => !dialog.Visible && bill.Visible ? bill : null); // the preview stays
                service.OnUi(() => { bill.Close(); return 0; });
            }
        }

        [Fact]
        public void Style_list_request_opens_the_bill_types_templates_with_the_session()
        {
            using (Service service = new Service())
            using (Page page = service.Connect())
            {
                page.Send(Heartbeat("7"));
                // An edit action with flagid opens the template list for that bill type instead of
                // printing.
                page.Send(Request("PRINT", JsonConvert.SerializeObject(new { action = "edit", flagid = "SS", orderid = "9001", isencrypt = "0" })));
                StyleList list = service.WaitFor(() => Application.OpenForms.OfType<StyleList>().FirstOrDefault(f => f.Visible));
                FrmArgs args = list.CurrentFrmArgs;
                // The list's arguments carry the session from the heartbeat sent just before.
                Assert.Equal(new object[] { 5022, 621, 11, Token, "SS" }, new object[] { args.CurrentRentId, args.CurrentChainId, args.CurrentErpUserId, args.CurrentToken, list.BillType });
                DataGridView grid = service.OnUi(() => list.Controls.Find("dGridView", true).OfType<DataGridView>().Single());
                // These are the two templates of bill type SS, from the grid's second column.
                Assert.Equal(new[] { "销售单", "销售单-前台" }, service.OnUi(() => grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).ToArray()));
                service.OnUi(() => { list.Close(); return 0; });
            }
        }

        [Fact]
        public void Speak_says_the_text_through_the_speech_service()
        {
            MemoryAppender speech = new MemoryAppender();
            // Captures log4net output in the speech library's repository; the speech is checked
            // through its log line.
            BasicConfigurator.Configure(log4net.LogManager.GetRepository(typeof(SpeechLib.SpVoice).Assembly), speech);
            using (Service service = new Service())
            using (Page page = service.Connect())
            {
                page.Send(Request("SPEAK", "您有新的订单"));
                // Sync returns once SPEAK has been handled, and the log is read after the service
                // is disposed.
                page.Sync();
            }
            Assert.Contains(speech.GetEvents(), e => e.LoggerName == "SpeechLib" && e.RenderedMessage == "播音：您有新的订单");
        }

        [Fact]
        public void Start_makes_the_call_record_database_in_its_own_folder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "jalnovan-tests-" + Guid.NewGuid().ToString("N"));
            string file = Path.Combine(folder, "sound", "sounds.db");
            // The same save-and-restore of DBer's static path and connection string as PhoneTests,
            // done inline.
            string[] was = { DBer.fileName, (string)Connection.GetValue(null) };
            DBer.fileName = file;
            Connection.SetValue(null, "data source = " + file);
            try
            {
                // CheckFile creates the folder, the file and the SoundList table; a count of 0
                // shows the table exists and is empty.
                DBer.CheckFile();
                Assert.Equal(0L, DBer.ExecuteScalar("select count(1) from SoundList"));
            }
            finally
            {
                DBer.fileName = was[0];
                Connection.SetValue(null, was[1]);
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Reflection handle on DBer's private static connection string; as a static field it is
        /// set before any test uses it.
        /// </summary>
        private static readonly System.Reflection.FieldInfo Connection = typeof(DBer).GetField("connectionStr", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);

        [Fact]
        public void A_second_service_listens_on_26660_when_16660_is_taken()
        {
            // Holds 16660 on loopback, so the service has to fall back.
            TcpListener taken = new TcpListener(IPAddress.Loopback, 16660);
            try
            {
                taken.Start();
            }
            catch (SocketException)
            {
                // If something else already holds the port, the fallback is forced anyway, so the
                // test goes on without a listener of its own.
                taken = null; // already taken by another service
            }
            try
            {
                using (Service service = new Service())
                using (Page page = service.Connect())
                {
                    // The service moved to 26660 and answers requests there.
                    Assert.Equal(26660, service.Port);
                    Assert.Equal("success", page.Ask(Request("ping", "x")));
                }
            }
            finally
            {
                if (taken != null)
                {
                    // Frees the port for the tests that follow.
                    taken.Stop();
                }
            }
        }
    }
}
