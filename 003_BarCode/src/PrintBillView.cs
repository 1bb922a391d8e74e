using System.Windows.Forms;

namespace BarCode
{
    public partial class PrintBillView : Form
    {
    }
}
