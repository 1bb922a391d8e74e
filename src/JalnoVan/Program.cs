using System;
using System.Windows.Forms;
using Client.BELROBEX;

namespace JalnoVan
{
    /// <summary>
    /// 应用程序的主入口点。
    /// </summary>
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Both calls must come before the first form is created;
            // SetCompatibleTextRenderingDefault throws once any window exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            try
            {
                XFrame.Data.JLogger.Configure("Config/log4net.config");
                //录音记录数据库 sound\sounds.db
                DBer.CheckFile();
                Application.Run(new FrmMain());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Loger.WriteErrorLog("[JalnoVan打印服务]" + ex.Message, ex);
            }
        }
    }
}
