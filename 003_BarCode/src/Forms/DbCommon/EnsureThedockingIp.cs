using System.Windows.Forms;

namespace BarCode.Forms.DbCommon
{
    /// <summary>
    /// 税控数据库配置（待完成）
    /// </summary>
    public class EnsureThedockingIp : Form
    {
    }
}
