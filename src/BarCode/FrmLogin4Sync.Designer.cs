using System.Windows.Forms;
using XFrame.Win.Util;
namespace BarCode
{
	partial class FrmLogin4Sync
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
        private System.ComponentModel.IContainer components = null;

  
        private Panel pnlTools;
        private Button btnLogin;
        private Panel pnlLogo;
        private Label lblLogoTitle;
        private Label lblPassword;
        private TextBox txtPassword;
        private TableLayoutPanel tlpMain;
        private Panel pnlMain;
        private Panel pnlTip;
        private TableLayoutPanel tlpTip;
        private Label lblTip1;
        private Button btnConfirm;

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
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
        private void InitializeComponent()
        {
            this.pnlTools = new System.Windows.Forms.Panel();
            this.btnLogin = new System.Windows.Forms.Button();
            this.pnlLogo = new System.Windows.Forms.Panel();
            this.lblLogoTitle = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlTip = new System.Windows.Forms.Panel();
            this.tlpTip = new System.Windows.Forms.TableLayoutPanel();
            this.lblTip1 = new System.Windows.Forms.Label();
            this.btnConfirm = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this._ep)).BeginInit();
            this.pnlTools.SuspendLayout();
            this.pnlLogo.SuspendLayout();
            this.tlpMain.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.pnlTip.SuspendLayout();
            this.tlpTip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTools
            // 
            this.pnlTools.Controls.Add(this.btnLogin);
            this._iop.SetIOProperty(this.pnlTools, new XFrame.Win.Controls.IOProperty());
            this.pnlTools.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlTools.Location = new System.Drawing.Point(0, 62);
            this.pnlTools.Name = "pnlTools";
            this.pnlTools.Size = new System.Drawing.Size(295, 40);
            this.pnlTools.TabIndex = 10;
            // 
            // btnLogin
            // 
            this._iop.SetIOProperty(this.btnLogin, new XFrame.Win.Controls.IOProperty());
            this.btnLogin.Location = new System.Drawing.Point(83, 6);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(75, 23);
            this.btnLogin.TabIndex = 5;
            this.btnLogin.Text = "确定";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // pnlLogo
            // 
            this.pnlLogo.Controls.Add(this.lblLogoTitle);
            this._iop.SetIOProperty(this.pnlLogo, new XFrame.Win.Controls.IOProperty());
            this.pnlLogo.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlLogo.Location = new System.Drawing.Point(0, 0);
            this.pnlLogo.Name = "pnlLogo";
            this.pnlLogo.Size = new System.Drawing.Size(295, 31);
            this.pnlLogo.TabIndex = 9;
            // 
            // lblLogoTitle
            // 
            this.lblLogoTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.lblLogoTitle.AutoSize = true;
            this._iop.SetIOProperty(this.lblLogoTitle, new XFrame.Win.Controls.IOProperty());
            this.lblLogoTitle.Location = new System.Drawing.Point(81, 9);
            this.lblLogoTitle.Name = "lblLogoTitle";
            this.lblLogoTitle.Size = new System.Drawing.Size(149, 12);
            this.lblLogoTitle.TabIndex = 0;
            this.lblLogoTitle.Text = "汽配云平台管理员账号验证";
            // 
            // lblPassword
            // 
            this.lblPassword.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblPassword.AutoSize = true;
            this._iop.SetIOProperty(this.lblPassword, new XFrame.Win.Controls.IOProperty());
            this.lblPassword.Location = new System.Drawing.Point(12, 8);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(65, 12);
            this.lblPassword.TabIndex = 2;
            this.lblPassword.Text = "登录密码：";
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._iop.SetIOProperty(this.txtPassword, new XFrame.Win.Controls.IOProperty());
            this.txtPassword.Location = new System.Drawing.Point(83, 3);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(163, 21);
            this.txtPassword.TabIndex = 4;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(this.lblPassword, 0, 0);
            this.tlpMain.Controls.Add(this.txtPassword, 1, 0);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._iop.SetIOProperty(this.tlpMain, new XFrame.Win.Controls.IOProperty());
            this.tlpMain.Location = new System.Drawing.Point(0, 31);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 2;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMain.Size = new System.Drawing.Size(295, 31);
            this.tlpMain.TabIndex = 11;
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.tlpMain);
            this.pnlMain.Controls.Add(this.pnlTools);
            this.pnlMain.Controls.Add(this.pnlLogo);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._iop.SetIOProperty(this.pnlMain, new XFrame.Win.Controls.IOProperty());
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(295, 102);
            this.pnlMain.TabIndex = 6;
            // 
            // pnlTip
            // 
            this.pnlTip.Controls.Add(this.tlpTip);
            this.pnlTip.Dock = System.Windows.Forms.DockStyle.Fill;
            this._iop.SetIOProperty(this.pnlTip, new XFrame.Win.Controls.IOProperty());
            this.pnlTip.Location = new System.Drawing.Point(0, 0);
            this.pnlTip.Name = "pnlTip";
            this.pnlTip.Size = new System.Drawing.Size(295, 102);
            this.pnlTip.TabIndex = 6;
            this.pnlTip.Visible = false;
            // 
            // tlpTip
            // 
            this.tlpTip.ColumnCount = 2;
            this.tlpTip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 54F));
            this.tlpTip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpTip.Controls.Add(this.lblTip1, 1, 1);
            this.tlpTip.Controls.Add(this.btnConfirm, 1, 3);
            this.tlpTip.Dock = System.Windows.Forms.DockStyle.Fill;
            this._iop.SetIOProperty(this.tlpTip, new XFrame.Win.Controls.IOProperty());
            this.tlpTip.Location = new System.Drawing.Point(0, 0);
            this.tlpTip.Name = "tlpTip";
            this.tlpTip.RowCount = 4;
            this.tlpTip.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 4F));
            this.tlpTip.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 42F));
            this.tlpTip.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpTip.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpTip.Size = new System.Drawing.Size(295, 102);
            this.tlpTip.TabIndex = 0;
            // 
            // lblTip1
            // 
            this.lblTip1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTip1.AutoSize = true;
            this._iop.SetIOProperty(this.lblTip1, new XFrame.Win.Controls.IOProperty());
            this.lblTip1.Location = new System.Drawing.Point(57, 4);
            this.lblTip1.Name = "lblTip1";
            this.tlpTip.SetRowSpan(this.lblTip1, 2);
            this.lblTip1.Size = new System.Drawing.Size(235, 12);
            this.lblTip1.TabIndex = 1;
            // 
            // btnConfirm
            // 
            this._iop.SetIOProperty(this.btnConfirm, new XFrame.Win.Controls.IOProperty());
            this.btnConfirm.Location = new System.Drawing.Point(57, 74);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(75, 23);
            this.btnConfirm.TabIndex = 0;
            this.btnConfirm.Text = "确定";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // FrmLogin4Sync
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(295, 102);
            this.Controls.Add(this.pnlTip);
            this.Controls.Add(this.pnlMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmLogin4Sync";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "验证";
            ((System.ComponentModel.ISupportInitialize)(this._ep)).EndInit();
            this.pnlTools.ResumeLayout(false);
            this.pnlLogo.ResumeLayout(false);
            this.pnlLogo.PerformLayout();
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            this.pnlTip.ResumeLayout(false);
            this.tlpTip.ResumeLayout(false);
            this.tlpTip.PerformLayout();
            this.ResumeLayout(false);

        }

		#endregion
	}
}
