// Issue F's job: 资料导入 — a spreadsheet through FrmImport's menu, FrmImportBase and the action's importer to the ERP
// stand-in; and the rules it rests on: the sheet's columns, the row checks (required, integer, number, dates), rows to
// the server in pages with each row's own result.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace BarCode.Tests
{
    /// <summary>
    /// Each test gets its own ErpFixture and its own temporary workbook, and drives FrmImport
    /// through its menu as a user would. It then checks the per-row results in the screen's grid,
    /// the progress window's last message, and what the fixture's database holds afterwards. xUnit
    /// builds a new instance for every test, so these fields are never shared between tests.
    /// Dispose releases the fixture and removes the workbook.
    /// </summary>
    public class ImportTests : IDisposable
    {
        /// <summary>
        /// The vehicle import's header, in the same order as the values Car returns, so tests can
        /// change a column by index: 1 is 车牌号, 9 is 购车日期 and 10 is 车主. The missing-column message
        /// in CheckColumns lists the absent names in this same order.
        /// </summary>
        private static readonly string[] CarColumns = { "档案号", "车牌号", "VIN码", "车型", "颜色", "品牌", "发动机号", "底盘号",
            "变速箱号", "购车日期", "车主", "联系人", "联系人电话", "车主手机", "保险公司", "保险日期", "保险到期", "备注" };

        private readonly ErpFixture _erp = new ErpFixture();
        /// <summary>
        /// The Guid keeps concurrent or repeated runs from writing the same file. File.Delete in
        /// Dispose does not throw when a test never wrote it.
        /// </summary>
        private readonly string _sheet = Path.Combine(Path.GetTempPath(), "import-" + Guid.NewGuid().ToString("N") + ".xlsx");

        public ImportTests()
        {
            // ErpFixture.Set is static, so these are process-wide settings that the code under
            // test reads. The Rent value comes back as rentid on imported rows, which the vehicle
            // test asserts.
            ErpFixture.Set("Rent", "5022");
            ErpFixture.Set("Chain", "621");
            ErpFixture.Set("User", "11");
            // Mono's file dialog opens on the desktop and stops at a message box where that folder is missing (a fresh machine).
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
        }

        public void Dispose()
        {
            _erp.Dispose();
            File.Delete(_sheet);
        }

        /// <summary>
        /// The sheet: a header row, then the rows (DateTime a date cell, double a number cell, null no cell).
        /// </summary>
        private void Sheet(string[] header, IEnumerable<object[]> rows)
        {
            // An in-memory .xlsx workbook; nothing touches disk until the final Write.
            IWorkbook book = new XSSFWorkbook();
            ISheet sheet = book.CreateSheet();
            ICellStyle date = book.CreateCellStyle();
            // One shared style with a date format, so DateTime values become date-formatted
            // numeric cells and the importer sees real date cells rather than text.
            date.DataFormat = book.CreateDataFormat().GetFormat("yyyy-mm-dd");
            int r = 0;
            // The header is prepended as sheet row 0, so rows[k] lands in 0-based sheet row k+1,
            // which the importer reports as 行号 k+2. For example, rows[2] is 行 4.
            foreach (object[] values in new[] { header.Cast<object>().ToArray() }.Concat(rows))
            {
                IRow row = sheet.CreateRow(r++);
                for (int i = 0; i < values.Length; i++)
                {
                    // The value's type decides the cell kind: DateTime gives a date cell and
                    // double a numeric cell. Any other non-null value is cast to string, and any
                    // other type throws here. Null creates no cell, so a short array leaves
                    // trailing columns without cells, while an empty string still makes a text
                    // cell.
                    if (values[i] is DateTime)
                    {
                        ICell cell = row.CreateCell(i);
                        cell.SetCellValue((DateTime)values[i]);
                        cell.CellStyle = date;
                    }
                    else if (values[i] is double) row.CreateCell(i).SetCellValue((double)values[i]);
                    else if (values[i] != null) row.CreateCell(i).SetCellValue((string)values[i]);
                }
            }
            using (FileStream fs = File.Create(_sheet)) book.Write(fs);
        }

        /// <summary>
        /// One valid vehicle row aligned with CarColumns. The plate is folded into 档案号, VIN码 and 车主
        /// so rows differ from each other. 购车日期 is a date cell and 车主手机 a number cell, so the
        /// import must turn 13800000002.0 into the text 13800000002. The insurance dates stay text.
        /// </summary>
        private static object[] Car(string plate)
        {
            return new object[] { "D" + plate, plate, "VIN" + plate, "朗逸", "白", "大众", "E1", "C1", "T1", new DateTime(2023, 5, 1),
                "车主" + plate, "联系人", "13800000001", 13800000002.0, "平安保险", "2024-05-01", "2025-04-30", "" };
        }

        /// <summary>
        /// 资料导入 → the menu item → 选择文件 (the sheet) → 开始导入 → 确定 when done, as a user does; the grid's results by
        /// 行号, and the progress window's last message.
        /// </summary>
        private Dictionary<int, string> Import(string menu, out string message)
        {
            // Both are filled inside the Ui.Run delegate and read once it returns.
            DataTable shown = null;
            string seen = null;
            Ui.Run(() =>
            {
                FrmImport frm = new FrmImport();
                frm.Show();
                // Clicks the item whose text is menu, among the first top-level menu's items;
                // Single fails the test if none or several match.
                frm.Menu.MenuItems[0].MenuItems.Cast<MenuItem>().Single(m => m.Text == menu).PerformClick();
                // The click must have opened exactly one MDI child, and it must be a
                // FrmImportBase, or the cast throws.
                FrmImportBase screen = (FrmImportBase)frm.MdiChildren.Single();
                // The handlers are registered before the clicks that open those windows. First the
                // modal file dialog receives the sheet's path, then the loading window is watched
                // until it finishes.
                using (new Dialogs()
                    .Modal(f => ChooseFile(f, _sheet))
                    .Then<FrmImportLoading>(f => CloseWhenDone(f, text => seen = text)))
                {
                    // The file must be chosen before 开始导入, which works on the chosen sheet.
                    Ui.Click(screen, "btnSelect");
                    Ui.Click(screen, "btnImport");
                }
                // The results grid is bound to a DataTable with one row per sheet row, including
                // rows that were never sent.
                shown = (DataTable)Ui.Find<DataGridView>(screen, "gvData").DataSource;
            });
            message = seen;
            // 行号 is held as text and parsed into the key. The value is "ok", an error text, or ""
            // when the import stopped before checking rows. A duplicate 行号 would make ToDictionary
            // throw.
            return shown.Rows.Cast<DataRow>().ToDictionary(r => int.Parse((string)r["行号"]), r => (string)r["导入结果"]);
        }

        /// <summary>
        /// Mono's file dialog (CommonDialog.DialogForm): types the path as the file name and opens it.
        /// </summary>
        private static void ChooseFile(Form dialog, string path)
        {
            // Mono's dialog holds several combo boxes. The exact-type test excludes subclasses,
            // and DropDown style picks the editable file-name box, whose Text the accept button
            // then opens.
            dialog.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            ((Button)dialog.AcceptButton).PerformClick();
        }

        private static void CloseWhenDone(FrmImportLoading loading, Action<string> seen)
        {
            Button ok = Ui.Find<Button>(loading, "btn_ok");
            // A WinForms timer ticks on the UI thread, so it can poll the loading window while the
            // import runs. Every 100 ms it checks whether btn_ok has become visible, which happens
            // once the import ends.
            System.Windows.Forms.Timer wait = new System.Windows.Forms.Timer { Interval = 100 };
            wait.Tick += (s, e) =>
            {
                if (!ok.Visible) return;
                // Disposed first so that no later tick reads or clicks the window again.
                wait.Dispose();
                // The message is read before the click, which may close the window.
                seen(Ui.Find<TextBox>(loading, "txt_msg").Text);
                ok.PerformClick();
            };
            wait.Start();
        }

        /// <summary>
        /// The record is sent after the rows without waiting: give it a moment.
        /// </summary>
        private object Record()
        {
            object record = null;
            // Polls up to 50 times, 100 ms apart, about five seconds in all. The sleep sits in the
            // iterator, so it also runs once after a row is found. Returns null if import_record
            // stays empty.
            for (int i = 0; i < 50 && record == null; i++, Thread.Sleep(100))
            {
                // Joins the first row's title, total and successcount with spaces, e.g.
                // "从条码打印导入-车辆档案导入 14 11".
                record = _erp.Scalar("select title || ' ' || total || ' ' || successcount from import_record");
            }
            return record;
        }

        [Fact]
        public void VehicleArchive_RowsAreCheckedSentAndRecorded()
        {
            // Plates 沪B10001 to 沪B10014 fill 行号 2 to 15.
            List<object[]> rows = Enumerable.Range(1, 14).Select(i => Car("沪B1" + i.ToString("0000"))).ToList();
            rows[2][10] = null;          // 行 4: 车主 (required) empty
            rows[5][9] = "2023-13-45";   // 行 7: 购车日期 not a date
            rows[8][1] = "沪A12345";      // 行 10: a vehicle the server has
            Sheet(CarColumns, rows);
            string message;
            Dictionary<int, string> results = Import("车辆档案导入", out message);
            Assert.Equal("车主不能为空;", results[4]);
            Assert.Equal("购车日期不是有效时间;", results[7]);
            Assert.Equal("车牌号沪A12345已存在", results[10]);
            // 14 rows minus the three that fail (行 4 and 7 locally, 行 10 on the server) leaves 11.
            Assert.Equal(11, results.Values.Count(v => v == "ok"));
            Assert.EndsWith("成功导入数量：11/14", message);
            Assert.Equal(11L, _erp.Scalar("select count(*) from car_archive where platenumber like '沪B1%'"));
            // The date cell is stored as date text and the number cell as digits without a decimal
            // part. rentid is the Rent set in the constructor.
            Assert.Equal("2023-05-01 13800000002 5022", _erp.Scalar("select buydate || ' ' || custmobile || ' ' || rentid from car_archive where platenumber = '沪B10001'"));
            // total counts every sheet row, including those rejected before sending; successcount
            // counts only the stored rows.
            Assert.Equal("从条码打印导入-车辆档案导入 14 11", Record());
        }

        [Fact]
        public void CheckColumns_ASheetWithoutTheRuleColumnsIsRefusedBeforeAnythingIsSent()
        {
            // Only 3 of the 18 vehicle columns are present.
            Sheet(new[] { "车牌号", "VIN码", "车主" }, new[] { new object[] { "沪D30001", "V1", "王五" } });
            string message;
            Dictionary<int, string> results = Import("车辆档案导入", out message);
            Assert.EndsWith("导入失败以下数据列不存在->档案号,车型,颜色,品牌,发动机号,底盘号,变速箱号,购车日期,联系人,联系人电话,车主手机,保险公司,保险日期,保险到期,备注", message);
            // The single data row is listed with an empty result because the import stopped at the
            // column check.
            Assert.Equal("", results[2]);
            Assert.Equal(0L, _erp.Scalar("select count(*) from car_archive where platenumber = '沪D30001'"));
            // Scalar returns null for an empty result, so no import record was written either.
            Assert.Null(_erp.Scalar("select 1 from import_record"));
        }

        [Fact]
        public void CheckData_TheServersRulesMarkRequiredIntegerNumberAndDateAndThoseRowsStayHere()
        {
            // The rows are 行 2 to 7. Two values show what passes: 5.0 as a number cell counts as
            // an integer, and the empty 库存下限 in 行 7 raises no error, so that column is not
            // required.
            Sheet(new[] { "配件编码", "配件名称", "品牌", "单位", "进价", "库存下限", "建档日期" }, new[]
            {
                new object[] { "LX-100", "空气滤芯", "马勒", "个", 45.8, 5.0, new DateTime(2024, 3, 1) },
                new object[] { "LX-101", "", "马勒", "个", 45.8, 5.0 },
                new object[] { "LX-102", "刹车片", "博世", "套", 320.0, "3.5" },
                new object[] { "LX-103", "刹车盘", "博世", "套", "12元", 2.0 },
                new object[] { "LX-104", "火花塞", "NGK", "支", "12.5", "20", "2024-02-30" },
                new object[] { "LX-105", null, "NGK", "支", "abc", "", "2024-04-01" },
            });
            string message;
            Dictionary<int, string> results = Import("配件档案导入", out message);
            Assert.Equal("ok", results[2]);
            Assert.Equal("配件名称不能为空;", results[3]);
            // "3.5" as text is a number but not an integer.
            Assert.Equal("库存下限不是整数;", results[4]);
            Assert.Equal("进价不是有效数字;", results[5]);
            // A day the month does not have fails the date check, even though the text has the
            // date shape.
            Assert.Equal("建档日期不是有效时间;", results[6]);
            // A row can collect several messages, each ending in ";". A missing cell (null) counts
            // as empty, just like "".
            Assert.Equal("进价不是有效数字;配件名称不能为空;", results[7]);
            // group_concat over every LX- part returns only LX-100, so none of the rows with
            // errors reached the server. 5.0 is stored as 5.
            Assert.Equal("LX-100 45.8 5 2024-03-01", _erp.Scalar("select group_concat(prodcode || ' ' || price || ' ' || minstock || ' ' || createdate) from product_archive where prodcode like 'LX-%'"));
        }

        [Fact]
        public void Paging_RowsGoInPagesOfTenAndEachRowGetsItsOwnResult()
        {
            // Plates 沪C10001 to 沪C10023 fill 行号 2 to 24.
            List<object[]> rows = Enumerable.Range(1, 23).Select(i => Car("沪C1" + i.ToString("0000"))).ToList();
            rows[4][1] = null;            // 行 6: not sent
            rows[21][1] = "沪C10001";      // 行 23, third page: the plate of 行 2, imported with the first page
            Sheet(CarColumns, rows);
            // The importer's log lines go to the console, and capturing them lets the test count
            // requests. The finally block restores the console even when the import throws.
            StringWriter log = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(log);
            Dictionary<int, string> results;
            string message;
            try
            {
                results = Import("车辆档案导入", out message);
            }
            finally
            {
                Console.SetOut(console);
            }
            // There is one ZXBCAR log line per request. 行 23 is the 21st row sent (行 2–5, then 7
            // onward), so it travels in the third page, after the first page has already stored
            // 沪C10001.
            Assert.Equal(3, Regex.Matches(log.ToString(), @"ImporterAction\.ZXBCAR ").Count); // 22 rows: 10 + 10 + 2
            Assert.Equal("车牌号不能为空;", results[6]);
            Assert.Equal("车牌号沪C10001已存在", results[23]);
            // Range(2, 23) covers 行 2 to 24. Without 6 and 23 that leaves 21 rows, compared in
            // ascending order.
            Assert.Equal(Enumerable.Range(2, 23).Where(n => n != 6 && n != 23), results.Where(r => r.Value == "ok").Select(r => r.Key).OrderBy(n => n));
            Assert.Equal(21L, _erp.Scalar("select count(*) from car_archive where platenumber like '沪C1%'"));
        }
    }
}
