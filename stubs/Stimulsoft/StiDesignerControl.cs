// Plain stand-in for the report engine's designer (renderer): the template XML in an editable box;
// reading Report gives the report holding the edited template. StiDesignerForm is the modal editor
// that StiReport.Design opens, with the registered data's {Source.Column} names beside the template.
// The ShowToolbar* flags are kept only.
using System.Drawing;
using System.Windows.Forms;

namespace Stimulsoft.Report.Design
{
    public class StiDesignerControl : UserControl
    {
        private readonly TextBox box = new TextBox { Multiline = true, AcceptsReturn = true, AcceptsTab = true, WordWrap = false, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 10f) };
        private StiReport report;

        public StiDesignerControl()
        {
            box.GotFocus += (s, e) => box.Select(0, 0);
            Controls.Add(box);
        }

        public StiReport Report
        {
            get
            {
                if (report != null && box.Text != report.Template)
                    report.Template = box.Text;
                return report;
            }
            set
            {
                report = value;
                box.Text = value == null ? "" : value.Template;
            }
        }

        public void SetZoom(double zoom)
        {
            box.Font = new Font(box.Font.FontFamily, (float)(10 * zoom));
        }

        public bool ShowToolbarBorders { get; set; }
        public bool ShowToolbarFormatting { get; set; }
        public bool ShowToolbarLayout { get; set; }
        public bool ShowToolbarStandard { get; set; }
        public bool ShowToolbarStatusBar { get; set; }
        public bool ShowToolbarStyle { get; set; }
    }

    internal static class StiDesignerForm
    {
        /// <summary>True when 保存 was pressed; the report then holds the edited template.</summary>
        internal static bool Edit(StiReport report)
        {
            using (Form form = new Form { Text = "报表设计 - " + report.ReportName, StartPosition = FormStartPosition.CenterScreen, Size = new Size(800, 600) })
            {
                StiDesignerControl designer = new StiDesignerControl { Dock = DockStyle.Fill, Report = report };
                ListBox columns = new ListBox { Dock = DockStyle.Right, Width = 220, Name = "lstData" };
                foreach (System.Collections.Generic.KeyValuePair<string, System.Data.DataTable> source in report.Data)
                    if (source.Value != null)
                        foreach (System.Data.DataColumn column in source.Value.Columns)
                            columns.Items.Add("{" + source.Key + "." + column.ColumnName + "}");
                FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
                Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
                Button save = new Button { Text = "保存", DialogResult = DialogResult.OK };
                buttons.Controls.AddRange(new Control[] { cancel, save });
                form.Controls.Add(designer);
                form.Controls.Add(columns);
                form.Controls.Add(buttons);
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK)
                    return false;
                StiReport edited = designer.Report; // reading Report takes the edited text into the report
                return true;
            }
        }
    }
}
