/*
 * Hosts the barcode printing menus and gates startup on a user check: the parameterless
 * constructor shows a login dialog, and the others check a token through BLLBarCode, decrypting
 * chain and rent ids when _c.ToInt of the chain id gives 0. Success sets _canRun, and the form
 * then adds its menu items and fills the chain dropdown from GetBindsChainInFo. The current rent,
 * chain and user ids are kept in static AppUtil properties that these steps and the handlers all
 * read and write. When a token, bill id and bill type were all passed in, loading opens the
 * matching bill form at once through ShowBill.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Configuration;



using XFrame.Util;
using BarCode.Forms;
using XFrame.Win.Forms;
using XFrame.Win.Util;
using XFrame.Win.Controls;

namespace BarCode
{
    /// <summary>
    /// 打印菜单
    /// </summary>
    public class PrintMenu : XFrame.Win.Forms.FrmMain
    {
        /// <summary>
        /// Owned component container, released in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Chain selector; it is put on pnlMainTop only when BindChainData finds at least one row.
        /// </summary>
        private System.Windows.Forms.ComboBox ddlChain;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            XFrame.Win.Controls.IOProperty ioProperty1 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty2 = new XFrame.Win.Controls.IOProperty();
            XFrame.Win.Controls.IOProperty ioProperty3 = new XFrame.Win.Controls.IOProperty();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintMenu));
            this.ddlChain = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this._ep)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlMainTop
            // 
            this._iop.SetIOProperty(this.pnlMainTop, ioProperty1);
            this.pnlMainTop.Size = new System.Drawing.Size(741, 51);
            // 
            // ddlChain
            // 
            this.ddlChain.BackColor = System.Drawing.SystemColors.HighlightText;
            this.ddlChain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlChain.FormattingEnabled = true;
            this._iop.SetIOProperty(this.ddlChain, ioProperty2);
            this.ddlChain.Location = new System.Drawing.Point(2, 26);
            this.ddlChain.Name = "ddlChain";
            this.ddlChain.Size = new System.Drawing.Size(169, 20);
            this.ddlChain.TabIndex = 3;
            // 
            // PrintMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(741, 291);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PrintMenu";
            this._iop.SetXFrameButtons(this, ((XFrame.Win.Forms.BaseForm.ButtonType)(((XFrame.Win.Forms.BaseForm.ButtonType.PageLost | XFrame.Win.Forms.BaseForm.ButtonType.PageMinimum)
                        | XFrame.Win.Forms.BaseForm.ButtonType.PageMaximum))));
            this.Text = "打印菜单";
            this.Load += new System.EventHandler(this.PrintMenu_Load);
            ((System.ComponentModel.ISupportInitialize)(this._ep)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region //字段


        /// <summary>
        /// Set only when the login dialog returns OK or a token check returns non-zero; it stays
        /// false on every other path.
        /// </summary>
        private bool _canRun;
        private string _token;
        /// <summary>
        /// Assigned only by the four-argument constructor, together with _billType. The "all three
        /// non-empty" checks in ShowBill and PrintMenu_Load can therefore only pass after that
        /// constructor.
        /// </summary>
        private string _billId;
        private string _billType;
        #endregion


        /// <summary>
        /// Read-only view of _canRun, so whoever creates the form can tell whether the login or
        /// token check passed.
        /// </summary>
        public bool CanRun
        {
            get { return _canRun; }
        }

        #region //构造函数

        /// <summary>
        /// The login dialog runs before the form's own controls exist. InitializeComponent still
        /// runs when the dialog is cancelled, and in that case only CanRun stays false.
        /// </summary>
        public PrintMenu()
        {
            FrmLogin frmLogin = new FrmLogin();
            if (frmLogin.ShowDialog() == DialogResult.OK)
            {
                _canRun = true;
            }

            InitializeComponent();
            InitializeChainBind();
        }

        public PrintMenu(string token, string chainid)
        {
            // Trim is called before the empty check, so a null token throws here instead of
            // reaching the "启动失败" message.
            _token = token.Trim();
            if (!string.IsNullOrEmpty(_token) && !string.IsNullOrEmpty(chainid))
            {
                //检查是否encrypted

                if (XFrame.Util._c.ToInt(chainid) == 0)
                    chainid = XFrame.Util.Coder.Decrypt(chainid.Trim());
                
                // A non-zero result counts as success; zero closes the form and returns before any
                // controls or menus are built.
                int result = new BLLBarCode().CheckUserByToken(_token, chainid.Trim());
                if (result != 0)
                {
                    _canRun = true;
                }
                else
                {
                    MessageBox.Show("登录失败，请重试？");
                    this.Close();
                    return;
                }
            }
            else
            {
                MessageBox.Show("启动失败！");
                return;
            }


            InitializeComponent();
            InitializeChainBind();
        }


        /// <summary>
        /// Needs token, rent id and chain id to be non-empty. The rent id is decrypted only
        /// together with the chain id, when _c.ToInt of the chain id gives 0.
        /// </summary>
        public PrintMenu(string token, string rentid, string chainid)
        {
            _token = token.Trim();
            if (string.IsNullOrEmpty(_token) || string.IsNullOrEmpty(rentid) || string.IsNullOrEmpty(chainid))
            {
                MessageBox.Show("启动失败！");
                return;
            }

            //检查是否encrypted

            if (XFrame.Util._c.ToInt(chainid) == 0)
            {
                chainid = XFrame.Util.Coder.Decrypt(chainid.Trim());
                rentid = XFrame.Util.Coder.Decrypt(rentid.Trim());
            }

            // The same rule as the two-argument form: zero is a failure, and the form returns
            // before InitializeComponent.
            int result = new BLLBarCode().CheckUserByToken(_token, rentid, chainid);
            if (result != 0)
            {
                _canRun = true;
            }
            else
            {
                MessageBox.Show("登录失败，请重试？");
                this.Close();
                return;
            }


            InitializeComponent();
            InitializeChainBind();
        }


        /// <summary>
        /// The token is kept untrimmed here, and the chain id is passed on as given, with no
        /// decryption step. If any of token, mid or billType is empty, the check is skipped,
        /// _canRun stays false, and the form is still built.
        /// </summary>
        public PrintMenu(string token, string mid,string billType,string chainId)
        {
            _token = token;
            _billId = mid;
            _billType = billType;
            if (!string.IsNullOrEmpty(_token) && !string.IsNullOrEmpty(_billId) && !string.IsNullOrEmpty(_billType))
            {
                int result = new BLLBarCode().CheckUserByToken(_token, chainId);
                if (result != 0)
                {
                    _canRun = true;
                }
                else
                {
                    MessageBox.Show("登录失败，请重试？");
                    this.Close();
                    return;
                }
            }

            InitializeComponent();
            InitializeChainBind();
        }

        #endregion


        /// <summary>
        /// 绑定机构
        /// </summary>
        void InitializeChainBind()
        {
            // The company switch item goes just before the last top-level menu item. This needs
            // MainMenuStrip to hold at least one item by this point, or Insert gets index -1.
            ToolStripMenuItem tsmiCompany = new ToolStripMenuItem();
            tsmiCompany.Text = "切换公司";
            tsmiCompany.Name = "tsCompany";
            tsmiCompany.Click += new EventHandler(tsCompany_Click);
            this.MainMenuStrip.Items.Insert(this.MainMenuStrip.Items.Count - 1, tsmiCompany);
            
            #region 导入资料

            // The import item is added only when _c.ToInt of the BarCode.Importer app setting
            // gives 1, and it goes into the drop-down of the first top-level menu item.
            if (XFrame.Util._c.ToInt(ConfigurationManager.AppSettings["BarCode.Importer"]) == 1)
            {
                ToolStripMenuItem tsImport = new ToolStripMenuItem();
                tsImport.Text = "资料导入";
                tsImport.Name = "tsImport";
                tsImport.Click += (s, e) =>
                {
                    BarCode.FrmImport importer = new BarCode.FrmImport();
                    importer.Show();
                    return;
                };
                ToolStripMenuItem tsBase = this.MainMenuStrip.Items[0] as ToolStripMenuItem;
                tsBase.DropDown.Items.Add(tsImport);
            }

            #endregion

            BindChainData();
        }

        void BindChainData()
        {
            // Clearing the data source first drops the old rows before the rebind after a company
            // switch.
            ddlChain.DataSource = null;
            DataTable dt = new BLLBarCode().GetBindsChainInFo(AppUtil.CurrentUserCode);
            // With no rows, the chain id is reset to 0, CurrentUserId is left unchanged, and the
            // dropdown is not added to the panel.
            if (dt == null || dt.Rows.Count == 0)
            {
                AppUtil.CurrentChainId = 0;
                return;
            }
            DataView dv = dt.DefaultView;
            ddlChain.DisplayMember = "chainname";
            ddlChain.ValueMember = "chainid";
            ddlChain.DataSource = dv.Table;
            ddlChain.FlatStyle = FlatStyle.Popup;
            // An existing positive chain id is kept, so a rebind does not override a chain that
            // was already chosen. Only a value of 0 or less takes the first row's chainid.
            if (AppUtil.CurrentChainId <= 0)
            {
                AppUtil.CurrentChainId = XFrame.Util._c.ToInt(dt.Rows[0]["chainid"]);
            }
            // The user id always comes from the first row, whichever chain is selected.
            AppUtil.CurrentUserId = XFrame.Util._c.ToInt(dt.Rows[0]["userid"]);
            pnlMainTop.Controls.Add(ddlChain);
        }

        void tsCompany_Click(object sender, EventArgs e)
        {
            frmCompanys companyForm = new frmCompanys();
            // The dialog result is captured before Dispose, and the rest of the handler runs only
            // on OK.
            DialogResult chosen = companyForm.ShowDialog();
            companyForm.Dispose();
            if (chosen == DialogResult.OK)
            {

                if (companyForm.SelectXid <= 0)
                {
                    MessageBox.Show("请选择公司");
                    return;
                }

                // A response State other than 1 is shown as its Message and stops the switch, so
                // the rent id and the saved SOA URL are left unchanged.
                Zenberex.BelreMex.Contract.Data.ResponsePacket response = new BLLBarCode().GetLoginedCompanyInfoWithToken(companyForm.SelectXid);
                if (response.State != 1)
                {
                    MessageBox.Show(response.Message); 
                    return;
                }

                AppUtil.CurrentRentId = _c.ToInt(response.GetResultItemValue("rentid"));
                // The SOA URL from the response is written to the BarCode.SOA.URL setting via
                // AppUtil.SaveConfig.
                AppUtil.SaveConfig("BarCode.SOA.URL", XFrame.Util._c.IfNull( response.GetResultItemValue("soa_url")));

                // Open child windows are closed before the rebind, so none of them stays tied to
                // the previous company.
                foreach (Form f in this.MdiChildren)
                {
                    f.Close();
                }

                // BindChainData keeps any positive CurrentChainId, so the new company's chainid is
                // assigned after it and then selected in the dropdown. Because PrintMenu_Load has
                // already attached the change handler, this selection can run
                // ddlChain_SelectedIndexChanged too.
                BindChainData();

                AppUtil.CurrentChainId = XFrame.Util._c.ToInt(response.GetResultItemValue("chainid"));
                this.ddlChain.SelectedValue = AppUtil.CurrentChainId;
            }
        }

        void ShowBill(string title, string code,string billMid="")
        {
            Form form = null;
            // The match is case-insensitive because of ToUpper, but the BillType is built from the
            // original code. KC and XX share frmKCBarCodeBill, which takes BillType; the other
            // forms take CurrentBillType.
            switch (code.ToUpper())
            {
                case "KC":
                case "XX":
                    form = new frmKCBarCodeBill() { BillType = new BillType { Title = title, Code = code, Mid = billMid } };
                    break;
                case("ST"):
                    form = new frmBarCodeByST() { CurrentBillType = new BillType { Title = title, Code = code,Mid=billMid } };
                    // IsOnline is set only for a launch through the four-argument constructor,
                    // which is the only place _billId and _billType get values.
                    if (!string.IsNullOrEmpty(_token) && !string.IsNullOrEmpty(_billId) && !string.IsNullOrEmpty(_billType))
                    {
                        ((form as frmBarCodeByST).IsOnline) = true;
                    }
                    break;
                case("TP"):
                    form = new frmBarCodeByTP() { CurrentBillType = new BillType { Title = title, Code = code, Mid = billMid } };
                    if (!string.IsNullOrEmpty(_token) && !string.IsNullOrEmpty(_billId) && !string.IsNullOrEmpty(_billType))
                    {
                        ((form as frmBarCodeByTP).IsOnline) = true;
                    }
                    break;
                // Any code other than KC, XX, ST or TP, such as PP or SS, opens frmBarCodeByBill.
                default:
                    form = new frmBarCodeByBill() { CurrentBillType = new BillType { Title = title, Code = code, Mid = billMid } };
                    if (!string.IsNullOrEmpty(_token) && !string.IsNullOrEmpty(_billId) && !string.IsNullOrEmpty(_billType))
                    {
                        ((form as frmBarCodeByBill).IsOnline) = true;
                    }
                    break;
            }
            // The bill form is modal and is disposed as soon as it closes.
            form.ShowDialog();
            form.Dispose();
        }

        private void PrintMenu_Load(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Maximized;
            // The current chain is selected before the change handler is attached, so this first
            // selection does not close child windows or rewrite CurrentChainId.
            this.ddlChain.SetValue(AppUtil.CurrentChainId);
            this.ddlChain.SelectedIndexChanged += new System.EventHandler(this.ddlChain_SelectedIndexChanged);
            this.Text = this.ddlChain.Text;
            if (!string.IsNullOrEmpty(_token) && !string.IsNullOrEmpty(_billId) && !string.IsNullOrEmpty(_billType))
            {
                // Unlike ShowBill, this switch is case-sensitive, so a lower-case bill type
                // matches no case and opens nothing.
                switch (_billType)
                {
                    case("PP"):
                        ShowBill("采购入库单", "PP", _billId);
                        break;
                    case("ST"):
                        ShowBill("销售退货单", "ST", _billId);
                        break;
                    case "TP":
                        ShowBill("退货待处理", "TP", _billId);
                        break;
                    case "SK":
                        ShowBill("盘点调整单", "SK", _billId);
                        break;
                    case "SE":
                        ShowBill("盘点清单", "SE", _billId);
                        break;
                    case "OI"://其他入库
                        ShowBill("其它入库单", "OI", _billId);
                        break;
                    case "KC"://补打条码
                        ShowBill("补打条码", "KC", _billId);
                        break;
                    case "XX":
                        ShowBill("制作货架标签", "XX", _billId);
                        break;
                    case "OO": //其他出库
                        ShowBill("其他出库单", "OO", _billId);
                        break;
                    case "SS": //销售出库
                        ShowBill("销售单", "SS", _billId);
                        break;
                    case "ET": //税控
                        ShowBill("税控", "ET", _billId);
                        break;
                    default:
                        break;
                }
            }

        }

        private void ddlChain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every MDI child is closed on any selection change, even when the new value is not
            // accepted below.
            foreach (Form f in this.MdiChildren)
            {
                f.Close();
            }
            // Only values for which _c.ToInt gives more than 0 update the chain id and the window
            // title.
            if (_c.ToInt(ddlChain.SelectedValue) > 0)
            {
                AppUtil.CurrentChainId = _c.ToInt(ddlChain.SelectedValue);
                this.Text = ddlChain.Text;
            }
        }
    }
}
