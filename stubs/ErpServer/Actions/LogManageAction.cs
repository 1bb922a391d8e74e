// Stand-in for the ERP servers: the log service (client error logs).
using Zenberex.BelreMex.Contract.Data;

namespace ErpServer.Actions
{
    public static class LogManageAction
    {
        /// <summary>
        /// log, actionname, logex [, RentId, ChainId, UserId, ClientDate, Version, OSName, IP, MAC, UniqueCode,
        /// CodeDtl, Parameters, StackTrace] → logId (the stored log's number).
        /// </summary>
        [ErpAction("LogManageAction.AddClientLog")]
        public static ResponsePacket AddClientLog(ActionContext c)
        {
            Store(c, null);
            long id = c.Db.LastInsertId;
            c.Db.Execute("update client_log set logid = @0 where id = @1", id.ToString(), id);
            return c.Ok("logId", id.ToString());
        }

        /// <summary>
        /// As AddClientLog, with the client's own LogId, which is returned.
        /// </summary>
        [ErpAction("LogManageAction.AddClientLogPlus")]
        public static ResponsePacket AddClientLogPlus(ActionContext c)
        {
            Store(c, c.Str("LogId"));
            return c.Ok("logId", c.Str("LogId"));
        }

        private static void Store(ActionContext c, string logId)
        {
            c.Db.Execute(@"insert into client_log (logid, action, actionname, log, logex, rentid, chainid, userid, clientdate,
                version, osname, ip, mac, uniquecode, codedtl, parameters, stacktrace)
                values (@0, @1, @2, @3, @4, @5, @6, @7, @8, @9, @10, @11, @12, @13, @14, @15, @16)",
                logId, c.Request.Action, c.Str("actionname"), c.Str("log"), c.Str("logex"), c.Str("RentId"), c.Str("ChainId"),
                c.Str("UserId"), c.Str("ClientDate"), c.Str("Version"), c.Str("OSName"), c.Str("IP"), c.Str("MAC"),
                c.Str("UniqueCode"), c.Str("CodeDtl"), c.Str("Parameters"), c.Str("StackTrace"));
        }
    }
}
