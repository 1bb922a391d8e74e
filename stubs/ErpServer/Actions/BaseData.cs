// Stand-in for the ERP servers: the tenant ERP's warehouses and delivery routes of a branch.
using Zenberex.BelreMex.Contract.Data;

namespace ErpServer.Actions
{
    public static class BaseData
    {
        /// <summary>
        /// chainid, rentid → StoreTable (Id, Name): the branch's warehouses.
        /// </summary>
        [ErpAction("GetAllStore")]
        public static ResponsePacket GetAllStore(ActionContext c)
        {
            return c.Ok("StoreTable", c.Db.Table("select id as Id, name as Name from store where rentid = @0 and chainid = @1 order by id",
                c.Int("rentid"), c.Int("chainid")));
        }

        /// <summary>
        /// chainid, rentid → RouteTable (Id, Name): the branch's delivery routes.
        /// </summary>
        [ErpAction("GetRoute")]
        public static ResponsePacket GetRoute(ActionContext c)
        {
            return c.Ok("RouteTable", c.Db.Table("select id as Id, name as Name from route where rentid = @0 and chainid = @1 order by id",
                c.Int("rentid"), c.Int("chainid")));
        }

        /// <summary>
        /// rentid, chainid → payment (id, name): the tenant's settlement methods; route (id, name): the branch's routes.
        /// </summary>
        [ErpAction("BarCodeAction.GetPaymentAndRoute")]
        public static ResponsePacket GetPaymentAndRoute(ActionContext c)
        {
            return c.Ok("payment", c.Db.Table("select id, name from payment where rentid = @0 order by id", c.Int("rentid")),
                "route", c.Db.Table("select id, name from route where rentid = @0 and chainid = @1 order by id", c.Int("rentid"), c.Int("chainid")));
        }
    }
}
