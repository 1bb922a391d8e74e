// The controls the label forms are built from and their helpers: the suggestion text boxes (TextBoxExt on the label
// forms and frmTest, TextBoxExts) with their list placed on the form, picked by mouse and painted; the pager
// (WinFormPager) and its page size; frmTest's report designer; StringerHelp's counting and width conversions.
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Stimulsoft.Report.Design;
using Xunit;
using Zenberex.VCS_SAAS.Common;

namespace BarCode.Tests
{
    public class ControlTests : IDisposable
    {
        private readonly ErpFixture _erp = new ErpFixture();

        public void Dispose()
        {
            _erp.Dispose();
        }

        private class HostForm : Form
        {
        }

        /// <summary>
        /// A form with a TextBoxExts inside a panel; its choices are NGK, NGK2.
        /// </summary>
        private static TextBoxExts OnHostForm()
        {
            HostForm host = new HostForm { StartPosition = FormStartPosition.Manual, Location = new Point(300, 200), Size = new Size(600, 400) };
            Panel panel = new Panel { Location = new Point(100, 50), Size = new Size(400, 300) };
            TextBoxExts box = new TextBoxExts { Location = new Point(20, 30), Width = 200 };
            panel.Controls.Add(box);
            host.Controls.Add(panel);
            host.Show();
            box.ChoiceArray = new ArrayList { new ValueItem { DisplayText = "NGK" }, new ValueItem { DisplayText = "NGK2" } };
            return box;
        }

        private static ListBox ListOf(TextBox box)
        {
            return (ListBox)box.GetType().GetField("m_lstShowChoice", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
        }

        /// <summary>
        /// Types a key in a box: the box has focus, its text becomes text, then the key goes down and up.
        /// </summary>
        private static void Type(TextBox box, string text)
        {
            box.Focus();
            box.Text = text;
            Ui.Raise(box, "OnKeyDown", new KeyEventArgs(Keys.X));
            Ui.Raise(box, "OnKeyUp", new KeyEventArgs(Keys.X));
        }

        /// <summary>
        /// A mouse click on a row of the list: the press moves focus to the list and selects the row, the release picks it.
        /// </summary>
        private static void Press(ListBox list, int row)
        {
            list.Focus();
            if (row < list.Items.Count) list.SelectedIndex = row;
        }

        private static void Release(ListBox list)
        {
            Ui.Raise(list, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
        }

        private static void AssertRightUnder(TextBox box, ListBox list)
        {
            Point onForm = box.FindForm().PointToClient(box.Parent.PointToScreen(box.Location));
            Assert.Equal(new Point(onForm.X, onForm.Y + box.Height + 1), list.Location);
        }

        [Fact]
        public void SuggestionList_OpensUnderItsBoxOnTheFormItselfInsideContainersAndOnAFormSubclass()
        {
            Ui.Run(() =>
            {
                // frmTest's box sits on the form, which stands away from the screen's corner
                frmTest test = new frmTest { StartPosition = FormStartPosition.Manual, Location = new Point(300, 200) };
                test.Show();
                TextBoxExt direct = Ui.Find<TextBoxExt>(test, "textBoxExt1");
                AssertRightUnder(direct, direct.ListBoxInit());

                // 采购入库单's part name box sits in the details' search row, several containers deep
                frmBarCodeByPP form = LabelFormTests.Open<frmBarCodeByPP>("单据标签", "采购入库单");
                Ui.Find<TabControl>(form, "tabMain").SelectTab(1);
                TextBoxExt nested = Ui.Find<TextBoxExt>(form, "txtProdName");
                AssertRightUnder(nested, nested.ListBoxInit());

                // TextBoxExts at (20, 30) in a panel at (100, 50): its list 10 below the box's top
                Assert.Equal(new Point(120, 90), OnHostForm().ListBoxInit().Location);

                // text set while the box's panel is not on a form yet: the list comes once it is
                Panel loose = new Panel { Location = new Point(100, 50), Size = new Size(400, 300) };
                TextBoxExts early = new TextBoxExts { Location = new Point(20, 30), Width = 200 };
                loose.Controls.Add(early);
                early.Text = "N";
                Assert.Null(ListOf(early));
                HostForm later = new HostForm();
                later.Controls.Add(loose);
                later.Show();
                early.Text = "NG";
                Assert.Equal(new Point(120, 90), ListOf(early).Location);
            });
        }

        [Fact]
        public void SuggestionList_AClickPicksTheSuggestionAlsoWhereOnlyListedValuesMayStay()
        {
            string[] picked = new string[2];
            Ui.Run(() =>
            {
                // 配件报损单's customer box, set to keep only listed customers
                frmBarCodeByPK form = LabelFormTests.Open<frmBarCodeByPK>("单据标签", "配件报损单");
                TextBoxExt customer = Ui.Find<TextBoxExt>(form, "txtObjectName");
                customer.ChoicOnly = true;
                Type(customer, "汽");
                ListBox list = ListOf(customer);
                Assert.Equal(new object[] { "浦东汽修厂", "徐汇汽车服务" }, list.Items.Cast<object>());
                Assert.True(list.Visible);
                Press(list, 1);
                Assert.Equal("汽", customer.Text);
                Assert.True(list.Visible);
                Release(list);
                Assert.Equal("徐汇汽车服务", customer.Text);
                Assert.False(list.Visible);

                TextBoxExts box = OnHostForm();
                box.ChoicOnly = true;
                box.Value_Selected += (s, item) => picked[0] = item.DisplayText;
                Type(box, "N");
                list = ListOf(box);
                Assert.True(list.Visible);
                Press(list, 1);
                Assert.Equal("N", box.Text);
                Assert.True(list.Visible);
                Release(list);
                picked[1] = box.Text;
                Assert.False(list.Visible);
            });
            Assert.Equal(new[] { "NGK2", "NGK2" }, picked);
        }

        [Fact]
        public void SuggestionList_AnEmptyListPaintsItsFocusWithoutARow()
        {
            Ui.Run(() =>
            {
                frmBarCodeByPK form = LabelFormTests.Open<frmBarCodeByPK>("单据标签", "配件报损单");
                TextBoxExt customer = Ui.Find<TextBoxExt>(form, "txtObjectName");
                Type(customer, "没有这个客户");
                foreach (ListBox list in new[] { ListOf(customer), OnHostForm().ListBoxInit() })
                {
                    Assert.Empty(list.Items);
                    using (Graphics g = list.CreateGraphics())
                    {
                        Ui.Raise(list, "OnDrawItem", new DrawItemEventArgs(g, list.Font, new Rectangle(0, 0, list.Width, 20), -1, DrawItemState.Focus));
                    }
                }
            });
        }

        [Fact]
        public void Pager_MadeForFiftyAPageCountsFiftyAPageAndRaisesNoPageChangeOnItsOwn()
        {
            int changes = 0;
            PageSizeRange size = PageSizeRange.PageSize30;
            int pages = 0;
            Ui.Run(() =>
            {
                WinFormPager pager = new WinFormPager(120, PageSizeRange.PageSize50);
                pager.PageChanged += (s, e) => changes++;
                Form form = new Form();
                form.Controls.Add(pager);
                form.Show();
                size = pager.PageSize;
                pages = pager.PageCount;
            });
            Assert.Equal(PageSizeRange.PageSize50, size);
            Assert.Equal(3, pages);
            Assert.Equal(0, changes);
        }

        [Fact]
        public void FrmTest_OpensWithItsReportInItsOwnDesignerAndNoSecondWindow()
        {
            bool secondWindow = false;
            Ui.Run(() =>
            {
                using (new Dialogs().Modal(d => { secondWindow = true; d.Close(); }))
                {
                    frmTest test = new frmTest();
                    test.Show();
                    Assert.NotNull(Ui.Find<StiDesignerControl>(test, "stiDesignerControl1").Report);
                }
            });
            Assert.False(secondWindow);
        }

        [Fact]
        public void StringerHelp_CountsNothingForAnEmptySearchOrArrayAndConvertsOnlyTheCharactersThatHaveAnotherWidth()
        {
            Task<int[]> counts = Task.Run(() => new[]
            {
                StringerHelp.GetStringCount("刹车片,火花塞,雨刮片", ","),
                StringerHelp.GetStringCount("刹车片", ""),
                StringerHelp.GetStringCount(new[] { "刹车片", "火花塞" }, ""),
                StringerHelp.GetStringCount(new string[0], ","),
            });
            Assert.True(counts.Wait(5000), "counting did not finish");
            Assert.Equal(new[] { 2, 0, 0, 0 }, counts.Result);

            Assert.Equal("Ｍ８×１．２５　螺栓\t", StringerHelp.ToSBCCase("M8×1.25 螺栓\t"));
            Assert.Equal("M8×1.25 螺栓 ￥100", StringerHelp.ToDBCCase("Ｍ８×１．２５　螺栓　￥１００"));
        }
    }
}
