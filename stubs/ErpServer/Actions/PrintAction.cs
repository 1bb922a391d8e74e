// Stand-in for the ERP servers: the tenant ERP's label print actions: the label templates of a bill type (print_style rows
// with flagid 'LABEL_' + bill type, data/30_barcode.sql) and their bytes, and what printing labels writes back (printed
// counts of document lines and batches, the stock's re-print flag).
using System;
using System.Data;
using System.Text.RegularExpressions;
using Zenberex.BelreMex.Contract.Data;

namespace ErpServer.Actions
{
    public static class PrintAction
    {
        /// <summary>
        /// bill_type, rentid, chainid → report_style (id, reportname): the company's and the system label templates of
        /// that bill type, the company's first.
        /// </summary>
        [ErpAction("PrintAction.GetPrintStyle")]
        public static ResponsePacket GetPrintStyle(ActionContext c)
        {
            return c.Ok("report_style", c.Db.Table(@"select reportid as id, reportname from print_style
                where flagid = 'LABEL_' || @0 and rentid in (@1, -1) order by rentid desc, reportid", c.Str("bill_type"), c.Int("rentid")));
        }

        /// <summary>
        /// id, rentid → reportname, reports (the template's bytes) of a template the company may use.
        /// </summary>
        [ErpAction("PrintAction.GetPrintStyleFile")]
        public static ResponsePacket GetPrintStyleFile(ActionContext c)
        {
            DataTable style = c.Db.Table("select reportname, reports from print_style where reportid = @0 and rentid in (@1, -1)",
                c.Int("id"), c.Int("rentid"));
            if (style.Rows.Count == 0)
            {
                return c.Fail("打印样式不存在");
            }
            return c.Ok("reportname", style.Rows[0]["reportname"], "reports", style.Rows[0]["reports"]);
        }

        /// <summary>
        /// rentId, details ("detailId_count,…") and jsonBatchCode: adds each count to the purchase receipt line's printed
        /// count (已打印数). With jsonBatchCodeforProduct ([{detailid, prodbarcode, printtimes, producttime, prodid}], prodid
        /// = the batch row) it adds printtimes to those batches instead.
        /// </summary>
        [ErpAction("PrintAction.UpdatePrintNumByPP")]
        public static ResponsePacket UpdatePrintNumByPP(ActionContext c)
        {
            string batches = c.Str("jsonBatchCodeforProduct");
            if (batches.Trim().Length == 0)
            {
                return AddPrinted(c, "PP");
            }
            foreach (Match item in Regex.Matches(batches, @"\{[^{}]*\}"))
            {
                c.Db.Execute(@"update bc_batch set printed = printed + @2 where id = @0 and lineid = @1
                    and lineid in (select l.id from bc_bill_line l join bc_bill b on b.id = l.mid where b.rentid = @3)",
                    Number(item.Value, "prodid"), Number(item.Value, "detailid"), Number(item.Value, "printtimes"), c.Int("rentId"));
            }
            return c.Ok();
        }

        /// <summary>
        /// rentId, details ("detailId_count,…"), orderType (bill type, e.g. PO) → the lines' printed counts grow.
        /// </summary>
        [ErpAction("PrintAction.UpdatePrintNum")]
        public static ResponsePacket UpdatePrintNum(ActionContext c)
        {
            return AddPrinted(c, c.Str("orderType").Trim());
        }

        /// <summary>
        /// rentId, details ("detailId_count,…"), jsonBatchCode → the sales return lines' printed counts grow.
        /// </summary>
        [ErpAction("PrintAction.UpdatePrintNumByST")]
        public static ResponsePacket UpdatePrintNumByST(ActionContext c)
        {
            return AddPrinted(c, "ST");
        }

        /// <summary>
        /// rentId, chainId, details ("prodid_whid,…") → those stock rows are marked re-printed (isreplay = 1).
        /// </summary>
        [ErpAction("PrintAction.UpdateIsReplay")]
        public static ResponsePacket UpdateIsReplay(ActionContext c)
        {
            foreach (int[] pair in Pairs(c.Str("details")))
            {
                c.Db.Execute("update bc_stock set isreplay = 1 where rentid = @0 and chainid = @1 and prodid = @2 and whid = @3",
                    c.Int("rentId"), c.Int("chainId"), pair[0], pair[1]);
            }
            return c.Ok();
        }

        private static ResponsePacket AddPrinted(ActionContext c, string typeid)
        {
            foreach (int[] pair in Pairs(c.Str("details")))
            {
                c.Db.Execute(@"update bc_bill_line set printed = printed + @1 where id = @0
                    and mid in (select id from bc_bill where rentid = @2 and typeid = @3)", pair[0], pair[1], c.Int("rentId"), typeid);
            }
            return c.Ok();
        }

        /// <summary>
        /// "a_b,a_b," → (a, b) pairs.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<int[]> Pairs(string details)
        {
            foreach (string item in details.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = item.Split('_');
                int a, b;
                if (parts.Length == 2 && int.TryParse(parts[0], out a) && int.TryParse(parts[1], out b))
                {
                    yield return new[] { a, b };
                }
            }
        }

        private static int Number(string json, string name)
        {
            Match m = Regex.Match(json, "\"" + name + "\"\\s*:\\s*\"?(-?\\d+)", RegexOptions.IgnoreCase);
            return m.Success ? int.Parse(m.Groups[1].Value) : 0;
        }
    }
}
