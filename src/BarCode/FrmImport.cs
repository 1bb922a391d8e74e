/*
 * Builds the import window's main menu from a JSON menu list returned by BLLBarCode, then opens a
 * child window for each clicked entry. FrmImport reads top-level items and up to two nested levels
 * of "childs". Entries at the second and third levels become MenuImport items that carry the
 * node's "text" and "value" and a reference to the form. Clicking one creates an FrmImportBase
 * with that text and value as an MDI child of the import form. If loading the menu fails, the
 * error is shown in a message box and no menu is set.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BarCode
{
    public class FrmImport: Form
    {
        private IContainer components;

        public FrmImport()
        {
            this.InitializeComponent();
            this.BindMenu();
        }

        private void BindMenu()
        {
            try
            {
                var bll = new BLLBarCode();
                var menuString = bll.GetImportMenus();
                // JArray.Parse throws unless the string is a JSON array, and the catch below
                // reports it.
                var jMenus = JArray.Parse(menuString);
                var menuItems = new List<MenuItem>();
                // Each element is cast to JObject, so a non-object element throws
                // InvalidCastException and stops the whole menu build.
                foreach (JObject jMenu in jMenus)
                {
                    var menuItem = new MenuItem();
                    menuItem.Text = jMenu.Value<string>("text");
                    // The "as" cast means a missing or non-array "childs" leaves this entry
                    // without a dropdown instead of throwing.
                    var jChilds = jMenu["childs"] as JArray;
                    if (jChilds != null)
                    {
                        foreach (JObject jMenuChild in jChilds)
                        {
                            var menuChild = new MenuImport(jMenuChild.Value<string>("text"), jMenuChild.Value<string>("value"), this);
                            var jSubChilds = jMenuChild["childs"] as JArray;
                            if (jSubChilds != null)
                            {
                                foreach (JObject jSubChild in jSubChilds)
                                {
                                    menuChild.MenuItems.Add(new MenuImport(jSubChild.Value<string>("text"), jSubChild.Value<string>("value"), this));
                                }
                            }
                            menuItem.MenuItems.Add(menuChild);
                        }
                    }
                    menuItems.Add(menuItem);
                }
                // The close entry goes at the end of the first top-level dropdown. For example,
                // with menus A and B it is appended below A's children. If the list is empty, it
                // becomes the only top-level item.
                if (menuItems.Count > 0)
                {
                    menuItems[0].MenuItems.Add(new MenuItem("退出导入", (object s, EventArgs e)=> { this.Close(); }));
                }
                else
                {
                    menuItems.Add(new MenuItem("退出导入", (object s, EventArgs e) => { this.Close(); }));
                }
                this.Menu = new MainMenu(menuItems.ToArray());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmImport));
            this.SuspendLayout();
            // 
            // FrmImport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Name = "FrmImport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "导入";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);

        }
    }
    /// <summary>
    /// A menu entry that keeps its import action value and the form that will host the window it
    /// opens. The constructor wires the click itself.
    /// </summary>
    public class MenuImport: MenuItem
    {
        public MenuImport(string text, string importAction, Form mainFrm): base(text)
        {
            this.ImportAction = importAction;
            this.ImportMainFrm = mainFrm;
            this.Click += this.OpenImport;
        }
        public string ImportAction { get; set; }
        public Form ImportMainFrm { get; set; }
        /// <summary>
        /// Each click opens a new maximized child window in the import form; repeated clicks open
        /// more windows. ImportAction is the node's "value". A Click handler, not an OnClick override:
        /// the copies of the menu that Mono shows for a maximized child keep only the handlers.
        /// </summary>
        private void OpenImport(object sender, EventArgs e)
        {
            var frmImport = new FrmImportBase(this.Text, this.ImportAction);
            // The host must be an MDI container, which FrmImport is, or setting MdiParent throws
            // ArgumentException.
            frmImport.MdiParent = this.ImportMainFrm;
            frmImport.WindowState = FormWindowState.Maximized;
            frmImport.Show();
        }
    }
}
