using System.Windows.Forms;

namespace BarCode
{
    /// <summary>
    /// 资料导入（待完成：读取表格、导入）
    /// </summary>
    public class FrmImportBase : Form
    {
        public FrmImportBase(string title, string importAction)
        {
        }
    }
}
