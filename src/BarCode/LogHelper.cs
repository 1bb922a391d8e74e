/*
 * Reports a client error twice, first to the local JLogger and then to the server's client log
 * action. The server is reached through EpcEntrance, which can send any EPC request.
 */
using System;
using System.Linq;
using Zenberex.BelreMex.Contract.Data;
using BelreMex.Service.Utils;

namespace BarCode
{
    public class LogHelper
    {

        public static bool WriteServerLog(string log, string action, Exception ex)
        {
            // Starts as true, and only a thrown exception sets it to false, so a server reply with
            // State 0 or lower still returns true.
            bool result = true;
            try
            {
                 XFrame.Data.JLogger.Current.Error(action, log, ex);
                RequestPacket pkg = new RequestPacket("LogManageAction.AddClientLog");
                pkg.SetParameter("log", log);
                pkg.SetParameter("actionname", action);
                pkg.SetParameter("logex", ex == null ? "" : ex.ToString());
                ResponsePacket pkgRep = EpcEntrance(pkg);

                if (pkgRep.State > 0)
                {
                    return true;
                }
            }
            catch (Exception)
            {

                result = false;
            }
            return result;
        }

        /// <summary>
        /// 向EPC协议服务请求数据
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static ResponsePacket EpcEntrance(RequestPacket request)
        {
            // A null or empty service URL throws here, and WriteServerLog catches this and returns
            // false.
            if (string.IsNullOrEmpty(AppUtil.EpcSoaUrl))
            {
                throw new Exception("服务请求地址不存在！");
            }
            string endPointName = "SOADataGeter";
            string httpsEndPointName = "LorsaNexSOADataGeter";
            // The HTTPS endpoint is chosen whenever the lowercased URL contains "https" anywhere,
            // so letter case does not matter.
            EPCServiceCaller caller = new EPCServiceCaller
            {
                EndPointName = AppUtil.EpcSoaUrl.ToLower().Contains("https") ? httpsEndPointName : endPointName,
                ServiceUrl = AppUtil.EpcSoaUrl
            };
            return caller.Entrance(request);
        }
    }
}
