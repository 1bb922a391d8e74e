/*
 * Each Entrance call builds a fresh ECommerceServiceCaller from the shard id and URL stored by the
 * constructor, picks the endpoint name from the URL, and returns that caller's response, so no
 * connection state is kept between calls.
 */
using System;
using System.Linq;

using XFrame.Util;
using XFrame.Data;
using Zenberex.BelreMex.Contract.Data;
using BelreMex.Service.Utils;
using Zenberex.BelreMex.Contract;
namespace BarCode.Util
{
    /// <summary>
    /// Calls the cloud ERP service for one shard id and one service URL fixed at construction.
    /// </summary>
    public class BelreMexERPServerCaller
    {
        public const string END_POINT_NAME = "SOADataGeter";

        /// <summary>
        /// 引用端点的名称
        /// </summary>
        private readonly string END_POINT_NAME_HTTPS = "LorsaNexSOADataGeter";


        JLogger _logger;
        public JLogger Logger
        {
            get
            {
                // The logger is created on first read and then reused.
                return _logger ?? (_logger = new JLogger(typeof(BelreMexERPServerCaller)));
            }
        }
        private int _targetSID = -1;
        private string _targetUrl = "";
        internal BelreMexERPServerCaller(int shardId,string url) 
        {
            _targetSID = shardId;
            _targetUrl = url;
        }
        /// <summary>
        /// 数据中心调用入口（传入的request不允许为空）
        /// </summary>
        /// <param name="request">请求包</param>
        /// <returns>应答包</returns>
        public ResponsePacket Entrance(RequestPacket request)
        {

            ECommerceServiceCaller caller = new ECommerceServiceCaller()
            {
                EndPointName = _targetUrl.ToLower().Contains("https") ? END_POINT_NAME_HTTPS : END_POINT_NAME,
                RentId = _targetSID,
                ServiceUrl = _targetUrl
            };
           
            // No exception is caught here, so failures reach the caller unchanged.
            return caller.Entrance(request); 
        }
    }
}
