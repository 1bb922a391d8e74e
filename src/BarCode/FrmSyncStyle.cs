/*
 * Lists the server's system print styles in a checkbox list, grouped by group key, so the user can
 * save the checked ones as local .mrt files or delete them on the server. OnRead fills the list on
 * load and after a delete. Each item's Tag holds its DataRow, and the download and delete handlers
 * read those rows back. A delete is sent only after the FrmLogin4Sync dialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BarCode.Util;
using XFrame.Util;
using Zenberex.BelreMex.Contract.Data;

namespace BarCode
{
    public partial class FrmSyncStyle : XFrame.Win.Forms.BaseForm
    {
        public FrmSyncStyle()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Returns false and leaves the current list untouched when the call fails or the table is
        /// missing or empty; otherwise it rebuilds items and groups from scratch.
        /// </summary>
        protected bool OnRead()
        {
            // 请求参数集的对象
            RequestPacket request = new RequestPacket("PlatformConfigAction.GetSystemPrintStyles");
            DataCenterServerCaller caller = new DataCenterServerCaller();
            ResponsePacket response = caller.Entrance(request); 
            if (response.State <= 0)
            {
                return false;
            }
            // 包体中的数据集合
            System.Data.DataTable table = response.GetResultItemValue("table") as System.Data.DataTable;
            if (table == null || table.Rows.Count == 0)
            {
                return false;
            }
            lvStyles.Items.Clear();
            // The whole table is kept on the list view, while each item's Tag below holds only its
            // own row.
            lvStyles.Tag = table;
            lvStyles.Groups.Clear();
            foreach (DataRow row in table.Rows)
            {
                string groupName = _c.IfNull(row["groupname"]);
                string groupKey = _c.IfNull(row["groupkey"]);
                string name = _c.IfNull(row["stylename"]);
                ListViewItem li = lvStyles.Items.Add(name);
                // Rows that share a groupkey share one group, whose header is the groupname of the
                // first such row.
                ListViewGroup group = lvStyles.Groups[groupKey];
                if (group == null)
                {
                    group = lvStyles.Groups.Add(groupKey, groupName);
                }
                li.Group = group;
                li.SubItems.Add(name);
                li.Tag = row;
                li.Name = row.GetHashCode().ToString();
            }
            lvStyles.View = View.Details;
            return true;
        }
        private void FrmSyncStyle_Load(object sender, EventArgs e)
        {
            OnRead();
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            if (lvStyles.Items.Count == 0)
            {
                return;
            }
            // Invoke disables the button synchronously, so it is already off when the loop starts.
            this.Invoke(new Action(() =>
            {
                btnDownload.Enabled = false;
            }));
            foreach (ListViewItem li in lvStyles.Items)
            {
                // Only checked items backed by a DataRow are saved; all others are ignored.
                if (li.Checked && li.Tag != null && li.Tag is DataRow)
                {
                    DataRow row = li.Tag as DataRow;
                    string name = _c.IfNull(row["stylename"]);
                    string groupKey = _c.IfNull(row["groupkey"]);
                    // Both values become parts of the path: the group key, as a bill type code,
                    // picks the folder through AppUtil.GetStyleSaveFolder, and the name becomes
                    // the file name. Empty values, or ones that fail IsPlainFileName, are skipped
                    // silently.
                    if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(groupKey)
                        && IsPlainFileName(name) && IsPlainFileName(groupKey))
                    {
                        Stimulsoft.Report.StiReport report = new Stimulsoft.Report.StiReport();
                        // Content that is DBNull or 10 bytes or shorter is not loaded, so an empty
                        // report is still saved under that name.
                        if (row["stylecontent"] is DBNull == false && ((byte[])row["stylecontent"]).Length > 10)
                        {
                            report.Load((byte[])row["stylecontent"]);
                        }
                        report.Save(FileUtil.CombinePath(AppUtil.GetStyleSaveFolder(new BillType() { Code = groupKey }), name + ".mrt"));
                        report.Dispose();
                    }
                }
            }
            btnDownload.Enabled = true;
            MessageBox.Show("同步完成", "系统样式同步完成");
            this.Close();
        }

        /// <summary>
        /// Rejects any character listed by Path.GetInvalidFileNameChars, which includes path
        /// separators, and values made only of dots; for example ".." trims to an empty string and
        /// fails.
        /// </summary>
        private static bool IsPlainFileName(string value)
        {
            return value.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0
                && value.Trim('.').Trim().Length > 0;
        }

        /// <summary>
        /// The box's state is copied to every item, so unchecking it clears all checks as well.
        /// </summary>
        private void cbSelectedAll_CheckedChanged(object sender, EventArgs e)
        {
            bool isChecked = cbSelectedAll.Checked;
            foreach (ListViewItem li in lvStyles.Items)
            {
                li.Checked = isChecked;
            }
        }

        private void lblDelete_Click(object sender, EventArgs e)
        {
            if (lvStyles.Items.Count == 0)
            {
                return;
            }
            // Ids of the checked rows are sent joined by commas, e.g. 3 and 7 as "3,7"; if nothing
            // is checked, the handler returns without asking for a login.
            List<int> ids = new List<int>();
            foreach (ListViewItem li in lvStyles.Items)
            {
                if (li.Checked && li.Tag != null && li.Tag is DataRow)
                {
                    DataRow row = li.Tag as DataRow;
                    ids.Add(_c.ToInt(row["id"]));
                }
            }
            if (ids.Count == 0)
            {
                return;
            }
            // The delete requires a confirmed login; any dialog result other than OK cancels it.
            FrmLogin4Sync f = new FrmLogin4Sync();
            if (f.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // 请求参数集的对象
            RequestPacket request = new RequestPacket("PlatformConfigAction.DeleteSystemPrintStyles");
            request.SetParameter("ids", string.Join(",", ids));
            DataCenterServerCaller caller = new DataCenterServerCaller();
            // The response is not examined; the list is reloaded in either case.
            caller.Entrance(request);
            OnRead();
        }
    }
}
