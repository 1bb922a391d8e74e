using System.Windows.Forms;

namespace BarCode.Forms
{
    /// <summary>
    /// 同步票号（待完成）
    /// </summary>
    public class EnsureSyncTicketno : Form
    {
    }
}
