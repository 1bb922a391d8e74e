using System;

namespace Zenberex.VCS_SAAS.Common
{
    /// <summary>
    /// 通用转换
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// 转为字符串，null 和 DBNull 为空串
        /// </summary>
        public static string ToStr(object value)
        {
            return Convert.ToString(value);
        }
    }
}
