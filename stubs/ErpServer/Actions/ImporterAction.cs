// Stand-in for the ERP servers: spreadsheet import (资料导入) — the import menu, the column rules the server keeps,
// the import actions (rows into car_archive / product_archive, a duplicate key is refused) and the import record.
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Zenberex.BelreMex.Contract.Data;

namespace ErpServer.Actions
{
    public static class ImporterAction
    {
        /// <summary>
        /// userId, rentid, chainid → menus: JSON [{text, childs: [{text, value}]}], value = the import action.
        /// </summary>
        [ErpAction("ImporterAction.MenuList")]
        public static ResponsePacket MenuList(ActionContext c)
        {
            List<DataRow> rows = c.Db.Table("select id, parentid, text, value from import_menu order by sort, id").Rows.Cast<DataRow>().ToList();
            JArray menus = new JArray(rows.Where(r => (int)r["parentid"] == 0).Select(m => new JObject(
                new JProperty("text", m["text"]),
                new JProperty("childs", new JArray(rows.Where(r => (int)r["parentid"] == (int)m["id"]).Select(r => new JObject(
                    new JProperty("text", r["text"]), new JProperty("value", r["value"]))))))));
            return c.Ok("menus", menus.ToString(Formatting.None));
        }

        /// <summary>
        /// action → columns: JSON [{name, field, verificationCode, required}] (an empty list when the server keeps no rules).
        /// </summary>
        [ErpAction("ImporterAction.FiledList")]
        public static ResponsePacket FiledList(ActionContext c)
        {
            DataTable fields = c.Db.Table("select name, field, verificationcode, required from import_field where action = @0 order by sort", c.Str("action"));
            return c.Ok("columns", JsonConvert.SerializeObject(fields.Rows.Cast<DataRow>().Select(r => new
            {
                name = r["name"],
                field = r["field"],
                verificationCode = r["verificationcode"],
                required = (int)r["required"] == 1
            })));
        }

        /// <summary>
        /// 车辆档案导入: rentId, chainId, userId, datas (JSON [{rownum, sercode, platenumber …}]) → result {rownum: "ok" | message}.
        /// </summary>
        [ErpAction("ImporterAction.ZXBCAR")]
        public static ResponsePacket ZXBCAR(ActionContext c)
        {
            return Import(c, "car_archive", "platenumber", "车牌号", new[] { "sercode", "platenumber", "vin", "bullet", "color", "brand",
                "enginecode", "chassiscode", "speedchangetype", "buydate", "custname", "linkname", "linkmobile", "custmobile",
                "safecompanyname", "begindate", "enddate", "remark" });
        }

        /// <summary>
        /// 配件档案导入: as ZXBCAR, fields from its column rules.
        /// </summary>
        [ErpAction("ImporterAction.Product")]
        public static ResponsePacket Product(ActionContext c)
        {
            string[] fields = c.Db.Table("select field from import_field where action = 'ImporterAction.Product' order by sort")
                .Rows.Cast<DataRow>().Select(r => (string)r["field"]).ToArray();
            return Import(c, "product_archive", "prodcode", "配件编码", fields);
        }

        /// <summary>
        /// Each row goes into the table unless its key is empty or already there for the company.
        /// </summary>
        private static ResponsePacket Import(ActionContext c, string table, string key, string keyName, string[] fields)
        {
            List<Dictionary<string, string>> datas = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(c.Str("datas"));
            Dictionary<string, string> result = new Dictionary<string, string>();
            string insert = string.Format("insert into {0} (rentid, chainid, userid, {1}) values (@0, @1, @2, {2})", table,
                string.Join(", ", fields), string.Join(", ", fields.Select((f, i) => "@" + (i + 3))));
            foreach (Dictionary<string, string> row in datas)
            {
                string value;
                row.TryGetValue(key, out value);
                if (string.IsNullOrWhiteSpace(value))
                {
                    result[row["rownum"]] = keyName + "不能为空";
                }
                else if (c.Db.Scalar("select 1 from " + table + " where rentid = @0 and " + key + " = @1", c.Int("rentId"), value.Trim()) != null)
                {
                    result[row["rownum"]] = keyName + value + "已存在";
                }
                else
                {
                    object[] args = new object[] { c.Int("rentId"), c.Int("chainId"), c.Int("userId") }
                        .Concat(fields.Select(f => { string v; return row.TryGetValue(f, out v) && v != "" ? (object)v.Trim() : null; })).ToArray();
                    c.Db.Execute(insert, args);
                    result[row["rownum"]] = "ok";
                }
            }
            return c.Ok("result", JsonConvert.SerializeObject(result));
        }

        /// <summary>
        /// rentId, chainId, userId, title, total, successCount → result: the record's id.
        /// </summary>
        [ErpAction("ImporterAction.InsertImportRecord")]
        public static ResponsePacket InsertImportRecord(ActionContext c)
        {
            c.Db.Execute("insert into import_record (rentid, chainid, userid, title, total, successcount) values (@0, @1, @2, @3, @4, @5)",
                c.Int("rentId"), c.Int("chainId"), c.Int("userId"), c.Str("title"), c.Int("total"), c.Int("successCount"));
            return c.Ok("result", c.Db.LastInsertId);
        }
    }
}
