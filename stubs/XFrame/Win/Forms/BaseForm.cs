// Replacement of the maker's framework XFrame: XFrame.Win.Forms.BaseForm (member set taken from the callers).
// _ep and _iop exist before the derived form's InitializeComponent runs, which uses them.
using System;
using System.Windows.Forms;
using XFrame.Win.Controls;

namespace XFrame.Win.Forms
{
    public class BaseForm : Form
    {
        /// <summary>
        /// 标题栏按钮
        /// </summary>
        [Flags]
        public enum ButtonType
        {
            PageLost = 1,
            PageMinimum = 2,
            PageMaximum = 4
        }

        protected ErrorProvider _ep;
        protected IOPropertyProvider _iop;

        public BaseForm()
        {
            _ep = new ErrorProvider();
            _ep.ContainerControl = this;
            _iop = new IOPropertyProvider();
        }

        /// <summary>
        /// 菜单参数（单据类型代码）
        /// </summary>
        public string Parameter { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _ep.Dispose();
                _iop.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
