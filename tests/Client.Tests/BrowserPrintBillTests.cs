/*
 * Drives BrowserPrintBill with print data shaped the way the web page sends it, then checks the
 * printed output and the bill's print count. TableData fetches bill 9001's print data through
 * BLLPrint and repacks it as a JSON list of key/value pairs whose values are XML. Printed returns
 * the text of the files a print action adds to the Printed folder. Each test opens the form
 * modally; where the form raises a dialog, Ui.Run answers it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Client.BELROBEX;
using Client.BELROBEX.BLL;
using Client.BELROBEX.Forms;
using Newtonsoft.Json;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// Bill printing from the data the web page hands over (tabledata), as JalnoVan opens it for a PRINT message.
    /// </summary>
    [Collection("client")]
    public class BrowserPrintBillTests
    {
        private readonly ErpFixture erp;

        /// <summary>
        /// The static AppUtil session is set for each test instance, because other tests in the
        /// collection change these shared values, SessionTests for one.
        /// </summary>
        public BrowserPrintBillTests(ErpFixture erp)
        {
            this.erp = erp;
            // the session the host hands on (JalnoVan's HEARTBEAT)
            AppUtil.RentId = 5022;
            AppUtil.ChainId = 621;
            AppUtil.ErpUserId = 11;
        }

        /// <summary>
        /// The page's tabledata for sales bill 9001 and a template, from the ERP's print data: for background printing
        /// (IsRDLCPrint 2) a data set with its Style row, else main and body tables by name.
        /// </summary>
        internal static string TableData(string rdlcId, bool background, string printer)
        {
            // This is set again here because StyleListTests also calls TableData, and its
            // constructor does not set the session.
            AppUtil.RentId = 5022;
            var info = new BLLPrint().GetPrintInfo("SS", "9001", rdlcId, "", 0, "");
            DataTable style = (DataTable)info.GetResultItemValue("report_style");
            // Overwriting printername in the first style row lets a test choose the printer that
            // the output must name; an empty string is passed when the printer is not checked.
            style.Rows[0]["printername"] = printer;
            DataTable main = (DataTable)info.GetResultItemValue("main_data");
            DataTable body = (DataTable)info.GetResultItemValue("body_data");
            DataSet ds = new DataSet();
            // In background mode the set starts with a Style table that names the header and body
            // tables, followed by copies of main and body named Table1 and Table.
            if (background)
            {
                DataTable names = ds.Tables.Add("Style");
                names.Columns.Add("headerdata");
                names.Columns.Add("bodydata");
                names.Columns.Add("childname");
                names.Rows.Add("Main", "Body", "");
                main.TableName = "Table1";
                body.TableName = "Table";
                // Copies are added, so the tables returned by GetPrintInfo are not themselves
                // attached to this set.
                ds.Tables.Add(main.Copy());
                ds.Tables.Add(body.Copy());
            }
            else
            {
                ds.Tables.Add(main.Copy());
                ds.Tables.Add(body.Copy());
            }
            // dsReport and dtReportStyle are always sent; the foreground form also gets the main
            // and body tables and their names as separate entries.
            var items = new List<object> { new { Key = "dsReport", Value = Xml(ds) }, new { Key = "dtReportStyle", Value = Xml(style) } };
            if (!background)
            {
                items.Add(new { Key = "main_name", Value = main.TableName });
                items.Add(new { Key = "main_data", Value = Xml(main) });
                items.Add(new { Key = "body_name", Value = body.TableName });
                items.Add(new { Key = "body_data", Value = Xml(body) });
            }
            return JsonConvert.SerializeObject(items);
        }

        private static string Xml(DataTable table)
        {
            StringWriter w = new StringWriter();
            // WriteSchema writes the column definitions along with the rows, so the receiving side
            // can rebuild typed tables from the XML.
            table.WriteXml(w, XmlWriteMode.WriteSchema);
            return w.ToString();
        }

        private static string Xml(DataSet ds)
        {
            StringWriter w = new StringWriter();
            ds.WriteXml(w, XmlWriteMode.WriteSchema);
            return w.ToString();
        }

        /// <summary>
        /// The print files the action writes.
        /// </summary>
        internal static string[] Printed(Action action)
        {
            // Files already in the folder are recorded first, so only files this action creates
            // are returned, each read as text.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Printed");
            Directory.CreateDirectory(folder);
            string[] before = Directory.GetFiles(folder);
            action();
            return Directory.GetFiles(folder).Except(before).Select(File.ReadAllText).ToArray();
        }

        [Fact]
        public void Background_print_prints_the_bill_on_the_templates_printer_with_the_copies()
        {
            // num 3 asks for three copies; the assertions expect the template's printer, a copies
            // line of 3 and the bill code appearing exactly three times.
            FrmArgs args = Session.Args("IsRDLCPrint", "2", "billtype", "SS", "rdlcid", "2", "num", "3",
                "tabledata", TableData("2", true, "前台打印机"));
            string printed = Printed(() =>
            {
                using (BrowserPrintBill bill = new BrowserPrintBill(args))
                {
                    bill.ShowDialog();
                }
            }).Single();
            Assert.Contains("Printer: 前台打印机", printed);
            Assert.Contains("Copies: 3", printed);
            Assert.Equal(3, Regex.Matches(printed, "SS20240601001").Count);
        }

        [Fact]
        public void A_bill_not_confirmed_is_printed_but_not_counted()
        {
            // printqty is read before printing so it can be compared afterwards.
            int before = Convert.ToInt32(erp.Scalar("select printqty from ss_bill where id = 9001"));
            // confirm 0 marks the bill as unconfirmed: the print still happens, but isPintNumber
            // must come back as 0 and printqty must stay unchanged.
            FrmArgs args = Session.Args("flagid", "SS", "orderid", "9001", "rdlcid", "2", "billtype", "SS", "confirm", "0", "id", "9001",
                "userid", "11", "tabledata", TableData("2", false, ""));
            Assert.Single(Printed(() =>
            {
                // ShowPrintDialog makes the form open a dialog, which the single Ui.Run step
                // confirms by clicking 确定.
                using (BrowserPrintBill bill = new BrowserPrintBill(args) { ShowPrintDialog = true })
                {
                    Ui.Run(() => bill.ShowDialog(), dialog => Ui.Click(dialog, "确定"));
                }
            }));
            // The form writes isPintNumber back into the caller's KeyValues.
            Assert.Equal("0", args.KeyValues["isPintNumber"]);
            Assert.Equal(before, Convert.ToInt32(erp.Scalar("select printqty from ss_bill where id = 9001")));
        }
    }
}
