// Issue C's jobs: each label form opened from the menu (or the 4-argument start) searches the stand-in's documents, loads
// the lines, prints through ShowEditRS → frmPrint, and the counts it writes come back on the next query.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Stimulsoft.Report.Viewer;
using Xunit;

namespace BarCode.Tests
{
    /// <summary>
    /// Each test opens a label form from a freshly shown PrintMenu and searches the bills
    /// ErpFixture serves. It then picks lines, prints, and reads the labels back from the print
    /// preview. Counts written by printing are checked in the grid afterwards.
    /// </summary>
    public class LabelFormTests : IDisposable
    {
        private readonly ErpFixture _erp = new ErpFixture();

        public void Dispose()
        {
            _erp.Dispose();
        }

        /// <summary>
        /// Signs in with the 3-argument start (华东, 上海总店) and opens a menu item's form.
        /// </summary>
        internal static T Open<T>(string menu, string item) where T : Form
        {
            // Each call shows a new PrintMenu, so opening the same item twice yields two separate
            // main windows. Single requires the item to have opened exactly one child of type T.
            PrintMenu main = new PrintMenu(ErpFixture.Token, "5022", "621");
            main.Show();
            Ui.Menu(main, menu, item);
            return main.MdiChildren.OfType<T>().Single();
        }

        /// <summary>
        /// The values after the caption on the labels the last print window shows (one per label); the window closes.
        /// </summary>
        internal static string[] Shown(string caption = "条码：")
        {
            // Last picks the most recently opened preview when several are open.
            frmPrint print = Application.OpenForms.OfType<frmPrint>().Last();
            // The viewer's single TextBox carries the rendered labels as text.
            string text = print.Controls.OfType<StiViewerControl>().Single().Controls.OfType<TextBox>().Single().Text;
            // Closed so that a later Shown call or a check for open frmPrint windows does not see
            // this one.
            print.Close();
            // Lines are split on '\n' and any trailing '\r' is removed. Only lines starting with
            // the caption are kept, minus the caption: "条码：6901001001010" gives "6901001001010".
            return text.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.StartsWith(caption)).Select(l => l.Substring(caption.Length)).ToArray();
        }

        internal static string[] Column(DataGridView grid, string name)
        {
            // Convert.ToString turns null and DBNull into "" and a bool into "True" or "False", so
            // checkbox columns compare as text.
            return grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[name].Value)).ToArray();
        }

        internal static void Tick(DataGridView grid, string column, params int[] rows)
        {
            // Sets the checkbox cells directly, without a click, so only the cell values change.
            foreach (int i in rows) grid.Rows[i].Cells[column].Value = true;
        }

        private static string[] Repeat(params object[] valueCount)
        {
            // Takes (value, count) pairs: Repeat("a", 3, "b", 2) gives a, a, a, b, b. Counts must
            // be boxed ints, and the integer division ignores an odd last element.
            return Enumerable.Range(0, valueCount.Length / 2).SelectMany(i => Enumerable.Repeat((string)valueCount[2 * i], (int)valueCount[2 * i + 1])).ToArray();
        }

        /// <summary>
        /// The user clicks a column's header.
        /// </summary>
        private static void HeaderClick(DataGridView grid, int column)
        {
            // Row index -1 is the header row; the mouse arguments describe one left click.
            Ui.Raise(grid, "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(column, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
        }

        /// <summary>
        /// Types into a box and moves the focus on (its Leave handler runs).
        /// </summary>
        private static void TypeAndLeave(Form form, string name, string text)
        {
            // Setting Text does not move focus, so the Leave handler is raised explicitly
            // afterwards.
            TextBox box = Ui.Find<TextBox>(form, name);
            box.Text = text;
            Ui.Raise(box, "OnLeave", EventArgs.Empty);
        }

        /// <summary>
        /// Searches a bill number that matches nothing and opens the (empty) lines page.
        /// </summary>
        private static void NoLines(Form form)
        {
            // Asserting the empty list first makes sure the lines page opens with no bill behind
            // it.
            Ui.Type(form, "txtBillCode", "XX");
            Ui.Click(form, "btnSearch");
            Assert.Equal(0, Ui.Find<DataGridView>(form, "gvBill").Rows.Count);
            Ui.Find<TabControl>(form, "tabMain").SelectTab(1);
        }

        private static void Lines(Form form, int bill)
        {
            DataGridView bills = Ui.Find<DataGridView>(form, "gvBill");
            // Making a row current selects that bill. The first visible cell is used because a
            // hidden column's cell cannot become current. Switching to tab 1 afterwards loads that
            // bill's lines.
            bills.CurrentCell = bills.Rows[bill].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            Ui.Find<TabControl>(form, "tabMain").SelectTab(1);
        }

        [Fact]
        public void PurchaseReceipt_TickedLinesPrintByPackageAndThePrintedCountsComeBack()
        {
            string file = null;
            Ui.Run(() =>
            {
                frmBarCodeByPP form = Open<frmBarCodeByPP>("单据标签", "采购入库单");
                // The vendor filter narrows the list to one bill. Clearing it and searching again
                // lists all bills before the first one is opened.
                Ui.Type(form, "txtVendor", "bsq");
                Ui.Click(form, "btnSearch");
                Assert.Equal(new[] { "PP2406002" }, Column(Ui.Find<DataGridView>(form, "gvBill"), "单号"));
                Ui.Type(form, "txtVendor", "");
                Ui.Click(form, "btnSearch");
                Lines(form, 0);
                DataGridView lines = Ui.Find<DataGridView>(form, "gvDetail");
                Assert.Equal(new[] { "3", "2", "1" }, Column(lines, "打印张数"));
                Tick(lines, "cb_checks", 0, 1);
                Ui.Click(form, "btnPrint");
                Assert.Equal(new[] { "3", "2", "0" }, Column(lines, "已打印数"));

                // the preview's 打印 with a printer writes the labels under Printed/
                frmPrint print = Application.OpenForms.OfType<frmPrint>().Last();
                // Going back one second allows for file-time resolution, so the file written by
                // this print passes the filter below.
                DateTime before = DateTime.Now.AddSeconds(-1);
                // The printer dialog gets a printer name typed in and accepted.
                using (new Dialogs().Modal(d => { d.Controls.OfType<TextBox>().Single().Text = "Zebra-GK888t"; d.AcceptButton.PerformClick(); }))
                {
                    // The first item on the viewer's toolbar is its print button.
                    print.Controls.OfType<StiViewerControl>().Single().Controls.OfType<ToolStrip>().Single().Items[0].PerformClick();
                }
                // The newest *_配件标签.txt under Printed written since before is taken as the one
                // this print produced.
                file = new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Printed")).GetFiles("*_配件标签.txt")
                    .Where(f => f.LastWriteTime >= before).OrderBy(f => f.LastWriteTime).Last().FullName;
                Assert.Equal(Repeat("6901001001010", 3, "6901002001004", 2), Shown());
            });
            // The file name was captured inside Ui.Run; the file is read after Ui.Run returns.
            string[] printed = File.ReadAllLines(file);
            Assert.Contains("Printer: Zebra-GK888t", printed);
            // Substring(3) drops the three-character caption 条码：.
            Assert.Equal(Repeat("6901001001010", 3, "6901002001004", 2), printed.Where(l => l.StartsWith("条码：")).Select(l => l.Substring(3)));
            // The first part's QR line appears once per label, three times.
            Assert.Equal(3, printed.Count(l => l == "二维码：https://r.labelhub.example?a=p&pcd=BJ-1001&pid=101&x=90021"));
        }

        [Fact]
        public void PurchaseReceipt_MergedBillsAndBatchCodes()
        {
            Ui.Run(() =>
            {
                frmBarCodeByPP form = Open<frmBarCodeByPP>("单据标签", "采购入库单");
                // Ticking two bills and merging loads both bills' lines into one list, in the
                // order asserted below.
                Tick(Ui.Find<DataGridView>(form, "gvBill"), "cb_check", 0, 1);
                Ui.Click(form, "btnMergePrint");
                DataGridView lines = Ui.Find<DataGridView>(form, "gvDetail");
                Assert.Equal(new[] { "BJ-1001", "BJ-2001", "BJ-1002", "BJ-3001", "YG-3002" }, Column(lines, "配件编码"));

                Ui.Find<ComboBox>(form, "cbType").SelectedIndex = 1; // 批次码
                // With the batch code type, the detail search lists batch lines instead of parts.
                Ui.Click(form, "btnSearch_Det");
                Assert.Equal(new[] { "B240601", "B240602" }, Column(lines, "批次号"));
                Tick(lines, "cb_checks", 1);
                Ui.Click(form, "btnPrint");
                // The QR text of the ticked batch line carries its part code and a batchcode
                // parameter.
                Assert.Equal(new[] { "https://r.labelhub.example?a=p&pcd=BJ-2001&pid=103&x=90021&batchcode=6901002001B240602" }, Shown("二维码："));
                // Only the ticked second line's 已打印数 rises, from 0 to 1.
                Assert.Equal(new[] { "0", "1" }, Column(lines, "已打印数"));
            });
        }

        [Fact]
        public void Bill_SalesLinesPrintTheTickedLinesAndMarkTheStockReprinted()
        {
            Ui.Run(() =>
            {
                frmBarCodeByBill form = Open<frmBarCodeByBill>("单据标签", "销售单");
                // A partial bill number; the first matching bill's lines are opened.
                Ui.Type(form, "txtBillCode", "ss24");
                Ui.Click(form, "btnSearch");
                Lines(form, 0);
                DataGridView lines = Ui.Find<DataGridView>(form, "gvDetail");
                Assert.Equal(new[] { "2", "1" }, Column(lines, "打印张数"));
                // Printing with nothing ticked only shows the prompt.
                using (new Dialogs().MessageBox(m => Assert.Equal("请选择要打印的数据！", m)))
                {
                    Ui.Click(form, "btnPrint");
                }
                Tick(lines, "cb_checks", 0, 1);
                Ui.Click(form, "btnPrint");
                // Two labels print for the first line and one for the second, as 打印张数 said.
                Assert.Equal(Repeat("6901001001010", 2, "6901003001004", 1), Shown());
            });
            // the printed parts' stock in that warehouse shows 是否重打 是 (was 否)
            System.Data.DataTable stock = new BLLBarCode().GetBarCodeDetailInFo("KC", " and v.whid=1 and v.prodid in (101,104) and v.rentid=5022 and v.chainid=621").Tables[0];
            Assert.Equal(new[] { "是", "是" }, stock.Rows.Cast<System.Data.DataRow>().Select(r => (string)r["是否重打"]));
        }

        [Fact]
        public void SalesReturn_OnlineStartMergesTheOneTickedBillWithTheCompanysTemplate()
        {
            string[] styles = null, lines = null, labels = null, printed = null;
            Ui.Run(() =>
            {
                // The 4-argument start opens frmBarCodeByST by itself, so the test drives the form
                // from the Then handler and closes it there. Results leave through the captured
                // arrays.
                using (new Dialogs().Then<frmBarCodeByST>(f =>
                {
                    // The template list is captured before anything else happens on the form.
                    styles = Ui.Find<ComboBox>(f, "cbReportStyle").Items.Cast<object>().Select(i => i.ToString()).ToArray();
                    Tick(Ui.Find<DataGridView>(f, "gvBill"), "cb_check", 0);
                    Ui.Click(f, "btnMerge");
                    DataGridView grid = Ui.Find<DataGridView>(f, "gvDetail");
                    lines = Column(grid, "配件编码");
                    Tick(grid, "cb_checks", 0);
                    Ui.Click(f, "btnPrint");
                    // The caption is the template's line prefix; what follows it is the part code
                    // and name.
                    labels = Shown("华东汽配 退货 ");
                    printed = Column(grid, "已打印数");
                    f.Close();
                }))
                {
                    // With "ST" and this value, the start lists a bill whose single ticked merge
                    // yields the BJ-3001 line.
                    new PrintMenu(ErpFixture.Token, "1052", "ST", "621").Show();
                }
            });
            // The company's own return template comes first, then the generic parts template.
            Assert.Equal(new[] { "退货标签-华东", "配件标签" }, styles);
            Assert.Equal(new[] { "BJ-3001" }, lines);
            Assert.Equal(Repeat("BJ-3001 火花塞", 2), labels);
            // Two labels are printed, and 2 is written back as 已打印数.
            Assert.Equal(new[] { "2" }, printed);
        }

        [Fact]
        public void SalesReturn_OnlineStartListsOnlyTheBillGiven()
        {
            string[] bills = null;
            Ui.Run(() =>
            {
                // Captures the bill list as soon as the form appears, then closes it.
                using (new Dialogs().Then<frmBarCodeByST>(f => { bills = Column(Ui.Find<DataGridView>(f, "gvBill"), "单号"); f.Close(); }))
                {
                    new PrintMenu(ErpFixture.Token, "1051", "ST", "621").Show();
                }
            });
            // Only the bill selected by the start value is listed.
            Assert.Equal(new[] { "ST2406001" }, bills);
        }

        [Fact]
        public void ReturnPending_ZeroCountsPrintNothingAndTheQuantityBasisPrintsEveryPiece()
        {
            Ui.Run(() =>
            {
                frmBarCodeByTP form = Open<frmBarCodeByTP>("单据标签", "退货待处理");
                Lines(form, 0);
                // Zeroes every 打印张数, so the count basis leaves nothing to print.
                Ui.Click(form, "btnSetEmpty");
                using (new Dialogs().MessageBox(m => Assert.Equal("打印数量为空，无法打印！", m)))
                {
                    Ui.Click(form, "btnPrint");
                }
                // The refusal must not open a preview.
                Assert.Empty(Application.OpenForms.OfType<frmPrint>());
                Ui.Find<ComboBox>(form, "cbCntField").SelectedIndex = 1; // 数量
                Ui.Click(form, "btnPrint");
                // With the quantity basis each piece gets a label: 25 for the first line and 2 for
                // the second.
                Assert.Equal(Repeat("6901001001010", 25, "6901003002001", 2), Shown());
            });
        }

        [Fact]
        public void SavedLayout_ShowsWhenTheLinesAreOpenedFromTheBillList()
        {
            // For each item the form's lines are widened and saved, then the form is reopened to
            // see whether the width persists.
            string[] items = { "销售单", "采购入库单", "销售退货单", "退货待处理", "发货单" };
            int[] widths = new int[items.Length];
            try
            {
                Ui.Run(() =>
                {
                    for (int i = 0; i < items.Length; i++)
                    {
                        Form form = Open<Form>("单据标签", items[i]);
                        Lines(form, 0);
                        Ui.Find<DataGridView>(form, "gvDetail").Columns["配件编码"].Width = 180;
                        using (new Dialogs().MessageBox(m => Assert.Equal("保存成功", m)))
                        {
                            Ui.Click(form, "btnSaveDisplay");
                        }
                        // Closing and opening anew shows that the width comes from the saved
                        // layout, not from the old form.
                        form.Close();
                        form = Open<Form>("单据标签", items[i]);
                        Lines(form, 0);
                        widths[i] = Ui.Find<DataGridView>(form, "gvDetail").Columns["配件编码"].Width;
                    }
                });
            }
            finally
            {
                // Runs even when an assertion fails. It removes these layout files under Config so
                // later tests and runs start from the default widths.
                foreach (string name in new[] { "BillDetail_SS", "PPD", "STD", "TPD", "SDD" }) File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", name + ".config"));
            }
            Assert.Equal(new[] { 180, 180, 180, 180, 180 }, widths);
        }

        [Fact]
        public void WithoutLines_PackSizeChangesNothingAndEditStyleSaysThereIsNoData()
        {
            // Three forms whose pack-size box and style editor must cope with an empty lines page.
            string[] items = { "盘点调整单", "销售退货单", "退货待处理" };
            Ui.Run(() =>
            {
                foreach (string item in items)
                {
                    Form form = Open<Form>("单据标签", item);
                    NoLines(form);
                    // Leaving the box with no lines must neither throw nor change anything.
                    TypeAndLeave(form, "txtBZ", "005");
                    Button edit = Ui.Find<Button>(form, "btnEditRS");
                    edit.Visible = true; // a double click on the lines page shows it
                    using (new Dialogs().MessageBox(m => Assert.Equal("没有数据无法进行编辑！", m)))
                    {
                        Ui.Click(form, "btnEditRS");
                    }
                    // The refusal leaves the button usable.
                    Assert.True(edit.Enabled, item);
                    form.Close();
                }
            });
        }

        [Fact]
        public void PackSize_LeavingTheBoxRecountsTheSelectedLineFromItsQuantity()
        {
            Ui.Run(() =>
            {
                frmBarCodeByST returns = Open<frmBarCodeByST>("单据标签", "销售退货单");
                Lines(returns, 0);
                DataGridView lines = Ui.Find<DataGridView>(returns, "gvDetail");
                Assert.Equal(new[] { "1", "1" }, Column(lines, "打印张数")); // 7 / 10, 1 / 5
                // The box is left twice with the same value; the counts below are what remain
                // after both.
                TypeAndLeave(returns, "txtBZ", "002");
                TypeAndLeave(returns, "txtBZ", "002");
                // Only the current first line is recounted: 7 / 2 = 3.5 rounds up to 4, while the
                // second line keeps 1.
                Assert.Equal(new[] { "4", "1" }, Column(lines, "打印张数"));

                frmBarCodeByTP pending = Open<frmBarCodeByTP>("单据标签", "退货待处理");
                Lines(pending, 0);
                lines = Ui.Find<DataGridView>(pending, "gvDetail");
                Assert.Equal(new[] { "3", "2" }, Column(lines, "打印张数")); // 25 / 10, 2 / 1
                TypeAndLeave(pending, "txtBZ", "005");
                TypeAndLeave(pending, "txtBZ", "005");
                // 25 / 5 = 5 for the current line; the second line stays 2.
                Assert.Equal(new[] { "5", "2" }, Column(lines, "打印张数"));
            });
        }

        [Fact]
        public void Search_LeavesNoLoadingWindowAndAFailedOneGivesTheButtonBack()
        {
            Ui.Run(() =>
            {
                frmBarCodeByPK scrap = Open<frmBarCodeByPK>("单据标签", "配件报损单");
                // Searches on two forms, one of them run twice, must each close their loading
                // window.
                Ui.Click(scrap, "btnSearch");
                frmBarCodeByBill sales = Open<frmBarCodeByBill>("单据标签", "销售单");
                Ui.Click(sales, "btnSearch");
                Ui.Click(sales, "btnSearch");
                Assert.Empty(Application.OpenForms.OfType<frmLoading>());

                ErpFixture.Set("BarCode.SOA.URL", "http://127.0.0.1:1/soa"); // the ERP can't be reached
                foreach (Form form in new Form[] { scrap, sales })
                {
                    // With the URL unreachable, the search throws TimeoutException out through the
                    // click.
                    Assert.Throws<TimeoutException>(() => Ui.Click(form, "btnSearch"));
                    // After the failure the search button is enabled again.
                    Assert.True(Ui.Find<Button>(form, "btnSearch").Enabled);
                }
                // The failures leave no loading window behind either.
                Assert.Empty(Application.OpenForms.OfType<frmLoading>());
            });
        }

        [Fact]
        public void Scrap_ListsTheLinesWithoutAssembledBillsAndPrintsTheTickedOnes()
        {
            Ui.Run(() =>
            {
                frmBarCodeByPK form = Open<frmBarCodeByPK>("单据标签", "配件报损单");
                DataGridView lines = Ui.Find<DataGridView>(form, "gvBill");
                // This form lists lines directly in gvBill, so both rows carry the same bill
                // number and are ticked through cb_checks.
                Assert.Equal(new[] { "PK2406001", "PK2406001" }, Column(lines, "单号"));
                using (new Dialogs().MessageBox(m => Assert.Equal("请选择要打印的数据！", m)))
                {
                    Ui.Click(form, "btnPrint");
                }
                Tick(lines, "cb_checks", 1);
                Ui.Click(form, "btnPrint");
                // The ticked second line prints 2 labels.
                Assert.Equal(Repeat("6901001002005", 2), Shown());
            });
        }

        [Fact]
        public void Delivery_OneLabelPerPackage()
        {
            Ui.Run(() =>
            {
                frmBarCodeBySD form = Open<frmBarCodeBySD>("单据标签", "发货单");
                Lines(form, 0);
                // One label per package gives 3 and 1.
                Assert.Equal(new[] { "3", "1" }, Column(Ui.Find<DataGridView>(form, "gvDetail"), "打印张数"));
                // Nothing is ticked, yet every line prints.
                Ui.Click(form, "btnPrint");
                Assert.Equal(Repeat("6901001001010", 3, "6901003001004", 1), Shown());
            });
        }

        [Fact]
        public void Delivery_AfterASearchEachHeaderClickSortsAllBillsTheOtherWay()
        {
            Ui.Run(() =>
            {
                frmBarCodeBySD form = Open<frmBarCodeBySD>("单据标签", "发货单");
                Ui.Click(form, "btnSearch");
                DataGridView bills = Ui.Find<DataGridView>(form, "gvBill");
                // Header clicks are addressed by column index.
                int number = bills.Columns["单号"].Index;
                HeaderClick(bills, number);
                // The first click after a search sorts ascending, and each further click reverses
                // the order of all the bills.
                Assert.Equal(new[] { "SD2406001", "SD2406002" }, Column(bills, "单号"));
                HeaderClick(bills, number);
                Assert.Equal(new[] { "SD2406002", "SD2406001" }, Column(bills, "单号"));
                HeaderClick(bills, number);
                Assert.Equal(new[] { "SD2406001", "SD2406002" }, Column(bills, "单号"));
            });
        }

        [Fact]
        public void Stock_RightMatchFindsTheOldCodeAndReprintsOneLabel()
        {
            Ui.Run(() =>
            {
                frmKCBarCodeBill form = Open<frmKCBarCodeBill>("配件标签", "补打条码");
                Ui.Find<ComboBox>(form, "cbbProdCodeOpera").SelectedIndex = 1; // 右匹配
                // With right matching, 7788 finds the single part YG-3002.
                Ui.Type(form, "txtProdCode", "7788");
                Ui.Click(form, "BtnSerch");
                DataGridView stock = Ui.Find<DataGridView>(form, "gvStkDetail");
                Assert.Equal(new[] { "YG-3002" }, Column(stock, "配件编码"));
                Assert.Equal(new[] { "否" }, Column(stock, "是否重打"));
                // btnprintone is clicked before ticking. After printing, the row's 是否重打 turns 是.
                Ui.Click(form, "btnprintone");
                Tick(stock, "cb_check", 0);
                Ui.Click(form, "btnPrint");
                Assert.Equal(new[] { "6901003002001" }, Shown());
                Assert.Equal(new[] { "是" }, Column(stock, "是否重打"));
            });
        }

        [Fact]
        public void Stock_ClearingTheTickedRowsZeroesEachOfThemAndEditingACountKeepsTheOtherTicks()
        {
            Ui.Run(() =>
            {
                frmKCBarCodeBill form = Open<frmKCBarCodeBill>("配件标签", "补打条码");
                Ui.Type(form, "txtProdCode", "BJ-");
                Ui.Click(form, "BtnSerch");
                DataGridView stock = Ui.Find<DataGridView>(form, "gvStkDetail");
                // The counts before any clearing, kept to check the untouched rows afterwards.
                string[] counts = Column(stock, "打印张数");
                Tick(stock, "cb_check", 0, 1, 2);
                // Editing row 3's count must not clear the ticks on rows 0 to 2, as the next
                // assertion checks.
                stock.Rows[3].Cells["打印张数"].Value = 5;
                Assert.Equal(new[] { "True", "True", "True" }, Column(stock, "cb_check").Take(3));
                Ui.Click(form, "button1"); // 清理选择
                // The ticked rows drop to 0, the edited unticked row keeps 5, and rows from 4 on
                // keep their counts.
                Assert.Equal(new[] { "0", "0", "0", "5" }.Concat(counts.Skip(4)), Column(stock, "打印张数"));
                Assert.DoesNotContain("True", Column(stock, "cb_check"));
            });
        }

        [Fact]
        public void ShelfLabels_FromStockAndFromTheShelfList()
        {
            Ui.Run(() =>
            {
                frmKCBarCodeBill form = Open<frmKCBarCodeBill>("配件标签", "制作货架标签");
                // Filtering on "T-" and then 全选 prints one shelf label per listed shelf.
                Ui.Type(form, "txtStkid", "T-");
                Ui.Click(form, "BtnSerch");
                Ui.Click(form, "btn_checkAll");
                Ui.Click(form, "btnPrint");
                Assert.Equal(new[] { "T-01-01", "T-02-01" }, Shown("仓位："));

                FrmStkCode shelves = Open<FrmStkCode>("配件标签", "货位标签");
                using (new Dialogs().MessageBox(m => Assert.Equal("提取配件库存货架完成", m)))
                {
                    // The shelf list is first filled from the stock shelves, and the message
                    // confirms it.
                    Ui.Click(shelves, "btnSyncStk");
                }
                Ui.Type(shelves, "txtStkid", "A-0");
                Ui.Click(shelves, "BtnSerch");
                Ui.Click(shelves, "btnPrint");
                // Three shelves match "A-0".
                Assert.Equal(new[] { "A-01-01", "A-01-02", "A-03-05" }, Shown("仓位："));
            });
        }

        [Fact]
        public void PartsArchive_FoundPartsPrintOneLabelEach()
        {
            Ui.Run(() =>
            {
                frmAccessoryByBill form = Open<frmAccessoryByBill>("配件标签", "配件档案");
                // Every part matching "BJ" gets one label, four in all.
                Ui.Type(form, "txtProdCode", "BJ");
                Ui.Click(form, "BtnSerch");
                Ui.Find<ComboBox>(form, "cbReportStyle").SelectedIndex = 0;
                Ui.Click(form, "BtnStkPrint");
                Assert.Equal(new[] { "6901001001010", "6901001002005", "6901002001004", "6901003001004" }, Shown());
            });
        }

        [Fact]
        public void ReturnsByRoute_TickedLinePrintsAndItsCountComesBack()
        {
            Ui.Run(() =>
            {
                frmReturnCodeByBill form = Open<frmReturnCodeByBill>("单据标签", "退货标签(按线路)");
                Ui.Find<ComboBox>(form, "cbRoute").SelectedIndex = 1; // 浦东线
                Ui.Click(form, "btnSearch");
                DataGridView lines = Ui.Find<DataGridView>(form, "gvStkDetail");
                Assert.Equal(new[] { "BJ-1001", "BJ-1002" }, Column(lines, "配件编码"));
                Tick(lines, "cb_checks", 1);
                Ui.Click(form, "btnPrint");
                Assert.Equal(new[] { "6901001002005" }, Shown());
                // Only the ticked second line's count rises, from 0 to 1.
                Assert.Equal(new[] { "0", "1" }, Column(lines, "已打印数"));
            });
        }
    }
}
