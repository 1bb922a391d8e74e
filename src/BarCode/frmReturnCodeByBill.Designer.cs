using XFrame.Win;
using XFrame.Win.Controls;
namespace BarCode
{
    partial class frmReturnCodeByBill
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            XFrame.Win.Controls.IOProperty ioProperty1 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty2 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty3 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty4 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty5 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty6 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty7 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty8 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty9 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty10 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty11 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty12 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty13 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty14 = new XFrame.Win.Controls.IOProperty();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmReturnCodeByBill));
            XFrame.Win.Controls.IOProperty ioProperty15 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty16 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty17 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty18 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty19 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty20 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty21 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty22 = new XFrame.Win.Controls.IOProperty();
            this.pnlSearch = new System.Windows.Forms.Panel();
            this.tlpSearch = new System.Windows.Forms.TableLayoutPanel();
            this.lblDateBegin = new System.Windows.Forms.Label();
            this.dateBegin = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.dateEnd = new System.Windows.Forms.DateTimePicker();
            this.lblRoute = new System.Windows.Forms.Label();
            this.cbRoute = new System.Windows.Forms.ComboBox();
            this.lblDocno = new System.Windows.Forms.Label();
            this.txtDocno = new System.Windows.Forms.TextBox();
            this.lblCustomer = new System.Windows.Forms.Label();
            this.lblWhId = new System.Windows.Forms.Label();
            this.cbReportStyle = new System.Windows.Forms.ComboBox();
            this.btnSaveDisplay = new System.Windows.Forms.Button();
            this.txtCustomer = new BarCode.TextBoxExt();
            this.btnSearch = new System.Windows.Forms.Button();
            this.comCheckBoxList = new XFrame.Win.Controls.ComCheckBoxList();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.gvStkDetail = new System.Windows.Forms.DataGridView();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.winFormPager1 = new XFrame.Win.WinFormPager();
            ((System.ComponentModel.ISupportInitialize)(this._ep)).BeginInit();
            this.pnlSearch.SuspendLayout();
            this.tlpSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvStkDetail)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlSearch
            // 
            this.pnlSearch.Controls.Add(this.tlpSearch);
            this.pnlSearch.Dock = System.Windows.Forms.DockStyle.Top;
            this._iop.SetIOProperty(this.pnlSearch, ioProperty1);
            this.pnlSearch.Location = new System.Drawing.Point(0, 0);
            this.pnlSearch.Name = "pnlSearch";
            this.pnlSearch.Size = new System.Drawing.Size(988, 68);
            this.pnlSearch.TabIndex = 0;
            // 
            // tlpSearch
            // 
            this.tlpSearch.ColumnCount = 15;
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 43F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 103F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 103F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 138F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 66F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 13F));
            this.tlpSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.tlpSearch.Controls.Add(this.lblDateBegin, 0, 0);
            this.tlpSearch.Controls.Add(this.dateBegin, 1, 0);
            this.tlpSearch.Controls.Add(this.label2, 2, 0);
            this.tlpSearch.Controls.Add(this.dateEnd, 3, 0);
            this.tlpSearch.Controls.Add(this.lblRoute, 6, 0);
            this.tlpSearch.Controls.Add(this.cbRoute, 7, 0);
            this.tlpSearch.Controls.Add(this.lblDocno, 4, 0);
            this.tlpSearch.Controls.Add(this.txtDocno, 5, 0);
            this.tlpSearch.Controls.Add(this.lblCustomer, 8, 0);
            this.tlpSearch.Controls.Add(this.lblWhId, 10, 0);
            this.tlpSearch.Controls.Add(this.cbReportStyle, 0, 1);
            this.tlpSearch.Controls.Add(this.btnSaveDisplay, 4, 1);
            this.tlpSearch.Controls.Add(this.txtCustomer, 9, 0);
            this.tlpSearch.Controls.Add(this.btnSearch, 12, 0);
            this.tlpSearch.Controls.Add(this.comCheckBoxList, 11, 0);
            this.tlpSearch.Controls.Add(this.btnPrint, 0, 1);
            this.tlpSearch.Controls.Add(this.btnEdit, 2, 1);
            this.tlpSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this._iop.SetIOProperty(this.tlpSearch, ioProperty2);
            this.tlpSearch.Location = new System.Drawing.Point(0, 0);
            this.tlpSearch.Name = "tlpSearch";
            this.tlpSearch.RowCount = 2;
            this.tlpSearch.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpSearch.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpSearch.Size = new System.Drawing.Size(988, 68);
            this.tlpSearch.TabIndex = 23;
            this.tlpSearch.DoubleClick += new System.EventHandler(this.tlpSearch_DoubleClick);
            // 
            // lblDateBegin
            // 
            this.lblDateBegin.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblDateBegin.AutoSize = true;
            this._iop.SetIOProperty(this.lblDateBegin, ioProperty3);
            this.lblDateBegin.Location = new System.Drawing.Point(5, 9);
            this.lblDateBegin.Name = "lblDateBegin";
            this.lblDateBegin.Size = new System.Drawing.Size(35, 12);
            this.lblDateBegin.TabIndex = 10;
            this.lblDateBegin.Text = "日 期";
            // 
            // dateBegin
            // 
            this.dateBegin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dateBegin.CustomFormat = "yyyy-MM-dd";
            this.dateBegin.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this._iop.SetIOProperty(this.dateBegin, ioProperty4);
            this.dateBegin.Location = new System.Drawing.Point(46, 4);
            this.dateBegin.Name = "dateBegin";
            this.dateBegin.Size = new System.Drawing.Size(97, 21);
            this.dateBegin.TabIndex = 8;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label2.AutoSize = true;
            this._iop.SetIOProperty(this.label2, ioProperty5);
            this.label2.Location = new System.Drawing.Point(149, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(14, 12);
            this.label2.TabIndex = 11;
            this.label2.Text = "至";
            // 
            // dateEnd
            // 
            this.dateEnd.CustomFormat = "yyyy-MM-dd";
            this.dateEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this._iop.SetIOProperty(this.dateEnd, ioProperty6);
            this.dateEnd.Location = new System.Drawing.Point(169, 3);
            this.dateEnd.Name = "dateEnd";
            this.dateEnd.Size = new System.Drawing.Size(97, 21);
            this.dateEnd.TabIndex = 9;
            // 
            // lblRoute
            // 
            this.lblRoute.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblRoute.AutoSize = true;
            this._iop.SetIOProperty(this.lblRoute, ioProperty7);
            this.lblRoute.Location = new System.Drawing.Point(431, 9);
            this.lblRoute.Name = "lblRoute";
            this.lblRoute.Size = new System.Drawing.Size(35, 12);
            this.lblRoute.TabIndex = 12;
            this.lblRoute.Text = "线 路";
            // 
            // cbRoute
            // 
            this.cbRoute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbRoute.FormattingEnabled = true;
            this._iop.SetIOProperty(this.cbRoute, ioProperty8);
            this.cbRoute.Location = new System.Drawing.Point(472, 5);
            this.cbRoute.Name = "cbRoute";
            this.cbRoute.Size = new System.Drawing.Size(94, 20);
            this.cbRoute.TabIndex = 13;
            // 
            // lblDocno
            // 
            this.lblDocno.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblDocno.AutoSize = true;
            this._iop.SetIOProperty(this.lblDocno, ioProperty9);
            this.lblDocno.Location = new System.Drawing.Point(281, 9);
            this.lblDocno.Name = "lblDocno";
            this.lblDocno.Size = new System.Drawing.Size(35, 12);
            this.lblDocno.TabIndex = 19;
            this.lblDocno.Text = "单 号";
            // 
            // txtDocno
            // 
            this.txtDocno.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._iop.SetIOProperty(this.txtDocno, ioProperty10);
            this.txtDocno.Location = new System.Drawing.Point(322, 4);
            this.txtDocno.Name = "txtDocno";
            this.txtDocno.Size = new System.Drawing.Size(94, 21);
            this.txtDocno.TabIndex = 20;
            // 
            // lblCustomer
            // 
            this.lblCustomer.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblCustomer.AutoSize = true;
            this._iop.SetIOProperty(this.lblCustomer, ioProperty11);
            this.lblCustomer.Location = new System.Drawing.Point(581, 9);
            this.lblCustomer.Name = "lblCustomer";
            this.lblCustomer.Size = new System.Drawing.Size(35, 12);
            this.lblCustomer.TabIndex = 1;
            this.lblCustomer.Text = "客 户";
            // 
            // lblWhId
            // 
            this.lblWhId.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblWhId.AutoSize = true;
            this._iop.SetIOProperty(this.lblWhId, ioProperty12);
            this.lblWhId.Location = new System.Drawing.Point(731, 9);
            this.lblWhId.Name = "lblWhId";
            this.lblWhId.Size = new System.Drawing.Size(35, 12);
            this.lblWhId.TabIndex = 21;
            this.lblWhId.Text = "仓 库";
            // 
            // cbReportStyle
            // 
            this.cbReportStyle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tlpSearch.SetColumnSpan(this.cbReportStyle, 2);
            this.cbReportStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbReportStyle.FormattingEnabled = true;
            this._iop.SetIOProperty(this.cbReportStyle, ioProperty13);
            this.cbReportStyle.Location = new System.Drawing.Point(3, 39);
            this.cbReportStyle.Name = "cbReportStyle";
            this.cbReportStyle.Size = new System.Drawing.Size(140, 20);
            this.cbReportStyle.TabIndex = 16;
            // 
            // btnSaveDisplay
            // 
            this.btnSaveDisplay.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tlpSearch.SetColumnSpan(this.btnSaveDisplay, 2);
            this._iop.SetIOProperty(this.btnSaveDisplay, ioProperty14);
            this.btnSaveDisplay.Location = new System.Drawing.Point(422, 37);
            this.btnSaveDisplay.Name = "btnSaveDisplay";
            this.btnSaveDisplay.Size = new System.Drawing.Size(74, 23);
            this.btnSaveDisplay.TabIndex = 18;
            this.btnSaveDisplay.Text = "保存布局";
            this.btnSaveDisplay.UseVisualStyleBackColor = true;
            this.btnSaveDisplay.Click += new System.EventHandler(this.btnSaveDisplay_Click);
            // 
            // txtCustomer
            // 
            this.txtCustomer.AllowSpace = false;
            this.txtCustomer.ChoiceArray = ((System.Collections.ArrayList)(resources.GetObject("txtCustomer.ChoiceArray")));
            this.txtCustomer.ChoicOnly = false;
            this.txtCustomer.Filed = "SUGGESTCUSTOMERNAME";
            this._iop.SetIOProperty(this.txtCustomer, ioProperty15);
            this.txtCustomer.Location = new System.Drawing.Point(622, 3);
            this.txtCustomer.Name = "txtCustomer";
            this.txtCustomer.OffsetY = 0;
            this.txtCustomer.Size = new System.Drawing.Size(94, 21);
            this.txtCustomer.TabIndex = 19;
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._iop.SetIOProperty(this.btnSearch, ioProperty16);
            this.btnSearch.Location = new System.Drawing.Point(910, 3);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(60, 23);
            this.btnSearch.TabIndex = 15;
            this.btnSearch.Text = "查询";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // comCheckBoxList
            // 
            this.comCheckBoxList.DataSource = null;
            this.comCheckBoxList.DisplayMember = "";
            this._iop.SetIOProperty(this.comCheckBoxList, ioProperty17);
            this.comCheckBoxList.Location = new System.Drawing.Point(772, 3);
            this.comCheckBoxList.MaximumSize = new System.Drawing.Size(132, 23);
            this.comCheckBoxList.MinimumSize = new System.Drawing.Size(132, 23);
            this.comCheckBoxList.Name = "comCheckBoxList";
            this.comCheckBoxList.Size = new System.Drawing.Size(132, 23);
            this.comCheckBoxList.TabIndex = 23;
            this.comCheckBoxList.ValueMember = "";
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tlpSearch.SetColumnSpan(this.btnPrint, 2);
            this._iop.SetIOProperty(this.btnPrint, ioProperty18);
            this.btnPrint.Location = new System.Drawing.Point(149, 37);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(61, 23);
            this.btnPrint.TabIndex = 17;
            this.btnPrint.Text = "打印";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tlpSearch.SetColumnSpan(this.btnEdit, 2);
            this._iop.SetIOProperty(this.btnEdit, ioProperty19);
            this.btnEdit.Location = new System.Drawing.Point(272, 37);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(74, 23);
            this.btnEdit.TabIndex = 24;
            this.btnEdit.Text = "编辑";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Visible = false;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // gvStkDetail
            // 
            this.gvStkDetail.AllowUserToAddRows = false;
            this.gvStkDetail.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gvStkDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this._iop.SetIOProperty(this.gvStkDetail, ioProperty20);
            this.gvStkDetail.Location = new System.Drawing.Point(3, 3);
            this.gvStkDetail.Name = "gvStkDetail";
            this.gvStkDetail.RowTemplate.Height = 23;
            this.gvStkDetail.Size = new System.Drawing.Size(982, 380);
            this.gvStkDetail.TabIndex = 18;
            this.gvStkDetail.ColumnAdded += new System.Windows.Forms.DataGridViewColumnEventHandler(this.gvStkDetail_ColumnAdded);
            this.gvStkDetail.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gvStkDetail_ColumnHeaderMouseClick);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.gvStkDetail, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.winFormPager1, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this._iop.SetIOProperty(this.tableLayoutPanel1, ioProperty21);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 68);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(988, 416);
            this.tableLayoutPanel1.TabIndex = 19;
            // 
            // winFormPager1
            // 
            this.winFormPager1.CurrentPage = 1;
            this.winFormPager1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.winFormPager1.Dock = System.Windows.Forms.DockStyle.Fill;
            this._iop.SetIOProperty(this.winFormPager1, ioProperty22);
            this.winFormPager1.Location = new System.Drawing.Point(3, 389);
            this.winFormPager1.Name = "winFormPager1";
            this.winFormPager1.PageSize = XFrame.PageSizeRange.PageSize30;
            this.winFormPager1.RecordCount = 0;
            this.winFormPager1.Size = new System.Drawing.Size(982, 24);
            this.winFormPager1.TabIndex = 19;
            this.winFormPager1.PageChanged += new XFrame.PageChangedEventHandler(this.winFormPager1_PageChanged);
            // 
            // frmReturnCodeByBill
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(988, 484);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.pnlSearch);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmReturnCodeByBill";
            this.Text = "汽配云条码打印";
            this.Load += new System.EventHandler(this.frmReturnCodeByBill_Load);
            ((System.ComponentModel.ISupportInitialize)(this._ep)).EndInit();
            this.pnlSearch.ResumeLayout(false);
            this.tlpSearch.ResumeLayout(false);
            this.tlpSearch.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvStkDetail)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlSearch;
        private System.Windows.Forms.DateTimePicker dateEnd;
        private System.Windows.Forms.DateTimePicker dateBegin;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblDateBegin;
        private System.Windows.Forms.Label lblRoute;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.Label lblCustomer;
        private System.Windows.Forms.ComboBox cbRoute;
        private System.Windows.Forms.DataGridView gvStkDetail;
        private System.Windows.Forms.TextBox txtDocno;
        private System.Windows.Forms.Label lblDocno;
        private System.Windows.Forms.Label lblWhId;
        private System.Windows.Forms.TableLayoutPanel tlpSearch;
        private BarCode.TextBoxExt txtCustomer;
        private XFrame.Win.Controls.ComCheckBoxList comCheckBoxList;
        private System.Windows.Forms.ComboBox cbReportStyle;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Button btnSaveDisplay;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private XFrame.Win.WinFormPager winFormPager1;
        private System.Windows.Forms.Button btnEdit;
    }
}
