// Replacement of the maker's framework XFrame: XFrame.Win.Forms.FrmMain, the MDI main window (member set taken from the callers).
// Its constructor builds MainMenuStrip from the program's Config/Menu.xml:
// <Menus><Menu Text="..."><Item Text="..." Form="Namespace.FormClass" Parameter="..."/></Menu><Menu Text="窗口" MdiWindowList="true"/></Menus>
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using XFrame.Data;
using XFrame.Util;

namespace XFrame.Win.Forms
{
    public class FrmMain : BaseForm
    {
        protected Panel pnlMainTop;

        public FrmMain()
        {
            this.IsMdiContainer = true;
            this.pnlMainTop = new Panel { Name = "pnlMainTop", Dock = DockStyle.Top, Height = 26 };
            MenuStrip menu = new MenuStrip { Name = "msMain" };
            string file = FileUtil.CombinePath(EnvironmentUtil.FolderPath4App, "Config/Menu.xml");
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                AddItems(menu, menu.Items, doc.DocumentElement);
            }
            catch (Exception ex)
            {
                JLogger.Current.Error("读取菜单失败：" + file, ex);
            }
            // 后加入的先停靠：菜单在最上，其下为 pnlMainTop
            this.Controls.Add(this.pnlMainTop);
            this.Controls.Add(menu);
            this.MainMenuStrip = menu;
        }

        /// <summary>
        /// 主窗体不随内容自动调整大小：Mono 对 AutoSize 窗体只停靠一次子控件，之后菜单、顶部面板和子窗体区不再随窗体变化
        /// </summary>
        public override bool AutoSize
        {
            get { return false; }
            set { }
        }

        private void AddItems(MenuStrip menu, ToolStripItemCollection items, XmlElement parent)
        {
            foreach (XmlElement node in parent.ChildNodes.OfType<XmlElement>())
            {
                ToolStripMenuItem item = new ToolStripMenuItem(node.GetAttribute("Text"));
                items.Add(item);
                if (node.Name == "Menu")
                {
                    AddItems(menu, item.DropDownItems, node);
                    if (node.GetAttribute("MdiWindowList") == "true") menu.MdiWindowListItem = item;
                }
                else
                {
                    string form = node.GetAttribute("Form"), parameter = node.GetAttribute("Parameter"), text = item.Text;
                    item.Click += (s, e) => OpenForm(form, parameter, text);
                }
            }
        }

        /// <summary>
        /// 以子窗体打开菜单项的窗体；同一窗体和参数已打开时激活它
        /// </summary>
        private void OpenForm(string formName, string parameter, string text)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(formName)).FirstOrDefault(t => t != null);
            if (type == null)
            {
                MessageBox.Show("找不到窗体：" + formName);
                return;
            }
            foreach (Form child in this.MdiChildren)
            {
                BaseForm baseForm = child as BaseForm;
                if (child.GetType() == type && (baseForm == null || baseForm.Parameter == parameter))
                {
                    child.Activate();
                    return;
                }
            }
            Form form = (Form)Activator.CreateInstance(type);
            if (form is BaseForm) ((BaseForm)form).Parameter = parameter;
            form.Text = text;
            form.MdiParent = this;
            form.WindowState = FormWindowState.Maximized;
            form.Show();
        }
    }
}
