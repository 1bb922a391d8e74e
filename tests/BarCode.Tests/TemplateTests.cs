// Issue D's jobs: the ERP's print templates of a bill type (StyleList, StyleEdit, StyleName), a bill's preview and
// template cache (PrintBill, run as BarCode.exe: its cache lies in the program's folder), the system label templates
// (FrmSyncStyle, FrmSyncStyle2Cloud, FrmLogin4Sync). Stand-in data: SS bill 9001 of tenant 5022; templates 1 (system),
// 4 (system, data set) and 2 (private, default, printer "HP LaserJet 前台"); system label templates 配件标签-系统 (PA),
// 货架标签-系统 (XX); administrator X0001 / sync@2024.
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Stimulsoft.Report.Design;
using Xunit;
using Zenberex.VCS_SAAS.Common;

namespace BarCode.Tests
{
    public class TemplateTests : IDisposable
    {
        private static readonly string Base = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Cached bill templates are named bill type, dash, template id, so template 2 of SS is
        /// SS-2.mrt and template 1 is SS-1.mrt.
        /// </summary>
        private static readonly string Cache = Path.Combine(Base, "ReportStyle", "SS-2.mrt");
        private readonly ErpFixture _erp = new ErpFixture();

        public TemplateTests()
        {
            // The whole cache folder is deleted before each test, so every PrintBill run starts
            // with no cached template.
            if (Directory.Exists(Path.Combine(Base, "ReportStyle"))) Directory.Delete(Path.Combine(Base, "ReportStyle"), true);
        }

        public void Dispose()
        {
            // These are the files the sync tests write into the label folders. Removing them keeps
            // GetPrintStyles in other tests from seeing them.
            foreach (string f in new[] { "part/配件标签-系统.mrt", "part/配件标签-小.mrt", "div/货架标签-系统.mrt" })
                if (File.Exists(Path.Combine(Base, "labelModel", f))) File.Delete(Path.Combine(Base, "labelModel", f));
            _erp.Dispose();
        }

        private static string[] Edit(string billType = "SS", string billId = "9001", string encrypted = "0")
        {
            // StyleList's six-argument form is the token, bill type, bill id, mode, encrypted flag
            // and branch. BarCode.exe print runs put a template id where edit stands here.
            return new[] { ErpFixture.Token, billType, billId, "edit", encrypted, "621" };
        }

        private static StyleList Open(string[] args)
        {
            StyleList list = new StyleList(args);
            list.Show();
            return list;
        }

        private static DataGridView Grid(Form f)
        {
            return Ui.Find<DataGridView>(f, "dGridView");
        }

        private static int[] Ids(Form f)
        {
            // Ids reads the first cell of each row as an int, in display order, skipping the
            // grid's new-row placeholder.
            return Grid(f).Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => (int)r.Cells[0].Value).ToArray();
        }

        private static DataGridViewRow Row(Form f, int id)
        {
            // Single throws if the id is missing or appears twice, so a lost or duplicated
            // template fails here.
            return Grid(f).Rows.Cast<DataGridViewRow>().Single(r => !r.IsNewRow && (int)r.Cells[0].Value == id);
        }

        private static string Cell(Form f, int id, string column)
        {
            // Cell reads from the bound data row by column name, not from the grid's cells.
            return Convert.ToString(((DataRowView)Row(f, id).DataBoundItem)[column]);
        }

        private static void Select(Form f, int id)
        {
            Grid(f).ClearSelection();
            // Clearing first leaves the chosen row as the only selected one. Commands that follow
            // the selection and those that follow the current cell then agree.
            Grid(f).CurrentCell = Row(f, id).Cells[0];
        }

        private static TextBox Designer(Form edit)
        {
            // The designer is expected to hold exactly one TextBox, whose Text stands for the
            // template XML.
            return Ui.Find<StiDesignerControl>(edit, "stiDesignerControl1").Controls.OfType<TextBox>().Single();
        }

        private static string Click(Form f, string button)
        {
            string message = null;
            using (new Dialogs().MessageBox(t => message = t)) Ui.Click(f, button);
            // Click returns null when the click shows no message box.
            return message;
        }

        private static void Tick(ListView list, params string[] names)
        {
            // Every item is set, so listed names are ticked and all others are unticked.
            foreach (ListViewItem item in list.Items) item.Checked = names.Contains(item.Text);
        }

        private static void Login(FrmLogin4Sync login, string password)
        {
            Ui.Type(login, "txtPassword", password);
            Ui.Click(login, "btnLogin");
        }

        /// <summary>
        /// Runs BarCode.exe of this folder (settings: this test run's) as a user starts it until done() holds or it ends
        /// by itself, then ends it; true when it ended by itself.
        /// </summary>
        private static bool RunBarCode(Func<bool> done, params string[] args)
        {
            // BarCode.exe gets this run's configuration file, so it talks to the same test server.
            File.Copy(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, Path.Combine(Base, "BarCode.exe.config"), true);
            ProcessStartInfo start = new ProcessStartInfo("mono", "BarCode.exe " + string.Join(" ", args)) { WorkingDirectory = Base, UseShellExecute = false };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(start))
            {
                DateTime end = DateTime.Now.AddSeconds(60);
                while (!done() && !p.HasExited && DateTime.Now < end) Thread.Sleep(200);
                // The exit state is read before any kill, so true means the program ended on its
                // own. A program that was still showing its preview is killed and reports false.
                bool ended = p.HasExited;
                if (!ended) p.Kill();
                p.WaitForExit();
                return ended;
            }
        }

        /// <summary>
        /// A 6-argument run from now on got as far as rendering: the cached template holds marker and has been compiled.
        /// </summary>
        private static Func<bool> Shown(string cache, string marker)
        {
            // The start time is taken when Shown is called. Only a .dll written after that counts
            // as this run compiling the template.
            DateTime started = DateTime.Now;
            return () => File.Exists(cache) && File.ReadAllText(cache).Contains(marker)
                && Directory.GetFiles(Path.GetDirectoryName(cache), "*.dll").Any(d => File.GetLastWriteTime(d) >= started);
        }

        [Fact]
        public void StyleList_CopyDefaultRenameAndDeleteShowInTheList()
        {
            Ui.Run(() =>
            {
                StyleList list = Open(Edit());
                // The server's order is 1, 4, 2, not sorted by id.
                Assert.Equal(new[] { 1, 4, 2 }, Ids(list));

                Select(list, 2);
                Ui.Click(list, "btnCopyAdd");
                // The copy gets the highest id, and its name is the source's with -复制 added.
                int copy = Ids(list).Max();
                Assert.Equal("销售单-前台-复制", Cell(list, copy, "报表样式"));

                Select(list, copy);
                Ui.Click(list, "btnDefault");
                Assert.Equal("是", Cell(list, copy, "是否默认样式"));
                // Making the copy default takes default from template 2, so only one template is
                // default.
                Assert.Equal("否", Cell(list, 2, "是否默认样式"));

                // row 2 selected by its header while the current cell stays on row 1
                Grid(list).CurrentCell = Row(list, 1).Cells[0];
                Row(list, 2).Selected = true;
                string printer = null;
                // The dialog reports template 2's printer and renames template 2. So btnEditName
                // acts on the selected row, not on the current cell's row 1.
                using (new Dialogs().Then<StyleName>(f => { printer = f.PrinterName; f.ReportName = "前台小票"; Ui.Click(f, "btnok"); }))
                    Ui.Click(list, "btnEditName");
                Assert.Equal("HP LaserJet 前台", printer);
                Assert.Equal("前台小票", Cell(list, 2, "报表样式"));
                Assert.Equal("HP LaserJet 前台", Cell(list, 2, "默认打印机"));

                Select(list, copy);
                Assert.Equal("删除成功", Click(list, "btnDelete"));
                // The list is checked before and after a refresh, so the grid and the server both
                // have lost the copy.
                Assert.Equal(new[] { 1, 4, 2 }, Ids(list));
                Ui.Click(list, "btnRefresh");
                Assert.Equal(new[] { 1, 4, 2 }, Ids(list));
            });
        }

        [Fact]
        public void StyleList_AddAndEditSaveTheDesignersTemplateOnTheServer()
        {
            const string template = "<Report Name=\"出库小票\" Guid=\"0a1b2c\"><Page><Text>{Main.billcode} {Main.customer}</Text></Page></Report>";
            string message = null, loaded = null;
            int added = 0;
            Ui.Run(() =>
            {
                StyleList list = Open(Edit());
                using (new Dialogs()
                    .Then<StyleEdit>(f => { Ui.Type(f, "textBox1", "出库小票"); Designer(f).Text = template; Ui.Click(f, "btnSave"); })
                    .MessageBox(t => message = t)
                    .Then<StyleEdit>(f => Ui.Click(f, "btnClose")))
                    Ui.Click(list, "btnAdd");
                Assert.Equal("保存成功", message);
                added = Ids(list).Max();
                Assert.Equal("出库小票", Cell(list, added, "报表样式"));

                Select(list, added);
                using (new Dialogs()
                    .Then<StyleEdit>(f => { loaded = Designer(f).Text; Designer(f).Text = template.Replace("customer", "amount"); Ui.Click(f, "btnSave"); })
                    .MessageBox(t => message = t)
                    .Then<StyleEdit>(f => Ui.Click(f, "btnClose")))
                    Ui.Click(list, "btnEdit");
            });
            Assert.Equal(template, loaded);
            DataTable style = (DataTable)new BLLPrint().GetPrintInfo("SS", "9001", added.ToString(), "").GetResultItemValue("report_style");
            // The server returns the saved template as UTF-8 bytes equal to the designer's text.
            Assert.Equal(template.Replace("customer", "amount"), Encoding.UTF8.GetString((byte[])style.Rows[0]["reports"]));
        }

        [Fact]
        public void StyleList_SystemTemplatesAreNotEditedRenamedOrDeleted()
        {
            Ui.Run(() =>
            {
                StyleList list = Open(Edit());
                Select(list, 1);
                // Template 1 is a system template. Delete, edit and rename each refuse with their
                // own message, and the refresh shows nothing changed.
                Assert.Equal("系统样式不允许删除！", Click(list, "btnDelete"));
                Assert.Equal("系统样式不允许编辑修改！", Click(list, "btnEdit"));
                Assert.Equal("系统样式不允许编辑！", Click(list, "btnEditName"));
                Ui.Click(list, "btnRefresh");
                Assert.Equal(new[] { 1, 4, 2 }, Ids(list));
            });
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void EncryptedBillTypeAndIdAreDecrypted(bool encrypted)
        {
            // Bill type and bill id are encrypted together, with flag 1 telling the receiver to
            // decrypt both.
            string type = encrypted ? StringerHelp.DesEncrypt("SS") : "SS", id = encrypted ? StringerHelp.DesEncrypt("9001") : "9001";
            Ui.Run(() => Assert.Equal(new[] { 1, 4, 2 }, Ids(Open(Edit(type, id, encrypted ? "1" : "0")))));

            Func<bool> shown = Shown(Path.Combine(Base, "ReportStyle", "SS-1.mrt"), "{Main.customer}");
            // The print run uses template 1, so its cache is SS-1.mrt. Rendering means that file
            // holds the server's {Main.customer} and a fresh .dll appears.
            RunBarCode(shown, ErpFixture.Token, type, id, "1", encrypted ? "1" : "0", "621");
            // Shown is checked again after the run, so a timeout that never rendered fails here.
            Assert.True(shown());
        }

        [Fact]
        public void StyleList_TheLongFormWithoutTheUserCodeListsTheBillTypesTemplates()
        {
            // In the eight-argument form the token comes last, and an empty user code must still
            // list the bill type's templates.
            Ui.Run(() => Assert.Equal(new[] { 1, 4, 2 }, Ids(Open(new[] { "SS", "9001", "", "3", "", "0", "621", ErpFixture.Token }))));
        }

        [Fact]
        public void PrintBill_CachesTheServersTemplateWithItsEditdate()
        {
            new BLLBarCode().CheckUserByToken(ErpFixture.Token, "621");
            // False means BarCode.exe was still running when the template rendered, so it did not
            // quit early.
            Assert.False(RunBarCode(Shown(Cache, "华东汽配 销售单"), ErpFixture.Token, "SS", "9001", "2", "0", "621"));
            DataTable style = (DataTable)new BLLPrint().GetPrintInfo("SS", "9001", "2", "").GetResultItemValue("report_style");
            // The cache holds the server's bytes unchanged.
            Assert.Equal((byte[])style.Rows[0]["reports"], File.ReadAllBytes(Cache));
            // The cache's creation time is set to the server template's editdate. Later runs
            // compare it to decide whether the cache is current.
            Assert.Equal(new DateTime(2024, 6, 2, 9, 30, 0), File.GetCreationTime(Cache));
        }

        [Fact]
        public void PrintBill_UsesTheCacheUntilTheServersTemplateChanges()
        {
            new BLLBarCode().CheckUserByToken(ErpFixture.Token, "621");
            RunBarCode(Shown(Cache, "华东汽配 销售单"), ErpFixture.Token, "SS", "9001", "2", "0", "621");
            DateTime version = File.GetCreationTime(Cache);
            File.WriteAllText(Cache, File.ReadAllText(Cache).Replace("华东汽配", "本机缓存"));
            // The edited cache gets back its recorded creation and write times, so it looks like
            // the same version as the server's.
            File.SetCreationTime(Cache, version);
            File.SetLastWriteTime(Cache, version);

            // The unchanged editdate makes this run render the local edit rather than download the
            // template again.
            RunBarCode(Shown(Cache, "本机缓存"), ErpFixture.Token, "SS", "9001", "2", "0", "621");
            Assert.Contains("本机缓存", File.ReadAllText(Cache));

            string changed = File.ReadAllText(Cache).Replace("本机缓存", "华东汽配(新)");
            // A State above zero means the server accepted the edit. That edit changes its
            // editdate, so the next run must replace the cache.
            Assert.True(new BLLBarCode().PrintStyleOperation("edit", "SS", "", "2", "销售单-前台", "", Encoding.UTF8.GetBytes(changed), 0, "0").State > 0);
            RunBarCode(Shown(Cache, "华东汽配(新)"), ErpFixture.Token, "SS", "9001", "2", "0", "621");
            Assert.Equal(changed, File.ReadAllText(Cache));
        }

        [Fact]
        public void ArgumentCountsOfNoModeEndTheProgramAndPrintBillNeedsSix()
        {
            // With five arguments, BarCode.exe must end by itself within the wait.
            Assert.True(RunBarCode(() => false, ErpFixture.Token, "SS", "9001", "2", "0"));
            string message = null;
            Ui.Run(() =>
            {
                // A three-argument PrintBill shows its argument message instead of printing.
                using (new Dialogs().MessageBox(t => message = t)) new PrintBill(new[] { ErpFixture.Token, "SS", "9001" });
            });
            Assert.Equal("参数异常，打印失败？", message);
        }

        [Fact]
        public void SyncStyle_WritesTheTickedSystemTemplatesIntoTheLabelFolders()
        {
            Ui.Run(() =>
            {
                FrmSyncStyle sync = new FrmSyncStyle();
                sync.Show();
                ListView styles = Ui.Find<ListView>(sync, "lvStyles");
                Assert.Equal(new[] { "配件标签-系统", "货架标签-系统" }, styles.Items.Cast<ListViewItem>().Select(i => i.Text));
                // Select-all ticks every template before the download.
                Ui.Find<CheckBox>(sync, "cbSelectedAll").Checked = true;
                // Each template goes to its own label folder, part or div.
                Assert.Equal("同步完成", Click(sync, "btnDownload"));
            });
            Assert.Contains("{BarCode.配件编码}", File.ReadAllText(Path.Combine(Base, "labelModel", "part", "配件标签-系统.mrt")));
            Assert.Contains("{BarCode.仓位}", File.ReadAllText(Path.Combine(Base, "labelModel", "div", "货架标签-系统.mrt")));
        }

        [Fact]
        public void SyncStyle_DeleteNeedsTheAdministratorsPassword()
        {
            bool tipShown = false;
            Ui.Run(() =>
            {
                FrmSyncStyle sync = new FrmSyncStyle();
                sync.Show();
                ListView styles = Ui.Find<ListView>(sync, "lvStyles");
                Tick(styles, "货架标签-系统");
                using (new Dialogs()
                    .Then<FrmLogin4Sync>(f => Login(f, "123456"))
                    .Then<FrmLogin4Sync>(f => { tipShown = Ui.Find<Panel>(f, "pnlTip").Visible; Ui.Click(f, "btnConfirm"); Login(f, "sync@2024"); }))
                    typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Ui.Find<LinkLabel>(sync, "lblDelete"), new object[] { EventArgs.Empty });
                // Only the ticked template leaves the list.
                Assert.Equal(new[] { "配件标签-系统" }, styles.Items.Cast<ListViewItem>().Select(i => i.Text));
            });
            Assert.True(tipShown);
        }

        [Fact]
        public void SyncStyle2Cloud_UploadsLocalTemplatesThatADownloadGivesBackUnchanged()
        {
            // PA's save folder is labelModel/part, where Dispose removes this file.
            string file = Path.Combine(AppUtil.GetStyleSaveFolder(new BillType { Code = "PA" }), "配件标签-小.mrt");
            // The newlines and indentation let the byte comparison prove that whitespace survives
            // the upload and download.
            byte[] template = Encoding.UTF8.GetBytes("<Report Name=\"配件标签-小\" Guid=\"4a6c8e\">\n  <Page>\n    <Band DataSource=\"BarCode\">\n      <Text>{BarCode.配件编码}</Text>\n    </Band>\n  </Page>\n</Report>");
            File.WriteAllBytes(file, template);
            Ui.Run(() =>
            {
                FrmSyncStyle2Cloud upload = new FrmSyncStyle2Cloud();
                upload.Show();
                Tick(Ui.Find<ListView>(upload, "lvStyles"), "配件标签-小");
                string message = null;
                using (new Dialogs().Then<FrmLogin4Sync>(f => Login(f, "sync@2024")).MessageBox(t => message = t))
                    Ui.Click(upload, "btnDownload");
                Assert.Equal("同步完成", message);
            });
            // The local copy is removed, so the download has to recreate it from the server.
            File.Delete(file);
            Ui.Run(() =>
            {
                FrmSyncStyle download = new FrmSyncStyle();
                download.Show();
                Tick(Ui.Find<ListView>(download, "lvStyles"), "配件标签-小");
                Click(download, "btnDownload");
            });
            Assert.Equal(template, File.ReadAllBytes(file));
        }
    }
}
