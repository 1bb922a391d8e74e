// Stand-in for the ERP servers: the tenant ERP's print actions.
using Zenberex.BelreMex.Contract.Data;

namespace ErpServer.Actions
{
    public static class PrintAction
    {
        /// <summary>
        /// bill_type, rentid, chainid → report_style (id, reportname): the company's label styles for that bill type.
        /// </summary>
        [ErpAction("PrintAction.GetPrintStyle")]
        public static ResponsePacket GetPrintStyle(ActionContext c)
        {
            return c.Ok("report_style", c.Db.Table("select id, reportname from report_style where bill_type = @0 and rentid = @1 order by id",
                c.Str("bill_type"), c.Int("rentid")));
        }
    }
}
