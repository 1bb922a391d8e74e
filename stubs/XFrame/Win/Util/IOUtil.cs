// Replacement of the maker's framework XFrame: XFrame.Win.Util.IOUtil and the ComboBox.SetValue extension
// (member set taken from the callers).
using System.ComponentModel;
using System.Windows.Forms;
using XFrame.Util;

namespace XFrame.Win.Util
{
    public static class IOUtil
    {
        /// <summary>
        /// 控件的文字（原样，不去空白）
        /// </summary>
        public static string GetString(Control control)
        {
            return control == null ? "" : control.Text;
        }

        /// <summary>
        /// 选中值等于 value 的项（按文字比较，不论值的类型）；没有时不改变选择
        /// </summary>
        public static void SetValue(this ComboBox comboBox, object value)
        {
            for (int i = 0; i < comboBox.Items.Count; i++)
            {
                object item = comboBox.Items[i];
                PropertyDescriptor property = string.IsNullOrEmpty(comboBox.ValueMember) ? null : TypeDescriptor.GetProperties(item).Find(comboBox.ValueMember, true);
                if (_c.IfNull(property == null ? item : property.GetValue(item)) == _c.IfNull(value))
                {
                    comboBox.SelectedIndex = i;
                    return;
                }
            }
        }
    }
}
