// Stand-in for the ERP servers: the tenant ERP's branch (chain) actions.
using Zenberex.BelreMex.Contract.Data;

namespace ErpServer.Actions
{
    public static class XtChainAction
    {
        /// <summary>
        /// code (user code), rentId → dt (chainid, chainname, userid): the branches of that user in that company.
        /// </summary>
        [ErpAction("XtChainAction.GetUserChains")]
        public static ResponsePacket GetUserChains(ActionContext c)
        {
            return c.Ok("dt", c.Db.Table(@"select ch.chainid, ch.chainname, u.userid
                from xt_user u join xt_user_chain x on x.userid = u.userid join chain ch on ch.chainid = x.chainid
                where u.code = @0 and u.rentid = @1 order by ch.chainid", c.Str("code"), c.Int("rentId")));
        }
    }
}
