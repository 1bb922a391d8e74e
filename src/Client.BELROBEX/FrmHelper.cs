/*
 * Static helpers for the WinForms client. It wraps Win32 imports for keyboard state and window
 * focus, and builds paths under the application folder. Other helpers check for an open form by
 * name, start a Windows service, launch the barcode printing program, ping a host and raise a
 * window to the front. Caps Lock is driven by reading the key state and, only when it differs,
 * synthesizing a press and release. The methods share no state, so they can be called in any
 * order.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Windows.Forms;

namespace Client.BELROBEX
{
    /// <summary>
    /// 窗体辅助操作
    /// </summary>
    public class FrmHelper
    {
        #region DLL输入

        /// <summary>
        /// These are flags for keybd_event. SetState combines them so its second call releases the
        /// key the first call pressed.
        /// </summary>
        private const uint KEYEVENTF_EXTENDEDKEY = 0x0001; //扩展键
        private const uint KEYEVENTF_KEYUP = 0x0002; //键盘抬起

        /// <summary>
        /// 检查系统键盘状态
        /// </summary>
        /// <param name="nVirtKey"></param>
        /// <returns></returns>
        [DllImport("User32.dll")]
        private static extern short GetKeyState(int nVirtKey);

        /// <summary>
        /// 键盘事件函数
        /// </summary>
        /// <param name="bVk">虚拟键代码</param>
        /// <param name="bScan">硬件扫描码</param>
        /// <param name="dwFlags">功能掩码，可以组合使用</param>
        /// <param name="dwExtraInfo">附加信息，不用，直接设为0</param>
        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, uint dwExtraInfo);

        /// <summary>
        /// 切换窗口引用函数
        /// </summary>
        /// <returns></returns>
        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// 切换窗口引用函数
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="ProcessId"></param>
        /// <returns></returns>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr GetWindowThreadProcessId(IntPtr hWnd, IntPtr ProcessId);

        /// <summary>
        /// 切换窗口引用函数
        /// </summary>
        /// <param name="idAttach"></param>
        /// <param name="idAttachTo"></param>
        /// <param name="fAttach"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        private static extern IntPtr AttachThreadInput(IntPtr idAttach, IntPtr idAttachTo, int fAttach);

        /// <summary>
        /// 切换窗口引用函数
        /// </summary>
        /// <returns></returns>
        [DllImport("kernel32")]
        private static extern IntPtr GetCurrentThreadId();

        /// <summary>
        /// 切换窗口引用函数
        /// </summary>
        /// <param name="hWnd"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        private static extern int BringWindowToTop(IntPtr hWnd);  //露到最前端

        /// <summary>
        /// 寻找与指定字符匹配的窗口
        /// </summary>
        /// <param name="lpClassName"></param>
        /// <param name="lpWindowName"></param>
        /// <returns></returns>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// 设置指定窗口的文本
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int SetWindowText(IntPtr hWnd, string text);


        #endregion

        #region 获取系统路径

        /// <summary>
        /// 程序当前路径
        /// </summary>
        public static string CurrAppStartupPath
        {
            // The separator is appended only when missing, so "D:\\Client" becomes "D:\\Client\\"
            // while a path already ending in "\\" is kept.
            get
            {
                var curAppStartupPath = Application.StartupPath;
                if (!curAppStartupPath.EndsWith("\\"))
                {
                    curAppStartupPath += "\\";
                }
                return curAppStartupPath;
            }
        }

        /// <summary>
        /// LOG文件夹路径
        /// </summary>
        public static string CurrLogPath
        {
            get
            {
                // Uses the same normalization as CurrAppStartupPath, then adds the Logs subfolder,
                // e.g. "D:\\Client\\Logs\\". The folder is neither created nor checked.
                var curAppStartupPath = Application.StartupPath;
                if (!curAppStartupPath.EndsWith("\\"))
                {
                    curAppStartupPath += "\\";
                }
                return curAppStartupPath + "Logs\\";
            }
        }

        /// <summary>
        /// 条码打印程序路径
        /// </summary>
        public static string CurrPrinterPath
        {
            get
            {
                // Uses the same normalization, then adds the BarCode subfolder. OpenPrinterProcess
                // builds this path itself instead of using this property.
                var curAppStartupPath = Application.StartupPath;
                if (!curAppStartupPath.EndsWith("\\"))
                {
                    curAppStartupPath += "\\";
                }
                return curAppStartupPath + "BarCode\\";
            }
        }

        #endregion

        /// <summary>
        /// 检测同名窗体已开启
        /// </summary>        
        public static bool CheckFormIsOpen(string formName)
        {
            // Matches on Form.Name, the control name, not the window caption, ignoring case under
            // the current culture. An empty OpenForms collection gives false.
            var isOpen = false;
            foreach (Form form in Application.OpenForms)
            {
                if (form.Name.Equals(formName, StringComparison.CurrentCultureIgnoreCase))
                {
                    isOpen = true;
                    break;
                }
            }
            return isOpen;
        }

        /// <summary>
        /// 检测指定服务是否启动
        /// </summary>
        /// <param name="ServiceName"></param>
        public static void CheckServerState(string ServiceName)
        {
            try
            {
                // Finds the first service whose name equals the trimmed argument and starts it
                // unless it is already Running. A missing service does nothing. Any error from
                // listing or starting is swallowed, so callers get no sign of failure, and Start
                // returns without waiting for the service to run.
                var services = ServiceController.GetServices();
                for (int i = 0; i < services.Length; i++)
                {
                    if (services[i].ServiceName.Equals(ServiceName.Trim(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (services[i].Status != ServiceControllerStatus.Running)
                        {
                            services[i].Start();
                        }
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 设置大写锁定
        /// </summary>
        public static void SetCapsLock()
        {
            SetState(VirtualKeys.VK_CAPITAL, true);
        }

        /// <summary>
        /// 取消大写锁定
        /// </summary>
        public static void SetCapsLockFalse()
        {
            SetState(VirtualKeys.VK_CAPITAL, false);
        }

        /// <summary>
        /// 设置单键状态
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="State">true:锁定（开），false:解除（关）</param>
        public static void SetState(VirtualKeys Key, bool State)
        {
            // A press and release is synthesized only when the current state differs, which
            // toggles the key. Calling with the state already set leaves the keyboard untouched.
            if (State != GetState(Key))
            {
                //直接按下
                keybd_event((byte)Key, 0x45, KEYEVENTF_EXTENDEDKEY, 0);
                //按键抬起
                keybd_event((byte)Key, 0x45, KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, 0);
            }
        }

        /// <summary>
        /// 获取单键状态
        /// </summary>
        /// <param name="Key">键盘虚拟码</param>
        /// <returns>返回:true为开，false为关</returns>
        public static bool GetState(VirtualKeys Key)
        {
            // Returns true only when GetKeyState returns exactly 1; any other value, including
            // negative ones, reads as off.
            return (GetKeyState((Byte)Key) == 1);
        }

        /// <summary>
        /// 打开条码打印程序
        /// </summary>
        /// <param name="args">传递参数 P1:远程地址；P2:条码尺寸序列号；P3:条码单位床位数；P4:用作条码的字段；P5:条码显示的内容字段；P6:条码数量</param>
        public static void OpenPrinterProcess(string[] args)
        {
            try
            {
                string RunProcessPath = string.Empty;
                string WorkingDirectory = string.Empty;
                // BarCode.exe is looked for first under the startup folder's BarCode subfolder.
                var currPath = CurrAppStartupPath + "BarCode\\BarCode.exe";

                // The "..\\..\\" path is resolved against the startup folder. With a startup
                // folder of D:\\Client\\bin\\Debug, the fallback is
                // D:\\Client\\BarCode\\BarCode.exe, checked only when the first copy is missing.
                DirectoryInfo dirInfo = new DirectoryInfo(string.Format("{0}..\\..\\", Application.StartupPath));
                var theParentPath = dirInfo.FullName + "BarCode\\BarCode.exe";
                //当前或者上2层目录中，检查是否存在打印条码程序
                if (File.Exists(currPath))
                {
                    RunProcessPath = currPath;
                    WorkingDirectory = (CurrAppStartupPath + "BarCode");
                }
                else if (File.Exists(theParentPath))
                {
                    RunProcessPath = theParentPath;
                    WorkingDirectory = (dirInfo.FullName + "BarCode");
                }

                // When neither location has the program, the user is told and nothing is started.
                if (string.IsNullOrEmpty(RunProcessPath))
                {
                    MessageBox.Show("未能找到条码打印程序！");
                    return;
                }

                string printerArguments = "";
                // Arguments are joined as they are, without quoting, so {"a", "b c"} becomes "a b
                // c". A null array throws here and leaves through the catch below.
                foreach (string argument in args)
                {
                    printerArguments += argument + " ";
                }
                printerArguments = printerArguments.Trim();

                //完整路径：Mono 下把 \ 换成本机分隔符，条码打印程序才能从其所在目录加载程序集
                RunProcessPath = Path.GetFullPath(RunProcessPath);
                var printerProcess = new Process();
                ProcessStartInfo startInfo;
                // When every argument is empty or spaces, the program is started with no arguments
                // at all.
                if (!string.IsNullOrEmpty(printerArguments.Replace(" ", "").Trim()))
                {
                    startInfo = new ProcessStartInfo(RunProcessPath, printerArguments);
                }
                else
                {
                    startInfo = new ProcessStartInfo(RunProcessPath);
                }
                // UseShellExecute false is required for CreateNoWindow and runs the executable
                // directly, with its own BarCode folder as working directory. The method returns
                // without waiting for the process.
                startInfo.UseShellExecute = false;
                startInfo.CreateNoWindow = true;
                startInfo.WorkingDirectory = WorkingDirectory;
                printerProcess.StartInfo = startInfo;
                printerProcess.Start();

            }
            catch (Exception ex)
            {
                // Errors, including a failed start, go back to the caller; only the not-found case
                // is handled inside this method.
                throw ex;
            }
        }

        /// <summary>
        /// 网络ping信息
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static PingReply Ping(string address)
        {
            // The Ping is disposed whether Send succeeds or throws. Exceptions from Send, such as
            // for an unresolvable address, reach the caller.
            Ping pingSender = null;
            try
            {
                pingSender = new Ping();
                return pingSender.Send(address);
            }
            finally
            {
                if (pingSender != null)
                {
                    pingSender.Dispose();
                    pingSender = null;
                }
            }
        }
        /// <summary>
        /// 找到当前窗口，然后将其激活并置于最前
        /// </summary>
        /// <param name="h">窗体的名柄</param>
        public static void ActiveWin(IntPtr h)
        {
            // With a zero process-id pointer, this call returns the id of the thread that owns the
            // foreground window. Attaching this thread's input to that thread lets
            // BringWindowToTop act across threads. The attachment is undone right after, so the
            // order attach, raise, detach must be kept.
            var foreThreadID = GetWindowThreadProcessId(GetForegroundWindow(), IntPtr.Zero);
            var myThreadID = GetCurrentThreadId();
            AttachThreadInput(foreThreadID, myThreadID, 1);
            BringWindowToTop(h);
            AttachThreadInput(foreThreadID, myThreadID, 0);
        }
    }
}
