// Plain stand-in for the report engine (renderer) StiReport: a template is a plain XML file, rendering
// fills its expressions from the registered tables and produces pages of text, printing writes those
// pages to a text file under Printed/ in the program's folder.
//
// Template format (.mrt), the whole of it:
//
//   <Report Name="PartLabel" Guid="0f3c6b2e9a4d4c1e8b7a5d6c4e3f2a1b">
//     <Page>
//       <Text>单据：{Main.billcode}</Text>
//       <Band DataSource="Body">
//         <Text>{Body.配件编码} {Body.名称} x{Body.数量}</Text>
//         <Text>----</Text>
//       </Band>
//     </Page>
//   </Report>
//
// - Report: Name is the report name (used in the print file name), Guid is ReportGuid.
// - Page: each renders to one page of text, its items top to bottom.
// - Text: one line (or several, as written): literal text where each {Source.Column} becomes the
//   value of Column in Source's current row: inside a Band on Source the band's row, elsewhere
//   Source's first row. A Source not registered, or without rows, gives "". A Column that a
//   registered Source lacks is an error, as the real engine refuses such a template.
// - Band DataSource="Source": its items (Text, nested Band) repeat once per row of Source, in order;
//   a label template is one Band over the label table: one label per row.
// - Sources are the names given to RegData (case ignored). Other elements and attributes are ignored.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Stimulsoft.Report.Preview;

namespace Stimulsoft.Report
{
    public class StiReport : Component
    {
        private static readonly Encoding Utf8 = new UTF8Encoding(false);
        private readonly Dictionary<string, DataTable> data = new Dictionary<string, DataTable>(StringComparer.OrdinalIgnoreCase);
        private string template;
        private string loadedPath;

        public StiReport()
        {
            Template = "<Report Name=\"Report\" Guid=\"" + Guid.NewGuid().ToString("N") + "\">\r\n  <Page>\r\n  </Page>\r\n</Report>";
            PrinterSettings = new StiPrinterSettings();
        }

        public StiPrinterSettings PrinterSettings { get; set; }

        /// <summary>Set by Render/Compile: the stand-in's compiled report is the report itself.</summary>
        public StiReport CompiledReport { get; private set; }

        public string ReportGuid { get { return Root().GetAttribute("Guid"); } }

        internal string ReportName { get { return Root().GetAttribute("Name"); } }

        internal List<string> RenderedPages { get; private set; }

        internal string Template
        {
            get { return template; }
            set { template = value; RenderedPages = null; }
        }

        private XmlElement Root()
        {
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(template);
            return doc.DocumentElement;
        }

        #region 数据
        /// <summary>The registered sources by name (the designer lists them).</summary>
        internal IDictionary<string, DataTable> Data { get { return data; } }

        public void RegData(string name, DataTable table)
        {
            data[name] = table;
        }

        public void RegData(DataTable table)
        {
            RegData(table.TableName, table);
        }

        public void RegData(DataSet dataSet)
        {
            foreach (DataTable table in dataSet.Tables)
                RegData(table.TableName, table);
        }
        #endregion

        #region 模板文件
        public void Load(byte[] bytes)
        {
            using (StreamReader reader = new StreamReader(new MemoryStream(bytes), Utf8, true))
                Template = reader.ReadToEnd();
            Root();
            loadedPath = null;
        }

        public void Load(string path)
        {
            Load(File.ReadAllBytes(path));
            loadedPath = path;
        }

        public byte[] SaveToByteArray()
        {
            return Utf8.GetBytes(template);
        }

        public void Save(string path)
        {
            File.WriteAllBytes(path, SaveToByteArray());
        }

        /// <summary>A "compiled" report is a file holding the template; its name follows the template's content.</summary>
        public string GetReportAssemblyCacheName()
        {
            using (MD5 md5 = MD5.Create())
                return ReportName + "_" + BitConverter.ToString(md5.ComputeHash(SaveToByteArray()), 0, 8).Replace("-", "") + ".dll";
        }

        public void Compile(string path)
        {
            Save(path);
            CompiledReport = this;
        }

        public static StiReport GetReportFromAssembly(string path)
        {
            StiReport report = new StiReport();
            report.Load(path);
            report.CompiledReport = report;
            return report;
        }

        /// <summary>Modal editor on the template; 保存 keeps the edit and writes it back to the file it was loaded from.</summary>
        public void Design()
        {
            if (Stimulsoft.Report.Design.StiDesignerForm.Edit(this) && loadedPath != null)
                Save(loadedPath);
        }
        #endregion

        #region 生成与打印
        public void Render(bool showProgress)
        {
            List<string> pages = new List<string>();
            foreach (XmlNode page in Root().SelectNodes("Page"))
            {
                List<string> lines = new List<string>();
                RenderItems(page, new Dictionary<string, DataRow>(StringComparer.OrdinalIgnoreCase), lines);
                pages.Add(string.Join(Environment.NewLine, lines));
            }
            RenderedPages = pages;
            CompiledReport = this;
        }

        private void RenderItems(XmlNode parent, Dictionary<string, DataRow> rows, List<string> lines)
        {
            foreach (XmlNode item in parent.ChildNodes)
            {
                if (item.Name == "Text")
                {
                    lines.Add(Regex.Replace(item.InnerText, @"\{([^{}.]+)\.([^{}]+)\}",
                        m => Value(m.Groups[1].Value.Trim(), m.Groups[2].Value.Trim(), rows)));
                }
                else if (item.Name == "Band")
                {
                    string source = ((XmlElement)item).GetAttribute("DataSource");
                    DataTable table;
                    if (!data.TryGetValue(source, out table) || table == null)
                        continue;
                    foreach (DataRow row in table.Rows)
                    {
                        rows[source] = row;
                        RenderItems(item, rows, lines);
                    }
                    rows.Remove(source);
                }
            }
        }

        private string Value(string source, string column, Dictionary<string, DataRow> rows)
        {
            DataRow row;
            DataTable table;
            if (rows.TryGetValue(source, out row))
                table = row.Table;
            else if (!data.TryGetValue(source, out table) || table == null)
                return "";
            if (!table.Columns.Contains(column))
                throw new InvalidOperationException(string.Format("数据源 {0} 没有列 {1}", source, column));
            if (row == null && table.Rows.Count == 0)
                return "";
            return Convert.ToString((row ?? table.Rows[0])[column]);
        }

        public void Print()
        {
            Print(true);
        }

        /// <summary>Writes the rendered pages, once per copy, to Printed/&lt;time&gt;_&lt;report name&gt;.txt.</summary>
        public void Print(bool showPrintDialog)
        {
            if (RenderedPages == null)
                Render(false);
            if (showPrintDialog)
            {
                PrinterSettings.PrintDialogResult = Stimulsoft.Report.Print.StiPrintDialog.Show(PrinterSettings);
                if (PrinterSettings.PrintDialogResult != DialogResult.OK)
                    return;
            }
            int copies = Math.Max(1, PrinterSettings.Copies);
            StringBuilder text = new StringBuilder();
            text.AppendLine("Report: " + ReportName).AppendLine("Printer: " + PrinterSettings.PrinterName).AppendLine("Copies: " + copies);
            for (int i = 0; i < copies; i++)
                text.Append(StiPagesText.Of(RenderedPages));

            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Printed");
            Directory.CreateDirectory(folder);
            string name = DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + "_" + string.Join("_", ReportName.Split(Path.GetInvalidFileNameChars()));
            string file = Path.Combine(folder, name + ".txt");
            for (int n = 1; File.Exists(file); n++)
                file = Path.Combine(folder, name + "-" + n + ".txt");
            File.WriteAllText(file, text.ToString(), Utf8);
        }
        #endregion
    }
}
