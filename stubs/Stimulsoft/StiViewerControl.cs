// Plain stand-in for the report engine's viewer (renderer): shows the rendered pages as text in a
// read-only box, with a 打印 button (the report's Print with its dialog). The Show* flags are kept only.
using System.Drawing;
using System.Windows.Forms;
using Stimulsoft.Report.Preview;

namespace Stimulsoft.Report.Viewer
{
    /// <summary>
    /// Setting Report keeps the report and renders it first if it has no rendered pages, then fills
    /// the box with the text of every page; null empties the box. FirstPage only moves the caret to
    /// the start and scrolls there.
    /// </summary>
    public class StiViewerControl : UserControl
    {
        private readonly TextBox box = new TextBox { Multiline = true, ReadOnly = true, WordWrap = false, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, BackColor = Color.White, Font = new Font(FontFamily.GenericMonospace, 10f) };
        private StiReport report;

        public StiViewerControl()
        {
            ToolStrip bar = new ToolStrip();
            bar.Items.Add("打印", null, (s, e) => { if (report != null) report.Print(); });
            Controls.Add(box);
            Controls.Add(bar);
        }

        /// <summary>Shows the report's rendered pages (rendering it first if it was not).</summary>
        public StiReport Report
        {
            get { return report; }
            set
            {
                report = value;
                if (value != null && value.RenderedPages == null)
                    value.Render(false);
                // Line breaks are normalised to \r\n, since a multiline TextBox breaks lines only
                // on that pair.
                box.Text = value == null ? "" : StiPagesText.Of(value.RenderedPages).Replace("\r\n", "\n").Replace("\n", "\r\n");
            }
        }

        public void FirstPage()
        {
            box.SelectionStart = 0;
            box.ScrollToCaret();
        }

        public bool ShowBookmarksPanel { get; set; }
        public bool ShowCloseButton { get; set; }
        public bool ShowComboBoxZoom { get; set; }
        public bool ShowContextMenu { get; set; }
        public bool ShowDotMatrixModeButton { get; set; }
        public bool ShowEditor { get; set; }
        public bool ShowExport { get; set; }
        public bool ShowFind { get; set; }
        public bool ShowFirstPage { get; set; }
        public bool ShowFullScreen { get; set; }
        public bool ShowHorScrollBar { get; set; }
        public bool ShowLastPage { get; set; }
        public bool ShowNextPage { get; set; }
        public bool ShowOpen { get; set; }
        public bool ShowPageControl { get; set; }
        public bool ShowPageDelete { get; set; }
        public bool ShowPageDesign { get; set; }
        public bool ShowPageNew { get; set; }
        public bool ShowPageSize { get; set; }
        public bool ShowPageViewMode { get; set; }
        public bool ShowPreviousPage { get; set; }
        public bool ShowSave { get; set; }
        public bool ShowSaveDocumentFile { get; set; }
        public bool ShowSendEMail { get; set; }
        public bool ShowSendEMailDocumentFile { get; set; }
        public bool ShowSliderZoom { get; set; }
        public bool ShowStatusBar { get; set; }
        public bool ShowThumbsPanel { get; set; }
        public bool ShowViewModeContinuous { get; set; }
        public bool ShowViewModeMultiplePages { get; set; }
        public bool ShowViewModeSinglePage { get; set; }
        public bool ShowZoom { get; set; }
        public bool ShowZoomMultiplePages { get; set; }
        public bool ShowZoomOnePage { get; set; }
        public bool ShowZoomPageWidth { get; set; }
        public bool ShowZoomTwoPages { get; set; }
        public bool ThumbsPanelEnabled { get; set; }
    }
}
