using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Stimulsoft.Report;
using Stimulsoft.Report.Viewer;
using XFrame.Util;

namespace BarCode
{
    /// <summary>
    /// 标签打印：载入样式（本地样式文件，在线时为服务器上该编号的样式），注册标签数据，
    /// 编译缓存到 CompiledReports，生成后预览，从预览打印
    /// </summary>
    public class frmPrint : Form
    {
        private StiViewerControl stiViewerControl1;

        /// <summary>
        /// 打印的数据（每行按 打印张数 打印）
        /// </summary>
        public DataTable DataSource { get; set; }

        /// <summary>
        /// 本地样式文件
        /// </summary>
        public string ReportStyleFile { get; set; }

        /// <summary>
        /// 服务器样式编号（在线）
        /// </summary>
        public string ReportStyleId { get; set; }

        public frmPrint()
        {
            InitializeComponent();
        }

        private void frmPrint_Load(object sender, EventArgs e)
        {
            StiReport report = new StiReport();
            //载入样式：在线取服务器上的样式，否则读本地文件
            if (!string.IsNullOrEmpty(ReportStyleId))
            {
                byte[] style = new BLLBarCode().GetReportStyleFile(ReportStyleId);
                if (style == null || style.Length == 0)
                {
                    MessageBox.Show("打印样式不存在，无法打印！");
                    BeginInvoke(new Action(Close));
                    return;
                }
                report.Load(style);
            }
            else if (File.Exists(ReportStyleFile))
            {
                report.Load(ReportStyleFile);
            }
            else
            {
                MessageBox.Show("样式文件\"" + ReportStyleFile + "\"不存在，无法打印！");
                BeginInvoke(new Action(Close));
                return;
            }

            //编译缓存：CompiledReports 下有同名的编译结果直接读取，否则编译后保存
            string compiledPath = FileUtil.CombinePath(EnvironmentUtil.FolderPath4App, AppUtil.LABEL_MODEL_FOLDER_COMPILED);
            string compiledFile = FileUtil.CombinePath(compiledPath, report.GetReportAssemblyCacheName());
            if (File.Exists(compiledFile))
            {
                report = StiReport.GetReportFromAssembly(compiledFile);
            }
            else
            {
                if (!FileUtil.ExistsFolder(compiledPath))
                {
                    FileUtil.CreateFolder(compiledPath);
                }
                report.Compile(compiledFile);
            }

            report.RegData(AppUtil.GenBarCodePrintTable(DataSource));
            report.Render(false);
            stiViewerControl1.Report = report;
            stiViewerControl1.FirstPage();
        }

        private void InitializeComponent()
        {
            this.stiViewerControl1 = new StiViewerControl();
            this.SuspendLayout();
            // 
            // stiViewerControl1
            // 
            this.stiViewerControl1.Dock = DockStyle.Fill;
            this.stiViewerControl1.Name = "stiViewerControl1";
            this.stiViewerControl1.ShowOpen = false;
            this.stiViewerControl1.ShowSave = false;
            // 
            // frmPrint
            // 
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.stiViewerControl1);
            this.Name = "frmPrint";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "标签打印";
            this.Load += new EventHandler(this.frmPrint_Load);
            this.ResumeLayout(false);
        }
    }
}
