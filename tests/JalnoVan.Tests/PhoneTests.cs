// Issue I's jobs: calls on the phone box (device events through FrmMain's window procedure, written to the event file
// the device stand-in follows), the call records (CCBll, SoundList), 启动电话盒子 and STARTCC301, and remote printing
// over the message queue (RemotePrinter, against the broker).
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BelreMex.MQ.ActiveMQ;
using BelreMex.MQ.IThirdPartyMQ.Model;
using Client.BELROBEX;
using Client.Tests;
using Client.BELROBEX.CC301;
using Client.BELROBEX.Cmd;
using Client.BELROBEX.Forms;
using log4net.Appender;
using log4net.Config;
using Xunit;

namespace JalnoVan.Tests
{
    /// <summary>
    /// Shares the ErpFixture collection with the print service tests, so the two classes never run
    /// side by side; both change AppUtil's static session and DBer's static database path.
    /// </summary>
    [Collection("jalnovan")]
    public class PhoneTests : IDisposable
    {
        /// <summary>
        /// DBer keeps its connection string in a private static field, so reflection lets each test
        /// point it at its own database and put the old one back afterwards.
        /// </summary>
        private static readonly FieldInfo Connection = typeof(DBer).GetField("connectionStr", BindingFlags.NonPublic | BindingFlags.Static);
        private readonly string folder = Path.Combine(Path.GetTempPath(), "jalnovan-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initialisers run before the constructor body, so this captures the file name and
        /// connection string in force before the test changes them, and Dispose restores them from
        /// here.
        /// </summary>
        private readonly string[] was = { DBer.fileName, (string)Connection.GetValue(null) };

        /// <summary>
        /// A fresh call record database for each test, made as the program's start makes it.
        /// </summary>
        public PhoneTests(ErpFixture erp)
        {
            // Clears any session a previous test's heartbeat left, so a test that sends no
            // heartbeat really has no logged-in user.
            AppUtil.RentId = AppUtil.ChainId = AppUtil.ErpUserId = 0;
            AppUtil.Token = null;
            DBer.fileName = Path.Combine(folder, "sound", "sounds.db");
            // The file name and the connection string are both set, so creating the file and
            // querying it use the same temporary database.
            Connection.SetValue(null, "data source = " + DBer.fileName);
            // Creates the sound folder, the database and its SoundList table as the program does
            // at start, which Start_makes_the_call_record_database_in_its_own_folder checks on its
            // own.
            DBer.CheckFile();
        }

        public void Dispose()
        {
            DBer.fileName = was[0];
            Connection.SetValue(null, was[1]);
            // Deletes recursively, taking the database and any recordings saved under the
            // temporary folder with it.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The phone box: events as lines of its event file.
        /// </summary>
        private static void Device(params string[] events)
        {
            // Each line is one event, such as RING, CALLERID, OFFHOOK, ONHOOK or STOP, followed by
            // the channel. The path is the CC301.EventFile setting under the test's base folder,
            // and appending keeps the earlier events in the file.
            File.AppendAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["CC301.EventFile"]), events);
        }

        /// <summary>
        /// Polls SoundList every 100 ms for up to 20 seconds, because calls are saved after the
        /// device events arrive. Once there are at least count rows, it returns all of them in
        /// rowid (insertion) order; otherwise it throws TimeoutException.
        /// </summary>
        private static DataRow[] Calls(int count)
        {
            for (DateTime end = DateTime.Now.AddSeconds(20); DateTime.Now < end; Thread.Sleep(100))
            {
                DataTable calls = DBer.ExecuteDatable("select * from SoundList order by rowid");
                if (calls.Rows.Count >= count)
                {
                    return calls.Rows.Cast<DataRow>().ToArray();
                }
            }
            throw new TimeoutException("calls not saved");
        }

        /// <summary>
        /// These are the items of the first top-level menu as the tests use them: index 0 toggles
        /// monitoring, and index 1 opens the call record list.
        /// </summary>
        private static MenuItem PhoneMenu(Service service, int index)
        {
            return service.Main.Menu.MenuItems[0].MenuItems[index];
        }

        [Fact]
        public void Answered_call_is_pushed_to_the_page_recorded_and_saved_with_its_recording()
        {
            MemoryAppender log = new MemoryAppender();
            // Attaches an in-memory appender to the log4net repository of JLogger's assembly, so
            // the message-loop lines can be checked after the service has been disposed.
            BasicConfigurator.Configure(log4net.LogManager.GetRepository(typeof(XFrame.Data.JLogger).Assembly), log);
            using (Service service = new Service())
            using (Page page = service.Connect())
            {
                // The heartbeat gives the session (rent 5022, chain 621, user 11, xid 7) that the
                // saved row must carry; Sync makes sure it is handled before the first device
                // event.
                page.Send(PrintServiceTests.Heartbeat("7"));
                page.Sync();
                // Channel 0 here shows as channel 1 in the log, and the caller id's leading 0 is
                // dropped in the pushed number.
                Device("RING 0", "CALLERID 0 013800138000", "OFFHOOK 0");
                Assert.Equal("{'action':'phone','phone':'13800138000'}", page.Reply());
                // Waits until the window reports a current recording file, so the hang-up below
                // comes after recording has begun.
                service.WaitFor(() => service.Main.CurrentFile);
                Thread.Sleep(1000); // a second on the line
                Device("ONHOOK 0");
                DataRow call = Calls(1).Single();
                // Traces the heartbeat into the row: RENT 5022 from rid, CHAIN 621 from cid,
                // ZENBEREX 7 from xid and USERID 11 from uid. STATE and UPSTATE are 1 here,
                // whereas the missed call has 0 for both.
                Assert.Equal(new object[] { "13800138000", 1L, 5022L, 621L, 7L, 11L, 1L }, new[] { "PHONE", "STATE", "RENT", "CHAIN", "ZENBEREX", "USERID", "UPSTATE" }.Select(c => call[c]).ToArray());
                string file = (string)call["LNAME"];
                Assert.StartsWith(CCHelper.DirectorySound + "13800138000\\", file);
                Assert.True(new FileInfo(file).Length > 44, "the recording has the call's second");
                // The upload lands under the base folder's oss/belremex/sounds, then the rent id
                // and the number, and keeps the recording's file name; SOUNDID holds that location
                // as a file URI.
                string uploaded = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "oss", "belremex", "sounds", "5022", "13800138000", Path.GetFileName(file));
                Assert.Equal(new Uri(uploaded).AbsoluteUri, call["SOUNDID"]);
                Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(uploaded)); // uploaded whole
                // Removed so uploads do not pile up in the shared base folder from run to run.
                File.Delete(uploaded);
            }
            // Read after the service is disposed, so all four events are in. Substring(10) drops
            // the 10-character message-loop prefix, leaving the events in the order the device
            // sent them.
            Assert.Equal(new[] { "通道1：来电响铃", "通道1：接收到来电号码 13800138000", "通道1：电话机摘机", "通道1：电话机挂机" },
                log.GetEvents().Select(e => e.RenderedMessage).Where(m => m.StartsWith("【录音盒子消息循环】")).Select(m => m.Substring(10)).ToArray());
        }

        [Fact]
        public void Missed_call_is_saved_unanswered_without_a_recording()
        {
            using (Service service = new Service())
            using (Page page = service.Connect())
            {
                page.Send(PrintServiceTests.Heartbeat("7"));
                page.Sync();
                // Ringing and a caller id with no OFFHOOK, ended by STOP, make a call that rang
                // out unanswered.
                Device("RING 0", "CALLERID 0 013900139000", "STOP 0");
                DataRow call = Calls(1).Single();
                // This row has STATE 0, an empty LNAME and UPSTATE 0, where the answered call has
                // 1, a file path and 1.
                Assert.Equal(new object[] { "13900139000", 0L, "", 0L }, new[] { "PHONE", "STATE", "LNAME", "UPSTATE" }.Select(c => call[c]).ToArray());
            }
        }

        [Fact]
        public void Caller_id_is_cleaned_and_an_unreadable_one_is_marked_unrecognised()
        {
            using (Service service = new Service())
            using (Page page = service.Connect())
            {
                page.Send(PrintServiceTests.Heartbeat("7"));
                page.Sync();
                // Worked example: the hyphen and the space are removed and the leading 0 is
                // dropped, so 010-8888 6666 becomes 1088886666 both in the push and in
                // CurrentPhone.
                Device("CALLERID 0 010-8888 6666");
                Assert.Equal("{'action':'phone','phone':'1088886666'}", page.Reply());
                Assert.Equal("1088886666", service.OnUi(() => service.Main.CurrentPhone));
                Device("CALLERID 0 P");
                // The reply is taken without checking it, only so the UI read below happens after
                // this event is handled.
                page.Reply();
                // An unreadable number is replaced by a marker plus today's date, so only that
                // prefix is compared.
                Assert.StartsWith("未识别" + DateTime.Now.ToString("yyyyMMdd"), service.OnUi(() => service.Main.CurrentPhone));
            }
        }

        [Fact]
        public void Without_a_valid_session_the_page_gets_nothing_and_a_message_box_says_so()
        {
            using (Service service = new Service())
            using (Page page = service.Connect())
            {
                // No heartbeat was sent, so there is no session and the number cannot be pushed to
                // the page.
                Device("RING 0", "CALLERID 0 013700137000");
                Form box = service.WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm"));
                // The message box keeps its text in a private field, which is read by reflection
                // on the UI thread.
                Assert.Equal("来电号码:13700137000,当前未登录无法提供相关客户信息！", service.OnUi(() => (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box)));
                service.OnUi(() => { box.Close(); return 0; });
                page.Sync(); // the first reply is the sync's own: no phone message came
            }
        }

        [Fact]
        public void Call_records_list_the_saved_calls_newest_first_page_by_page()
        {
            // Makes 21 calls with indexes 0 to 20, and even indexes are answered. The newest,
            // index 20, is therefore answered and the next, index 19, missed.
            for (int i = 0; i < 21; i++)
            {
                CCBll.AddCall("1380000" + i.ToString("0000"), "", 5022, 621, 7, 11, i % 2 == 0);
            }
            using (Service service = new Service())
            {
                // BeginInvoke queues the click without waiting for it, so the test is not held up
                // if opening the list blocks the UI call.
                service.Main.BeginInvoke(new Action(() => PhoneMenu(service, 1).PerformClick()));
                SoundList list = service.WaitFor(() => Application.OpenForms.OfType<SoundList>().FirstOrDefault(f => f.Visible));
                DataGridView grid = service.OnUi(() => list.Controls.OfType<DataGridView>().Single());
                Func<string[]> phones = () => service.OnUi(() => grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray());
                // The first page holds 20 rows, newest first: indexes 20 down to 1.
                Assert.Equal(Enumerable.Range(1, 20).Reverse().Select(i => "1380000" + i.ToString("0000")), phones());
                Assert.Equal(new[] { "已接", "未接" }, service.OnUi(() => new[] { grid.Rows[0].Cells[2].FormattedValue, grid.Rows[1].Cells[2].FormattedValue }));
                // 21 records at 20 a page make 2 pages.
                Assert.Contains("共 21 条记录，每页 20 条，共 2 页", service.OnUi(() => list.Controls.Find("lblPageInfo", true).Single().Text));
                service.OnUi(() => { ((Button)list.Controls.Find("btnNext", true).Single()).PerformClick(); return 0; });
                // The second page holds the one remaining call, index 0.
                Assert.Equal(new[] { "13800000000" }, phones());
                service.OnUi(() => { list.Close(); return 0; });
            }
        }

        [Fact]
        public void Phone_box_menu_stops_and_starts_monitoring_and_says_which_it_will_do()
        {
            using (Service service = new Service())
            using (Page page = service.Connect())
            {
                page.Send(PrintServiceTests.Heartbeat("7"));
                page.Sync();
                MenuItem item = PhoneMenu(service, 0);
                // Each click flips monitoring, and the item then names the opposite action.
                Assert.Equal("关闭电话盒子", service.OnUi(() => item.Text)); // Load has started monitoring
                service.OnUi(() => { item.PerformClick(); return 0; });
                Assert.Equal("启动电话盒子", service.OnUi(() => item.Text));
                Device("CALLERID 0 013800138000");
                // Gives the service time to read the event. Had it still been listening, a push
                // would arrive before the sync's reply and fail Sync.
                Thread.Sleep(500);
                page.Sync(); // not pushed: the device is closed
                service.OnUi(() => { item.PerformClick(); return 0; });
                Assert.Equal("关闭电话盒子", service.OnUi(() => item.Text));
                Device("CALLERID 0 013900139000");
                Assert.Equal("{'action':'phone','phone':'13900139000'}", page.Reply());
            }
        }

        [Fact]
        public void Startcc301_starts_monitoring_again()
        {
            // The setting is process-wide, so its value is saved here and put back in finally for
            // the tests that follow.
            bool was = Control.CheckForIllegalCrossThreadCalls;
            Control.CheckForIllegalCrossThreadCalls = true; // as .NET has it under a debugger: a window's handle only on its own thread
            try
            {
                using (Service service = new Service())
                using (Page page = service.Connect())
                {
                    page.Send(PrintServiceTests.Heartbeat("7"));
                    // Monitoring is stopped from the menu first, so only STARTCC301 can have
                    // restarted it before the CALLERID event.
                    service.OnUi(() => { PhoneMenu(service, 0).PerformClick(); return 0; });
                    page.Send(PrintServiceTests.Request("STARTCC301", "1"));
                    page.Sync();
                    Device("CALLERID 0 013800138000");
                    Assert.Equal("{'action':'phone','phone':'13800138000'}", page.Reply());
                }
            }
            finally
            {
                Control.CheckForIllegalCrossThreadCalls = was;
            }
        }

        [Fact]
        public void Remote_printer_prints_the_jobs_queued_for_this_hosts_mac_only()
        {
            // The test domain's base folder has no trailing separator, so the MQ library's BaseDirectory + "Config\System.config"
            // misses the file: hand it the broker address it would read there.
            ExeConfigurationFileMap map = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "System.config") };
            // hostUrl is a private static of AmqUtils, set by reflection from activemq_host_url in
            // the mapped System.config.
            typeof(AmqUtils).GetField("hostUrl", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).AppSettings.Settings["activemq_host_url"].Value);
            // A fresh queue name per run keeps messages that earlier runs left on the broker out
            // of this test.
            string queue = "jalnovan-tests-" + Guid.NewGuid().ToString("N");
            string printed = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Printed");
            Directory.CreateDirectory(printed);
            // Files already in Printed are remembered, so only files this test makes are counted.
            string[] before = Directory.GetFiles(printed);
            using (Service service = new Service())
            using (Page page = service.Connect())
            {
                page.Send(PrintServiceTests.Request("REMOTEPRINTER", queue));
                page.Sync();
                string job = PrintServiceTests.BillRequest(true);
                Producer producer = new Producer();
                // The same job goes out twice: once addressed to a MAC that is not this host's,
                // and once, below, to this machine's first MAC. Only the second should print.
                producer.SendQueue(queue, job, "00:00:00:00:00:00", false, MessagePriority.Normal, TimeSpan.FromSeconds(30)); // another host's
                producer.SendQueue(queue, job, new MacHelper().GetFirstMacAddress());
                // WaitFor needs a reference type and stops on non-null, so the check returns an
                // empty string once the log line appears.
                service.WaitFor(() => service.Log.Contains("远程打印任务已打印：单据类型 SS，模版 2") ? "" : null);
                // The extra second leaves time for a wrongly printed second job to appear before
                // the files are counted.
                Thread.Sleep(1000);
                string[] files = Directory.GetFiles(printed).Except(before).ToArray();
                Assert.Single(files);
                Assert.Contains("SS20240601001", File.ReadAllText(files[0]));
                Assert.Contains("启动远程主机打印监听！队列：" + queue, service.Log);
            }
        }
    }
}
