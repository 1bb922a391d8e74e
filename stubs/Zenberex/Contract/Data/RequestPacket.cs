// Replacement of the maker's service contract (not obtainable): the request packet, written from its callers.
using System;
using System.Collections.Generic;

namespace Zenberex.BelreMex.Contract.Data
{
    /// <summary>
    /// 请求包：服务动作名、版本、分库号、分页和参数
    /// </summary>
    public class RequestPacket
    {
        internal readonly List<RequestParameter> Parameters = new List<RequestParameter>();

        public RequestPacket(string action)
        {
            Action = action;
            Pager = new Pager();
        }

        public string Action { get; set; }

        public int Version { get; set; }

        public int ShardId { get; set; }

        public Pager Pager { get; set; }

        /// <summary>
        /// 设置参数（同名参数覆盖）
        /// </summary>
        public void SetParameter(string name, object value)
        {
            RequestParameter p = GetParameter(name);
            if (p == null)
            {
                Parameters.Add(new RequestParameter { Name = name, Value = value });
            }
            else
            {
                p.Value = value;
            }
        }

        /// <summary>
        /// 取参数，不存在时返回null
        /// </summary>
        public RequestParameter GetParameter(string name)
        {
            return Parameters.Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class RequestParameter
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }

    public class Pager
    {
        public Pager()
        {
            PageIndex = 1;
        }

        public int PageIndex { get; set; }

        /// <summary>
        /// 0 = 不分页
        /// </summary>
        public int PageSize { get; set; }
    }
}
