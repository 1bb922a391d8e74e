// Stand-in for the ERP servers: the data centre's company actions.
using System.Data;
using Zenberex.BelreMex.Contract.Data;

namespace ErpServer.Actions
{
    public static class CompanyAction
    {
        /// <summary>
        /// dcUserId, noRentId, Pager → dt (xid, rentid, companyname, chainid): the user's other companies.
        /// </summary>
        [ErpAction("CompanyAction.GetMyCompanys")]
        public static ResponsePacket GetMyCompanys(ActionContext c)
        {
            int total;
            DataTable dt = c.Page(@"select v.* from (select uc.xid, co.rentid, co.companyname, uc.chainid
                from dc_user_company uc join company co on co.rentid = uc.rentid where uc.dcuserid = @0 and uc.rentid <> @1) v",
                out total, c.Int("dcUserId"), c.Int("noRentId"));
            return c.Ok("dt", dt);
        }

        /// <summary>
        /// chainid, rentid → companyid, sld (mall domain) of that branch.
        /// </summary>
        [ErpAction("CompanyAction.GetCompanyInfoByChainId")]
        public static ResponsePacket GetCompanyInfoByChainId(ActionContext c)
        {
            DataTable t = c.Db.Table("select companyid, sld from chain where chainid = @0 and rentid = @1", c.Int("chainid"), c.Int("rentid"));
            if (t.Rows.Count == 0)
            {
                return c.Fail("机构不存在");
            }
            return c.Ok("companyid", t.Rows[0]["companyid"], "sld", t.Rows[0]["sld"]);
        }
    }
}
