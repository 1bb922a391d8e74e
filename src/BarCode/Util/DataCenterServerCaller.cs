using System.Configuration;
using XFrame.Util;
using Zenberex.BelreMex.Contract.Data;
using BelreMex.Service.Utils;

namespace BarCode.Util
{
    /// <summary>
    /// 数据中心服务调用（地址取自配置 DataCenter.SOA.URL，与租户无关）
    /// </summary>
    public class DataCenterServerCaller
    {
        public const string END_POINT_NAME = "SOADataGeter";

        /// <summary>
        /// 引用端点的名称
        /// </summary>
        private readonly string END_POINT_NAME_HTTPS = "LorsaNexSOADataGeter";

        /// <summary>
        /// 数据中心调用入口（传入的request不允许为空）
        /// </summary>
        /// <param name="request">请求包</param>
        /// <returns>应答包</returns>
        public ResponsePacket Entrance(RequestPacket request)
        {
            string url = _c.IfNull(ConfigurationManager.AppSettings["DataCenter.SOA.URL"]);
            // The endpoint is picked by whether "https" appears anywhere in the configured
            // address, in any letter case, not only in its scheme.
            ECommerceServiceCaller caller = new ECommerceServiceCaller()
            {
                EndPointName = url.ToLower().Contains("https") ? END_POINT_NAME_HTTPS : END_POINT_NAME,
                ServiceUrl = url
            };
            // The request is passed on unchanged; this class supplies only the address and the
            // endpoint name.
            return caller.Entrance(request);
        }
    }
}
