/*
 * Load fills the check-box list through OnRead, and the upload later reads back only what that
 * fill stored in the control: each item's Tag holds its template FileInfo and each group's Tag
 * holds its BillType. The select-all box rewrites every item's check state. The sync button works
 * through the items in list order with one shared caller, then re-enables itself, reports
 * completion and closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using BarCode.Util;
using BelreMex.Service.Utils;
using Stimulsoft.Report;
using XFrame.Util;
using XFrame.Win.Forms;
using Zenberex.BelreMex.Contract.Data;

namespace BarCode
{
    /// <summary>
    /// Lists the local .mrt templates of the "PA" and "XX" groups and uploads the checked ones
    /// after a login dialog succeeds.
    /// </summary>
    public class FrmSyncStyle2Cloud : BaseForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlTools;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.CheckBox cbSelectedAll;
        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.ListView lvStyles;
        private System.Windows.Forms.ColumnHeader chName;

        public FrmSyncStyle2Cloud()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns true on every path, and the Load handler ignores the value. Both groups are
        /// rebuilt from disk on each call.
        /// </summary>
        protected bool OnRead()
        {
            // Items and groups are cleared first, so calling this again does not duplicate
            // entries.
            this.lvStyles.Items.Clear();
            this.lvStyles.Groups.Clear();
            //绑定配件打印模板
            var files4pa = XFrame.Util.FileUtil.FindFiles(AppUtil.GetStyleSaveFolder(new BillType { Code = "PA" }), "*.mrt", false);
            AddListViewItems(files4pa, new BillType { Code = "PA", Title = "配件" });

            //绑定货架打印模板
            var files4xx = XFrame.Util.FileUtil.FindFiles(AppUtil.GetStyleSaveFolder(new BillType { Code = "XX" }), "*.mrt", false);
            AddListViewItems(files4xx, new BillType { Code = "XX", Title = "货架" });

            // Only the one name column is defined and HeaderStyle is None, so Details view shows a
            // bare list of names under the group headers.
            this.lvStyles.View = View.Details;
            return true;
        }

        /// <summary>
        /// An empty file list still creates the group when it is missing. The group's Title stays
        /// as given by the first BillType added under that code.
        /// </summary>
        private void AddListViewItems(List<FileInfo> files, BillType bt)
        {
            // The group is looked up by Code, so repeated calls for one code share a group. Its
            // Tag carries the BillType that the upload reads.
            ListViewGroup listGroup = this.lvStyles.Groups[bt.Code];
            if (listGroup == null)
            {
                listGroup = this.lvStyles.Groups.Add(bt.Code, bt.Title);
                listGroup.Tag = bt;
            }
            foreach (var item in files)
            {
                // Drops only the last extension; "label.v2.mrt" becomes "label.v2".
                string fName = item.Name.Remove(item.Name.LastIndexOf("."));
                var listItem = this.lvStyles.Items.Add(fName);
                listItem.Group = listGroup;
                // The subitem repeats the name; with a single column defined it is not displayed.
                listItem.SubItems.Add(fName);
                listItem.Tag = item;
                listItem.Name = item.GetHashCode().ToString();
            }
        }
        private void FrmSyncStyle2Cloud_Load(object sender, EventArgs e)
        {
            this.OnRead();
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            // With nothing listed, no login is asked for.
            if (this.lvStyles.Items.Count == 0)
                return;

            // Any dialog result other than OK leaves before the button is disabled or any request
            // is built.
            FrmLogin4Sync frm = new FrmLogin4Sync();
            if (frm.ShowDialog() != DialogResult.OK)
                return;

            this.Invoke(new Action(() => { this.btnDownload.Enabled = false; }));

            // An exception from Load, SaveToByteArray or Entrance leaves the handler mid-loop with
            // the button still disabled, earlier templates already sent and no completion message.
            DataCenterServerCaller caller = new DataCenterServerCaller();
            foreach (ListViewItem listItem in this.lvStyles.Items)
            {
                // Only checked items whose Tag is a FileInfo and whose group carries a BillType
                // are uploaded; others are skipped silently.
                if (!listItem.Checked)
                    continue;

                if (listItem.Tag == null)
                    continue;

                if (!(listItem.Tag is FileInfo))
                    continue;

                if (listItem.Group == null)
                    continue;

                if (!(listItem.Group.Tag is BillType))
                    continue;
                var fInfo = listItem.Tag as FileInfo;
                var btInfo = listItem.Group.Tag as BillType;

                // One request per template, carrying the group key, group title, list text as
                // style name, and template content.
                RequestPacket packetRequest = new RequestPacket("PlatformConfigAction.SyncSystemPrintStyles");
                packetRequest.SetParameter("groupkey", btInfo.Code);
                packetRequest.SetParameter("groupname", btInfo.Title);
                packetRequest.SetParameter("stylename", listItem.Text);
                StiReport report = new StiReport();
                // The template goes through StiReport load and save, so the uploaded text is the
                // report's own serialized form, decoded as UTF-8.
                report.Load(fInfo.FullName);
                packetRequest.SetParameter("stylecontext", System.Text.Encoding.UTF8.GetString(report.SaveToByteArray()));
                report.Dispose();

                // Requests go one at a time in list order; the completion message appears only
                // after the last one returns.
                caller.Entrance(packetRequest);
            }

            this.btnDownload.Enabled = true;
            // The message appears even when no item was checked, since the loop counts nothing;
            // for example, three unchecked items give zero requests and still show this message.
            MessageBox.Show("同步完成", "系统样式同步完成");
            this.Close();
        }

        private void cbSelectedAll_CheckedChanged(object sender, EventArgs e)
        {
            // Applies the header check box to every item, overwriting individual choices.
            var @checked = this.cbSelectedAll.Checked;
            foreach (ListViewItem listItem in this.lvStyles.Items)
            {
                listItem.Checked = @checked;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// pnlMain is added before pnlTools, so pnlTools sits later in the Controls collection and
        /// is docked first along the bottom, leaving the remaining space to the Fill panel.
        /// </summary>
        private void InitializeComponent()
        {
            XFrame.Win.Controls.IOProperty ioProperty1 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty2 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty3 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty4 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty5 = new XFrame.Win.Controls.IOProperty();
            this.pnlTools = new System.Windows.Forms.Panel();
            this.btnDownload = new System.Windows.Forms.Button();
            this.cbSelectedAll = new System.Windows.Forms.CheckBox();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.lvStyles = new System.Windows.Forms.ListView();
            this.chName = new System.Windows.Forms.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this._ep)).BeginInit();
            this.pnlTools.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTools
            // 
            this.pnlTools.Controls.Add(this.btnDownload);
            this.pnlTools.Controls.Add(this.cbSelectedAll);
            this.pnlTools.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._iop.SetIOProperty(this.pnlTools, ioProperty1);
            this.pnlTools.Location = new System.Drawing.Point(0, 400);
            this.pnlTools.Name = "pnlTools";
            this.pnlTools.Size = new System.Drawing.Size(393, 51);
            this.pnlTools.TabIndex = 0;
            // 
            // btnDownload
            // 
            this.btnDownload.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDownload.AutoSize = true;
            this.btnDownload.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this._iop.SetIOProperty(this.btnDownload, ioProperty2);
            this.btnDownload.Location = new System.Drawing.Point(141, 9);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(114, 29);
            this.btnDownload.TabIndex = 1;
            this.btnDownload.Text = "同步到云端";
            this.btnDownload.UseVisualStyleBackColor = true;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // cbSelectedAll
            // 
            this.cbSelectedAll.AutoSize = true;
            this._iop.SetIOProperty(this.cbSelectedAll, ioProperty3);
            this.cbSelectedAll.Location = new System.Drawing.Point(12, 19);
            this.cbSelectedAll.Name = "cbSelectedAll";
            this.cbSelectedAll.Size = new System.Drawing.Size(48, 16);
            this.cbSelectedAll.TabIndex = 0;
            this.cbSelectedAll.Text = "全选";
            this.cbSelectedAll.UseVisualStyleBackColor = true;
            this.cbSelectedAll.CheckedChanged += new System.EventHandler(this.cbSelectedAll_CheckedChanged);
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.lvStyles);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._iop.SetIOProperty(this.pnlMain, ioProperty4);
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(393, 400);
            this.pnlMain.TabIndex = 1;
            // 
            // lvStyles
            // 
            this.lvStyles.CheckBoxes = true;
            this.lvStyles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName});
            this.lvStyles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvStyles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this._iop.SetIOProperty(this.lvStyles, ioProperty5);
            this.lvStyles.Location = new System.Drawing.Point(0, 0);
            this.lvStyles.Name = "lvStyles";
            this.lvStyles.Size = new System.Drawing.Size(393, 400);
            this.lvStyles.TabIndex = 0;
            this.lvStyles.UseCompatibleStateImageBehavior = false;
            // 
            // chName
            // 
            this.chName.Text = "名称";
            this.chName.Width = 180;
            // 
            // FrmSyncStyle2Cloud
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(393, 451);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlTools);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSyncStyle";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "打印模板同步到云端";
            this.Load += new System.EventHandler(this.FrmSyncStyle2Cloud_Load);
            ((System.ComponentModel.ISupportInitialize)(this._ep)).EndInit();
            this.pnlTools.ResumeLayout(false);
            this.pnlTools.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
