// Stand-in for the data centre: the platform's system label templates (list, upload, delete). Table
// system_print_style in data/40_system_print_style.sql; a template is kept as the bytes sent.
using System;
using System.Text;
using Zenberex.BelreMex.Contract.Data;

namespace ErpServer.Actions
{
    public static class PlatformConfigAction
    {
        /// <summary>
        /// → table (id, groupname, groupkey, stylename, stylecontent bytes, editdate) of every system template.
        /// </summary>
        [ErpAction("PlatformConfigAction.GetSystemPrintStyles")]
        public static ResponsePacket GetSystemPrintStyles(ActionContext c)
        {
            return c.Ok("table", c.Db.Table("select id, groupname, groupkey, stylename, stylecontent, editdate from system_print_style order by groupkey, id"));
        }

        /// <summary>
        /// groupkey, groupname, stylename, stylecontext (the template's text) → id: adds the template, or replaces the
        /// content of the group's template of that name; the text is kept as its UTF-8 bytes.
        /// </summary>
        [ErpAction("PlatformConfigAction.SyncSystemPrintStyles")]
        public static ResponsePacket SyncSystemPrintStyles(ActionContext c)
        {
            if (c.Str("groupkey").Trim() == "" || c.Str("stylename").Trim() == "")
            {
                return c.Fail("模版分组和名称不能为空");
            }
            c.Db.Execute(@"insert into system_print_style (groupkey, groupname, stylename, stylecontent) values (@0, @1, @2, @3)
                on conflict (groupkey, stylename) do update set groupname = excluded.groupname, stylecontent = excluded.stylecontent,
                editdate = datetime('now', 'localtime')",
                c.Str("groupkey").Trim(), c.Str("groupname"), c.Str("stylename").Trim(), Encoding.UTF8.GetBytes(c.Str("stylecontext")));
            ResponsePacket response = c.Ok("id", c.Db.Scalar("select id from system_print_style where groupkey = @0 and stylename = @1",
                c.Str("groupkey").Trim(), c.Str("stylename").Trim()));
            response.Message = "同步成功";
            return response;
        }

        /// <summary>
        /// ids (comma-separated) → count of the system templates deleted.
        /// </summary>
        [ErpAction("PlatformConfigAction.DeleteSystemPrintStyles")]
        public static ResponsePacket DeleteSystemPrintStyles(ActionContext c)
        {
            int count = 0;
            foreach (string id in c.Str("ids").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int value;
                if (int.TryParse(id.Trim(), out value))
                {
                    count += c.Db.Execute("delete from system_print_style where id = @0", value);
                }
            }
            ResponsePacket response = c.Ok("count", count);
            response.Message = "删除成功";
            return response;
        }
    }
}
