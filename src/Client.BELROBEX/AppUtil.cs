using System.Configuration;
using XFrame.Util;

namespace Client.BELROBEX
{
    /// <summary>
    /// 当前会话信息：令牌验证（BLLBarCode.CheckUserByToken）或宿主程序设置
    /// </summary>
    public static class AppUtil
    {
        /// <summary>
        /// 当前租户ID
        /// </summary>
        public static int RentId { get; set; }

        /// <summary>
        /// 当前连锁门店ID
        /// </summary>
        public static int ChainId { get; set; }

        /// <summary>
        /// 当前ERP用户ID
        /// </summary>
        public static int ErpUserId { get; set; }

        /// <summary>
        /// 当前登录令牌（浏览器心跳传入）
        /// </summary>
        public static string Token { get; set; }

        private static string _soaUrl;

        /// <summary>
        /// 租户ERP服务地址：令牌验证返回的地址，未验证时取配置 BarCode.SOA.URL
        /// </summary>
        public static string SoaUrl
        {
            get { return _v.IsNotEmpty(_soaUrl) ? _soaUrl : _c.IfNull(ConfigurationManager.AppSettings["BarCode.SOA.URL"]); }
            set { _soaUrl = value; }
        }

        /// <summary>
        /// 数据中心服务地址（配置 DataCenter.SOA.URL）
        /// </summary>
        public static string DataCenterSoaUrl
        {
            get { return _c.IfNull(ConfigurationManager.AppSettings["DataCenter.SOA.URL"]); }
        }
    }
}
