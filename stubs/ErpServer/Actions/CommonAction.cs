// Stand-in for the ERP servers: the tenant ERP's user and branch parameters.
using Zenberex.BelreMex.Contract.Data;

namespace ErpServer.Actions
{
    public static class CommonAction
    {
        /// <summary>
        /// rentid, userId, keys ("A,B,…") → dt (key, value): the listed rights the user has (value 1).
        /// </summary>
        [ErpAction("CommonAction.GetUserParameterBarCode")]
        public static ResponsePacket GetUserParameterBarCode(ActionContext c)
        {
            return c.Ok("dt", c.Db.Table(@"select key, value from user_parameter
                where rentid = @0 and userid = @1 and value = '1' and instr(',' || upper(@2) || ',', ',' || upper(key) || ',') > 0",
                c.Int("rentid"), c.Int("userId"), c.Str("keys").Replace(" ", "")));
        }

        /// <summary>
        /// rentid, chainid, keyword → parameterValue of that branch ("0" when not set).
        /// </summary>
        [ErpAction("CommonAction.GetUserParameter")]
        public static ResponsePacket GetUserParameter(ActionContext c)
        {
            object value = c.Db.Scalar("select value from chain_parameter where rentid = @0 and chainid = @1 and upper(key) = upper(@2)",
                c.Int("rentid"), c.Int("chainid"), c.Str("keyword"));
            return c.Ok("parameterValue", value ?? "0");
        }
    }
}
