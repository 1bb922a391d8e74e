using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Client.BELROBEX.BLL;
using Stimulsoft.Report;
using XFrame.Security;
using XFrame.Util;
using Zenberex.BelreMex.Contract.Data;

namespace Client.BELROBEX.Forms
{
    /// <summary>
    /// 打印样式新增及修改（报表设计）
    /// </summary>
    public class StyleEdit : BaseForm
    {
        /// <summary>
        /// 编辑类型（add/edit）
        /// </summary>
        public string Action { get; set; }
        /// <summary>
        /// 单据ID
        /// </summary>
        public string BillId { get; set; }
        /// <summary>
        /// 单据类型（模版入口ID）
        /// </summary>
        public string BillType { get; set; }
        /// <summary>
        /// 打印样式ID
        /// </summary>
        public string RdlcId { get; set; }
        /// <summary>
        /// 模版类别：0 单据主表及明细，其它为数据集
        /// </summary>
        public string IsView { get; set; }
        /// <summary>
        /// 参数
        /// </summary>
        public string ParameterId { get; set; }
        /// <summary>
        /// 单据名称
        /// </summary>
        public string BillName { get; set; }
        /// <summary>
        /// 参数是否加密
        /// </summary>
        public string ParamsIsEncrypted { get; set; }

        private Stimulsoft.Report.Design.StiDesignerControl stiDesignerControl1;
        private TextBox textBox1;
        private Button btnSave;
        private Button btnClose;

        public StyleEdit(FrmArgs args)
            : base(args)
        {
            #region 界面
            Label label1 = new Label { Text = "样式名称：", AutoSize = true, Location = new Point(12, 15) };
            this.textBox1 = new TextBox { Location = new Point(80, 12), Width = 240 };
            this.btnSave = new Button { Text = "保存", Location = new Point(330, 10) };
            this.btnClose = new Button { Text = "关闭", Location = new Point(410, 10) };
            this.stiDesignerControl1 = new Stimulsoft.Report.Design.StiDesignerControl
            {
                Location = new Point(0, 42),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
            };
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.ClientSize = new Size(800, 560);
            this.stiDesignerControl1.Size = new Size(800, 518);
            this.Controls.AddRange(new Control[] { label1, this.textBox1, this.btnSave, this.btnClose, this.stiDesignerControl1 });
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.StyleEdit_Load);
            #endregion
        }

        /// <summary>
        /// 取单据数据及模版，放入设计器
        /// </summary>
        public void InitReport()
        {
            ResponsePacket response = new BLLPrint().GetPrintInfo(BillType, BillId, RdlcId, string.Empty, _c.ToInt(IsView), ParameterId);
            if (response.State <= 0)
            {
                MessageBox.Show(response.Message);
                return;
            }
            StiReport report = new StiReport();
            stiDesignerControl1.SetZoom(1.5);
            if (_c.ToInt(IsView) == 0)
            {
                report.RegData(_c.ToString(response.GetResultItemValue("main_name")), response.GetResultItemValue("main_data") as DataTable);
                report.RegData(_c.ToString(response.GetResultItemValue("body_name")), response.GetResultItemValue("body_data") as DataTable);
            }
            else
            {
                DataSet ds = response.GetResultItemValue("ds") as DataSet;
                report.RegData("Datatable_Report", ds.Tables[0]);
                for (int i = 1; i < ds.Tables.Count; i++)
                {
                    report.RegData("Datatable_Report" + i, ds.Tables[i]);
                }
            }
            if ("edit".Equals(Action, StringComparison.CurrentCultureIgnoreCase))
            {
                DataTable style = response.GetResultItemValue("report_style") as DataTable;
                textBox1.Text = _c.IfNull(style.Rows[0]["reportname"]);
                textBox1.Enabled = false;
                report.Load((byte[])style.Rows[0]["reports"]);
            }
            report.Render(false);
            stiDesignerControl1.Report = report;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(textBox1.Text.Trim()))
            {
                MessageBox.Show("请输入名称！");
                return;
            }
            btnSave.Enabled = false;
            StiReport report = this.stiDesignerControl1.Report;
            ResponsePacket saveResponse = new BLLBarCode().PrintStyleOperation(Action, BillType, BillId, RdlcId,
                textBox1.Text, report.ReportGuid, report.SaveToByteArray(), 0, IsView);
            if (saveResponse.State > 0 && "add".Equals(Action, StringComparison.CurrentCultureIgnoreCase))
            {
                // 新增成功后转为修改，再次保存时修改该样式
                RdlcId = _c.IfNull(saveResponse.GetResultItemValue("result")).Replace("1:", "").Trim();
                Action = "edit";
            }
            btnSave.Enabled = true;
            MessageBox.Show(saveResponse.Message);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void StyleEdit_Load(object sender, EventArgs e)
        {
            this.Text = "样式设计 " + _c.IfNull(BillName);
            if ("1".Equals(this.ParamsIsEncrypted))
            {
                try
                {
                    Security security = new Security();
                    if (!string.IsNullOrEmpty(this.BillType))
                    {
                        this.BillType = security.DecryptQueryString(this.BillType);
                    }
                    if (!string.IsNullOrEmpty(this.BillId))
                    {
                        this.BillId = security.DecryptQueryString(this.BillId);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            InitReport();
        }
    }
}
