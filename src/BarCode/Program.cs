/*
 * Starts the application and picks the startup window from the number of command-line arguments.
 * With zero, two, three or four arguments, it builds a PrintMenu that runs only when its CanRun is
 * true. Six arguments open StyleList when the trimmed fourth argument equals "edit" ignoring case,
 * and PrintBill otherwise. Nine arguments open StyleList. Any other count exits without showing a
 * window. Exceptions that reach Main are shown to the user and logged.
 */
using System;
using System.Windows.Forms;

namespace BarCode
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
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // Must run before any window is created, or it throws InvalidOperationException.
            Application.SetCompatibleTextRenderingDefault(false);

            try
            {
                // Logging is configured before any window is built.
                XFrame.Data.JLogger.Configure("Config/log4net.config");
                if (args.Length == 0)
                {
                    PrintMenu printMenu = new PrintMenu();
                    if (printMenu.CanRun)
                    {
                        Application.Run(printMenu);
                    }
                }
                else if (args.Length == 2)
                {
                    PrintMenu printMenu = new PrintMenu(args[0], args[1]);
                    if (printMenu.CanRun)
                    {
                        Application.Run(printMenu);
                    }
                }
                else if (args.Length == 3)
                {
                    PrintMenu printMenu = new PrintMenu(args[0], args[1], args[2]);
                    if (printMenu.CanRun)
                    {
                        Application.Run(printMenu);
                    }
                }
                else if (args.Length == 4)
                {
                    PrintMenu printMenu = new PrintMenu(args[0], args[1], args[2], args[3]);
                    if (printMenu.CanRun)
                    {
                        Application.Run(printMenu);
                    }

                }
                else if (args.Length == 6)
                {
                    // Example: the arguments a, b, c, " Edit ", e, f trim the fourth to "Edit",
                    // which matches and opens StyleList.
                    string oprState = args[3].Trim();
                    if ("edit".Equals(oprState, StringComparison.CurrentCultureIgnoreCase))
                    {
                        Application.Run(new StyleList(args));
                    }
                    else
                    {
                        Application.Run(new PrintBill(args));
                    }
                }
                else if (args.Length == 9)
                {
                    // StyleList receives the full argument array here, as it does in the
                    // six-argument edit case.
                    Application.Run(new StyleList(args));
                }

            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
                LogHelper.WriteServerLog("[BarCode条码打印]" + ex.Message, "BarCode.Main", ex);
            }
        }
    }
}
