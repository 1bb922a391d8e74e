// Stand-in for the ERP servers: the tenant ERP's label data: document lists and lines of every bill type (views
// barcode_master_<typeid> / barcode_detail_<typeid> in data/30_barcode.sql, queried with the client's strwhere/orderBy
// fragments on v), returned goods by route and warehouse, shelf locations and taking the shelves from the stock.
// Every table a label form prints is named BarCode: the label templates' data source.
using System;
using System.Data;
using System.Text.RegularExpressions;
using Zenberex.BelreMex.Contract.Data;

namespace ErpServer.Actions
{
    public static class BarCodeLabelAction
    {
        public const string LabelTable = "BarCode";

        /// <summary>
        /// typeid, strwhere, groupBy, orderBy, Pager → ds: Tables[0] the documents of that bill type (PK: their lines),
        /// Tables[1].cn the number of all matching rows.
        /// </summary>
        [ErpAction("GetBarCodeMaster")]
        public static ResponsePacket GetBarCodeMaster(ActionContext c)
        {
            return Query(c, "barcode_master_");
        }

        /// <summary>
        /// typeid (a bill type, PPYC = purchase receipt batches, KC = stock, PA = parts), strwhere, groupBy, orderBy, Pager
        /// → ds: Tables[0] the lines, Tables[1].cn the number of all matching lines.
        /// </summary>
        [ErpAction("GetBarCodeDetail")]
        public static ResponsePacket GetBarCodeDetail(ActionContext c)
        {
            return Query(c, "barcode_detail_");
        }

        private static ResponsePacket Query(ActionContext c, string prefix)
        {
            string view = prefix + c.Str("typeid").Trim().ToLowerInvariant();
            if (Convert.ToInt32(c.Db.Scalar("select count(*) from sqlite_master where type = 'view' and name = @0", view)) == 0)
            {
                return c.Fail("不支持的单据类型：" + c.Str("typeid"));
            }
            int total;
            Pager pager = c.Request.Pager ?? new Pager();
            DataTable rows = c.Db.Page("select v.* from " + view + " v", Oracle(c.Str("strwhere")), c.Str("groupBy"), c.Str("orderBy"),
                pager.PageIndex, pager.PageSize, out total);
            rows.TableName = LabelTable;
            DataTable count = new DataTable("Total");
            count.Columns.Add("cn", typeof(int));
            count.Rows.Add(total);
            DataSet ds = new DataSet("ds");
            ds.Tables.Add(rows);
            ds.Tables.Add(count);
            return c.Ok("ds", ds);
        }

        /// <summary>
        /// The fragment as Oracle reads it: a number runs into the next word ("v.mid=1001and v.rentid=…", as the forms
        /// send it) outside quoted text.
        /// </summary>
        private static string Oracle(string fragment)
        {
            return Regex.Replace(fragment, @"'(?:[^']|'')*'|(?<![\w.])(\d+(?:\.\d+)?)(?=[A-Za-z_])",
                m => m.Groups[1].Success ? m.Value + " " : m.Value);
        }

        /// <summary>
        /// rentid, chainid, begindate, enddate (exclusive), customerid (part of the customer's name), routeid, docno, store
        /// ("id,id"), orderBy, Pager → ReturnInfo: the lines of sales returns (销售退货单) with customer, route and warehouse;
        /// rcount.
        /// </summary>
        [ErpAction("BarCodeAction.GetReturnInfoNew")]
        public static ResponsePacket GetReturnInfoNew(ActionContext c)
        {
            int total;
            DataTable rows = c.Page(@"select * from (select x.detailId, b.billcode as 单号, b.object as 客户名称, r.name as 线路,
                    b.billdate as 开单日期, w.name as 仓库, x.配件编码, x.配件名称, x.产地, x.基本条码, x.条形码, x.仓位, x.qty as 数量,
                    x.包装数, x.打印张数, x.已打印数, x.配件资料供应商, x.prodid, x.prodcode, x.whid as wid, x.whid, x.stkid, x.bznumber
                from bc_line x join bc_bill b on b.id = x.mid left join route r on r.id = b.routeid left join store w on w.id = x.whid
                where x.typeid = 'ST' and x.rentid = @0 and x.chainid = @1 and b.billdate >= @2 and b.billdate < @3
                    and (@4 = '' or b.object like '%' || @4 || '%') and (@5 = 0 or b.routeid = @5)
                    and (@6 = '' or upper(b.billcode) like '%' || upper(@6) || '%')
                    and (@7 = '' or instr(',' || @7 || ',', ',' || x.whid || ',') > 0)) v", out total,
                c.Int("rentid"), c.Int("chainid"), c.Str("begindate"), c.Str("enddate"), c.Str("customerid").Trim(), c.Int("routeid"),
                c.Str("docno").Trim(), c.Str("store").Replace(" ", ""));
            rows.TableName = LabelTable;
            return c.Ok("ReturnInfo", rows, "rcount", total);
        }

        /// <summary>
        /// rentid, chainid, stkid (shelf code) with matchrule 全模糊/左匹配/右匹配/精确, whid or whname, orderBy, Pager →
        /// table (仓库, 仓位, 打印张数 1, whid, stkid): the branch's shelf locations; rcount.
        /// </summary>
        [ErpAction("BarCodeAction.GetStockStkCode")]
        public static ResponsePacket GetStockStkCode(ActionContext c)
        {
            string code = c.Str("stkid").Trim();
            switch (c.Str("matchrule").Trim())
            {
                case "左匹配": code = code + "%"; break;
                case "右匹配": code = "%" + code; break;
                case "精确": break;
                default: code = "%" + code + "%"; break;
            }
            int total;
            DataTable rows = c.Page(@"select * from (select w.name as 仓库, s.code as 仓位, 1 as 打印张数, s.whid, s.id as stkid, s.rentid, s.chainid
                from bc_shelf s join store w on w.id = s.whid
                where s.rentid = @0 and s.chainid = @1 and (@2 = 0 or s.whid = @2) and (@3 = '' or w.name like '%' || @3 || '%')
                    and upper(s.code) like upper(@4)) v", out total,
                c.Int("rentid"), c.Int("chainid"), c.Int("whid"), c.Str("whname").Trim(), code);
            rows.TableName = LabelTable;
            return c.Ok("table", rows, "rcount", total);
        }

        /// <summary>
        /// rentid, chainid → the shelves the branch's stock uses and the shelf list lacks are added to it; count.
        /// </summary>
        [ErpAction("BarCodeAction.PickShelf")]
        public static ResponsePacket PickShelf(ActionContext c)
        {
            int added = c.Db.Execute(@"insert into bc_shelf (rentid, chainid, whid, code)
                select distinct k.rentid, k.chainid, k.whid, k.stkname from bc_stock k
                where k.rentid = @0 and k.chainid = @1 and ifnull(k.stkname, '') <> '' and not exists (select 1 from bc_shelf s
                    where s.rentid = k.rentid and s.chainid = k.chainid and s.whid = k.whid and s.code = k.stkname)",
                c.Int("rentid"), c.Int("chainid"));
            return c.Ok("count", added);
        }
    }
}
