/*
 * Imports a spreadsheet through an importer. Select reads the first sheet into dtSource: the
 * header row names the columns, and the form adds two leading columns for the row number and the
 * result. Import clears the result column, chooses an importer by the server method name and hands
 * it the table. It runs the importer while the grid is unbound, then rebinds so each row shows its
 * result. Read or import errors are shown in a message box and leave the form open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using BarCode.Import.Engine;
using NPOI.SS.UserModel;
using XFrame.Json;

namespace BarCode
{
    /// <summary>
    /// 资料导入：选择Excel表格（首行为列名），按导入器的列规则校验，分批提交到菜单指定的服务器方法，逐行显示导入结果
    /// </summary>
    public partial class FrmImportBase : Form
    {
        private readonly string title;

        /// <summary>
        /// 菜单的值：导入数据提交到的服务器方法
        /// </summary>
        private readonly string importAction;

        /// <summary>
        /// Stays null until a file has been read successfully, and Import refuses to run while it
        /// is null; a failed read keeps the previous table and label.
        /// </summary>
        private DataTable dtSource;

        public FrmImportBase(string title, string importAction)
        {
            InitializeComponent();
            this.title = title;
            this.importAction = importAction;
            this.Text = title;
        }

        #region 选择文件

        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            try
            {
                dtSource = ReadExcel(openFileDialog1.FileName);
                lblFile.Text = openFileDialog1.FileName;
                gvData.DataSource = dtSource;
            }
            catch (Exception ex)
            {
                MessageBox.Show("读取文件失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 读取第一个工作表：首行为列名，其后每个非空行一条数据；行号为表格中的行号，导入结果（第二列）留空
        /// </summary>
        private static DataTable ReadExcel(string fileName)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("行号");
            dt.Columns.Add("导入结果");
            using (FileStream fs = File.OpenRead(fileName))
            {
                // WorkbookFactory reads both the .xls and .xlsx formats offered by the file
                // filter; only sheet 0 is used.
                ISheet sheet = WorkbookFactory.Create(fs).GetSheetAt(0);
                // The header is the first row present in the sheet; an empty sheet gives no
                // header, no columns and therefore no data rows.
                IRow header = sheet.GetRow(sheet.FirstRowNum);
                Dictionary<int, string> columns = new Dictionary<int, string>();
                for (int c = 0; header != null && c < header.LastCellNum; c++)
                {
                    string name = CellText(header.GetCell(c));
                    // Blank header cells are skipped, and the data under them is ignored. A header
                    // that repeats an earlier name, or equals 行号 or 导入结果, makes Add throw, which
                    // the select handler reports as a read failure.
                    if (name != "")
                    {
                        columns[c] = dt.Columns.Add(name).ColumnName;
                    }
                }
                for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
                {
                    IRow row = sheet.GetRow(r);
                    if (row == null)
                    {
                        continue;
                    }
                    DataRow dr = dt.NewRow();
                    bool empty = true;
                    foreach (KeyValuePair<int, string> column in columns)
                    {
                        dr[column.Value] = CellText(row.GetCell(column.Key));
                        // A row is kept only if at least one mapped cell has text; all-blank rows
                        // and rows absent from the sheet are dropped.
                        empty = empty && (string)dr[column.Value] == "";
                    }
                    if (!empty)
                    {
                        // r is zero-based, so r + 1 is the row number Excel shows; with the header
                        // in Excel row 1, the first data row has r = 1 and records 2.
                        dr["行号"] = r + 1;
                        dt.Rows.Add(dr);
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// 单元格的文本：日期为yyyy-MM-dd（有时间时加HH:mm:ss），数字不带千分位，公式取其结果
        /// </summary>
        private static string CellText(ICell cell)
        {
            if (cell == null)
            {
                return "";
            }
            // For a formula the cached result type picks the branch, so the last calculated value
            // is used and nothing is recomputed.
            switch (cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType)
            {
                case CellType.Numeric:
                    // Dates are stored as numbers, so the date-format check has to run before the
                    // plain number path; a value at exactly midnight prints the date only.
                    if (DateUtil.IsCellDateFormatted(cell))
                    {
                        DateTime date = cell.DateCellValue.Value;
                        return date.ToString(date.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss");
                    }
                    // InvariantCulture keeps a dot as the decimal point and adds no group
                    // separators, whatever the machine's locale.
                    return cell.NumericCellValue.ToString(CultureInfo.InvariantCulture);
                case CellType.String:
                    return cell.StringCellValue.Trim();
                case CellType.Boolean:
                    return cell.BooleanCellValue.ToString();
                // Blank, error and any other cell types give empty text, which counts as empty in
                // the row check.
                default:
                    return "";
            }
        }

        #endregion

        #region 导入

        private void btnImport_Click(object sender, EventArgs e)
        {
            if (dtSource == null)
            {
                MessageBox.Show("请先选择导入文件");
                return;
            }
            try
            {
                AbsImporter importer = CreateImporter();
                importer.Title = title;
                importer.ServerAction = importAction;
                foreach (DataRow dr in dtSource.Rows)
                {
                    // Results from an earlier run are cleared first, so each row shows only this
                    // run's outcome.
                    dr["导入结果"] = "";
                }
                importer.DataSource = dtSource;
                // 导入在后台线程改写数据行，期间表格不绑定，结束后显示各行的导入结果
                gvData.DataSource = null;
                importer.Run();
                gvData.DataSource = dtSource;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 本程序有该方法的导入器（ImporterAction.ZXBCAR → Import.Engine.ZXBCARImporter）时用它的列规则，
        /// 否则用服务器的列规则（ImporterAction.FiledList）
        /// </summary>
        private AbsImporter CreateImporter()
        {
            // Only the text after the last dot is used; with no dot, LastIndexOf gives -1 and the
            // whole string becomes the prefix of the type name. The type is looked up in the
            // assembly that defines AbsImporter.
            Type engine = typeof(AbsImporter).Assembly.GetType(typeof(ZXBCARImporter).Namespace + "."
                + importAction.Substring(importAction.LastIndexOf('.') + 1) + "Importer");
            if (engine != null)
            {
                // Activator.CreateInstance needs a public parameterless constructor on the found
                // type, or it throws into the import handler's message box.
                return (AbsImporter)Activator.CreateInstance(engine);
            }
            // Otherwise the column rules come from the server as JSON and are deserialized into
            // ColumnRule objects.
            return new RuleImporter(JsonUtil.JsonToObject<List<ColumnRule>>(new BLLBarCode().GetImportFileds(importAction)));
        }

        /// <summary>
        /// 按服务器下发的列规则导入
        /// </summary>
        private class RuleImporter : AbsImporter
        {
            private readonly List<ColumnRule> columns;

            public RuleImporter(List<ColumnRule> columns)
            {
                this.columns = columns;
            }

            /// <summary>
            /// The base importer reads its rules through this override; here it returns the
            /// server's list unchanged.
            /// </summary>
            protected override List<ColumnRule> ImporterColumns
            {
                get { return columns; }
            }
        }

        #endregion
    }
}
