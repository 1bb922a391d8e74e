/*
 * Drives the StyleList template form as the host opens it, checking its grid and the ERP tables
 * behind it. Open shows the form modelessly and pumps messages before the grid is read. Row and
 * Select find grid rows by the template id in the first column, 编号. Buttons that open dialogs are
 * clicked inside Ui.Run, so each step acts on the dialog the click opened. All tests share one ERP
 * database through the collection fixture, so rows inserted or changed here remain for later
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Client.BELROBEX;
using Client.BELROBEX.Forms;
using Newtonsoft.Json;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The template list of a bill type as JalnoVan opens it, against the ERP stand-in (tenant 5022: system template 1,
    /// private template 2 = default, printer "HP LaserJet 前台").
    /// </summary>
    [Collection("client")]
    public class StyleListTests
    {
        private readonly ErpFixture erp;

        public StyleListTests(ErpFixture erp)
        {
            this.erp = erp;
        }

        private static StyleList Open(FrmArgs args)
        {
            // Show keeps the test's thread free, and DoEvents handles the messages posted while
            // showing before the grid is queried.
            StyleList form = new StyleList(args);
            form.Show();
            Application.DoEvents();
            return form;
        }

        private static DataGridView Grid(Form form)
        {
            return Ui.Find<DataGridView>(form);
        }

        private static DataRowView Row(Form form, int id)
        {
            // Rows are matched through their bound DataRowView; SingleOrDefault gives null when no
            // row has the id and throws if two rows do.
            return Grid(form).Rows.Cast<DataGridViewRow>().Select(r => (DataRowView)r.DataBoundItem).SingleOrDefault(r => (int)r["编号"] == id);
        }

        private static void Select(Form form, int id)
        {
            DataGridView grid = Grid(form);
            // Setting CurrentCell moves the grid's current row, which is the row the buttons act
            // on; the cast expects int ids in column 0.
            grid.ClearSelection();
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => (int)r.Cells[0].Value == id).Cells[0];
        }

        [Fact]
        public void Lists_the_bill_types_templates_and_sets_the_default()
        {
            using (StyleList form = Open(Session.Args("flagid", "SS", "orderid", "9001", "isencrypt", "0", "billtype", "SS")))
            {
                Assert.NotNull(Row(form, 1));
                Assert.Equal("系统样式", Row(form, 1)["样式类别"]);
                Assert.Equal("私有样式", Row(form, 2)["样式类别"]);

                // Making template 1 the default must clear the flag on template 2, so at most one
                // row shows 是.
                Select(form, 1);
                Ui.Click(form, "设为默认");

                Assert.Equal("是", Row(form, 1)["是否默认样式"]);
                Assert.Equal("否", Row(form, 2)["是否默认样式"]);
            }
        }

        [Fact]
        public void Encrypted_bill_type_is_decrypted_before_the_list_is_fetched()
        {
            // isencrypt 1 makes the form decrypt flagid and orderid; no billtype is passed, so
            // template 2 only shows up if SS was recovered from the encrypted value.
            using (StyleList form = Open(Session.Args("flagid", Encrypt("SS"), "orderid", Encrypt("9001"), "isencrypt", "1")))
            {
                Assert.NotNull(Row(form, 2));
            }

            // the barcode-print view (isview 3) lists the bill type's barcode templates
            erp.Scalar("insert into print_style (rentid, flagid, isview, reportname, printername, remotemac) values (5022, 'SS', 3, '条码标签', '', '')");
            using (StyleList form = Open(Session.Args("flagid", Encrypt("SS"), "orderid", Encrypt("9001"), "isencrypt", "1", "isview", "3", "parameterid", "9001")))
            {
                Assert.Contains(Grid(form).Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[1].Value == "条码标签");
            }
        }

        [Fact]
        public void Print_flag_without_a_parameter_id_is_refused_with_a_message_and_opens_no_window()
        {
            AppUtil.RentId = 5022;
            AppUtil.ChainId = 621;
            AppUtil.ErpUserId = 11;
            AppUtil.Token = Session.Token;
            string datas = JsonConvert.SerializeObject(new Dictionary<string, string>
            {
                { "action", "edit" }, { "flagid", "SS" }, { "orderid", "9001" }, { "isencrypt", "0" }, { "billtype", "SS" }, { "printflag", "1" }, { "parameterid", "" }
            });
            // printflag 1 with an empty parameterid must raise a message box, which the single
            // step closes; Ui.Run fails if that box never appears, and no StyleList may remain
            // open.
            Ui.Run(() => new Printer().ClientInfo(datas, "", 0), message => message.Close());
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is StyleList);
        }

        [Fact]
        public void Rename_through_StyleName_keeps_the_templates_printer()
        {
            using (StyleList form = Open(Session.Args("flagid", "SS", "orderid", "9001", "isencrypt", "0")))
            {
                // The printer is read before the rename, so the assert can show that renaming left
                // it unchanged.
                object printer = Row(form, 2)["默认打印机"];
                Select(form, 2);
                // 改名称 opens the rename dialog; its only text box gets the new name and 确定 saves
                // it.
                Ui.Run(() => Ui.Click(form, "改名称"), dialog =>
                {
                    Ui.Find<TextBox>(dialog).Text = "前台小票";
                    Ui.Click(dialog, "确定");
                });

                Assert.Equal("前台小票", Row(form, 2)["报表样式"]);
                Assert.Equal(printer, Row(form, 2)["默认打印机"]);
            }
        }

        [Fact]
        public void Printer_set_through_FrmPrintSet_stores_the_printer_and_the_remote_host()
        {
            using (StyleList form = Open(Session.Args("flagid", "SS", "orderid", "9001", "isencrypt", "0")))
            {
                Select(form, 2);
                Ui.Run(() => Ui.Click(form, "打印机设置"), dialog =>
                {
                    FrmPrintSet set = (FrmPrintSet)dialog;
                    // The dialog's properties are set directly and then saved with 确定; the grid
                    // shows them in 默认打印机 and 远程打印机.
                    set.PrintDefault = "Kyocera 仓库";
                    set.PrintRemote = "00:1A:2B:3C:4D:5E";
                    Ui.Click(dialog, "确定");
                });

                Assert.Equal("Kyocera 仓库", Row(form, 2)["默认打印机"]);
                Assert.Equal("00:1A:2B:3C:4D:5E", Row(form, 2)["远程打印机"]);

                // as the list shows a source table without printername: the remote printer is still offered and kept
                typeof(StyleList).GetProperty("HasPrinterNameColumn").SetValue(form, false);
                DataTable list = ((DataTable)Grid(form).DataSource).Copy();
                list.Columns.Remove("默认打印机");
                Grid(form).DataSource = list;
                Select(form, 2);
                string offered = null;
                Ui.Run(() => Ui.Click(form, "打印机设置"), dialog =>
                {
                    offered = ((FrmPrintSet)dialog).PrintRemote;
                    Ui.Click(dialog, "确定");
                });
                Assert.Equal("00:1A:2B:3C:4D:5E", offered);
                // Reading print_style confirms that the remote host was stored, not only shown in
                // the grid.
                Assert.Equal("00:1A:2B:3C:4D:5E", erp.Scalar("select remotemac from print_style where reportid = 2"));
            }
        }

        [Fact]
        public void Add_designs_a_template_with_the_bills_data_and_saves_it()
        {
            using (StyleList form = Open(Session.Args("flagid", "SS", "orderid", "9001", "isencrypt", "0", "billtype", "SS")))
            {
                // The steps run in order: fill in and save in the edit form, close the message
                // that follows the save, then close the edit form.
                Ui.Run(() => Ui.Click(form, "新增"),
                    edit =>
                    {
                        // The name box is the TextBox placed directly on the edit form; the
                        // multiline box takes the report definition, whose {Main.billcode} field
                        // refers to the bill's main table.
                        Ui.Find<TextBox>(edit, t => t.Parent == edit).Text = "出库小票";
                        Ui.Find<TextBox>(edit, t => t.Multiline).Text = "<Report Name=\"出库小票\" Guid=\"f0\"><Page><Text>{Main.billcode}</Text></Page></Report>";
                        Ui.Click(edit, "保存");
                    },
                    message => message.Close(),
                    edit => Ui.Click(edit, "关闭"));

                DataRowView added = Grid(form).Rows.Cast<DataGridViewRow>().Select(r => (DataRowView)r.DataBoundItem).Single(r => (string)r["报表样式"] == "出库小票");
                Assert.Equal("私有样式", added["样式类别"]);
                // The saved definition is read back as text by the new row's id.
                Assert.Contains("{Main.billcode}", (string)erp.Scalar("select cast(reports as text) from print_style where reportid = " + added["编号"]));
            }
        }

        [Fact]
        public void Print_opens_the_bill_and_counts_a_confirmed_SS_bill()
        {
            int before = Convert.ToInt32(erp.Scalar("select printqty from ss_bill where id = 9001"));
            // confirm 1 marks a confirmed SS bill, so printing must set isPintNumber to 1 and
            // raise printqty by one, unlike the unconfirmed case in BrowserPrintBillTests.
            FrmArgs args = Session.Args("flagid", "SS", "orderid", "9001", "isencrypt", "0", "billtype", "SS", "confirm", "1", "id", "9001",
                "userid", "11", "tabledata", BrowserPrintBillTests.TableData("2", false, ""));
            string printed = BrowserPrintBillTests.Printed(() =>
            {
                using (StyleList form = Open(args))
                {
                    Select(form, 2);
                    // 打印 opens the print dialog, and confirming it prints once, producing the
                    // single file that Printed returns.
                    Ui.Run(() => Ui.Click(form, "打印"), dialog => Ui.Click(dialog, "确定"));
                }
            }).Single();

            Assert.Contains("SS20240601001", printed);
            Assert.Equal("1", args.KeyValues["isPintNumber"]);
            Assert.Equal(before + 1, Convert.ToInt32(erp.Scalar("select printqty from ss_bill where id = 9001")));
        }

        /// <summary>
        /// As the web page encrypts query values (DES-CBC with the framework's key, base64).
        /// </summary>
        internal static string Encrypt(string text)
        {
            // DESCryptoServiceProvider defaults to CBC mode with PKCS7 padding, so text of any
            // length is accepted; the key and IV must match those the decrypting side uses, and
            // DES needs each to be eight bytes.
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                byte[] sealed_ = des.CreateEncryptor(Encoding.UTF8.GetBytes("YOUR_DES"), new byte[] { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF }).TransformFinalBlock(data, 0, data.Length);
                return Convert.ToBase64String(sealed_);
            }
        }
    }
}
