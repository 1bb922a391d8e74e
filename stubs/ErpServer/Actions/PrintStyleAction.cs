// Stand-in for the ERP servers: print templates (list and operations, printers, picture share), a bill's print data
// and template, and the print count of sales bills. Tables in data/20_printstyle.sql.
using System;
using System.Data;
using System.Text;
using Zenberex.BelreMex.Contract.Data;

namespace ErpServer.Actions
{
    public static class PrintStyleAction
    {
        /// <summary>
        /// rentid, TypeID [, isview, flag, chainid] → table (reportid, reportname, isdefalutname 是/否, rentid (−1 =
        /// system), remarks, printername, REMOTEMAC, ispicsharename 是/否, isview, editdate): the tenant's and the system
        /// templates of the bill type, of that isview when one is sent.
        /// </summary>
        [ErpAction("PrintAction.GetPrintStyleList")]
        public static ResponsePacket GetPrintStyleList(ActionContext c)
        {
            string isview = c.Str("isview").Trim();
            return c.Ok("table", c.Db.Table(@"select s.reportid, s.reportname,
                    case when d.reportid = s.reportid then '是' else '否' end as isdefalutname, s.rentid, s.remarks,
                    s.printername, s.remotemac as REMOTEMAC,
                    case when d.picreportid = s.reportid then '是' else '否' end as ispicsharename, s.isview, s.editdate
                from print_style s left join print_style_default d on d.rentid = @0 and d.flagid = s.flagid
                where s.flagid = @1 and s.rentid in (@0, -1) and (@2 = '' or s.isview = @3)
                order by s.rentid, s.reportid", Rent(c), c.Str("TypeID").Trim(), isview, c.Int("isview")));
        }

        /// <summary>
        /// operation, rentid, userid, isview and:
        /// add (flagid, reportname, filedata, rguid) → result "1:&lt;new id&gt;";
        /// edit (rdlcid, flagid, filedata, reportname) → result "1:&lt;id&gt;";
        /// rename (rdlcid, reportname, printername, setdefault 1/0 = be / stop being the default);
        /// setdefault (rdlcid) the tenant's default of its bill type; copyadd (rdlcid, reportname) → a private copy,
        /// result "1:&lt;new id&gt;"; delete (rdlcid).
        /// filedata is the template text; it is kept as its UTF-8 bytes (report_style.reports). System templates and
        /// other tenants' templates can't be edited, renamed or deleted.
        /// </summary>
        [ErpAction("PrintAction.PrintStyleOperation")]
        public static ResponsePacket PrintStyleOperation(ActionContext c)
        {
            int rent = Rent(c);
            string operation = c.Str("operation").Trim().ToLower();
            if (operation == "add")
            {
                c.Db.Execute(@"insert into print_style (rentid, flagid, isview, reportname, reports, rguid, printername, remotemac, createuser)
                    values (@0, @1, @2, @3, @4, @5, '', '', @6)", rent, c.Str("flagid").Trim(), c.Int("isview"), c.Str("reportname"),
                    Encoding.UTF8.GetBytes(c.Str("filedata")), c.Str("rguid"), c.Str("userid"));
                return Result(c, c.Db.LastInsertId, "保存成功");
            }
            DataRow style = Style(c, c.Int("rdlcid"), rent);
            if (style == null)
            {
                return c.Fail("打印样式不存在");
            }
            int id = Convert.ToInt32(style["reportid"]);
            string flagid = Convert.ToString(style["flagid"]);
            bool own = Convert.ToInt32(style["rentid"]) == rent;
            switch (operation)
            {
                case "edit":
                    if (!own)
                    {
                        return c.Fail("系统样式不允许编辑修改");
                    }
                    c.Db.Execute("update print_style set reports = @1, reportname = @2, editdate = datetime('now', 'localtime') where reportid = @0",
                        id, Encoding.UTF8.GetBytes(c.Str("filedata")), c.Str("reportname"));
                    return Result(c, id, "保存成功");
                case "rename":
                    if (!own)
                    {
                        return c.Fail("系统样式不允许编辑");
                    }
                    c.Db.Execute("update print_style set reportname = @1, printername = @2 where reportid = @0", id, c.Str("reportname"), c.Str("printername"));
                    if (c.Int("setdefault") == 1)
                    {
                        SetDefault(c, rent, flagid, "reportid", id);
                    }
                    else
                    {
                        c.Db.Execute("update print_style_default set reportid = null where rentid = @0 and reportid = @1", rent, id);
                    }
                    return Result(c, id, "修改成功");
                case "setdefault":
                    SetDefault(c, rent, flagid, "reportid", id);
                    return Result(c, id, "设置成功");
                case "copyadd":
                    c.Db.Execute(@"insert into print_style (rentid, flagid, isview, reportname, reports, rguid, printername, remotemac, createuser)
                        select @1, flagid, isview, @2, reports, rguid, printername, remotemac, @3 from print_style where reportid = @0",
                        id, rent, c.Str("reportname") + "-复制", c.Str("userid"));
                    return Result(c, c.Db.LastInsertId, "复制成功");
                case "delete":
                    if (!own)
                    {
                        return c.Fail("系统样式不允许删除");
                    }
                    c.Db.Execute("delete from print_style where reportid = @0", id);
                    c.Db.Execute("update print_style_default set reportid = case when reportid = @0 then null else reportid end, picreportid = case when picreportid = @0 then null else picreportid end", id);
                    return Result(c, id, "删除成功");
            }
            return c.Fail("未知的样式操作：" + operation);
        }

        /// <summary>
        /// rentid, rdlcid, printername, remotemac → the template's default printer and remote printer (host MAC).
        /// </summary>
        [ErpAction("PrintAction.RemoteMacSet")]
        public static ResponsePacket RemoteMacSet(ActionContext c)
        {
            DataRow style = Style(c, c.Int("rdlcid"), Rent(c));
            if (style == null || Convert.ToInt32(style["rentid"]) != Rent(c))
            {
                return c.Fail(style == null ? "打印样式不存在" : "系统样式不允许编辑");
            }
            c.Db.Execute("update print_style set printername = @1, remotemac = @2 where reportid = @0", style["reportid"], c.Str("printername"), c.Str("remotemac"));
            return Result(c, Convert.ToInt64(style["reportid"]), "设置成功");
        }

        /// <summary>
        /// rentid, rdlcid → the tenant's picture-share template of its bill type.
        /// </summary>
        [ErpAction("PrintAction.EditStylePictureDefault")]
        public static ResponsePacket EditStylePictureDefault(ActionContext c)
        {
            DataRow style = Style(c, c.Int("rdlcid"), Rent(c));
            if (style == null)
            {
                return c.Fail("打印样式不存在");
            }
            SetDefault(c, Rent(c), Convert.ToString(style["flagid"]), "picreportid", Convert.ToInt32(style["reportid"]));
            return Result(c, Convert.ToInt64(style["reportid"]), "设置成功");
        }

        /// <summary>
        /// billType, billId, rdlcId (0/empty = the tenant's default of the bill type), rdlcVersion, isView, parameterId
        /// [, rentid] → report_style (reportname, reports, editdate, printername; reports empty when rdlcVersion is the
        /// template's editdate as yyyyMMddHHmmss; no row when there is no template), and for isView 0 main_name,
        /// main_data, body_name, body_data, else ds (main then body table) of the bill parameterId (billId when empty).
        /// </summary>
        [ErpAction("PrintAction.GetPrintInfo")]
        public static ResponsePacket GetPrintInfo(ActionContext c)
        {
            int rent = Rent(c);
            DataTable source = c.Db.Table("select * from print_source where flagid = @0", c.Str("billType").Trim());
            if (source.Rows.Count == 0)
            {
                return c.Fail("该单据没有打印数据");
            }
            DataRow src = source.Rows[0];
            DataTable style = c.Db.Table(@"select s.reportname, s.reports, s.editdate, s.printername from print_style s
                where s.rentid in (@0, -1) and s.flagid = @1 and s.reportid = case when @2 > 0 then @2
                    else (select reportid from print_style_default where rentid = @0 and flagid = @1) end",
                rent, src["flagid"], c.Int("rdlcId"));
            style.TableName = "report_style";
            if (c.Int("rdlcId") > 0 && style.Rows.Count == 0)
            {
                return c.Fail("打印样式不存在");
            }
            if (style.Rows.Count > 0 && c.Str("rdlcVersion").Trim() != "" && !(style.Rows[0]["editdate"] is DBNull)
                && ((DateTime)style.Rows[0]["editdate"]).ToString("yyyyMMddHHmmss") == c.Str("rdlcVersion").Trim())
            {
                style.Rows[0]["reports"] = DBNull.Value; // 客户端缓存的模版是最新的
            }
            string id = c.Int("isView") != 0 && c.Str("parameterId").Trim() != "" ? c.Str("parameterId").Trim() : c.Str("billId").Trim();
            DataTable main = c.Db.Table("select * from " + src["main_view"] + " where id = @0 and rentid = @1", id, rent);
            DataTable body = c.Db.Table("select * from " + src["body_view"] + " where mainid = @0 and rentid = @1", id, rent);
            main.TableName = Convert.ToString(src["main_name"]);
            body.TableName = Convert.ToString(src["body_name"]);
            if (c.Int("isView") == 0)
            {
                return c.Ok("report_style", style, "main_name", main.TableName, "main_data", main, "body_name", body.TableName, "body_data", body);
            }
            DataSet ds = new DataSet();
            ds.Tables.Add(main);
            ds.Tables.Add(body);
            return c.Ok("report_style", style, "ds", ds);
        }

        /// <summary>
        /// billtype, id, userid [, rentid] → printqty: one more print of the tenant's sales bill (SS).
        /// </summary>
        [ErpAction("PrintAction.UpdatePrintQty")]
        public static ResponsePacket UpdatePrintQty(ActionContext c)
        {
            if (!"SS".Equals(c.Str("billtype").Trim(), StringComparison.OrdinalIgnoreCase))
            {
                return c.Fail("不支持的单据类型：" + c.Str("billtype"));
            }
            int n = c.Db.Execute(@"update ss_bill set printqty = printqty + 1, lastprintuser = @2, lastprintdate = datetime('now', 'localtime')
                where id = @0 and rentid = @1", c.Int("id"), Rent(c), c.Int("userid"));
            if (n == 0)
            {
                return c.Fail("单据不存在");
            }
            return c.Ok("printqty", c.Db.Scalar("select printqty from ss_bill where id = @0", c.Int("id")));
        }

        /// <summary>
        /// The rentid parameter, else the tenant of the caller's RentId header.
        /// </summary>
        private static int Rent(ActionContext c)
        {
            return c.Int("rentid") != 0 ? c.Int("rentid") : c.RentId;
        }

        /// <summary>
        /// A template the tenant may use (its own or a system one), or null.
        /// </summary>
        private static DataRow Style(ActionContext c, int reportId, int rent)
        {
            DataTable t = c.Db.Table("select reportid, rentid, flagid from print_style where reportid = @0 and rentid in (@1, -1)", reportId, rent);
            return t.Rows.Count == 0 ? null : t.Rows[0];
        }

        private static void SetDefault(ActionContext c, int rent, string flagid, string column, int reportId)
        {
            c.Db.Execute("insert into print_style_default (rentid, flagid, " + column + ") values (@0, @1, @2) on conflict (rentid, flagid) do update set "
                + column + " = excluded." + column, rent, flagid, reportId);
        }

        private static ResponsePacket Result(ActionContext c, long id, string message)
        {
            ResponsePacket response = c.Ok("result", "1:" + id);
            response.Message = message;
            return response;
        }
    }
}
