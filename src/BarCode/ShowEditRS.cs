/*
 * Opens label data for one bill type either in the print form or in the Stimulsoft designer.
 * ShowPrint checks the DataSource table and adjusts it in place before passing it to frmPrint.
 * ShowDesign registers the data and loads the style either from the server by StyleId or from
 * StyleFileName.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Stimulsoft.Report;
using XFrame.Util;

namespace BarCode
{
    public class ShowEditRS
    {
        BillType _bt;

        public DataTable DataSource { get; set; }
        public string StyleFileName { get; set; }
        public string StyleId { get; set; }

        public ShowEditRS(BillType bt)
        {
            _bt = bt;
        }

        public void ShowPrint()
        {
            if (DataSource == null || DataSource.Rows.Count <= 0)
            {
                MessageBox.Show("无数据，无法打印！");
                return;
            }
            bool printFlag = false;
            // The column is added only when it is missing, with the current user's code as its
            // DefaultValue.
            if (!DataSource.Columns.Contains("usercode"))
            {
                DataColumn dcCode = new DataColumn("usercode");
                dcCode.DefaultValue = AppUtil.CurrentUserCode;
                DataSource.Columns.Add(dcCode);
            }
            foreach (DataRow dr in DataSource.Rows)
            {                
                // Every row must have the 打印张数 column. Counts are rounded up, so 0.2 counts as one
                // sheet and allows printing; printing is refused only when no row rounds above
                // zero.
                if (Math.Ceiling(_c.ToDecimal(dr["打印张数"])) > 0)
                {
                    printFlag = true;
                }
                // When a printtype column exists, 数量 is overwritten with the rounded count, e.g.
                // 2.3 becomes "3", in the caller's own table.
                if (DataSource.Columns.Contains("printtype"))//表示按累化方式
                {                    
                    dr["数量"] = Math.Ceiling(_c.ToDecimal(dr["打印张数"])).ToString();                    
                }
            }
            if (!printFlag)
            {
                MessageBox.Show("打印数量为空，无法打印！");
                return;
            }
            frmPrint fp = new frmPrint()
            {
                DataSource = this.DataSource,   //打印的数据
                ReportStyleFile = this.StyleFileName,
                ReportStyleId = this.StyleId//指定的打印模板文件
            };
            // Show is modeless, so this method returns while the print form stays open.
            fp.Show();
        }

        public void ShowDesign()
        {
            StiReport report = new StiReport();

            if (DataSource == null)
            {
                MessageBox.Show("没有数据无法进行编辑！");
                return;
            }
            report.RegData(AppUtil.GenBarCodePrintTable(DataSource));
            // A missing style file shows a message, but the designer still opens with the data on
            // an empty report. Online the style is the server's style of that id.
            byte[] onlineStyle = string.IsNullOrEmpty(StyleId) ? null : new BLLBarCode().GetReportStyleFile(StyleId);
            // A server style takes precedence; the local file is tried only when StyleId is empty
            // or the server returns null.
            if (onlineStyle != null)
            {
                report.Load(onlineStyle);
            }
            else if (System.IO.File.Exists(StyleFileName))
            {
                report.Load(StyleFileName);
                // The cached compiled assembly for this report is deleted so that a stale build
                // cannot stand in for the style being edited.
                string CompiledPath = FileUtil.CombinePath(EnvironmentUtil.FolderPath4App, AppUtil.LABEL_MODEL_FOLDER_COMPILED);
                string fileFullPath = FileUtil.CombinePath(CompiledPath, report.GetReportAssemblyCacheName());
                if (System.IO.File.Exists(fileFullPath))
                {
                    System.IO.File.Delete(fileFullPath);
                }
            }
            else
                MessageBox.Show("File \"" + StyleFileName + "\" not found");

            report.Design();
        }

    }
}
