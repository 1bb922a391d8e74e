/*
 * Two-step dialog. Read loads invoice numbers from the configured tax-control database through
 * BLLEnsurethe and shows them in the grid. Sync turns the grid's rows into a JSON list of docno,
 * ticketno and billdate entries and sends it to BLLBarCode.UpdateEnsureTicketno. Sync stays
 * disabled until a read returns at least one row, so the sync handler always finds a bound table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BarCode.DAO;
using BarCode.Entity;
using XFrame.Json;
using XFrame.Util;

namespace BarCode.Forms
{
    /// <summary>
    /// 同步票号：读取税控系统写回 tab_hastax 的发票号码，交给ERP
    /// </summary>
    public class EnsureSyncTicketno : Form
    {
        private DataGridView gvTicket;
        private Button btnRead, btnSync;
        private Label lblTip;

        public EnsureSyncTicketno()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 读取票号
        /// </summary>
        private void btnRead_Click(object sender, EventArgs e)
        {
            IDBSetting setting = AppUtil.EnsuretheDBSetting;
            // The read needs both server and database configured; user name and password are not
            // checked here.
            if (setting == null || string.IsNullOrEmpty(setting.Database) || string.IsNullOrEmpty(setting.Server))
            {
                MessageBox.Show("请先完成配置数据库");
                return;
            }
            BLLEnsurethe bll = new BLLEnsurethe();
            DataTable dt = bll.GetTicketnos();
            gvTicket.DataSource = dt;
            btnSync.Enabled = dt != null && dt.Rows.Count > 0;
            lblTip.Text = dt == null ? "读取失败" : string.Format("已开票 {0} 张", dt.Rows.Count);
            // A null table marks a failed read; the messages gathered by the business object's
            // logger are then shown one per line.
            if (dt == null)
            {
                MessageBox.Show(string.Join(Environment.NewLine, bll.Logger.EMessages));
            }
        }

        /// <summary>
        /// 同步到ERP
        /// </summary>
        private void btnSync_Click(object sender, EventArgs e)
        {
            DataTable dt = gvTicket.DataSource as DataTable;
            // billdate is written as yyyy-MM-dd when the column holds a DateTime; any other value
            // goes through _c.IfNull instead.
            List<Dictionary<string, string>> tickets = dt.Rows.Cast<DataRow>().Select(dr => new Dictionary<string, string>
            {
                { "docno", _c.IfNull(dr["xsdh"]) },
                { "ticketno", _c.IfNull(dr["fphm"]) },
                { "billdate", dr["billdate"] is DateTime ? ((DateTime)dr["billdate"]).ToString("yyyy-MM-dd") : _c.IfNull(dr["billdate"]) }
            }).ToList();
            int count = new BLLBarCode().UpdateEnsureTicketno(JsonUtil.ObjectToJson(tickets));
            // A negative count is reported as failure; zero or more is reported as the number of
            // bills updated.
            MessageBox.Show(count < 0 ? "同步失败" : string.Format("同步完成，更新 {0} 张单据", count));
        }

        #region 界面
        private void InitializeComponent()
        {
            this.btnRead = new Button { Name = "btnRead", Text = "读取票号", Location = new Point(12, 10), Size = new Size(85, 25) };
            this.btnSync = new Button { Name = "btnSync", Text = "同步到ERP", Location = new Point(105, 10), Size = new Size(85, 25), Enabled = false };
            this.lblTip = new Label { Name = "lblTip", AutoSize = true, Location = new Point(205, 16) };
            this.gvTicket = new DataGridView
            {
                Name = "gvTicket",
                Location = new Point(12, 45),
                Size = new Size(460, 300),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                AllowUserToAddRows = false,
                ReadOnly = true,
                AutoGenerateColumns = false
            };
            this.gvTicket.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "xsdh", HeaderText = "单号", Width = 150 });
            this.gvTicket.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "fphm", HeaderText = "发票号码", Width = 150 });
            this.gvTicket.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "billdate", HeaderText = "开票日期", Width = 120 });
            this.btnRead.Click += new EventHandler(this.btnRead_Click);
            this.btnSync.Click += new EventHandler(this.btnSync_Click);
            this.Controls.AddRange(new Control[] { btnRead, btnSync, lblTip, gvTicket });
            this.ClientSize = new Size(484, 357);
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "同步票号";
        }
        #endregion
    }
}
