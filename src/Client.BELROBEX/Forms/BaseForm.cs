using System.Windows.Forms;

namespace Client.BELROBEX.Forms
{
    /// <summary>
    /// 窗口基类：保存打开窗口时传入的参数
    /// </summary>
    public class BaseForm : Form
    {
        public BaseForm()
        {
        }

        public BaseForm(FrmArgs args)
        {
            this.CurrentFrmArgs = args;
        }

        /// <summary>
        /// 当前窗口参数
        /// </summary>
        public FrmArgs CurrentFrmArgs { get; set; }
    }
}
