// Stand-in for the ERP servers: the tenant ERP's suggestions for the search boxes (part names, vehicles, origins,
// suppliers, customers, users, brands), from the label data of data/30_barcode.sql and the users.
using System.Collections.Generic;
using Zenberex.BelreMex.Contract.Data;

namespace ErpServer.Actions
{
    public static class ProductsAction
    {
        private static readonly Dictionary<string, string> Sources = new Dictionary<string, string>
        {
            { "suggestproductname", "select name from bc_part where rentid = @0" },
            { "suggestfitcarname", "select fitcar as name from bc_part where rentid = @0" },
            { "suggestaddressname", "select address as name from bc_part where rentid = @0" },
            { "suggestsupplyname", "select supplier as name from bc_part where rentid = @0 union select object from bc_bill where rentid = @0 and typeid in ('PP', 'PO', 'SL')" },
            { "suggestcustomername", "select object as name from bc_bill where rentid = @0 and typeid in ('SS', 'SQ', 'SO', 'ST', 'TP', 'SD', 'PK', 'ET')" },
            { "suggestusersname", "select name from xt_user where rentid = @0 union select creater from bc_bill where rentid = @0" },
        };

        /// <summary>
        /// rentid, filed (suggestproductname, suggestfitcarname, suggestaddressname, suggestsupplyname, suggestcustomername,
        /// suggestusersname), keyword, pageIndex (20 a page) → table (name): the values containing the keyword, shortest first.
        /// </summary>
        [ErpAction("ProductsAction.GetSuggestData")]
        public static ResponsePacket GetSuggestData(ActionContext c)
        {
            string source;
            if (!Sources.TryGetValue(c.Str("filed").Trim().ToLowerInvariant(), out source))
            {
                return c.Fail("不支持的联想字段：" + c.Str("filed"));
            }
            return c.Ok("table", c.Db.Table("select distinct name from (" + source + ") where name like '%' || @1 || '%' order by length(name), name limit 20 offset @2",
                c.Int("rentid"), c.Str("keyword"), (System.Math.Max(c.Int("pageIndex"), 1) - 1) * 20));
        }

        /// <summary>
        /// rentid, name (keyword), Pager → table (name): the brands of the company's parts containing the keyword.
        /// </summary>
        [ErpAction("ProductsAction.GetProductMyBrands")]
        public static ResponsePacket GetProductMyBrands(ActionContext c)
        {
            Pager pager = c.Request.Pager ?? new Pager();
            int size = pager.PageSize > 0 ? pager.PageSize : 10;
            return c.Ok("table", c.Db.Table(@"select distinct brand as name from bc_part where rentid = @0 and brand like '%' || @1 || '%'
                order by length(brand), brand limit @2 offset @3", c.Int("rentid"), c.Str("name"), size, (System.Math.Max(pager.PageIndex, 1) - 1) * size));
        }
    }
}
