using System;

namespace BarCode
{
    /// <summary>
    /// One column rule: display name, bound field, whether the column is required, and its
    /// verification code.
    /// </summary>
    public class ColumnRule
    {
        /// <summary>
        /// 列名
        /// </summary>
        public String Name{get;set;}

        /// <summary>
        /// 字段名
        /// </summary>
        public string Field { get; set; }

        /// <summary>
        /// 是否必填
        /// </summary>
        public bool Required { get; set; }

        /// <summary>
        /// 验证码
        /// </summary>
        public ColumnRuleCode VerificationCode { get; set; }
    }
}
