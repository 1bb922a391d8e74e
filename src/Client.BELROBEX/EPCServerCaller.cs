/*
 * Wraps calls to the EPC SOA service. The URL comes from the EPC.SOA.URL app setting, a WCF caller
 * is created per request, and timeouts are turned into an error packet instead of an exception.
 */
using System;


using BelreMex.Service.Utils;
using System.Configuration;
using Zenberex.BelreMex.Contract.Data;
using Zenberex.BelreMex.Contract;
using XFrame.Util;

namespace Client.BELROBEX
{
    /// <summary>
    /// epcServer服务调用器
    /// </summary>
    public class EPCServerCaller
    {
        /// <summary>
        /// 统一入口特性
        /// </summary>
        private readonly string END_POINT_NAME = "EPCSOADataGeter";

        /// <summary>
        /// 统一入口特性
        /// </summary>
        private readonly string END_POINT_NAME_HTTPS = "LorsaNexSOADataGeter";


        /// <summary>
        /// 构造方法
        /// </summary>
        public EPCServerCaller()
        {
            // Construction fails early when the URL is null or empty, so every caller, such as
            // Loger's server-log methods, must be ready for this exception.
            if (string.IsNullOrEmpty(ServiceUrl))
            {
                throw new Exception("服务请求地址不存在！");
            }
        }

        /// <summary>
        /// 服务访问地址
        /// </summary>
        public string ServiceUrl
        {
            get
            {
                return _c.IfNull(ConfigurationManager.AppSettings["EPC.SOA.URL"]);
            }
        }

        /// <summary>
        /// 统一入口
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public ResponsePacket Entrance(RequestPacket request)
        {
            ICaller instance = ServiceCallerFactory.Create(CallerType.Wcf);
            instance.EndPointName = ServiceUrl.ToLower().Contains("https") ? END_POINT_NAME_HTTPS : END_POINT_NAME;
            instance.ServiceUrl = ServiceUrl;
            // A zero version is replaced by 3 on the caller's own packet, so the change is still
            // visible after the call.
            if (request.Version == 0)
            {
                request.Version = 3;
            }
            try
            {
                return instance.Entrance(request);
            }
            catch (TimeoutException tex)
            {
                // Only TimeoutException is converted, into state -408 with its message; any other
                // exception from the caller propagates.
                return new ResponsePacket(-408, 
                    string.Format("0:EPC服务接口无法连接[{0}]", tex.Message));
            }
        }
    }
}
