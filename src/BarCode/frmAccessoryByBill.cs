/*
 * A form that searches parts by text filters, shows the matching rows in a grid and prints them
 * with a chosen style file. On load, InitializeData fills the style combo with the style files for
 * the form's BillType. Search builds a WHERE fragment and binds the first result table to the
 * grid. Print and style design both pass the grid's DataTable and the selected style path to
 * ShowEditRS. Double-clicking the panel shows or hides the style-edit button.
 */
using System;
using System.Collections.Generic;
using System.Data;
using XFrame.Win.Forms;
using System.Windows.Forms;
using System.IO;
using XFrame.Util;


namespace BarCode
{
    public partial class frmAccessoryByBill : BaseForm
    {
        public frmAccessoryByBill()
        {
            InitializeComponent();
        }
        private BillType _bt = null;
        /// <summary>
        /// Built on first read from Parameter and Text, then cached, so later changes to Text do
        /// not reach it; setting null makes the next read rebuild it.
        /// </summary>
        public BillType BillType
        {
            get
            {
                if (_bt == null)
                {
                    _bt = new BillType();
                    _bt.Code = this.Parameter;
                    _bt.Title = this.Text;
                }
                return _bt;
            }
            set { _bt = value; }
        }

        /// <summary>
        /// Clears before refilling so a second call does not duplicate entries; each item shows the
        /// file name and keeps the full path as its Value.
        /// </summary>
        protected void InitializeData()
        {
            //先加载打印样式
            this.cbReportStyle.Items.Clear();
            List<FileInfo> styleLst = AppUtil.GetPrintStyles(this.BillType);
            foreach (FileInfo fi in styleLst)
            {
                this.cbReportStyle.Items.Add(new ComboxItem() { Text = fi.Name, Value = fi.FullName });
            }
        }

        /// <summary>
        /// Doubles single quotes so the text stays inside its quoted literal, e.g. O'Ring becomes
        /// O''Ring.
        /// </summary>
        private static string SqlText(string value)
        {
            return value.Replace("'", "''");
        }

        private void BtnSerch_Click(object sender, EventArgs e)
        {
            // The button stays disabled during the search; both return paths below enable it
            // again.
            this.Invoke(new Action(() =>
            {
                this.BtnSerch.Enabled = false;
            }));

            bool hasCondition = false;
            string sqlWhere = "";
            // Each non-empty box appends a LIKE clause, e.g. code A1 gives " and v.配件编码 like
            // '%A1%'", so the fragment always starts with " and".
            if (txtProdCode.Text != "")
            {
                sqlWhere = sqlWhere + " and v.配件编码 like '%" + SqlText(txtProdCode.Text) + "%'";
                hasCondition = true;
            }
            if (txtProdName.Text != "")
            {
                sqlWhere = sqlWhere + " and v.配件名称 like '%" + SqlText(txtProdName.Text) + "%'";
                hasCondition = true;
            }
            if (txtSpec.Text != "")
            {
                sqlWhere = sqlWhere + " and v.规格 like '%" + SqlText(txtSpec.Text) + "%'";
                hasCondition = true;
            }
            if (txtDRAWINGNO.Text != "")
            {
                sqlWhere = sqlWhere + " and v.图号 like '%" + SqlText(txtDRAWINGNO.Text) + "%'";
                hasCondition = true;
            }
            if (txtadress.Text != "")
            {
                sqlWhere = sqlWhere + " and v.产地 like '%" + SqlText(txtadress.Text) + "%'";
                hasCondition = true;
            }
            if (txtFitcarName.Text != "")
            {
                sqlWhere = sqlWhere + " and v.适用车型 like '%" + SqlText(txtFitcarName.Text) + "%'";
                hasCondition = true;
            }
            // The rentid and chainid filters do not set hasCondition, so a search with only these
            // is still refused.
            string strRentid = AppUtil.CurrentRentId.ToString();
            if (!string.IsNullOrEmpty(strRentid))
            {
                sqlWhere = sqlWhere + " and v.rentid=" + AppUtil.CurrentRentId.ToString();
            }
            //分店
            string strEntBranchID = AppUtil.CurrentChainId.ToString();
            if (!string.IsNullOrEmpty(strEntBranchID))
            {
                sqlWhere = sqlWhere + " and v.chainid=" + AppUtil.CurrentChainId.ToString();
            }

            if (!hasCondition)
            {
                MessageBox.Show("请输入条件！");
                this.BtnSerch.Enabled = true;
                return;
            }
            // If the call returns null, the ?. makes DataSource null and the grid empties.
            this.dataGridView1.DataSource = new BLLBarCode().GetBarCodeDetailInFo("PA", sqlWhere, "", "", 1, 99999)?.Tables[0];
            this.BtnSerch.Enabled = true;
        }
        private void BtnEdit_Click(object sender, EventArgs e)
        {
            for (int j = 0; j < this.dataGridView1.Rows.Count; j++)
            {
                DataGridViewRow dr = this.dataGridView1.Rows[j];
                // Needs a column named 打印张数 in the bound result.
                dr.Cells["打印张数"].Value = 0;
            }
        }

        private void panel1_DoubleClick(object sender, EventArgs e)
        {
            this.BtnEditStyle.Visible = !this.BtnEditStyle.Visible;
        }

        private void BtnStkPrint_Click(object sender, EventArgs e)
        {
            AppUtil.EndGridEdit(dataGridView1);
            this.Invoke(new Action(() =>
            {
                this.BtnStkPrint.Enabled = false;
            }));

            var cbItem = (cbReportStyle.SelectedItem as ComboxItem);
            // With no style selected nothing is printed and the button is enabled again.
            if (cbItem == null) { this.BtnStkPrint.Enabled = true; return; }
            ShowEditRS showRS = new ShowEditRS(this.BillType);
            // The as cast gives null when the grid is not bound to a DataTable.
            showRS.DataSource = (this.dataGridView1.DataSource as System.Data.DataTable);
            showRS.StyleFileName = cbItem.Value;

            showRS.ShowPrint();

            this.BtnStkPrint.Enabled = true;
        }

        private void BtnEditStyle_Click(object sender, EventArgs e)
        {
            ShowEditRS showRS = new ShowEditRS(this.BillType);
            // Unlike the print path this is a direct cast, so a non-DataTable source throws here.
            showRS.DataSource = (System.Data.DataTable)this.dataGridView1.DataSource;
            var cbItem = (cbReportStyle.SelectedItem as ComboxItem);
            if (cbItem != null)
            {
                showRS.StyleFileName = XFrame.Util._c.IfNull(cbItem.Value);
            }

            showRS.ShowDesign();
            // Reloads the list so style files added or renamed during design show up.
            InitializeData();
        }

        private void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show("信息有误！");
        }

        private void frmAccessoryByBill_Load(object sender, EventArgs e)
        {
            this.InitializeData();
        }

        private void dataGridView1_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            var headText = e.Column.HeaderText;
            // Columns added by binding stay visible only if their header passes the
            // REG_INCLUDE_CHN test.
            if (!AppUtil.REG_INCLUDE_CHN.IsMatch(headText))
            {
                e.Column.Visible = false;
            }
        }
    }
}
