// The rules the label forms rest on: labels per line for each bill type's count basis, ShowPrint's refusals, the label
// table (rows repeated by 打印张数, QR link columns) and which local templates a bill type offers.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BarCode.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so every test gets its
    /// own ErpFixture and its settings are reset when the test ends.
    /// </summary>
    public class LabelRuleTests : IDisposable
    {
        private readonly ErpFixture _erp = new ErpFixture();

        public void Dispose()
        {
            // The padding test switches WriteLine on. Turning it off here, before the fixture
            // goes, keeps it off even when that test fails after the switch.
            ErpFixture.Set("WriteLine", "false");
            _erp.Dispose();
        }

        /// <summary>
        /// A label table (BarCode) of parts A, B, C … with these counts.
        /// </summary>
        private static DataTable Labels(params double[] counts)
        {
            // The table must be named BarCode: the template in the rounding test binds its band
            // and fields to BarCode, so the name is what lets those fields find this data.
            DataTable table = new DataTable("BarCode");
            table.Columns.Add("配件编码");
            table.Columns.Add("打印张数", typeof(double));
            // Parts are lettered by position, so Labels(0.2, 2) gives rows A with 0.2 and B with
            // 2.
            for (int i = 0; i < counts.Length; i++) table.Rows.Add(((char)('A' + i)).ToString(), counts[i]);
            return table;
        }

        private static string[] Codes(DataTable table)
        {
            // Codes returns the 配件编码 of each row in table order. Convert.ToString turns a DBNull
            // cell into "", which is how the padding rows show up.
            return table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r["配件编码"])).ToArray();
        }

        /// <summary>
        /// Each case gives a bill type, an index into cbCntField and the expected 打印张数 per line.
        /// Each expected count is its ratio rounded up: 17/10 gives 2 and 2/5 gives 1. Rounding
        /// -3/10 up gives 0. Basis 3 takes the magnitude first, so -3/10 becomes 1.
        /// </summary>
        [Theory]
        [InlineData("SK", 0, "0,1")]   // 盈亏数 / 包装数: -3/10, 2/5
        [InlineData("SK", 1, "2,2")]   // 实盘数 / 包装数: 17/10, 10/5
        [InlineData("SK", 2, "2,2")]   // 账面数 / 包装数: 20/10, 8/5
        [InlineData("SK", 3, "1,1")]   // 数量/包装数 of the difference: |-3/10|, 2/5
        [InlineData("SK", 4, "3,2")]   // 数量: |-3|, 2
        [InlineData("SS", 0, "2,1")]   // 12/10, 3/4
        [InlineData("SS", 1, "12,3")]
        [InlineData("SM", 0, "2,1")]   // 入库数 / 包装数: 15/10, 4/4
        [InlineData("SM", 1, "15,4")]
        [InlineData("PP", 0, "3,2,1")] // 25/10, 8/4, 5/5
        [InlineData("PP", 1, "25,8,5")]
        public void CountBasis_GivesTheLabelsOfEachLine(string code, int basis, string counts)
        {
            string[] shown = null;
            Ui.Run(() =>
            {
                // Signs in with the test token for tenant 5022 and branch 621. SessionTests shows
                // this constructor saving both. The menu object itself is not kept.
                new PrintMenu(ErpFixture.Token, "5022", "621");
                frmBarCodeByBill form = new frmBarCodeByBill { Parameter = code, Text = code };
                form.Show();
                // Tab 1 holds the gvDetail grid of bill lines.
                Ui.Find<TabControl>(form, "tabMain").SelectTab(1);
                ComboBox basisBox = Ui.Find<ComboBox>(form, "cbCntField");
                // The combo is first moved to a different index. That makes the next assignment a
                // real change that raises the selection event, even when basis is already
                // selected. For example, basis 4 among five items goes 0 and then 4.
                basisBox.SelectedIndex = (basis + 1) % basisBox.Items.Count;
                basisBox.SelectedIndex = basis;
                // Values are compared as grid text, so a zero count must show as "0".
                shown = LabelFormTests.Column(Ui.Find<DataGridView>(form, "gvDetail"), "打印张数");
            });
            Assert.Equal(counts.Split(','), shown);
        }

        /// <summary>
        /// Only the two difference-based bases are checked here. The basis is set while the lines
        /// tab is still closed, so the grid has to apply it when it fills, not only when the
        /// selection changes.
        /// </summary>
        [Theory]
        [InlineData(3, "1,1")] // 数量/包装数 of the difference: |-3/10|, 2/5
        [InlineData(4, "3,2")] // 数量: |-3|, 2
        public void CountBasis_ChosenBeforeTheStocktakeLinesOpenGivesTheSameLabels(int basis, string counts)
        {
            string[] shown = null;
            Ui.Run(() =>
            {
                new PrintMenu(ErpFixture.Token, "5022", "621");
                frmBarCodeByBill form = new frmBarCodeByBill { Parameter = "SK", Text = "SK" };
                form.Show();
                Ui.Find<ComboBox>(form, "cbCntField").SelectedIndex = basis;
                Ui.Find<TabControl>(form, "tabMain").SelectTab(1);
                shown = LabelFormTests.Column(Ui.Find<DataGridView>(form, "gvDetail"), "打印张数");
            });
            Assert.Equal(counts.Split(','), shown);
        }

        [Fact]
        public void ShowPrint_RefusesNoRowsAndCountsThatRoundToNothing()
        {
            List<string> messages = new List<string>();
            bool printed = true;
            Ui.Run(() =>
            {
                // One handler is queued for each of the three ShowPrint calls below, and they are
                // answered in order.
                using (new Dialogs().MessageBox(messages.Add).MessageBox(messages.Add).MessageBox(messages.Add))
                {
                    // No DataSource at all. The empty table on the next line must give the same
                    // refusal.
                    new ShowEditRS(new BillType { Code = "PP" }).ShowPrint();
                    new ShowEditRS(new BillType { Code = "PP" }) { DataSource = Labels() }.ShowPrint();
                    // Rounded up, 0 stays 0 and -1.5 becomes -1. No label is positive, so the
                    // count refusal appears instead of the no-data one.
                    new ShowEditRS(new BillType { Code = "PP" }) { DataSource = Labels(0, -1.5) }.ShowPrint();
                }
                // Each call must refuse before a print preview form is opened.
                printed = Application.OpenForms.OfType<frmPrint>().Any();
            });
            Assert.Equal(new[] { "无数据，无法打印！", "无数据，无法打印！", "打印数量为空，无法打印！" }, messages);
            Assert.False(printed);
        }

        [Fact]
        public void ShowPrint_RoundsCountsUpAndLabelsCarryTheUserAndTheCountedQuantity()
        {
            // The template prints usercode, but the table has no such column. The labels still
            // show admin, so printing takes the user from the Code setting.
            ErpFixture.Set("Code", "admin");
            // A Guid in the name gives each run its own template file in the temp folder.
            string style = Path.Combine(Path.GetTempPath(), "label-" + Guid.NewGuid().ToString("N") + ".mrt");
            // Every label text starts with 件：, so Shown can pick out exactly these items.
            File.WriteAllText(style, "<Report Name=\"T\" Guid=\"1\"><Page><Band DataSource=\"BarCode\"><Text>件：{BarCode.配件编码} x{BarCode.数量} {BarCode.usercode}</Text></Band></Page></Report>");
            // 0.2 rounds up to one label for A and 2 gives two for B. The expected A x1 shows that
            // 数量 is filled with the rounded count, not 0.2.
            DataTable table = Labels(0.2, 2);
            table.Columns.Add("printtype");
            table.Columns.Add("数量");
            string[] shown = null;
            try
            {
                Ui.Run(() =>
                {
                    new ShowEditRS(new BillType { Code = "PP" }) { DataSource = table, StyleFileName = style }.ShowPrint();
                    shown = LabelFormTests.Shown("件：");
                });
            }
            finally
            {
                // The temp template is deleted in finally, so a failed run does not leave it
                // behind.
                File.Delete(style);
            }
            Assert.Equal(new[] { "A x1 admin", "B x2 admin", "B x2 admin" }, shown);
        }

        [Fact]
        public void LabelTable_RepeatsEachRowByItsRoundedUpCountAndPadsOddCountsWhenAsked()
        {
            // 2.3 rounds up to three copies of A. 0 and -1 give none, and 1 gives one D.
            DataTable source = Labels(2.3, 0, -1, 1);
            Assert.Equal(new[] { "A", "A", "A", "D" }, Codes(AppUtil.GenBarCodePrintTable(source)));
            // The source table keeps its rows and its two columns, so GenBarCodePrintTable builds
            // its result without changing its input.
            Assert.Equal(new[] { "A", "B", "C", "D" }, Codes(source));
            Assert.Equal(2, source.Columns.Count);

            ErpFixture.Set("WriteLine", "true");
            // With WriteLine on, each part with an odd count gets one blank row after its copies.
            // A's three become four and D's one becomes two.
            Assert.Equal(new[] { "A", "A", "A", "", "D", "" }, Codes(AppUtil.GenBarCodePrintTable(source)));
        }

        [Fact]
        public void LabelTable_AddsTheQrLinksItsColumnsAllow()
        {
            AppUtil.CurrentRentId = 5022;
            AppUtil.CurrentChainId = 621;
            DataTable part = Labels(1);
            part.Columns.Add("prodcode");
            part.Columns.Add("prodid");
            part.Columns.Add("whid");
            part.Columns.Add("stkid");
            part.Columns.Add("批次条码");
            // Values follow column order. prodcode feeds pcd, prodid feeds pid and 批次条码 feeds
            // batchcode. whid and stkid feed the id and c of the 仓位统一二维码 link.
            part.Rows[0].ItemArray = new object[] { "A", 1, "BJ-1001", "101", "1", "3", "B1" };
            DataRow label = AppUtil.GenBarCodePrintTable(part).Rows[0];
            Assert.Equal("https://r.labelhub.example?a=p&pcd=BJ-1001&pid=101&x=90021&batchcode=B1", label["汽配云统一二维码"]);
            Assert.Equal("http://shzd.labelhub.example?pcd=BJ-1001&pid=101", label["本店电商二维码"]);
            Assert.Equal("https://r.labelhub.example?a=hj&id=1&c=3&x=90021", label["仓位统一二维码"]);
            Assert.Equal("https://90021.labelhub.example/weidian/Product/MiniProductDetailPage?pid=101", label["小程序二维码"]);

            DataTable product = Labels(1);
            product.Columns.Add("prodid");
            product.Columns.Add("whid");
            // Skip(4) passes over the four columns the table already had, so only added columns
            // remain. With just prodid and whid present, only 小程序二维码 is added.
            string[] added = AppUtil.GenBarCodePrintTable(product).Columns.Cast<DataColumn>().Skip(4).Select(c => c.ColumnName).ToArray();
            Assert.Equal(new[] { "小程序二维码" }, added);
        }

        [Fact]
        public void Templates_ComeFromTheBillTypesFolderAndTheAppFolderWithoutTheExcludedOnes()
        {
            string app = AppDomain.CurrentDomain.BaseDirectory;
            // The three part files and the two div files are expected to be left out by name.
            // 通用标签.mrt sits in the app folder itself and is offered to every bill type.
            string[] extra = { "labelModel/part/采购-入库.mrt", "labelModel/part/退货-标签.mrt", "labelModel/part/移仓-标签.mrt",
                "labelModel/div/货架位6x4.mrt", "labelModel/div/货架位8x5.mrt", "通用标签.mrt" };
            Func<string, string[]> names = code => AppUtil.GetPrintStyles(new BillType { Code = code }).Select(f => f.Name).ToArray();
            try
            {
                foreach (string f in extra) File.WriteAllText(Path.Combine(app, f), "<Report/>");
                // PP gets its folder's 配件标签.mrt, while XX and STK both get 货架标签.mrt. All three
                // also get 通用标签.mrt.
                Assert.Equal(new[] { "配件标签.mrt", "通用标签.mrt" }, names("PP"));
                Assert.Equal(new[] { "货架标签.mrt", "通用标签.mrt" }, names("XX"));
                Assert.Equal(new[] { "货架标签.mrt", "通用标签.mrt" }, names("STK"));
            }
            finally
            {
                // The extra files are deleted in finally, so later tests see only the folder's own
                // templates.
                foreach (string f in extra) File.Delete(Path.Combine(app, f));
            }
        }
    }
}
