// Replacement of the maker's framework XFrame: XFrame.Win.Controls.ComCheckBoxList, a drop-down of check boxes
// (member set taken from the callers).
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using XFrame.Util;

namespace XFrame.Win.Controls
{
    /// <summary>
    /// 下拉多选框：框内显示已勾选项的文字，GetItemValue 返回已勾选项的值（"值1,值2,"）
    /// </summary>
    public class ComCheckBoxList : UserControl
    {
        private readonly TextBox txtText = new TextBox { ReadOnly = true, Dock = DockStyle.Fill, BackColor = SystemColors.Window };
        private readonly Button btnDrop = new Button { Text = "▼", Dock = DockStyle.Right, Width = 20 };
        private readonly CheckedListBox clbItems = new CheckedListBox { CheckOnClick = true, BorderStyle = BorderStyle.None, IntegralHeight = false };
        private readonly ToolStripDropDown dropDown = new ToolStripDropDown { Padding = Padding.Empty };

        public ComCheckBoxList()
        {
            this.Controls.Add(txtText);
            this.Controls.Add(btnDrop);
            this.Size = new Size(132, 23);
            // 列表在下拉层里，不在窗体上：自带 BindingContext，DataSource 才能填充
            clbItems.BindingContext = new BindingContext();
            dropDown.Items.Add(new ToolStripControlHost(clbItems) { Padding = Padding.Empty, AutoSize = false });
            txtText.Click += (s, e) => ShowDropDown();
            btnDrop.Click += (s, e) => ShowDropDown();
            // ItemCheck 在勾选状态改变之前引发，改变后再刷新文字
            clbItems.ItemCheck += (s, e) => this.BeginInvoke(new Action(() =>
                txtText.Text = string.Join(",", clbItems.CheckedItems.Cast<object>().Select(GetItemText))));
        }

        public DataTable DataSource
        {
            get { return clbItems.DataSource as DataTable; }
            set { clbItems.DataSource = value; }
        }

        public string DisplayMember
        {
            get { return clbItems.DisplayMember; }
            set { clbItems.DisplayMember = value; }
        }

        public string ValueMember
        {
            get { return clbItems.ValueMember; }
            set { clbItems.ValueMember = value; }
        }

        public CheckedListBox.ObjectCollection Items
        {
            get { return clbItems.Items; }
        }

        public string GetItemText(object item)
        {
            return clbItems.GetItemText(item);
        }

        /// <summary>
        /// 已勾选项的值，每个值后跟一个逗号
        /// </summary>
        public string GetItemValue()
        {
            StringBuilder values = new StringBuilder();
            foreach (object item in clbItems.CheckedItems)
            {
                PropertyDescriptor property = string.IsNullOrEmpty(ValueMember) ? null : TypeDescriptor.GetProperties(item).Find(ValueMember, true);
                values.Append(property == null ? GetItemText(item) : _c.IfNull(property.GetValue(item))).Append(",");
            }
            return values.ToString();
        }

        private void ShowDropDown()
        {
            clbItems.Font = this.Font;
            clbItems.Size = new Size(this.Width, Math.Min(200, Math.Max(1, clbItems.Items.Count) * clbItems.ItemHeight + 4));
            dropDown.Items[0].Size = clbItems.Size;
            dropDown.Show(this, 0, this.Height);
        }
    }
}
