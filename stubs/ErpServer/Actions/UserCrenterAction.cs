// Stand-in for the ERP servers: the data centre's user-centre actions.
using System.Data;
using Zenberex.BelreMex.Contract.Data;

namespace ErpServer.Actions
{
    public static class UserCrenterAction
    {
        /// <summary>
        /// token, xid (one of the user's companies) → rentid, soa_url, chainid (the user's branch there); the
        /// token's session moves to that company.
        /// </summary>
        [ErpAction("UserCrenterAction.GetLoginedCompanyInfoWithToken")]
        public static ResponsePacket GetLoginedCompanyInfoWithToken(ActionContext c)
        {
            DataRow user = Login.TokenUser(c, c.Str("token"));
            if (user == null)
            {
                return c.Fail("登录信息已失效，请重新登录");
            }
            DataTable t = c.Db.Table("select rentid, chainid from dc_user_company where xid = @0 and dcuserid = @1", c.Int("xid"), user["id"]);
            if (t.Rows.Count == 0)
            {
                return c.Fail("您没有该公司的权限");
            }
            c.Db.Execute("update dc_token set rentid = @1, chainid = @2 where token = @0", c.Str("token").Trim(), t.Rows[0]["rentid"], t.Rows[0]["chainid"]);
            return c.Ok("rentid", t.Rows[0]["rentid"], "soa_url", c.BaseUrl + "/soa", "chainid", t.Rows[0]["chainid"]);
        }
    }
}
