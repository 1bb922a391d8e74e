using System.Data;
using System.Windows.Forms;

namespace BarCode
{
    /// <summary>
    /// 标签打印（待完成：载入样式、打印）
    /// </summary>
    public class frmPrint : Form
    {
        public DataTable DataSource { get; set; }

        public string ReportStyleFile { get; set; }

        public string ReportStyleId { get; set; }
    }
}
