/*
 * Shows a borderless progress dialog that code running an import can update from any thread.
 * SetBtnClose, CloseFrm and ShowMessage check InvokeRequired and, when called off the UI thread,
 * make their change through Invoke, which waits until the UI thread has applied it. The OK button
 * starts hidden, so the form is closed either by CloseFrm or by the user after SetBtnClose(true)
 * shows the button.
 */
using System;
using System.Windows.Forms;

namespace BarCode
{
    public partial class FrmImportLoading : Form
    {
        public FrmImportLoading()
        {
            InitializeComponent();
        }
        public FrmImportLoading(string title)
        {
            InitializeComponent();
            // The given title is appended to a fixed prefix, unlike SetTitle, which replaces the
            // whole label text.
            lb_title.Text = "正在进行" + title;
        }
         
        private void btn_ok_Click(object sender, EventArgs e)
        {
          
            this.Close();
        }


        /// <summary>
        /// This setter does not marshal, so it must be called on the UI thread.
        /// </summary>
        public void SetTitle(string title)
        {
            lb_title.Text = title;
        }

        public void SetBtnClose(bool visible)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {
                    btn_ok.Visible = visible;
                }));
            }
            else
            { 
                btn_ok.Visible = visible;
            }
        }

        public void CloseFrm()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {
                    this.Close();
                }));
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// An empty or null msg keeps the previous text, but progress is still applied. Because
        /// progress defaults to 0, a call without it resets the bar. The bar keeps the default 0 to
        /// 100 range, and a value outside it makes ProgressBar.Value throw.
        /// </summary>
        public void ShowMessage(string msg, int progress=0)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {
                    if (!string.IsNullOrEmpty(msg))
                    {
                        txt_msg.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ":" + msg;
                    }
                    prg_loading.Value = progress;
                }));
            }
            else
            {
                if (!string.IsNullOrEmpty(msg))
                {
                    txt_msg.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ":" + msg;
                }
                prg_loading.Value = progress;
            }
        }
    }
}
