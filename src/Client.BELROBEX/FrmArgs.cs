using System.Collections.Generic;

using XFrame.Util;

namespace Client.BELROBEX
{
    /// <summary>
    /// 系统Client.BELROBEX.Frm.FrmPrint窗口，开发中用到的对象信息
    /// </summary>
    /// <remarks>
    /// * 单据相关功能使用该对象传入相关的功能单据信息
    /// </remarks>
    public class FrmArgs
    {
        /// <summary>
        /// 请求打印的当前租户ID
        /// </summary>
        public int CurrentRentId { get; set; }

        /// <summary>
        /// 请求打印的当前连锁门店ID
        /// </summary>
        public int CurrentChainId { get; set; }

        /// <summary>
        /// 请求打印的当前登陆用户的Token
        /// </summary>
        public string CurrentToken { get; set; }

        /// <summary>
        /// 请求打印的当前登陆用户的ERP用户Id
        /// </summary>
        public int CurrentErpUserId { get; set; }

        /// <summary>
        /// 窗口参数信息
        /// </summary>
        public Dictionary<string, string> KeyValues { get; set; }

        /// <summary>
        /// 获取参数信息
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetKeyValue(string key)
        {
            // Returns an empty string when KeyValues is null or the key is missing, so callers
            // need no null check.
            if (this.KeyValues != null && this.KeyValues.ContainsKey(key))
            {
                return _c.IfNull(this.KeyValues[key]);
            }
            return string.Empty;
        }
    }
}
