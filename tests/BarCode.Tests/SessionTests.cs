// Issue B's jobs: sign-in (login dialog, launch token), company and branch, the main window's menu.
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using BarCode.Forms;
using Xunit;
using Zenberex.VCS_SAAS.Common;

namespace BarCode.Tests
{
    public class SessionTests : IDisposable
    {
        /// <summary>
        /// Each test gets a fresh fixture, which is disposed with the test instance.
        /// </summary>
        private readonly ErpFixture _erp = new ErpFixture();

        public void Dispose()
        {
            _erp.Dispose();
        }

        private static string[] Chains(PrintMenu menu)
        {
            ComboBox ddl = Ui.Find<ComboBox>(menu, "ddlChain");
            // GetItemText gives each branch's displayed text rather than the bound object.
            return ddl.Items.Cast<object>().Select(ddl.GetItemText).ToArray();
        }

        [Fact]
        public void Login_WrongPasswordIsRefusedWithTheServersMessage()
        {
            string message = null;
            bool stillOpen = false;
            DialogResult result = DialogResult.None;
            Ui.Run(() =>
            {
                // Handlers are matched to dialogs in the order they appear. The first fills in a
                // wrong password and clicks login, the next captures the server's message, and the
                // last checks that the same login form is still open and cancels it.
                using (Dialogs d = new Dialogs()
                    .Then<FrmLogin>(f => { Ui.Type(f, "txtUser", "admin"); Ui.Type(f, "txtPassword", "654321"); Ui.Click(f, "btnLogin"); })
                    .MessageBox(text => message = text)
                    .Then<FrmLogin>(f => { stillOpen = f.Visible; Ui.Click(f, "btnCancel"); }))
                {
                    // ShowDialog returns only when btnCancel closes the form, so its result must
                    // be Cancel.
                    result = new FrmLogin().ShowDialog();
                }
            });
            Assert.Equal("用户名或密码错误", message);
            Assert.True(stillOpen);
            Assert.Equal(DialogResult.Cancel, result);
            // An empty saved LoginToken means the refused login stored no session.
            Assert.Equal("", ErpFixture.Saved("LoginToken"));
        }

        [Fact]
        public void Login_OpensTheMainWindowWithMenuBranchesAndTitle()
        {
            // The service URL starts with a different path, so the assertion below can show that
            // login rewrites it to the soa address.
            ErpFixture.Set("BarCode.SOA.URL", _erp.Host.BaseUrl + "/before");
            Ui.Run(() =>
            {
                PrintMenu menu;
                using (new Dialogs().Then<FrmLogin>(f => { Ui.Type(f, "txtUser", "admin"); Ui.Type(f, "txtPassword", "123456"); Ui.Click(f, "btnLogin"); }))
                {
                    // The parameterless constructor opens FrmLogin itself, so the login handler
                    // must already be queued when the menu is built.
                    menu = new PrintMenu();
                }
                Assert.True(menu.CanRun);
                menu.Show();
                Assert.Equal("上海总店", menu.Text);
                Assert.Equal(new[] { "上海总店", "苏州分店" }, Chains(menu));
                string[] top = menu.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
                // Only the last two top-level items are fixed. The items before them can vary.
                Assert.Equal(new[] { "切换公司", "窗口" }, top.Skip(top.Length - 2));
            });
            Assert.Equal("5022", ErpFixture.Saved("Rent"));
            Assert.Equal("621", ErpFixture.Saved("Chain"));
            Assert.Equal("admin", ErpFixture.Saved("Code"));
            Assert.Equal(_erp.Host.BaseUrl + "/soa", ErpFixture.Saved("BarCode.SOA.URL"));
            // the new session's token is what 切换公司 uses
            Assert.Equal(1, new BLLBarCode().CheckUserByToken(ErpFixture.Saved("LoginToken"), "621"));
        }

        [Fact]
        public void Token_ThreeArgumentsSaveTheSessionAndTitleTheWindow()
        {
            ErpFixture.Set("BarCode.SOA.URL", _erp.Host.BaseUrl + "/before");
            Ui.Run(() =>
            {
                PrintMenu menu = new PrintMenu(ErpFixture.Token, "5023", "632");
                Assert.True(menu.CanRun);
                menu.Show();
                Assert.Equal("深圳分店", menu.Text);
                Assert.Equal(new[] { "广州总店", "深圳分店" }, Chains(menu));
            });
            Assert.Equal("5023", ErpFixture.Saved("Rent"));
            Assert.Equal("632", ErpFixture.Saved("Chain"));
            // The user id 21 is not among the arguments, so it comes from what the token resolves
            // to.
            Assert.Equal("21", ErpFixture.Saved("User"));
            Assert.Equal("admin", ErpFixture.Saved("Code"));
            Assert.Equal(ErpFixture.Token, ErpFixture.Saved("LoginToken"));
            Assert.Equal(_erp.Host.BaseUrl + "/soa", ErpFixture.Saved("BarCode.SOA.URL"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Token_TwoArgumentsTakeThePlainOrEncryptedChainId(bool encrypted)
        {
            string title = null;
            Ui.Run(() =>
            {
                // The chain id is passed either as plain text or DesEncrypt'd. Both must end up
                // saved as 622.
                PrintMenu menu = new PrintMenu(ErpFixture.Token, encrypted ? StringerHelp.DesEncrypt("622") : "622");
                menu.Show();
                title = menu.Text;
            });
            Assert.Equal("622", ErpFixture.Saved("Chain"));
            Assert.Equal("苏州分店", title);
        }

        [Fact]
        public void Token_ABadTokenSaysLoginFailedAndLeavesNoWindow()
        {
            string message = null;
            int forms = -1;
            bool canRun = true;
            Ui.Run(() =>
            {
                using (new Dialogs().MessageBox(text => message = text))
                {
                    // The menu is built inside the using block because its constructor shows the
                    // failure message.
                    canRun = new PrintMenu("no-such-token", "5022", "622").CanRun;
                }
                forms = Application.OpenForms.Count;
            });
            Assert.Equal("登录失败，请重试？", message);
            Assert.False(canRun);
            Assert.Equal(0, forms);
            // Chain ends as 0 rather than the requested 622, so a failed sign-in does not store
            // the branch it was given.
            Assert.Equal("0", ErpFixture.Saved("Chain"));
        }

        [Fact]
        public void Token_FourArgumentsOpenTheBillsForm()
        {
            BillType opened = null;
            bool online = false;
            string title = null;
            Ui.Run(() =>
            {
                // The bills form is opened while the menu is set up. The handler records the bill
                // type and online flag, then closes the form.
                using (new Dialogs().Then<frmBarCodeByST>(f => { opened = f.CurrentBillType; online = f.IsOnline; f.Close(); }))
                {
                    // The arguments are the token, bill id 1001, bill type ST and branch 622. The
                    // title still follows the branch.
                    PrintMenu menu = new PrintMenu(ErpFixture.Token, "1001", "ST", "622");
                    Assert.True(menu.CanRun);
                    menu.Show();
                    title = menu.Text;
                }
            });
            Assert.Equal("ST", opened.Code);
            Assert.Equal("1001", opened.Mid);
            Assert.Equal("销售退货单", opened.Title);
            Assert.True(online);
            Assert.Equal("苏州分店", title);
        }

        [Fact]
        public void Company_SwitchClosesChildrenAndTakesTheNewCompanysBranch()
        {
            ErpFixture.Set("BarCode.SOA.URL", _erp.Host.BaseUrl + "/before");
            Ui.Run(() =>
            {
                PrintMenu menu = new PrintMenu(ErpFixture.Token, "5022", "622");
                menu.Show();
                // One child form is opened first so the switch can be seen closing it.
                Ui.Menu(menu, "单据标签", "销售单");
                Assert.Single(menu.MdiChildren);
                using (Dialogs d = new Dialogs().Then<frmCompanys>(f =>
                {
                    ListBox list = Ui.Find<ListBox>(f, "lstCompany");
                    Assert.Equal(new[] { "华南汽配有限公司" }, list.Items.Cast<object>().Select(list.GetItemText));
                    list.SelectedIndex = 0;
                    Ui.Click(f, "btnOK");
                }))
                {
                    Ui.Menu(menu, "切换公司");
                    // A Pending count of zero proves the frmCompanys handler actually ran.
                    Assert.Equal(0, d.Pending);
                }
                Assert.Empty(menu.MdiChildren);
                Assert.Equal(new[] { "广州总店", "深圳分店" }, Chains(menu));
                Assert.Equal("广州总店", menu.Text);
            });
            Assert.Equal("5023", ErpFixture.Saved("Rent"));
            // the branch comes from the new company, not the old positive one BindChainData would keep
            Assert.Equal("631", ErpFixture.Saved("Chain"));
            Assert.Equal(_erp.Host.BaseUrl + "/soa", ErpFixture.Saved("BarCode.SOA.URL"));
        }

        [Fact]
        public void Branch_ChangeClosesChildrenAndRetitles()
        {
            Ui.Run(() =>
            {
                PrintMenu menu = new PrintMenu(ErpFixture.Token, "5022", "621");
                menu.Show();
                Ui.Menu(menu, "配件标签", "补打条码");
                Assert.Single(menu.MdiChildren);
                // Setting SelectedIndex raises the change handler by itself, with no extra click.
                // That handler must close the open child and retitle the window.
                Ui.Find<ComboBox>(menu, "ddlChain").SelectedIndex = 1;
                Assert.Empty(menu.MdiChildren);
                Assert.Equal("苏州分店", menu.Text);
            });
            Assert.Equal("622", ErpFixture.Saved("Chain"));
        }

        [Fact]
        public void Menu_EveryItemOpensItsForm()
        {
            // Config/Menu.xml is read relative to the working directory. Each Item names its menu
            // through its parent's Text, its form by full type name, and an optional Parameter.
            XElement menus = XElement.Load("Config/Menu.xml");
            Ui.Run(() =>
            {
                PrintMenu menu = new PrintMenu(ErpFixture.Token, "5022", "621");
                menu.Show();
                foreach (XElement item in menus.Descendants("Item"))
                {
                    Ui.Menu(menu, (string)item.Parent.Attribute("Text"), (string)item.Attribute("Text"));
                    // The active MDI child is the form the item just opened, because the previous
                    // one is closed at the end of each pass.
                    Form child = menu.ActiveMdiChild;
                    Assert.Equal((string)item.Attribute("Form"), child.GetType().FullName);
                    // The cast needs every menu form to derive from BaseForm. An item with no
                    // Parameter attribute expects "".
                    Assert.Equal((string)item.Attribute("Parameter") ?? "", ((XFrame.Win.Forms.BaseForm)child).Parameter);
                    Assert.Equal((string)item.Attribute("Text"), child.Text);
                    child.Close();
                }
            });
        }
    }
}
