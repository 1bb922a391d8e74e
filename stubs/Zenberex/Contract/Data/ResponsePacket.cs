// Replacement of the maker's service contract (not obtainable): the response packet, written from its callers.
using System;
using System.Collections.Generic;

namespace Zenberex.BelreMex.Contract.Data
{
    /// <summary>
    /// 应答包：State 1 成功，小于等于0 失败（Message 为原因）；Items 为结果项
    /// </summary>
    public class ResponsePacket
    {
        public ResponsePacket()
        {
            Message = string.Empty;
            Items = new List<ResultItem>();
        }

        public ResponsePacket(int state, string message) : this()
        {
            State = state;
            Message = message;
        }

        public int State { get; set; }

        public string Message { get; set; }

        public List<ResultItem> Items { get; set; }

        /// <summary>
        /// 取结果项的值，不存在时返回null
        /// </summary>
        public object GetResultItemValue(string name)
        {
            ResultItem item = Items.Find(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));
            return item == null ? null : item.Value;
        }
    }

    public class ResultItem
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }
}
