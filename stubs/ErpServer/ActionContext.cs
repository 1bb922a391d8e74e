// Stand-in for the ERP servers: what an action gets — the request, the database, this server's base URL — and
// helpers to read parameters and to build the answer.
using System;
using System.Data;
using System.Globalization;
using Zenberex.BelreMex.Contract.Data;

namespace ErpServer
{
    public class ActionContext
    {
        internal ActionContext(RequestPacket request, Db db, string baseUrl, string rentIdHeader)
        {
            Request = request;
            Db = db;
            BaseUrl = baseUrl;
            int rentId;
            int.TryParse(rentIdHeader, out rentId);
            RentId = rentId;
        }

        public RequestPacket Request { get; private set; }

        public Db Db { get; private set; }

        /// <summary>
        /// http://127.0.0.1:port of this server
        /// </summary>
        public string BaseUrl { get; private set; }

        /// <summary>
        /// The tenant the ERP caller (ECommerceServiceCaller.RentId) named; 0 for the other callers.
        /// </summary>
        public int RentId { get; private set; }

        /// <summary>
        /// A parameter's value as sent (int, string, DataTable …), null when absent. Names ignore case.
        /// </summary>
        public object Param(string name)
        {
            RequestParameter p = Request.GetParameter(name);
            return p == null ? null : p.Value;
        }

        public string Str(string name)
        {
            return Convert.ToString(Param(name), CultureInfo.InvariantCulture) ?? "";
        }

        /// <summary>
        /// 0 when absent or not a number.
        /// </summary>
        public int Int(string name)
        {
            int value;
            int.TryParse(Str(name).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        /// <summary>
        /// Db.Page with the request's strwhere, groupBy, orderBy and Pager.
        /// </summary>
        public DataTable Page(string select, out int total, params object[] args)
        {
            Pager pager = Request.Pager ?? new Pager();
            return Db.Page(select, Str("strwhere"), Str("groupBy"), Str("orderBy"), pager.PageIndex, pager.PageSize, out total, args);
        }

        /// <summary>
        /// State 1 with result items given as name, value, name, value … (a DataTable, DataSet, string, int, byte[] …
        /// arrives on the client as that type).
        /// </summary>
        public ResponsePacket Ok(params object[] items)
        {
            ResponsePacket response = new ResponsePacket(1, "");
            for (int i = 0; i + 1 < items.Length; i += 2)
            {
                response.Items.Add(new ResultItem { Name = (string)items[i], Value = items[i + 1] });
            }
            return response;
        }

        /// <summary>
        /// A refusal (State 0 by default; -1 for an error) with its message.
        /// </summary>
        public ResponsePacket Fail(string message, int state = 0)
        {
            return new ResponsePacket(state, message);
        }
    }
}
