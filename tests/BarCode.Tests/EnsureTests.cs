// Issue E's job: audited sales documents handed to the tax-control database (EnsureTheDocking, BLLEnsurethe), and the
// rules it rests on. No SQL Server runs here: the tax database setting points at a closed port of this machine, and the
// statements DBHelper was given are read from its Debug log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BarCode.DAO;
using BarCode.Entity;
using BarCode.Forms;
using BarCode.Forms.DbCommon;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Repository.Hierarchy;
using XFrame.DB;
using XFrame.Util;
using Xunit;

namespace BarCode.Tests
{
    public class EnsureTests : IDisposable
    {
        /// <summary>
        /// This is the file the DatabaseSetting test saves through EnsureThedockingIp. It is
        /// deleted after every test so a saved setting does not carry into the next one.
        /// </summary>
        private static readonly string SettingFile = FileUtil.CombinePath(EnvironmentUtil.FolderPath4App, "config/EnsuretheDBSetting.config");
        private readonly ErpFixture _erp = new ErpFixture();
        /// <summary>
        /// The cast to log4net's hierarchy Logger is what allows the level and the appenders to be
        /// changed. The logger is shared by every test, so what is added here must be removed in
        /// Dispose.
        /// </summary>
        private readonly Logger _dbLog = (Logger)LogManager.GetLogger(typeof(DBHelper)).Logger;
        /// <summary>
        /// The MemoryAppender keeps each logged event. The first Invoice test picks the insert
        /// batch out of these events.
        /// </summary>
        private readonly MemoryAppender _statements = new MemoryAppender();

        public EnsureTests()
        {
            // The fixture sets Rent and Chain to 0, so these lines replace them with the company
            // and chain whose seeded documents (XS00001, XS00002) the searches expect.
            ErpFixture.Set("Rent", "5022");
            ErpFixture.Set("Chain", "621");
            // nothing listens on port 1; the connection string takes the short timeout after the server name
            AppUtil.EnsuretheDBSetting = new MsSQLDBSetting { Server = "127.0.0.1,1;Connect Timeout=1", Database = "TaxDB", UserName = "sa", Passwrod = "x" };
            // The statements are read from Debug events. At a higher level the batch lookup would
            // find nothing, and Single would throw.
            _dbLog.Level = Level.Debug;
            _dbLog.AddAppender(_statements);
        }

        public void Dispose()
        {
            // Without this, the shared logger would still hold this test's appender when the next
            // test's constructor adds its own.
            _dbLog.RemoveAppender(_statements);
            File.Delete(SettingFile);
            // the folder too: under MONO_IOMAP a new file for Config/ lands in a config/ beside it (保存布局 then goes unread)
            Directory.Delete(Path.GetDirectoryName(SettingFile));
            _erp.Dispose();
        }

        /// <summary>
        /// This must run inside Ui.Run. The form is left open for the caller, and Ui.Run disposes
        /// it when its action ends.
        /// </summary>
        private static EnsureTheDocking Search(Action<EnsureTheDocking> filters)
        {
            EnsureTheDocking form = new EnsureTheDocking();
            form.Show();
            filters(form);
            Ui.Click(form, "BtnSerch");
            return form;
        }

        private static string[] Docnos(Form form)
        {
            // Rows are read in grid order. Convert.ToString turns a null or DBNull cell into an
            // empty string, so an empty docno shows as "" rather than throwing.
            return Ui.Find<DataGridView>(form, "gvDetail").Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells["docno"].Value)).ToArray();
        }

        private static int NotInvoiced(string docno)
        {
            int count = 0;
            // The filter is JSON built by concatenation and asks for the docno with hastax 0, page
            // 1 of 30. The total comes back through count, so 1 means the document is still
            // unflagged on the ERP.
            new BLLBarCode().GetEnsureTheDockingDnocno(ref count, "{\"docno\":\"" + docno + "\",\"hastax\":\"0\"}", 1, 30, "");
            return count;
        }

        [Fact]
        public void Invoice_ARowsButtonSendsTheDocumentWithItsLinesAndTheCustomerAsEditedInTheDialog()
        {
            string shown = null;
            Ui.Run(() =>
            {
                EnsureTheDocking form = Search(f =>
                {
                    Ui.Find<ComboBox>(f, "ddlTransactiontype").SelectedIndex = 1; // 销售单
                    Ui.Type(f, "txtCustomer", "上海众力汽配");
                });
                // The transaction type at index 1 combined with this customer narrows the result
                // to a single document, whose sale amount is 4256.
                Assert.Equal(new[] { "XS00001" }, Docnos(form));
                Assert.Equal("4256", Ui.Find<Label>(form, "labSaleAmt").Text);

                DataGridView grid = Ui.Find<DataGridView>(form, "gvDetail");
                // The Dialogs must exist before the click so its timer is already running when the
                // modal opens. Its steps go in order: first the EnsureCustomer dialog, then
                // whatever message box follows.
                using (new Dialogs()
                    .Then<EnsureCustomer>(f =>
                    {
                        // The dialog's starting value is recorded before the edit, so the test can
                        // check what it showed.
                        shown = f.INVOICEUNIT;
                        f.INVOICEUNIT = "上海众力汽车配件集团有限公司";
                        f.INVOICE_TEL = "021-66668888";
                        Ui.Click(f, "btnOK");
                    })
                    .MessageBox(text => { }))
                {
                    // OnCellContentClick is protected, so reflection raises it. The cell is column
                    // 0 of the first row, which is the row's own button.
                    typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(grid, new object[] { new DataGridViewCellEventArgs(0, 0) });
                }
            });
            Assert.Equal("上海众力汽配有限公司", shown);
            // Exactly one logged statement may contain the header insert. The detail inserts are
            // part of that same statement.
            string batch = _statements.GetEvents().Select(e => e.RenderedMessage).Single(s => s.Contains("insert into tab_hastax("));
            // The header keeps the customer name as it was searched. The invoice fields in the
            // next assertion carry the dialog's edits: the unit name and the phone number.
            Assert.Contains("values('XS00001','C0001','上海众力汽配','',", batch);
            // The fields the dialog did not change, the tax number, address and second phone, come
            // from the stored customer.
            Assert.Contains(",4016,'上海众力汽车配件集团有限公司','91310115MA1K3LQ21X','上海市浦东新区川沙路1688号','021-66668888','021-58881235',", batch);
            Assert.Contains("values(@mid,'NGK-BKR6E','NGK火花塞','NGK火花塞','支',40,28,26.5,938.05,121.95,1060,0.13,1,0,", batch);
            Assert.Contains("values(@mid,'SHL-HX7-4L','壳牌喜力HX7机油 4L','壳牌喜力HX7机油 4L','升',12,", batch);
            // Splitting on the marker gives one more piece than there are matches, so 3 means
            // three detail lines.
            Assert.Equal(3, batch.Split(new[] { "insert into tab_hastaxdetail(" }, StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void Invoice_WithNoReachableTaxDatabaseReportsTheErrorAndFlagsNothing()
        {
            string message = null;
            string[] before = null, after = null;
            Ui.Run(() =>
            {
                EnsureTheDocking form = Search(f => Ui.Type(f, "txtDocno", "XS0000"));
                before = Docnos(form);
                // Checking cbAll selects every listed row. The insert then fails at the
                // connection, which is bounded by the one-second Connect Timeout.
                Ui.Find<CheckBox>(form, "cbAll").Checked = true;
                using (new Dialogs().MessageBox(text => message = text))
                {
                    Ui.Click(form, "BtnAdd");
                }
                after = Docnos(form);
            });
            Assert.Equal(new[] { "XS00001", "XS00002" }, before);
            Assert.Equal(before, after);
            Assert.False(string.IsNullOrWhiteSpace(message));
            // The shown message must be readable text, not a collection's type name.
            Assert.DoesNotContain("System.Collections", message);
            // Both documents still count as hastax 0 on the ERP, so a failed hand-over flags
            // nothing.
            Assert.Equal(1, NotInvoiced("XS00001"));
            Assert.Equal(1, NotInvoiced("XS00002"));
        }

        [Fact]
        public void Search_AnEmptyResultShowsZeroTotals()
        {
            string[] totals = null;
            Ui.Run(() =>
            {
                EnsureTheDocking form = Search(f => Ui.Type(f, "txtDocno", "XS0000"));
                // The totals must be nonzero first. Otherwise the zeros below would not prove that
                // the empty search reset them.
                Assert.NotEqual("0", Ui.Find<Label>(form, "labSaleAmt").Text);
                Ui.Type(form, "txtDocno", "NOSUCH");
                Ui.Click(form, "BtnSerch");
                totals = new[] { "labSaleAmt", "lbFamt", "lbdecAmt" }.Select(n => Ui.Find<Label>(form, n).Text).ToArray();
            });
            Assert.Equal(new[] { "0", "0", "0" }, totals);
        }

        [Fact]
        public void DatabaseSetting_IsSavedAndShownAgainWhenReopened()
        {
            // Deleting the file first means the dialog opens without a previously saved setting.
            File.Delete(SettingFile);
            string[] reopened = null;
            Ui.Run(() =>
            {
                using (new Dialogs().Then<EnsureThedockingIp>(f =>
                {
                    Ui.Type(f, "txtServer", "127.0.0.1,1433");
                    Ui.Type(f, "txtDatabase", "TaxDB");
                    Ui.Type(f, "txtUserName", "sa");
                    Ui.Type(f, "txtPassword", "p@ss");
                    Ui.Click(f, "btnSave");
                }))
                {
                    // ShowDialog returns OK only after the queued step has filled the fields and
                    // clicked btnSave.
                    Assert.Equal(DialogResult.OK, new EnsureThedockingIp().ShowDialog());
                }
                // This new instance must read the saved file back, since nothing else carries the
                // values over.
                EnsureThedockingIp again = new EnsureThedockingIp();
                reopened = new[] { "txtServer", "txtDatabase", "txtUserName", "txtPassword" }.Select(n => Ui.Find<TextBox>(again, n).Text).ToArray();
            });
            Assert.Equal(new[] { "127.0.0.1,1433", "TaxDB", "sa", "p@ss" }, reopened);
            // Saving also replaces AppUtil.EnsuretheDBSetting. Its ToString builds the connection
            // string from the saved fields, as shown here.
            Assert.Equal("Data Source=127.0.0.1,1433;User Id=sa;Password=p@ss;Database=TaxDB;", AppUtil.EnsuretheDBSetting.ToString());
        }

        /// <summary>
        /// A tax database that answers every statement (ExecuteScalar with Scalar) and records what it was given;
        /// the Execute numbered FailAt fails.
        /// </summary>
        private class RecordingDb : DBHelper
        {
            public readonly List<string> Calls = new List<string>();
            /// <summary>
            /// ExecuteScalar returns this for every call. With null, Save issues the ALTER TABLE
            /// first. With 1 it skips it, as the two Save tests show.
            /// </summary>
            public object Scalar;
            /// <summary>
            /// FailAt is the 1-based count of non-transaction Execute calls that fails. Its default
            /// of 0 never matches, because the count is at least 1 once a call is recorded.
            /// </summary>
            public int FailAt;

            /// <summary>
            /// The provider and the empty connection string only reach the base constructor. The
            /// overrides below answer without opening a connection.
            /// </summary>
            public RecordingDb() : base(DbProvider.SqlServer, "") { }

            public override object ExecuteScalar(string sql) { return Scalar; }

            public override int Execute(string sql)
            {
                Calls.Add(sql);
                // Transaction entries are left out of the count. For example, with FailAt 2 and no
                // ALTER, the first batch counts 1 and succeeds, while the second counts 2 and
                // fails.
                if (Calls.Count(c => !c.StartsWith("transaction")) != FailAt) return 1;
                // This is the message the failing-batch test expects to find in the BLL's
                // Logger.EMessages.
                Logger.EMessages.Add("失败的批次");
                return -1;
            }

            public override void TransactionStart() { Calls.Add("transaction start"); }
            public override void TransactionCommit() { Calls.Add("transaction commit"); }
            public override void TransactionRollback() { Calls.Add("transaction rollback"); }
            public override void Close() { Calls.Add("close"); }
        }

        private static BLLEnsurethe Bll(RecordingDb db)
        {
            BLLEnsurethe bll = new BLLEnsurethe();
            // Save runs against the recording database because it is placed in BaseEnsuretheBLL's
            // private _db field.
            typeof(BaseEnsuretheBLL).GetField("_db", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(bll, db);
            return bll;
        }

        private static List<EnsureThe> Documents(int count)
        {
            return Enumerable.Range(1, count).Select(i =>
            {
                // The "000" format pads to three digits. For example, 65 gives XS065, and its line
                // gets P065.
                EnsureThe doc = new EnsureThe { XSDH = "XS" + i.ToString("000") };
                doc.Items.Add(new EnsureTheItem { CPDM = "P" + i.ToString("000") });
                return doc;
            }).ToList();
        }

        private static string Shape(string call)
        {
            // A batch, which starts with "declare @mid", becomes "N docs" by counting its header
            // inserts. Any other call shrinks to its trimmed first line, for example "ALTER TABLE
            // tab_hastax".
            return call.StartsWith("declare @mid")
                ? (call.Split(new[] { "insert into tab_hastax(" }, StringSplitOptions.None).Length - 1) + " docs"
                : call.Split('\n')[0].Trim();
        }

        [Fact]
        public void Save_AddsBilldateWhenMissingThenSendsThirtyDocumentsPerBatchInOneTransaction()
        {
            RecordingDb db = new RecordingDb();
            Assert.True(Bll(db).Save(Documents(65)));
            // The 65 documents split into batches of 30, 30 and 5, all inside one transaction, and
            // close follows the commit.
            Assert.Equal(new[] { "ALTER TABLE tab_hastax", "transaction start", "30 docs", "30 docs", "5 docs", "transaction commit", "close" },
                db.Calls.Select(Shape));
            // Calls[4] is the third batch (after the ALTER, the start and two batches). It must
            // hold the last document and its line.
            Assert.Contains("'XS065'", db.Calls[4]);
            Assert.Contains("values(@mid,'P065'", db.Calls[4]);
        }

        [Fact]
        public void Save_AFailingBatchRollsBackTheEarlierOnesAndReportsItsError()
        {
            RecordingDb db = new RecordingDb { Scalar = 1, FailAt = 2 };
            BLLEnsurethe bll = Bll(db);
            Assert.False(bll.Save(Documents(65)));
            // The third batch is never sent. The rollback takes the commit's place, and close is
            // still called.
            Assert.Equal(new[] { "transaction start", "30 docs", "30 docs", "transaction rollback", "close" }, db.Calls.Select(Shape));
            Assert.Equal(new[] { "失败的批次" }, bll.Logger.EMessages);
        }
    }
}
