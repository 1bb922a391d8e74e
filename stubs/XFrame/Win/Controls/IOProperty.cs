// Replacement of the maker's framework XFrame: XFrame.Win.Controls.IOProperty and the provider behind BaseForm._iop
// (member set taken from the callers: the forms' designer code only attaches an IOProperty to each control).
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using XFrame.Win.Forms;

namespace XFrame.Win.Controls
{
    public class IOProperty
    {
    }

    public class IOPropertyProvider : Component
    {
        private readonly Dictionary<Control, IOProperty> _properties = new Dictionary<Control, IOProperty>();

        public void SetIOProperty(Control control, IOProperty property)
        {
            _properties[control] = property;
        }

        /// <summary>
        /// 窗体标题栏按钮：关闭、最小化、最大化
        /// </summary>
        public void SetXFrameButtons(Form form, BaseForm.ButtonType buttons)
        {
            form.ControlBox = (buttons & BaseForm.ButtonType.PageLost) != 0;
            form.MinimizeBox = (buttons & BaseForm.ButtonType.PageMinimum) != 0;
            form.MaximizeBox = (buttons & BaseForm.ButtonType.PageMaximum) != 0;
        }
    }
}
