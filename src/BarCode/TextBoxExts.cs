/*
 * Adds a drop-down choice list to a WinForms TextBox. The list is a ListBox created on the first
 * non-blank text and added to the containing Form, positioned under the box by summing the offsets
 * of its containers. Its items are the DisplayText of each ValueItem in ChoiceArray, in the same
 * order, so a list index is also an index into ChoiceArray. KeyDown records the caret and sets a
 * flag, and KeyUp acts only when that flag is set: Up and Down move the selection, Escape hides
 * the list and Enter accepts the selected item. Accepting an item, by Enter or by a mouse click,
 * copies its text into the box and raises Value_Selected; leaving the box hides the list and, with
 * ChoicOnly set, clears text that matches no choice.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace BarCode
{
    #region  >>>继承TextBox
    public class TextBoxExts : System.Windows.Forms.TextBox
    {
        #region ** 变量 and Delegate Event ** 实现值的转换
        /// <summary>
        /// 代理声明
        /// </summary>
        public event ValueSelectedHandle Value_Selected;
        private Color m_lstForColor = SystemColors.InfoText;
        private Color m_lstBackColor = SystemColors.Info;
        private string filed=string.Empty;
        /// <summary>
        /// Holds the choices the list offers; it is replaced by a copy whenever ChoiceArray is set,
        /// and each element is read as a ValueItem.
        /// </summary>
        private ArrayList m_ForChoice = new ArrayList();
        /// <summary>
        /// Holds the drop-down list, which stays null until ListBoxInit finds a containing Form;
        /// the code that reaches the list through this field checks for null first.
        /// </summary>
        private ListBox m_lstShowChoice = null;
        /// <summary>
        /// The page number is changed by Left and Right and reset to 1 whenever the text becomes
        /// non-blank.
        /// </summary>
        private int pageIndex = 1;
        private Boolean m_AllowSpace;
        private bool m_bChoiceOnly;
        /// <summary>
        /// Holds the last text the default key path accepted after removing spaces; a key that
        /// leaves the text equal to it causes no further work in KeyUp.
        /// </summary>
        private string m_strOldText = "";
        /// <summary>
        /// Holds the caret position captured on KeyDown. It is restored after Up and Down so the
        /// arrow keys move the list selection without moving the caret.
        /// </summary>
        private int m_nOldPos;
        /// <summary>
        /// KeyDown sets this flag and KeyUp clears it, so KeyUp handles only keys whose press this
        /// box also saw. A key pressed in another control and released here after focus moved is
        /// ignored.
        /// </summary>
        private bool bKeyDown = false;
        /// <summary>
        /// Sets the list's vertical offset from the box's top edge; 0 means the default of 10
        /// pixels.
        /// </summary>
        public int OffsetY { get; set; }
        #endregion
        /// <summary>
        /// Wires the box's own events; the list's mouse and draw events are wired when ListBoxInit
        /// creates it.
        /// </summary>
        public TextBoxExts()
        {
            this.Leave += new System.EventHandler(TextBoxExt_Leave);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(TextBoxExt_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(TextBoxExt_KeyUp);
            this.DoubleClick += new System.EventHandler(TextBoxExt_DoubleClick);
            this.TextChanged += new System.EventHandler(TextBoxExt_TxtChanged);
            
        }

        /// <summary>
        /// 检索提示框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBoxExt_TxtChanged(object sender, EventArgs e)
        {
            // Whitespace-only text counts as blank: it empties the list but leaves the list in
            // place and does not change whether it is visible.
            if (!string.IsNullOrEmpty(this.Text.Trim()))
            {
                // The list is created lazily on first text entry and only once the box is on a form;
                // until then m_lstShowChoice stays null and the key handlers skip it.
                ListBoxInit();
                pageIndex = 1;
            }
            else
            {
                if (m_lstShowChoice != null)
                {
                    m_lstShowChoice.Items.Clear();
                }
            }
        }

        /// <summary>
        /// Clicking an item accepts it. Items are added in ChoiceArray order and Sorted is false,
        /// so SelectedIndex also indexes ChoiceArray. A read-only box ignores the click and keeps
        /// the list open.
        /// </summary>
        private void lstBox_MouseUp(object sender, MouseEventArgs e)
        {
            ListBox lst = (ListBox)sender;
            if (lst.SelectedIndex > -1)
            {
                if (this.ReadOnly == false)
                {
                    ValueItem item = ChoiceArray[lst.SelectedIndex] as ValueItem;
                    if (item != null)
                    {
                        // Setting Text raises TextChanged, which only resets pageIndex here
                        // because the list already exists.
                        this.Text = item.DisplayText;
                        if (this.Value_Selected != null)
                        {
                            this.Value_Selected(this, item);
                        }
                    }
                    // Focus returns to the box before the list hides, so the box is the active
                    // control afterwards.
                    this.Focus();
                    lst.Hide();
                }
            }

        }

        private void lstBox_MouseMove(object sender, MouseEventArgs e)
        {
            ListBox lst = (ListBox)sender;
            Point itemP = new Point(e.X, e.Y);
            int itemIndex = lst.IndexFromPoint(itemP);
            // IndexFromPoint returns ListBox.NoMatches, which is 65535, for a point below the last
            // item; the selection then stays where it was.
            if (itemIndex >= 65535)
            {
                return;
            }
            if (itemIndex >= 0)
            {
                lst.SelectedIndex = itemIndex;
            }
        }

        #region ** 属性 **

        private Color PromptForeColor
        {
            get { return m_lstForColor; }
            set
            {
                m_lstForColor = value;
                if (this.m_lstShowChoice != null)
                {
                    this.m_lstShowChoice.BackColor = m_lstForColor;
                }
            }
        }
        private Color PromptBackColor
        {
            get { return m_lstBackColor; }
            set
            {
                m_lstBackColor = value;
                if (this.m_lstShowChoice != null)
                {
                    this.m_lstShowChoice.BackColor = m_lstBackColor;
                }
            }
        }
        #endregion

        /// <summary>
        /// Creates the list once, on the first call made while the box is on a Form, and returns
        /// it. Before that it returns null, and later calls return the same list.
        /// </summary>
        public ListBox ListBoxInit()
        {
            if (m_lstShowChoice == null)
            {
                if (this.FindForm() != null)
                {
                    m_lstShowChoice = new System.Windows.Forms.ListBox();
                    m_lstShowChoice.Visible = false;
                    // The position is relative to the Form, since the list is added to the Form's
                    // controls and not to the box's parent.
                    Point p = this.Point2Form();
                    // With OffsetY at 0, the list starts 10 pixels below the box's top edge.
                    if (OffsetY == 0)
                    {
                        p.Y += 10;
                    }
                    else
                    {
                        p.Y += OffsetY;
                    }
                    m_lstShowChoice.Location = p;
                    m_lstShowChoice.Width = this.Width;
                    m_lstShowChoice.TabStop = false;
                    m_lstShowChoice.Sorted = false;
                    m_lstShowChoice.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

                    //手工绘制
                    m_lstShowChoice.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
                    // OwnerDrawVariable makes the list ask MeasureItem for each item's height and
                    // call DrawItem to paint it.
                    m_lstShowChoice.DrawItem += new DrawItemEventHandler(m_lstShowChoice_DrawItem);
                    m_lstShowChoice.MeasureItem += new MeasureItemEventHandler(m_lstShowChoice_MeasureItem);
                    // If the list's bottom would reach more than 20 pixels past the Form's height,
                    // it is moved up so it opens above the box instead.
                    if (m_lstShowChoice.Bottom > this.FindForm().Height + 20)
                    {
                        m_lstShowChoice.Top = this.Top - m_lstShowChoice.Height + 8;
                    }
                    m_lstShowChoice.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lstBox_MouseUp);
                    m_lstShowChoice.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lstBox_MouseMove);
                    // The list is added to the Form itself so it can overlap sibling controls, and
                    // BringToFront puts it above them.
                    this.FindForm().Controls.Add(this.m_lstShowChoice);
                    this.FindForm().ResumeLayout(false);
                    this.m_lstShowChoice.BringToFront();
                }
            }
            return this.m_lstShowChoice;
        }

        //找到最直接的根节点Form
        private Point Point2Form()
        {
            int offsetX = 0;
            int Y;
            System.Drawing.Point p = this.Location;
            Y = p.Y;
            Control ctrl = this.Parent;
            // This walks up the containers, adding each one's position until a Form is reached.
            while (ctrl != null && !typeof(Form).IsAssignableFrom(ctrl.GetType()))
            {
                offsetX += ctrl.Location.X;
                Y += ctrl.Location.Y;
                ctrl = ctrl.Parent;
            }
            // For a box at (5, 10) inside a panel at (100, 40) on the Form, the result is (105,
            // 50); the Form's own Location is not added.
            return new Point(this.Location.X + offsetX, Y);
        }
        private void m_lstShowChoice_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // A negative index arrives when there is no item to paint, so nothing is drawn.
            if (e.Index < 0)
            {
                return;
            }
            // e.BackColor and e.ForeColor already reflect whether the item is selected, so the
            // highlight follows SelectedIndex without extra checks.
            e.Graphics.FillRectangle(new SolidBrush(e.BackColor), e.Bounds);
            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            e.Graphics.DrawString(((ListBox)sender).Items[e.Index].ToString(), e.Font, new SolidBrush(e.ForeColor), e.Bounds, sf);
            e.DrawFocusRectangle();
        }

        private void m_lstShowChoice_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Adds 15 pixels to the default item height, which gives taller rows for the
            // vertically centred text.
            e.ItemHeight += 15;
        }



        #region ** 属性设置 **

        /*   提示的列*/
        public string Filed { get { return this.filed; } set { filed = value; } }

        /*   提供选择的数据源*/
        public ArrayList ChoiceArray
        {
            get { return m_ForChoice; }
            set
            {
                // The setter keeps a shallow copy, so later changes to the caller's ArrayList do
                // not change the choices. A null value throws at Clone, and every element must be
                // a ValueItem, since DisplayText is read from each one.
                m_ForChoice = (ArrayList)value.Clone();
                // If the list does not exist yet, its items are filled later by FillPrompt on the
                // next edit.
                if (m_lstShowChoice != null)
                {
                    m_lstShowChoice.Items.Clear();
                    foreach (object obj in m_ForChoice)
                    {
                        ValueItem item = obj as ValueItem;
                        this.m_lstShowChoice.Items.Add(item.DisplayText);
                    }
                }
            }
        }

        /*   控制用户是否可以输入编辑空格*/
        public Boolean AllowSpace
        {
            get { return m_AllowSpace; }
            set { m_AllowSpace = value; }
        }

        /*   控制用户是否只能输入可选择的值*/
        public Boolean ChoicOnly
        {
            get { return m_bChoiceOnly; }
            set { m_bChoiceOnly = value; }
        }

        #endregion

        private void TextBoxExt_KeyDown(System.Object sender, KeyEventArgs e)
        {
            // This runs before KeyUp for the same key, which uses the caret position and flag
            // recorded here.
            m_nOldPos = this.SelectionStart;
            bKeyDown = true;
            // Left and Right only move pageIndex and reuse the existing list.
            if (e.KeyValue == (int)Keys.Left)
            {
                if (pageIndex > 1)
                {
                    pageIndex--;
                    ListBoxInit();
                }
            }
            else if (e.KeyValue == (int)Keys.Right)
            {
                // Right needs at least one choice; Left stops at page 1.
                if (ChoiceArray.Count > 0)
                {
                    pageIndex++;
                    ListBoxInit();
                }
            }
        }

        #region ** 上下键箭头 : 功能液选择数据 KeyUp**
        /// <summary>
        /// Refills the list with the DisplayText of every choice in ChoiceArray order; the text
        /// argument does not filter the items.
        /// </summary>
        private void FillPrompt(string p_strText)
        {
            if (this.m_lstShowChoice != null)
            {
                this.m_lstShowChoice.Items.Clear();
                foreach (object obj in ChoiceArray)
                {
                    ValueItem item = obj as ValueItem;
                    this.m_lstShowChoice.Items.Add(item.DisplayText);
                }
            }
        }
        private void TextBoxExt_KeyUp(System.Object sender, KeyEventArgs e)
        {
            if (bKeyDown == false)
            {
                return;
            }
            bKeyDown = false;
            ListBox lst = m_lstShowChoice;
            switch (e.KeyCode)
            {
                case Keys.Up://上下箭头                
                case Keys.Down:
                    {
                        // Multiline boxes skip this, so Up and Down keep moving between lines.
                        if (lst != null && !this.Multiline)
                        {
                            // Up from index 0 moves to -1, which leaves no item selected; Down
                            // stops at the last item.
                            if (e.KeyCode == Keys.Up && lst.SelectedIndex > -1)
                            {
                                lst.SelectedIndex -= 1;
                            }
                            else if (e.KeyCode == Keys.Down && lst.SelectedIndex < lst.Items.Count - 1)
                            {
                                lst.SelectedIndex += 1;
                            }
                            // Puts the caret back where KeyDown found it, undoing the move the
                            // arrow key made in the text.
                            this.SelectionStart = m_nOldPos;
                            if (lst.Visible == false)
                            {
                                if (lst.Width != this.Width)
                                {
                                    lst.Width = this.Width;
                                }
                                lst.Visible = true;
                            }
                        }
                        break;
                    }
                case Keys.Escape://退出
                    {
                        if ((lst != null) && lst.Visible)
                        {
                            lst.Hide();
                        }
                        break;
                    }
                case Keys.Enter://回车
                    {
                        // Enter does nothing until the list exists.
                        if (lst != null)
                        {
                            if (this.Multiline)
                            {
                                return;
                            }
                            // With the list hidden, Enter becomes a Tab so focus moves to the next
                            // control.
                            if (lst.Visible == false)
                            {
                                System.Windows.Forms.SendKeys.Send("{TAB}");
                                return;
                            }
                            else
                            {
                                if (lst.SelectedIndex > -1)
                                {
                                    ValueItem item = ChoiceArray[lst.SelectedIndex] as ValueItem;
                                    if (item != null)
                                    {
                                        this.Text = item.DisplayText;
                                        if (this.Value_Selected != null)
                                        {
                                            this.Value_Selected(this, item);
                                        }
                                    }
                                }
                                // After an item is accepted, all of the text is selected and the
                                // list is hidden; with no item selected, Enter only hides the
                                // list.
                                this.SelectionStart = this.Text.Length;
                                this.SelectAll();
                                lst.Hide();
                            }
                        }
                        break;
                    }
                default:
                    {
                        //屏蔽空格字符
                        string newText = this.Text;
                        if (this.AllowSpace == false)
                        {
                            // Spaces are removed unless AllowSpace is set, including spaces pasted
                            // or typed in the middle of a word.
                            newText = this.Text.Replace(" ", "");
                        }
                        int newPos = this.SelectionStart;
                        if (newText != m_strOldText)
                        {
                            m_strOldText = newText;
                            this.Text = newText;
                            // Removing spaces shortens the text, so the caret is clamped: "ab c"
                            // with the caret at 4 becomes "abc" with the caret at 3.
                            if (newPos > this.Text.Length)
                            {
                                newPos = this.Text.Length;
                            }
                            this.SelectionStart = newPos;
                            if (lst != null)
                            {
                                // The list is shown only when it has items, so an empty
                                // ChoiceArray never opens an empty list.
                                FillPrompt(newText);
                                if (lst.Visible == false)
                                {
                                    if (lst.Width != this.Width)
                                    {
                                        lst.Width = this.Width;
                                    }
                                    if (lst.Items.Count > 0)
                                    {
                                        lst.Visible = true;
                                    }
                                }
                            }
                        }
                        break;
                    }
            }
        }
        #endregion


        #region ** TextBoxExt_Leave 失去焦点事件 **
        private void TextBoxExt_Leave(System.Object sender, EventArgs e)
        {
            // Focus moving to the list is a click on a choice: the list stays for its MouseUp.
            if (m_lstShowChoice != null && this.FindForm().ActiveControl == m_lstShowChoice)
            {
                return;
            }
            // With ChoicOnly set, the text is kept only if it exactly equals some choice's
            // DisplayText, case included. count stays at -1 when nothing matches, and the text is
            // then cleared.
            if (this.ChoicOnly == true)
            {
                int count = -1;
                foreach (object obj in this.ChoiceArray)
                {
                    ValueItem item = obj as ValueItem;
                    if (obj != null && this.Text == item.DisplayText)
                    {
                        count += 1;
                    }
                }
                if (count < 0)
                {
                    this.Text = "";
                }
            }
            // The list is hidden whenever focus moves to anything other than the list.
            if (m_lstShowChoice != null)
            {
                m_lstShowChoice.Visible = false;
            }
        }
        #endregion

        #region ** TextBoxExt_DoubleClick 显示提示列表 双击事件 **
        private void TextBoxExt_DoubleClick(System.Object sender, EventArgs e)
        {
            // Double-clicking reopens the list with its current items, unless the box is read-only
            // or the list has not been created yet.
            if (this.ReadOnly == true)
            {
                return;
            }
            ListBox lst = this.m_lstShowChoice;
            if ((lst != null) && (lst.Visible == false))
            {
                // The width is synced again because the box may have been resized since the list
                // was made.
                if (lst.Width != this.Width)
                {
                    lst.Width = this.Width;
                }
                lst.Visible = true;
            }
        }
        #endregion
    }
    #endregion
}
