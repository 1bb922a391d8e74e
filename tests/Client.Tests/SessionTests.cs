/*
 * Tests the session calls the host makes. CheckUserByToken copies tenant, branch and ERP user into
 * AppUtil only for a token the ERP accepts. GetKeyValue returns an empty string for an absent key.
 * Both logging paths write rows into the ERP's client_log table.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Client.BELROBEX;
using Client.BELROBEX.BLL;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// What JalnoVan calls with the web session: the token check, the window arguments, the server log.
    /// </summary>
    [Collection("client")]
    public class SessionTests
    {
        private readonly ErpFixture erp;

        public SessionTests(ErpFixture erp)
        {
            this.erp = erp;
        }

        [Fact]
        public void CheckUserByToken_takes_the_session_of_a_valid_token_only()
        {
            // RentId is zeroed first, so the next assert shows that a rejected token leaves it
            // untouched.
            AppUtil.RentId = 0;
            Assert.Equal(0, new BLLBarCode().CheckUserByToken(new FrmArgs { CurrentToken = "0123456789abcdef", CurrentChainId = 621 }));
            Assert.Equal(0, AppUtil.RentId);

            Assert.Equal(1, new BLLBarCode().CheckUserByToken(Session.Args()));
            Assert.Equal(new[] { 5022, 621, 11 }, new[] { AppUtil.RentId, AppUtil.ChainId, AppUtil.ErpUserId });
        }

        [Fact]
        public void Missing_window_arguments_read_as_empty()
        {
            Assert.Equal("", new FrmArgs().GetKeyValue("flagid"));
            Assert.Equal("", Session.Args("flagid", "SS").GetKeyValue("orderid"));
        }

        [Fact]
        public void Loger_files_server_logs_and_returns_the_error_code()
        {
            AppUtil.RentId = 5022;
            AppUtil.ChainId = 621;
            AppUtil.ErpUserId = 11;
            // The trailing values are joined with commas into the parameters column (SS,9001), and
            // the user id is taken from AppUtil.ErpUserId.
            Assert.True(Loger.WriteServerLog("打印失败", "PrintBill.PrintBill_Load", null, "SS", "9001"));
            Assert.Equal("11", erp.Scalar("select userid from client_log where log = '打印失败' and parameters = 'SS,9001'"));

            string text = new IOException("磁盘已满").ErrorLogHandle("录音保存失败", "13800138000");
            // The returned code is rent id 5022 and chain id 621 run together, followed by 17 more
            // digits; the same code is the logid of the row that holds the exception message.
            Match code = Regex.Match(text, @"^录音保存失败错误码\((5022621\d{17})\)$");
            Assert.True(code.Success, text);
            Assert.Equal("磁盘已满", erp.Scalar("select logex from client_log where logid = '" + code.Groups[1].Value + "'"));
        }
    }
}
