// Stand-in for the ERP servers: sign-in by user and password, and the data centre's token checks.
using System;
using System.Data;
using Zenberex.BelreMex.Contract.Data;

namespace ErpServer.Actions
{
    public static class Login
    {
        /// <summary>
        /// username, userpasscode (as the client sends it: DesEncrypt(password)) → table (id, code, name, rentid,
        /// chainid, token, soa_url, message): a new token for the user's default company and branch. A refusal is
        /// State 0 with a table row of id 0 whose message says why (FrmLogin shows it).
        /// </summary>
        [ErpAction("GetLoginCheck")]
        public static ResponsePacket GetLoginCheck(ActionContext c)
        {
            object id = c.Db.Scalar("select id from dc_user where code = @0 and userpasscode = @1", c.Str("username").Trim(), c.Str("userpasscode"));
            if (id == null)
            {
                ResponsePacket refusal = c.Fail("用户名或密码错误");
                refusal.Items.Add(new ResultItem { Name = "table", Value = c.Db.Table(@"select 0 as id, @0 as code, '' as name, 0 as rentid,
                    0 as chainid, '' as token, '' as soa_url, @1 as message", c.Str("username").Trim(), refusal.Message) });
                return refusal;
            }
            string token = Guid.NewGuid().ToString("N");
            c.Db.Execute("insert into dc_token (token, dcuserid, rentid, chainid) select @0, id, rentid, chainid from dc_user where id = @1", token, id);
            DataTable table = c.Db.Table(@"select u.id, u.code, u.name, t.rentid, t.chainid, t.token, @1 as soa_url, '' as message
                from dc_token t join dc_user u on u.id = t.dcuserid where t.token = @0", token, c.BaseUrl + "/soa");
            return c.Ok("table", table);
        }

        /// <summary>
        /// token → rentid, id (data-centre user), code, soa_url of the token's company.
        /// </summary>
        [ErpAction("GetLoginedUserByTokenForPrint")]
        public static ResponsePacket GetLoginedUserByTokenForPrint(ActionContext c)
        {
            DataRow user = TokenUser(c, c.Str("token"));
            if (user == null)
            {
                return c.Fail("登录信息已失效，请重新登录");
            }
            return c.Ok("rentid", user["rentid"], "id", user["id"], "code", user["code"], "soa_url", c.BaseUrl + "/soa");
        }

        /// <summary>
        /// token, rentid, chainid → as ForPrint, for that company and branch, which the user must have; the token's
        /// session moves to them.
        /// </summary>
        [ErpAction("GetLoginedUserByTokenForBarCode")]
        public static ResponsePacket GetLoginedUserByTokenForBarCode(ActionContext c)
        {
            DataRow user = TokenUser(c, c.Str("token"));
            if (user == null)
            {
                return c.Fail("登录信息已失效，请重新登录");
            }
            object allowed = c.Db.Scalar(@"select 1 from dc_user_company uc
                join xt_user u on u.rentid = uc.rentid and u.code = @1
                join xt_user_chain x on x.userid = u.userid and x.chainid = @3
                join chain ch on ch.chainid = x.chainid and ch.rentid = uc.rentid
                where uc.dcuserid = @0 and uc.rentid = @2", user["id"], user["code"], c.Int("rentid"), c.Int("chainid"));
            if (allowed == null)
            {
                return c.Fail("您没有该公司或机构的权限");
            }
            c.Db.Execute("update dc_token set rentid = @1, chainid = @2 where token = @0", c.Str("token"), c.Int("rentid"), c.Int("chainid"));
            return c.Ok("rentid", c.Int("rentid"), "id", user["id"], "code", user["code"], "soa_url", c.BaseUrl + "/soa");
        }

        /// <summary>
        /// The data-centre user (id, code, name) and the token's rentid, chainid; null for an unknown token.
        /// </summary>
        internal static DataRow TokenUser(ActionContext c, string token)
        {
            DataTable t = c.Db.Table(@"select u.id, u.code, u.name, t.rentid, t.chainid
                from dc_token t join dc_user u on u.id = t.dcuserid where t.token = @0", token.Trim());
            return t.Rows.Count == 0 ? null : t.Rows[0];
        }
    }
}
