// Replacement of the maker's service client (not obtainable): the callers send a RequestPacket to their ServiceUrl
// as one HTTP POST (PacketXml) and return the server's ResponsePacket. No WCF; EndPointName is kept only as the
// name the caller chose. A timeout or a connection that can't be made surfaces as TimeoutException.
using System;
using System.IO;
using System.Net;
using Zenberex.BelreMex.Contract.Data;

namespace BelreMex.Service.Utils
{
    public enum CallerType
    {
        Wcf
    }

    public interface ICaller
    {
        string EndPointName { get; set; }

        string ServiceUrl { get; set; }

        ResponsePacket Entrance(RequestPacket request);
    }

    public static class ServiceCallerFactory
    {
        public static ICaller Create(CallerType type)
        {
            return new EPCServiceCaller();
        }
    }

    /// <summary>
    /// 租户ERP服务调用器（RentId 随请求头 RentId 发送）
    /// </summary>
    public class ECommerceServiceCaller : ICaller
    {
        public string EndPointName { get; set; }

        public int RentId { get; set; }

        public string ServiceUrl { get; set; }

        public ResponsePacket Entrance(RequestPacket request)
        {
            return PacketHttp.Post(ServiceUrl, request, RentId);
        }
    }

    /// <summary>
    /// EPC服务调用器
    /// </summary>
    public class EPCServiceCaller : ICaller
    {
        public string EndPointName { get; set; }

        public string ServiceUrl { get; set; }

        public ResponsePacket Entrance(RequestPacket request)
        {
            return PacketHttp.Post(ServiceUrl, request, null);
        }
    }

    internal static class PacketHttp
    {
        public static ResponsePacket Post(string url, RequestPacket request, int? rentId)
        {
            byte[] body = PacketXml.Write(request);
            HttpWebRequest http = (HttpWebRequest)WebRequest.Create(url);
            http.Method = "POST";
            http.ContentType = "text/xml; charset=utf-8";
            if (rentId.HasValue)
            {
                http.Headers["RentId"] = rentId.Value.ToString();
            }
            try
            {
                using (Stream s = http.GetRequestStream())
                {
                    s.Write(body, 0, body.Length);
                }
                using (WebResponse response = http.GetResponse())
                using (Stream s = response.GetResponseStream())
                {
                    return PacketXml.ReadResponse(s);
                }
            }
            catch (WebException ex)
            {
                switch (ex.Status)
                {
                    case WebExceptionStatus.Timeout:
                    case WebExceptionStatus.ConnectFailure:
                    case WebExceptionStatus.NameResolutionFailure:
                    case WebExceptionStatus.ConnectionClosed:
                    case WebExceptionStatus.ReceiveFailure:
                    case WebExceptionStatus.SendFailure:
                        throw new TimeoutException(string.Format("{0}: {1}", url, ex.Message), ex);
                }
                // 服务端出错时应答体仍是应答包
                if (ex.Response != null)
                {
                    using (Stream s = ex.Response.GetResponseStream())
                    {
                        return PacketXml.ReadResponse(s);
                    }
                }
                throw;
            }
        }
    }
}
