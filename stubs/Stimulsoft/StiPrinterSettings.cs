// Plain stand-in for the report engine (renderer): printer settings of a report, and the small print
// dialog (printer name, copies, 确定/取消) that Print(true) shows.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Stimulsoft.Report
{
    /// <summary>
    /// StiPrintDialog.Show edits a StiPrinterSettings in a modal form. 确定 copies the typed printer
    /// name and a copy count between 1 and 999 back into it, 取消 or closing the form leaves it
    /// unchanged, and the dialog result is returned to the caller.
    /// </summary>
    public class StiPrinterSettings
    {
        public StiPrinterSettings()
        {
            Copies = 1;
            PrinterName = "";
        }

        public int Copies { get; set; }

        public string PrinterName { get; set; }

        public DialogResult PrintDialogResult { get; set; }
    }
}

namespace Stimulsoft.Report.Print
{
    internal static class StiPrintDialog
    {
        /// <summary>确定 takes the printer name and copies into the settings.</summary>
        internal static DialogResult Show(StiPrinterSettings settings)
        {
            using (Form form = new Form { Text = "打印", FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, StartPosition = FormStartPosition.CenterScreen, ClientSize = new Size(300, 110) })
            {
                TextBox name = new TextBox { Text = settings.PrinterName, Location = new Point(80, 12), Width = 205 };
                NumericUpDown copies = new NumericUpDown { Minimum = 1, Maximum = 999, Value = Math.Max(1, settings.Copies), Location = new Point(80, 42), Width = 80 };
                Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Location = new Point(129, 76) };
                Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new Point(210, 76) };
                form.Controls.AddRange(new Control[] {
                    new Label { Text = "打印机", Location = new Point(12, 15), AutoSize = true }, name,
                    new Label { Text = "份数", Location = new Point(12, 45), AutoSize = true }, copies, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                DialogResult result = form.ShowDialog();
                if (result == DialogResult.OK)
                {
                    settings.PrinterName = name.Text;
                    settings.Copies = (int)copies.Value;
                }
                return result;
            }
        }
    }
}
