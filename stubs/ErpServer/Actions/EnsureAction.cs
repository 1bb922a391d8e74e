// Stand-in for the ERP servers: the tenant ERP's tax-invoice hand-over actions (税控对接, data/50_ensure.sql):
// the audited documents to invoice, their lines, the hand-over flag and the invoice numbers the tax system gave.
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Newtonsoft.Json;
using Zenberex.BelreMex.Contract.Data;

namespace ErpServer.Actions
{
    public static class EnsureAction
    {
        /// <summary>
        /// rentid → DiliverType (id, name): the company's delivery types.
        /// </summary>
        [ErpAction("BarCodeAction.GetDiliverType")]
        public static ResponsePacket GetDiliverType(ActionContext c)
        {
            return c.Ok("DiliverType", c.Db.Table("select id, name from deliver_type where rentid = @0 order by id", c.Int("rentid")));
        }

        /// <summary>
        /// rentid, chainid, orderBy, Pager, dataJson = {begin, endt (审核日期), dnotype, docno, invoiceunit, empname,
        /// custname (+ ischeck = 1 exact), deliverid, paymentid, hastax, remarks} → EnsureTheDocking: DataSet of one page of
        /// documents (Tables[0]) and the totals tlamt, tlfamt, autamt of all of them (Tables[1]); rcount.
        /// </summary>
        [ErpAction("BarCodeAction.GetEnsureOrderNew")]
        public static ResponsePacket GetEnsureOrderNew(ActionContext c)
        {
            Dictionary<string, string> f = JsonConvert.DeserializeObject<Dictionary<string, string>>(c.Str("dataJson"))
                ?? new Dictionary<string, string>();
            List<object> args = new List<object> { c.Int("rentid"), c.Int("chainid") };
            StringBuilder where = new StringBuilder(" and v.rentid = @0 and v.chainid = @1");
            Action<string, object> and = (condition, value) =>
            {
                where.Append(" and ").Append(string.Format(condition, "@" + args.Count));
                args.Add(value);
            };
            string v;
            if (f.TryGetValue("begin", out v)) and("v.AUDITDATE >= {0}", Day(v));
            if (f.TryGetValue("endt", out v)) and("v.AUDITDATE < date({0}, '+1 day')", Day(v));
            if (f.TryGetValue("dnotype", out v)) and("v.dnotype = {0}", Convert.ToInt32(v));
            if (f.TryGetValue("docno", out v)) and("v.docno like '%' || {0} || '%'", v);
            if (f.TryGetValue("invoiceunit", out v)) and("v.invoiceunit like '%' || {0} || '%'", v);
            if (f.TryGetValue("empname", out v)) and("v.EMPNAME like '%' || {0} || '%'", v);
            if (f.TryGetValue("custname", out v))
            {
                string exact;
                and(f.TryGetValue("ischeck", out exact) && exact == "1" ? "v.custname = {0}" : "v.custname like '%' || {0} || '%'", v);
            }
            if (f.TryGetValue("deliverid", out v)) and("v.deliverid = {0}", Convert.ToInt32(v));
            if (f.TryGetValue("paymentid", out v)) and("v.paymentid = {0}", Convert.ToInt32(v));
            if (f.TryGetValue("hastax", out v)) and("v.hastax = {0}", Convert.ToInt32(v));
            if (f.TryGetValue("remarks", out v)) and("v.remarks like '%' || {0} || '%'", v);

            Pager pager = c.Request.Pager ?? new Pager();
            string orderBy = string.IsNullOrWhiteSpace(c.Str("orderBy")) ? "v.Id" : c.Str("orderBy");
            int total;
            DataTable rows = c.Db.Page("select v.* from v_ensure_bill v", where.ToString(), "", orderBy, pager.PageIndex, pager.PageSize,
                out total, args.ToArray());
            DataTable totals = c.Db.Table("select ifnull(sum(v.TLAMT), 0) as tlamt, ifnull(sum(v.TLFAMT), 0) as tlfamt, ifnull(sum(v.AUTAMT), 0) as autamt"
                + " from v_ensure_bill v where 1=1" + where, args.ToArray());
            totals.TableName = "total";
            DataSet ds = new DataSet("EnsureTheDocking");
            ds.Tables.Add(rows);
            ds.Tables.Add(totals);
            return c.Ok("EnsureTheDocking", ds, "rcount", total);
        }

        /// <summary>
        /// mid (document id), bt (its dnotype), rentid, chainid → GetEnsureTheDetail: the document's lines with the tax
        /// amounts (taxAmt = qty × taxPrice, NotaxAmt = taxAmt / (1 + tax), AmountofTax the rest); cpy 1 = 成品油.
        /// </summary>
        [ErpAction("BarCodeAction.GetEnsureTheDetail")]
        public static ResponsePacket GetEnsureTheDetail(ActionContext c)
        {
            return c.Ok("GetEnsureTheDetail", c.Db.Table(@"select i.prodcode, i.prodname, i.cpy, i.unitname, i.qty, i.orprice as ORPRICE,
                    i.taxprice as taxPrice, round(i.qty * i.taxprice / (1 + i.tax), 2) as NotaxAmt,
                    round(i.qty * i.taxprice - round(i.qty * i.taxprice / (1 + i.tax), 2), 2) as AmountofTax,
                    round(i.qty * i.taxprice, 2) as taxAmt, i.tax, i.tax_categorycode, i.packnumber
                from ensure_bill_item i join ensure_bill b on b.id = i.billid
                where b.id = @0 and b.dnotype = @1 and b.rentid = @2 and b.chainid = @3 order by i.id",
                c.Int("mid"), c.Int("bt"), c.Int("rentid"), c.Int("chainid")));
        }

        /// <summary>
        /// bills = [{id, bt}], rentid, chainid: the documents were handed to the tax system (hastax = 1) → count.
        /// </summary>
        [ErpAction("BarCodeAction.UpdateEnsureThe")]
        public static ResponsePacket UpdateEnsureThe(ActionContext c)
        {
            int count = 0;
            foreach (Dictionary<string, string> bill in JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(c.Str("bills")))
            {
                count += c.Db.Execute("update ensure_bill set hastax = 1 where id = @0 and dnotype = @1 and rentid = @2 and chainid = @3",
                    Convert.ToInt32(bill["id"]), Convert.ToInt32(bill["bt"]), c.Int("rentid"), c.Int("chainid"));
            }
            return c.Ok("count", count);
        }

        /// <summary>
        /// tickets = [{docno, ticketno, billdate}], rentid, chainid: the invoice numbers and dates the tax system gave the
        /// documents → count of documents updated.
        /// </summary>
        [ErpAction("BarCodeAction.UpdateEnsureTicketno")]
        public static ResponsePacket UpdateEnsureTicketno(ActionContext c)
        {
            int count = 0;
            foreach (Dictionary<string, string> ticket in JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(c.Str("tickets")))
            {
                string billdate;
                ticket.TryGetValue("billdate", out billdate);
                count += c.Db.Execute("update ensure_bill set ticketno = @0, ticketdate = @1 where docno = @2 and rentid = @3 and chainid = @4",
                    ticket["ticketno"], string.IsNullOrEmpty(billdate) ? null : Day(billdate), ticket["docno"], c.Int("rentid"), c.Int("chainid"));
            }
            return c.Ok("count", count);
        }

        /// <summary>
        /// A date as the database holds it (yyyy-MM-dd); the text itself when it is no date.
        /// </summary>
        private static string Day(string text)
        {
            DateTime day;
            return DateTime.TryParse(text, out day) ? day.ToString("yyyy-MM-dd") : text;
        }
    }
}
