// Stand-in for the data centre: the platform administrator's sign-in that the template sync forms ask for.
// Table platform_account in data/40_system_print_style.sql.
using System.Data;
using Zenberex.BelreMex.Contract.Data;

namespace ErpServer.Actions
{
    public static class AccountAction
    {
        /// <summary>
        /// code, pwd (as the client sends it: DesEncrypt(password)) → code, name. A wrong password is State 0, an
        /// unknown account State -1 with its message.
        /// </summary>
        [ErpAction("AccountAction.Login")]
        public static ResponsePacket Login(ActionContext c)
        {
            DataTable t = c.Db.Table("select code, name, pwd from platform_account where code = @0", c.Str("code").Trim());
            if (t.Rows.Count == 0)
            {
                return c.Fail("帐号不存在：" + c.Str("code").Trim(), -1);
            }
            if ((string)t.Rows[0]["pwd"] != c.Str("pwd"))
            {
                return c.Fail("密码错误");
            }
            return c.Ok("code", t.Rows[0]["code"], "name", t.Rows[0]["name"]);
        }
    }
}
