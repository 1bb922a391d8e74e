/*
 * A TextBox that shows suggestions in a pop-up ListBox, filled from BLLBarCode.BindTextList using
 * Filed, the trimmed text and a 1-based page index. Typing reloads page 1, Left and Right on
 * KeyDown move between pages, and KeyUp handles Up/Down navigation, Escape, Enter and space
 * stripping. The ListBox is created lazily by ListBoxInit once the box sits on a form, and
 * ChoiceArray keeps ValueItem objects in the same order as the list rows, so a selected row index
 * indexes straight back into it. Choosing a row by mouse or Enter copies its DisplayText into the
 * box and raises Value_Selected, and leaving the box hides the list and, when ChoicOnly is set,
 * clears text that matches no item.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace BarCode
{
    public delegate void ValueSelectedHandle(object sender, ValueItem oValueItem);
    public class TextBoxExt : TextBox
    {
        /// <summary>
        /// Distance in pixels from the top of the box to the top of the list, read only when the
        /// list is first created; 0 means place the list just under the box at its height plus one
        /// pixel.
        /// </summary>
        public int OffsetY { get; set; }

        /// <summary>
        /// Raised after Text has been set to the chosen item's DisplayText, from both the mouse-up
        /// and the Enter path.
        /// </summary>
        public event ValueSelectedHandle Value_Selected;

        private Color m_lstForColor = SystemColors.InfoText;
        private Color m_lstBackColor = SystemColors.Info;
        /// <summary>
        /// Stays null until ListBoxInit runs while the control is on a form, so every handler
        /// checks it before use.
        /// </summary>
        private ListBox m_lstShowChoice;
        private string filed = string.Empty;
        /// <summary>
        /// Shallow copy of the last list given to ChoiceArray; its positions match the rows of
        /// m_lstShowChoice.
        /// </summary>
        private ArrayList m_ForChoice = new ArrayList();
        private bool m_AllowSpace;
        private bool m_bChoiceOnly;
        /// <summary>
        /// Page number sent to BindTextList; reset to 1 on every text change and moved by
        /// Left/Right in KeyDown.
        /// </summary>
        private int pageIndex = 1;
        #region 事件

        /// <summary>
        /// 构造函数
        /// </summary>
        public TextBoxExt()
        {
            this.Leave += new EventHandler(TextBoxExt_Leave);
            this.KeyDown += new KeyEventHandler(TextBoxExt_KeyDown);
            this.KeyUp += new KeyEventHandler(TextBoxExt_KeyUp);
            this.DoubleClick += new EventHandler(TextBoxExt_DoubleClick);
            this.TextChanged += new EventHandler(TextBoxExt_TxtChanged);
        }

        private void TextBoxExt_TxtChanged(object sender, EventArgs e)
        {
            // Whitespace-only text counts as empty, so it clears the rows without querying.
            if (!string.IsNullOrEmpty(this.Text.Trim()))
            {
                // The list must exist before ChoiceArray is assigned, because the setter fills
                // rows only when m_lstShowChoice is not null.
                ListBoxInit();
                pageIndex = 1;
                this.ChoiceArray = BLLBarCode.BindTextList(this.Filed, this.Text.Trim(), this.pageIndex);
            }
            else
            {
                // Only the rows are cleared; the list keeps its current visibility.
                if (m_lstShowChoice != null) m_lstShowChoice.Items.Clear();
            }
        }

        /// <summary>
        /// listBox控件_点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstBox_MouseUp(object sender, MouseEventArgs e)
        {
            ListBox listBox = (ListBox)sender;
            // A click with no selected row, or on a read-only box, does nothing and leaves the
            // list open.
            if (listBox.SelectedIndex > -1 && !this.ReadOnly)
            {
                // Rows were added in ChoiceArray order, so the row index is also the item index.
                ValueItem oValueItem = ChoiceArray[listBox.SelectedIndex] as ValueItem;
                if (oValueItem != null)
                {
                    Text = oValueItem.DisplayText;
                    if (Value_Selected != null)
                    {
                        Value_Selected(this, oValueItem);
                    }
                }
                Focus();
                listBox.Hide();
            }
        }

        /// <summary>
        /// listBox控件_鼠标悬浮选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstBox_MouseMove(object sender, MouseEventArgs e)
        {
            ListBox listBox = (ListBox)sender;
            Point p = new Point(e.X, e.Y);
            int index = listBox.IndexFromPoint(p);
            // IndexFromPoint returns ListBox.NoMatches (65535) when the pointer is over no row;
            // returning leaves the selection as it was.
            if (index >= 65535)
            { return; }
            if (index >= 0)
            {
                // Selecting on hover means the following MouseUp picks the row under the pointer.
                listBox.SelectedIndex = index;
            }
        }
        #endregion
        /// <summary>
        /// 可显示选择的框背景色
        /// </summary>
        private Color PromptForeColor
        {
            get { return this.m_lstForColor; }
            set
            {
                m_lstForColor = value;
                if (this.m_lstShowChoice != null)
                {
                    this.m_lstShowChoice.BackColor = m_lstForColor;
                }
            }
        }
        /// <summary>
        /// 可显示选择的框字体色
        /// </summary>
        private Color PromptBackColor
        {
            get { return this.m_lstBackColor; }
            set
            {
                m_lstBackColor = value;
                if (this.m_lstShowChoice != null)
                {
                    this.m_lstShowChoice.BackColor = m_lstBackColor;
                }
            }
        }
        /// <summary>
        /// 初始化下拉框
        /// </summary>
        public ListBox ListBoxInit()
        {
            // Creates the list once; later calls return the same instance, and calls before the
            // box is on a form return null.
            if ((this.m_lstShowChoice == null) && (this.FindForm() != null))
            {
                this.m_lstShowChoice = new ListBox();
                this.m_lstShowChoice.Parent = this.Parent;
                this.m_lstShowChoice.Visible = false;
                // The list ends up in the form's Controls, so its location is converted to form
                // client coordinates rather than the parent's.
                Point offSet = this.Point2Form();
                if (this.OffsetY == 0)
                {
                    // Example: a box 20 pixels high at form Y 100 puts the list at Y 121.
                    offSet.Y += this.Height + 1;
                }
                else 
                {
                    offSet.Y += this.OffsetY;
                }
                this.m_lstShowChoice.Location = offSet;
                this.m_lstShowChoice.Height = 160;
                this.m_lstShowChoice.Width = this.Width;
                this.m_lstShowChoice.TabStop = false;
                this.m_lstShowChoice.Sorted = false;
                this.m_lstShowChoice.BorderStyle = BorderStyle.FixedSingle;
                // Variable owner drawing makes the MeasureItem and DrawItem handlers below decide
                // row height and painting.
                this.m_lstShowChoice.DrawMode = DrawMode.OwnerDrawVariable;
                this.m_lstShowChoice.DrawItem += new DrawItemEventHandler(m_lstShowChoice_DrawItem);
                this.m_lstShowChoice.MeasureItem += new MeasureItemEventHandler(m_lstShowChoice_MeasureItem);
                // When the list would end more than 20 pixels past the form height, it is moved
                // above instead: a box with Top 300 gives list Top 300 - 160 + 8 = 148.
                if (this.m_lstShowChoice.Bottom > (this.FindForm().Height + 20))
                {
                    this.m_lstShowChoice.Top = this.Top - this.m_lstShowChoice.Height + 8;
                }
                this.m_lstShowChoice.MouseUp += new MouseEventHandler(lstBox_MouseUp);
                this.m_lstShowChoice.MouseMove += new MouseEventHandler(lstBox_MouseMove);
                this.FindForm().Controls.Add(this.m_lstShowChoice);
                this.FindForm().ResumeLayout(false);
                // Keeps the list drawn over sibling controls it overlaps.
                this.m_lstShowChoice.BringToFront();
            }
            return this.m_lstShowChoice;
        }




        private Point Point2Form()
        {
            // Goes through screen coordinates because the box's Location is relative to its
            // parent, not the form.
            return this.FindForm().PointToClient(this.Parent.PointToScreen(this.Location));
        }

        private void m_lstShowChoice_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // DrawItem can be raised with index -1, for example on an empty list.
            if (e.Index < 0) return;
            // e.BackColor and e.ForeColor already reflect the selected state, so the highlight
            // comes from the event arguments.
            e.Graphics.FillRectangle(new SolidBrush(e.BackColor), e.Bounds);
            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            e.Graphics.DrawString((sender as ListBox).Items[e.Index].ToString(), e.Font, new SolidBrush(e.ForeColor), e.Bounds, sf);
            e.DrawFocusRectangle();
        }

        private void m_lstShowChoice_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Adds 15 pixels to the default height of every row; the text is centred vertically in
            // it by DrawItem.
            e.ItemHeight += 15;
        }

        public string Filed
        {
            get { return this.filed; }
            set
            {
                this.filed = value;
            }
        }

        /// <summary>
        /// Each element must be a ValueItem, since the setter and FillPrompt read DisplayText from
        /// every element; assigning null fails at Clone.
        /// </summary>
        public ArrayList ChoiceArray
        {
            set
            {
                // Cloning means later changes to the caller's ArrayList do not change the rows or
                // the index mapping.
                m_ForChoice = (ArrayList)value.Clone();
                if (this.m_lstShowChoice != null)
                {
                    this.m_lstShowChoice.Items.Clear();
                    ValueItem oValueItem = null;
                    foreach (object oItem in m_ForChoice)
                    {
                        oValueItem = oItem as ValueItem;
                        this.m_lstShowChoice.Items.Add(oValueItem.DisplayText);
                    }
                }

            }
            get
            {
                return this.m_ForChoice;
            }
        }
        /// <summary>
        /// When false, the default branch of KeyUp removes every space from the text.
        /// </summary>
        public bool AllowSpace
        {
            get { return this.m_AllowSpace; }
            set { this.m_AllowSpace = value; }
        }

        /// <summary>
        /// When true, Leave clears any text not equal to the DisplayText of some item in
        /// ChoiceArray.
        /// </summary>
        public bool ChoicOnly
        {
            get { return this.m_bChoiceOnly; }
            set { this.m_bChoiceOnly = value; }
        }
        /// <summary>
        /// Caret position saved on KeyDown and restored after Up/Down so those keys move the list
        /// selection, not the caret.
        /// </summary>
        private int m_nOldPos = 0;
        /// <summary>
        /// KeyUp acts only after a KeyDown in this box, so a key released after focus arrived from
        /// another control is ignored.
        /// </summary>
        private Boolean bKeyDown = false;

        /// <summary>
        /// Last text seen by KeyUp's default branch; rows are refreshed only when it changes, so
        /// keys such as Shift do nothing.
        /// </summary>
        private string m_strOldText = "";
        private void TextBoxExt_KeyDown(object sender, KeyEventArgs e)
        {
            m_nOldPos = this.SelectionStart;
            bKeyDown = true;
            // Left stops at page 1; Right advances only while the current page has items, so one
            // press past the last page loads an empty page and further presses stop there.
            if (e.KeyValue == (int)Keys.Left) {
                if (this.pageIndex > 1) {
                    this.pageIndex += -1;
                    this.ListBoxInit();
                    this.ChoiceArray = BLLBarCode.BindTextList(this.Filed, this.Text.Trim(), this.pageIndex);
                }                
            } else if (e.KeyValue == (int)Keys.Right) {
                if (this.ChoiceArray.Count > 0) {
                    this.pageIndex++;
                    this.ListBoxInit();
                    this.ChoiceArray = BLLBarCode.BindTextList(this.Filed, this.Text.Trim(), this.pageIndex);
                }
            }
        }
        /// <summary>
        /// 刷新显示下拉框的内容
        /// </summary>
        /// <param name="p_strText">输入的文本内容</param>
        private void FillPrompt(string p_strText)
        {
            // Rebuilds rows from the current ChoiceArray, the same way the ChoiceArray setter
            // does.
            if (this.m_lstShowChoice != null)
            {
                this.m_lstShowChoice.Items.Clear();
                ValueItem oValueItem = null;
                foreach (object oItem in ChoiceArray)
                {
                    oValueItem = oItem as ValueItem;
                    this.m_lstShowChoice.Items.Add(oValueItem.DisplayText);
                }
            }
        }
        private void TextBoxExt_KeyUp(object sender, KeyEventArgs e)
        {
            if (!bKeyDown)
            {
                return;
            }
            bKeyDown = false;
            ListBox lstBox = this.m_lstShowChoice;
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Down:
                case System.Windows.Forms.Keys.Up:
                    // In a multiline box Up/Down keep their normal meaning and the list is left
                    // alone.
                    if (lstBox != null && !this.Multiline)
                    {
                        // Up from the first row sets the index to -1, clearing the selection; Down
                        // stops at the last row.
                        if (e.KeyCode == Keys.Up && lstBox.SelectedIndex > -1)
                        {
                            lstBox.SelectedIndex--;
                        }
                        else if (e.KeyCode == Keys.Down && lstBox.SelectedIndex < lstBox.Items.Count - 1)
                        {
                            lstBox.SelectedIndex++;
                        }
                        this.SelectionStart = this.m_nOldPos;
                        // Up/Down open the list even when it has no rows, resizing it first in
                        // case the box width changed.
                        if (!lstBox.Visible)
                        {
                            if (lstBox.Width != this.Width)
                            {
                                lstBox.Width = this.Width;
                            }
                            lstBox.Visible = true;
                        }
                    }
                    break;
                case System.Windows.Forms.Keys.Escape:
                    if (lstBox != null && lstBox.Visible)
                    {
                        lstBox.Hide();
                    }
                    break;
                case System.Windows.Forms.Keys.Return:
                    if (lstBox != null)
                    {
                        // In a multiline box Enter returns without hiding the list.
                        if (this.Multiline) { return; }
                        if (!lstBox.Visible)
                        {
                            // With the list hidden, Enter moves focus to the next control by
                            // sending Tab.
                            SendKeys.Send("{TAB}");
                        }
                        else if (lstBox.SelectedIndex > -1)
                        {

                            ValueItem oValueItem = ChoiceArray[lstBox.SelectedIndex] as ValueItem;
                            if (oValueItem != null)
                            {
                                Text = oValueItem.DisplayText;
                                if (Value_Selected != null)
                                {
                                    Value_Selected(this, oValueItem);
                                }
                            }
                        }

                        // After a pick, or with no selection, the whole text is selected and the
                        // list hidden.
                        this.SelectionStart = this.Text.Length;
                        this.SelectAll();
                        lstBox.Hide();
                    }
                    break;
                default:
                    string s = this.Text;
                    if (!this.AllowSpace)
                    {
                        s = this.Text.Replace(" ", "");
                    }
                    int pos = this.SelectionStart;
                    if (s != this.m_strOldText)
                    {
                        this.m_strOldText = s;
                        this.Text = s;
                        // Stripping spaces can shorten the text, so the caret is clamped: "ab c"
                        // with the caret at 4 becomes "abc" with the caret at 3.
                        if (pos > this.Text.Length)
                        {
                            pos = this.Text.Length;
                        }
                        this.SelectionStart = pos;
                        if (lstBox != null)
                        {
                            this.FillPrompt(s);
                            if (!lstBox.Visible)
                            {
                                if (lstBox.Width != this.Width)
                                {
                                    lstBox.Width = this.Width;
                                }
                                // Unlike Up/Down and double-click, typing opens the list only when
                                // it has rows.
                                if (lstBox.Items.Count > 0)
                                {
                                    lstBox.Visible = true;
                                }
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// 文本框失焦事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBoxExt_Leave(object sender, EventArgs e)
        {
            // When focus has moved into the list, such as during a row click, the list is kept
            // open so its MouseUp can still choose.
            if (this.m_lstShowChoice != null && this.FindForm().ActiveControl == this.m_lstShowChoice) return;
            if (ChoicOnly)
            {
                // Starts at -1 and grows by one per match, so a negative count means no item
                // matched, whatever the number of duplicates.
                int count = -1;
                foreach (var item in this.ChoiceArray)
                {
                    ValueItem valueItem = item as ValueItem;//converting object to ValueItem 
                    if (valueItem != null && valueItem.DisplayText == Text)
                    {
                        count = count + 1;
                    }
                }
                if (count < 0)
                {
                    Text = "";
                }
            }
            ListBox lstBox = this.m_lstShowChoice;
            if (lstBox != null) lstBox.Visible = false;
        }
        /// <summary>
        /// 文本框双击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBoxExt_DoubleClick(object sender, EventArgs e)
        {
            // Double-click opens the list even when it has no rows, but never on a read-only box.
            if (this.ReadOnly) return;
            ListBox lstBox = this.m_lstShowChoice;
            if (lstBox != null)
            {
                if (!lstBox.Visible)
                {
                    if (lstBox.Width != this.Width)
                    {
                        lstBox.Width = this.Width;
                    }
                    lstBox.Visible = true;
                }
            }
        }

    }
}
