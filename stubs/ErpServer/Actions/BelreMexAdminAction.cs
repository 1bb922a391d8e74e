// Stand-in for the ERP servers: the data centre's administration actions.
using System.Data;
using Zenberex.BelreMex.Contract.Data;

namespace ErpServer.Actions
{
    public static class BelreMexAdminAction
    {
        /// <summary>
        /// → version, url of the latest print client release (a url starting with / is on this server).
        /// </summary>
        [ErpAction("BelreMexAdminAction.GetPrintVersion")]
        public static ResponsePacket GetPrintVersion(ActionContext c)
        {
            DataTable t = c.Db.Table("select version, url from print_version order by releasedate desc limit 1");
            if (t.Rows.Count == 0)
            {
                return c.Fail("没有版本信息");
            }
            string url = (string)t.Rows[0]["url"];
            return c.Ok("version", t.Rows[0]["version"], "url", url.StartsWith("/") ? c.BaseUrl + url : url);
        }
    }
}
