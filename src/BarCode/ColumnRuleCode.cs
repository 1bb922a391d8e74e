using System;
using System.Xml.Serialization;
using XFrame.Util;
using XFrame.Data;

namespace BarCode
{
    /// <summary>
    /// 值类型
    /// </summary>
    public enum ColumnRuleCode
    {
        /// <summary>
        /// 整数
        /// </summary>
        Integer,
        /// <summary>
        /// 数值
        /// </summary>
        Number,
        /// <summary>
        /// 任意字符或和字符串
        /// 则表示任意字符串都行
        /// </summary>
        String,
        /// <summary>
        /// 日期类型
        /// </summary>
        Dates
    }
}
