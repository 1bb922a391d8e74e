/*
 * Runs a tray-resident window that hosts a loopback WebSocket server, takes JSON commands from
 * connected pages and dispatches them to printing, MAC and IP lookup, speech, remote-printer
 * listening and phone-box control. FrmMain_Load builds the server in ServerInit and then wires the
 * per-connection callbacks in Start, and every incoming text frame goes to Receiver, which
 * switches on the upper-cased "action" field. A HEARTBEAT command stores the session ids and token
 * in fields and in AppUtil. DefWndProc later uses those fields when it logs calls from the phone
 * box and pushes caller numbers back to the first socket through SendMsg. On-screen log lines go
 * through ShowMessage, which marshals onto the UI thread. Closing the window only minimizes it to
 * the tray, and the Quit command is the real exit path.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Fleck;
using System.Threading;
using System.Linq;
using Client.BELROBEX;
using XFrame.Util;
using Newtonsoft.Json;
using XFrame.Data;
using Newtonsoft.Json.Linq;
using Client.BELROBEX.Cmd;
using XFrame.Json;
using System.Timers;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using Client.BELROBEX.BLL;
using Client.BELROBEX.CC301;
using System.Diagnostics;
using Client.BELROBEX.Forms;

namespace JalnoVan
{
    public partial class FrmMain : Form
    {
        //mainframe WM_SYSCOMMAND parm 
        private const int WM_SYSCOMMAND = 0x0112;
        /// <summary>
        /// System-menu command codes compared with the WParam of WM_SYSCOMMAND in DefWndProc; each
        /// matching branch still forwards the message to the default window procedure.
        /// </summary>
        private const int SC_CLOSE = 0xF060;
        private const int SC_MINIMIZE = 0xF020;
        private const int SC_MAXIMIZE = 0xF030;
        private const int SC_NORMAL = 0xF120;

        //ShowWindow
        private const int SW_NORMAL = 1;

        /// <summary>
        /// Built by ServerInit and disposed by ServerClose; ServerReset replaces it with a new
        /// instance.
        /// </summary>
        private WebSocketServer server;
        /// <summary>
        /// Holds only the connections that passed IsErpPage. SendMsg writes to the first entry
        /// alone, so its order decides which page receives pushed phone numbers.
        /// </summary>
        private List<IWebSocketConnection> _sockets;
        /// <summary>
        /// A single printer instance shared by the PRINT and PRINTWITH actions and by the local
        /// debug menu.
        /// </summary>
        private Printer _printer;

        #region 初始化
        public FrmMain()
        {
            // The main menu is attached before InitializeComponent, so the designer's ClientSize
            // of 576x261 is applied with the menu bar already present.
            CreateMainMenu();
            InitializeComponent();
            _printer = new Printer();
            // The lifecycle handlers are hooked here in code, not in the designer file, so
            // removing these lines silently disables server start-up, minimize-on-close and the
            // tray behaviour.
            this.Load += this.FrmMain_Load;
            this.FormClosing += this.FrmMain_FormClosing;
            this.SizeChanged += this.FrmMain_SizeChanged;
        }

        #region 深入定时器
        /// <summary>
        /// 深睡 
        /// </summary>
        private System.Timers.Timer deepSleepTimer;

        /// <summary>
        /// Session values filled in by the HEARTBEAT action. They stay 0 or null until the first
        /// heartbeat arrives, and they are passed to CCBll.AddCall and to the login check on caller
        /// ID.
        /// </summary>
        private int rentId;
        private int chainId;
        private int zenberexId;
        private int userId;
        private int _port;
        private string token;
        /// <summary>
        /// Tracks whether phone-box monitoring is on. FrmMain_Load sets it to true and PhoneOpt
        /// flips it.
        /// </summary>
        private bool phoneState;
        /// <summary>
        /// Receives the recording handle from startrecfile_Click by reference on off-hook; the
        /// on-hook event passes the same handle to stoprecfile_Click.
        /// </summary>
        private int CurrentRecHandle = 0;
        #endregion
        #endregion
        #region 开启监听
        public void Start()
        {
            // The callback runs once for each new connection and assigns the handlers for that
            // socket's lifetime.
            this.server.Start(socket =>
            {
                socket.OnOpen = () =>
                {
                    // A page from another host is closed before it is added, so it never counts
                    // toward the connection total and never receives pushes.
                    if (!IsErpPage(socket.ConnectionInfo.Origin))
                    {
                        socket.Close();
                        return;
                    }
                    this._sockets.Add(socket);
                    this.ShowMessage("连接成功！当前连接数：" + this._sockets.Count);
                };
                socket.OnClose = () =>
                {
                    this._sockets.Remove(socket);
                };
                socket.OnError = (e) =>
                {
                    // A failed socket is removed here as well as in OnClose, because List.Remove
                    // on an entry that is already gone just returns false.
                    this._sockets.Remove(socket);
                    this.ShowMessage("服务异常！" + e.Message);
                    JLogger.Current.Error(e.Message, e);
                };
                socket.OnMessage = message =>
                {
                    // Every text frame is handed to Receiver, which catches its own exceptions, so
                    // a bad message does not close the connection.
                    Receiver(socket, message);
                };
            });
            this.ShowMessage("打印服务已成功启动！");
        }

        /// <summary>
        /// 浏览器页面须来自ERP站点（BarCode.SOA.URL 的主机）；非浏览器客户端不带 Origin
        /// </summary>
        private bool IsErpPage(string origin)
        {
            Uri page, erp;
            // An empty Origin passes, so clients that are not browsers are accepted. Otherwise the
            // origin host must equal the host of the BarCode.SOA.URL setting, compared without
            // case; scheme and port are ignored. If the setting is missing or is not an absolute
            // URI, every non-empty origin is rejected.
            return string.IsNullOrEmpty(origin)
                || (Uri.TryCreate(origin, UriKind.Absolute, out page)
                && Uri.TryCreate(System.Configuration.ConfigurationManager.AppSettings["BarCode.SOA.URL"], UriKind.Absolute, out erp)
                && string.Equals(page.Host, erp.Host, StringComparison.OrdinalIgnoreCase));
        }
        #endregion
        #region 重启服务
        /// <summary>
        /// Tears the server down and builds a fresh, not yet listening one; listening resumes only
        /// after Start is called again.
        /// </summary>
        public void ServerReset()
        {
            this.ShowMessage("重置监听服务");
            if (this.server != null)
            {
                this.ServerClose();
            }
            // A forced collection and a finalizer wait run between the close and the re-init.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            this.ServerInit();
        }
        #endregion
        #region 初始化服务连接
        public  void ServerInit()
        {
            this.ShowMessage("启动监听服务");
            // ServerInit only constructs the server and an empty connection list; Start must
            // follow, as in FrmMain_Load.
            PortHelper MyPortHelper = new PortHelper();
            // Port 16660 is preferred. If portInUse reports it taken over TCP, 26660 is used
            // instead, and ShowCookies reports whichever port was chosen.
            this._port = 16660;
            //端口已经被占用
            if (MyPortHelper.portInUse(_port, PortType.TCP))
            {
                this._port = 26660;
            }
            // The listener binds to the loopback address, so only processes on this machine can
            // connect.
            string location = "ws://127.0.0.1:" + this._port;
            this.server = new WebSocketServer(location);
            // Lets the listener restart on a listen error instead of stopping.
            server.RestartAfterListenError = true;
            // Disables Nagle buffering on the listening socket.
            server.ListenerSocket.NoDelay = true;
            // A new list replaces any earlier one, so connections from a previous server are no
            // longer tracked.
            this._sockets = new List<IWebSocketConnection>();
        }
        #endregion
        #region 关闭服务
        public void ServerClose()
        {
            this.ShowMessage("关闭监听服务");
            // The null check in the loop condition lets ServerClose run before ServerInit has
            // created the list.
            for (int i = 0; _sockets != null && i < this._sockets.Count; i++)
            {
                _sockets[i].Close();
            }
            if (this.server != null)
            { this.server.Dispose(); }
        }
        #endregion
        #region 推送消息
        /// <summary>
        /// Pushes data to the first tracked connection only; with no connections it just logs the
        /// count and returns.
        /// </summary>
        public void SendMsg(string data)
        {
            this.ShowMessage("当前连接数：" + this._sockets.Count);
            if (_sockets == null || this._sockets.Count == 0)
            {
                return;
            }
            //取第一个连接推送消息
            foreach (var socket in this._sockets)
            {
                socket.Send(data);
                break;
            }
        }
        #endregion
        #region 查看会话信息
        /// <summary>
        /// 查看会话信息
        /// </summary>
        public void ShowCookies()
        {
            // Writes the port and, for each connection, its cookies as JSON. Errors are written to
            // the log box instead of being thrown.
            this.ShowMessage("当前端口：" + this._port);
            this.ShowMessage("当前连接数：" + this._sockets.Count);
            if (_sockets == null || this._sockets.Count == 0)
            {
                return;
            }
            try
            {
                for (int i = 0; i < this._sockets.Count; i++)
                {
                    this.ShowMessage(i + "：" + this._sockets[i].ConnectionInfo.Cookies.ObjectToJson());
                }
            }
            catch (Exception e)
            {
                ShowMessage(e.Message);
            }
        }
        #endregion
       
        #region 消息处理
        /// <summary>
        /// Parses a frame such as {"action":"mac","datas":"x"}. Both action and datas must be
        /// non-empty strings, even for actions that never read datas, or the message is dropped
        /// without a reply. The action is matched without case, so "mac" reaches the MAC branch.
        /// </summary>
        public void Receiver(IWebSocketConnection socket, string msg)
        {
            try
            {
                this.ShowMessage(msg);
                JToken jo = JToken.Parse(msg);
                if (jo == null)
                {
                    this.ShowMessage("不是有效数据格式，打印失败！");
                    
                }
                string action = jo.Value<string>("action").IfNull().Trim();
                string datas = jo.Value<string>("datas").IfNull();
                if (string.IsNullOrEmpty(action) ||string.IsNullOrEmpty(datas))
                { return; }
                switch (action.ToUpper())
                {
                    case "PRINTWITH":
                        // Printing is queued on the UI thread with BeginInvoke, so the socket
                        // callback returns without waiting for the print. This branch passes the
                        // "source" field and watermark 1.
                        this.BeginInvoke(new Action(() =>
                        {
                            string source = jo.Value<string>("source").IfNull();
                            int Watermark = 1;
                            this._printer.ClientInfo(datas, source, Watermark);
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                        }));
                        break;
                    case "PRINT":
                        this.BeginInvoke(new Action(() =>
                        {
                            // The plain print passes an empty source and watermark 0.
                            this._printer.ClientInfo(datas, "", 0);
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                        }));
                        break;
                    case "MAC":
                        {
                            // Replies with the bare MAC string.
                            string mac = new MacHelper().GetFirstMacAddress();
                            this.ShowMessage("MAC:" + mac);
                            socket.Send(mac);
                        }
                        break;
                    case "LANIP":
                        {
                            string ip = MacHelper.GetFirstIPAddress();
                            this.ShowMessage("LANIP:" + ip);
                            socket.Send(ip);
                        }
                        break;
                    case "CURRENTMAC":
                        {
                            string mac = new MacHelper().GetFirstMacAddress();
                            this.ShowMessage("CURRENTMAC:" + mac);
                            // Replies with a JSON-like string that uses single quotes and a
                            // lower-case action name, so the page must parse it leniently.
                            socket.Send("{'action':'currentmac','mac':'" + mac.Trim() + "'}");
                        }
                        break;
                    case "CURRENTLANIP":
                        {
                            string ip = MacHelper.GetFirstIPAddress();
                            this.ShowMessage("CURRENTLANIP:" + ip);
                            socket.Send("{'action':'currentlanip','lanip':'" + ip.Trim() + "'}");
                        }
                        break;
                    case "STARTCC301":
                        {
                            // The window handle is read through Invoke on the UI thread. Device
                            // events will be posted to this handle and handled in DefWndProc.
                            int hwnd = (int)this.Invoke(new Func<int>(() => (int)this.Handle));
                            var closeOldMonitor = new ThreadStart(() => {
                                CCHelper.monitorPhoneOpt(false, hwnd);
                            });
                            Thread ThreadMonitorOld = new Thread(closeOldMonitor);
                            ThreadMonitorOld.Start();
                            // Join blocks until the stop call finishes on its own thread, so
                            // monitoring always restarts after the earlier session has been shut
                            // down.
                            ThreadMonitorOld.Join();

                            CCHelper.monitorPhoneOpt(true, hwnd);
                            this.ShowMessage("启动电话监听设备！");
                        }
                        break;
                    case "HEARTBEAT":
                        {
                            // A heartbeat without a positive xid is ignored and leaves the earlier
                            // session values in place.
                            int xid = jo.Value<string>("xid").ToInt();
                            if (xid <= 0)
                            {
                                return;
                            }
                            // rid and cid arrive encoded and go through Coder.Decrypt before
                            // ToInt; uid and tt are read as they are.
                            this.rentId = Coder.Decrypt(jo.Value<string>("rid")).ToInt();
                            this.chainId = Coder.Decrypt(jo.Value<string>("cid")).ToInt();
                            this.zenberexId = xid;
                            this.userId = jo.Value<string>("uid").ToInt();
                            this.token = jo.Value<string>("tt").IfNull();
                            //当前会话交给类库（服务器日志、打印窗口）
                            AppUtil.RentId = this.rentId;
                            AppUtil.ChainId = this.chainId;
                            AppUtil.ErpUserId = this.userId;
                            AppUtil.Token = this.token;
                        }
                        break;
                    case "SPEAK":
                        {
                            // Speech runs directly on the socket callback, not through the UI
                            // thread.
                            this.Speak(datas);
                        }
                        break;
                    case "REMOTEPRINTER":
                        {
                            // A new RemotePrinter is created for each message, and its events are
                            // forwarded to the log box.
                            var remotePrinter = new RemotePrinter();
                            remotePrinter.OnReceiveEvent += ShowMessage;
                            string result = remotePrinter.PrintListen(datas);
                            this.ShowMessage("启动远程主机打印监听！"+result);
                        }
                        break;
                    default:
                        {
                            // Unknown actions still get the reply "success".
                            socket.Send("success");
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed so that the connection stays open.
                this.ShowMessage(e.Message);
                JLogger.Current.Error(e.Message, e);
            }
        }
        #endregion
        #region 在控制器上输出信息
        /// <summary>
        /// Invoke is synchronous, so callers on socket or timer threads wait until the text has
        /// been appended.
        /// </summary>
        public void ShowMessage(string msg)
        {
            this.Invoke(new Action(() =>
            {
                // Once the box holds more than 5600 characters it is cleared before the next line
                // is added. For example, at 5700 characters the next call leaves just that one
                // timestamped line.
                if (this.txtmsg.TextLength > 5600)
                {
                    this.txtmsg.Text = string.Empty;
                }
                this.txtmsg.AppendText(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ":" + msg + "\r\n");
            }));
        }
        #endregion
        #region 主窗体显示动作
        private void FrmMain_Load(object sender, EventArgs e)
        {
            // Order matters: the server must exist before Start wires its callbacks.
            this.ServerInit();
            this.Start();
            // Starts as true, which matches the initial menu label that offers to close the phone
            // box.
            phoneState =true;
            CCHelper.monitorPhoneOpt(true, (int)this.Handle);
            //窗口显示后再最小化（Mono 在显示前最小化无效）
            this.BeginInvoke(new Action(() => this.WindowState = FormWindowState.Minimized));
            // The restart timer is created only on the Windows versions that GetOsVersion accepts.
            if (GetOsVersion())
            {
                // 4 × 60 × 60 × 1000 = 14,400,000 ms, so the timer fires every four hours; it
                // keeps repeating because AutoReset is left at its default.
                this.deepSleepTimer = new System.Timers.Timer(4 * 60 * 60 * 1000);
                this.deepSleepTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.DeepSleep);
                this.deepSleepTimer.Start();
            }

        }

        //判断是否为vista以及win7系统
        private bool GetOsVersion()
        {
            // Returns true for OS versions 5.0, 5.1, 6.0 and 6.1 only.
            Version OSVersion;
            //获取操作系统即时版本
            OSVersion = Environment.OSVersion.Version;
            if (OSVersion.Major == 5 && OSVersion.Minor == 1)
            {
                //xp
                return true;
            }
            else if (OSVersion.Major == 6 && OSVersion.Minor == 0)
            {
                //vista
                return true;
            }
            else if (OSVersion.Major == 6 && OSVersion.Minor == 1)
            {
                //win7
                return true;
            }
            else if (OSVersion.Major == 5 && OSVersion.Minor == 0)
            {
                //win2000
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fires on a timer thread and marshals onto the UI thread. It launches a new copy of the
        /// process by name plus ".exe" and exits, but only before 13:00 local time. For example,
        /// after loading at 09:00 the ticks at 13:00, 17:00 and 21:00 do nothing, and the tick at
        /// 01:00 restarts.
        /// </summary>
        private void DeepSleep(object source, ElapsedEventArgs e)
        {
            this.Invoke((Action)delegate
            {
                if (DateTime.Now.Hour < 13)
                {
                    System.Diagnostics.Process.Start(System.Diagnostics.Process.GetCurrentProcess().ProcessName + ".exe");
                    System.Environment.Exit(0);
                }
            });
        }
        #endregion
        #region 右键显示隐藏主窗体
        /// <summary>
        /// 窗体状态改变时候触发
        /// </summary>
        private void FrmMain_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the tray icon and the taskbar button exclusive: minimized shows only the tray
            // icon, and any other state shows only the taskbar button.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.notifyIcon1.Visible = true;
                this.ShowInTaskbar = false; //不显示在系统任务栏  
            }
            else 
            {
                this.ShowInTaskbar = true;
                this.notifyIcon1.Visible = false;
            }
        }
        #endregion
        /// <summary>
        /// Shared by the tray double-click and the Show menu item. Restoring to Normal raises
        /// SizeChanged, which hides the tray icon again.
        /// </summary>
        private void ShowMainFrm_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Normal; //还原窗体
            this.Activate(); //激活窗体并给予它焦点  
        }

        #region 右键菜单退出动作
        /// <summary>
        /// Stops phone monitoring and closes the sockets first. Environment.Exit then ends the
        /// process without going through FormClosing, so the minimize-on-close rule cannot cancel
        /// it.
        /// </summary>
        private void menuQuit_Click(System.Object sender, System.EventArgs e)
        {
            CCHelper.monitorPhoneOpt(false, (int)this.Handle);
            this.ServerClose();
            Environment.Exit(0);
        }



        #endregion
        #region 退出按钮状态
        private void FrmMain_FormClosing(Object sender, FormClosingEventArgs e)
        {
            //注销、关机等照常关闭，用户关闭窗口时最小化
            if (e.CloseReason != CloseReason.UserClosing)
            {
                return;
            }
            this.WindowState = FormWindowState.Minimized;
            // Cancelling the close and minimizing routes the window to the tray through
            // FrmMain_SizeChanged.
            e.Cancel = true;
        }
        #endregion
        #region 电话盒子扫描
        private void PhoneOpt(Object sender, EventArgs e)
        {
            // Toggles monitoring and relabels the menu item with the next available action. From
            // the initial true state, one click stops monitoring and the label becomes the start
            // label.
            phoneState = !phoneState;
            CCHelper.monitorPhoneOpt(this.phoneState,(int)this.Handle);
            MenuItem mnu = sender as MenuItem;
            if (mnu != null)
            {
                mnu.Text = (this.phoneState ? "关闭电话盒子" : "启动电话盒子");
            }
        }
        #endregion
        #region 菜单
        private void CreateMainMenu()
        {
            // Builds a classic MainMenu. The handlers are bound now but touch txtmsg only when
            // clicked, after InitializeComponent has created it.
            var menuItems = new MenuItem[] { 
                new MenuItem("文件", new MenuItem[] {
                    new MenuItem("关闭电话盒子", new EventHandler(this.PhoneOpt)),
                    new MenuItem("电话录音记录", new EventHandler(this.OpenSoundList)),
                    new MenuItem("显示当前连接", new EventHandler(this.ConnectView)), 
                    new MenuItem("清空显示信息", delegate (object s, EventArgs e) { this.txtmsg.Text = string.Empty; }),
                    new MenuItem("退出", new EventHandler(this.menuQuit_Click)) }), 
                new MenuItem("工具", new MenuItem[] { 
                    new MenuItem("条码打印工具", new EventHandler(this.OpenPrinterMenuItem_Click)),
                    new MenuItem("网络监测", new EventHandler(this.PingDomain)),
                    new MenuItem("本地调试", new EventHandler(this.PrintTest)),
                    new MenuItem("本机MAC地址", new EventHandler(this.GetLocalMac)),
                    new MenuItem("测试电话盒子", delegate (object s, EventArgs e) {
                        Random rd=new Random();
                        // Generates a 10-digit number from 1000000001 up to 1999999999. It is sent
                        // in the same message shape as a real caller ID, to the first connection
                        // only.
                        string phone = rd.Next(1000000001,2000000000).ToString();
                        SendMsg("{'action':'phone','phone':'"+phone+"'}");
                    })}), 
                new MenuItem("帮助", new MenuItem[] { 
                    new MenuItem("设置", new EventHandler(this.SettingsCommand)), 
                    new MenuItem("关于", new EventHandler(this.HelpAboutCommand)),
                    new MenuItem("本机标识码", new EventHandler(this.GetLocalUniqueCode))})
            };
            base.Menu = new MainMenu(menuItems);
        }
        #region 设置
        /// <summary>
        /// 设置
        /// </summary>
        private void SettingsCommand(Object sender, EventArgs e)
        {
            var frm = new FrmSettings();
            // Opens the settings dialog modally.
            frm.ShowDialog();
        }
        #endregion

        private void ConnectView(Object sender, EventArgs e)
        {
            ShowCookies();
        }

     

        private void GetLocalMac(Object sender, EventArgs e)
        {
            // The MAC is copied only when it is non-empty, but the message box is always shown.
            var mac = new MacHelper().GetFirstMacAddress();
            if (!string.IsNullOrEmpty(mac))
            {
                System.Windows.Forms.Clipboard.SetDataObject(mac);
            }
            MessageBox.Show("MAC(已复制):" + mac);
        }
        #region 本地调试
        private void PrintTest(Object sender, EventArgs e)
        {
            // FrmTest supplies a JSON string, and only its "datas" field is used. Printing is
            // synchronous here, with an empty source and watermark 0 like the PRINT action.
            FrmTest frm = new FrmTest();
            if (frm.ShowDialog() == DialogResult.OK)
            {
                string json = frm.JsonDatas;
                JToken jo = JToken.Parse(json);
                string datas = jo.Value<string>("datas").IfNull();
                this._printer.ClientInfo(datas, "",0);
            }

        }
        #endregion

        private void GetLocalUniqueCode(Object sender, EventArgs e)
        {
            // The code is shown before the copy is tried, and clipboard failures are ignored.
            MessageBox.Show(Loger.UniqueCode, "本机标识码");
            try
            {
                Clipboard.SetDataObject(Loger.UniqueCode); 
            }
            catch  {  }
        }

        
        #region 录音记录
        /// <summary>
        /// 查看录音记录
        /// </summary>
        protected void OpenSoundList(object sender, EventArgs e)
        {
            try
            {
                // Dialog errors are shown to the user and logged, not thrown.
                SoundList _SoundList = new SoundList();
                _SoundList.ShowDialog();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                JLogger.Current.Error("[查看来电清单]异常:" + ex.Message.ToString(), "DemoAppImpl.OpenSoundList", ex);
            }
        }
        #endregion
        #region 打印机工具
        public void OpenPrinterMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The tool counts as running if a process named BarCode exists, or a mono process
                // has BarCode.exe loaded; either case blocks a second launch.
                Process[] bar = Process.GetProcessesByName("BarCode");
                //Mono 下 BarCode.exe 的进程名是 mono（mono-sgen）：按进程载入的模块查找
                bar = bar.Concat(Process.GetProcesses().Where(p =>
                {
                    // Reading Modules can throw for an exited or inaccessible process; such
                    // processes count as non-matches.
                    try { return p.ProcessName.StartsWith("mono") && p.Modules.Cast<ProcessModule>().Any(m => m.ModuleName == "BarCode.exe"); }
                    catch (Exception) { return false; } //查找中已退出的进程
                })).ToArray();
                if (bar.Length > 0)
                {
                    System.Windows.Forms.MessageBox.Show("亲,打印工具已在运行,不能再次开启！");
                    return;
                }
                // Launches the tool with a one-element argument array whose only element is null.
                FrmHelper.OpenPrinterProcess(new String[1]);
            }
            catch (Exception ex)
            {
                JLogger.Current.Error("[启动条码打印]异常:" + ex.Message.ToString(), "openPrinterMenuItem_Click", ex);
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
        #endregion
        #region 网络监测
        private void PingDomain(Object sender, EventArgs e)
        {
            FrmPing Ping = new FrmPing();
            // Opens modelessly, so several network-check windows can be open at once.
            Ping.Show();
        }
        #endregion
        #region 关于
        /// <summary>
        /// 帮助
        /// </summary>
        private void HelpAboutCommand(Object sender, EventArgs e)
        {
            // Shows the current year, not a build value.
            MessageBox.Show("星联客户端(浏览器版)" + DateTime.Now.Year);
        }

        #endregion
        #endregion
        #region 微软服务环境
        /*=============================================微软api服务===============================================*/
        /*=============================================微软api服务===============================================*/
        public string CurrentPhone { get; set; }
        /// <summary>
        /// Set to 1 on caller ID and to -1 on dial tone or ringback.
        /// </summary>
        public int InOut { get; set; }

        /// <summary>
        /// Set to true on caller ID, ringback and remote hang-up, and to false on a stopped ring or
        /// busy tone. The value is passed to CCBll.AddCall with each logged call.
        /// </summary>
        public bool State { get; set; }
        /// <summary>
        /// Holds the recording path chosen on off-hook until the on-hook event logs the call.
        /// </summary>
        public string CurrentFile { get; set; }
        /// <summary>
        /// Intercepts messages before default processing. Session-end queries are answered
        /// directly, system commands are forwarded, phone-box events are decoded, and everything
        /// else goes to the base procedure.
        /// </summary>
        protected override void DefWndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case 0x0011: // WM_QUERYENDSESSION
                    // A non-zero result allows logoff or shutdown to proceed, and the return skips
                    // the default handling.
                    m.Result = (IntPtr)1;
                    return;
                case WM_SYSCOMMAND:
                    int wParam = (int)m.WParam;
                    //右键系统菜单添加功能菜单处理
                    switch (wParam)
                    {
                        #region 演示案例
                        case SC_CLOSE:
                            base.DefWndProc(ref m);
                            break;
                        case SC_MINIMIZE:
                            m.Result = (IntPtr)1;
                            base.DefWndProc(ref m);
                            break;
                        case SC_MAXIMIZE:
                            base.DefWndProc(ref m);
                            break;
                        #endregion
                        case SC_NORMAL:
                            base.DefWndProc(ref m);
                            break;

                        default:
                            base.DefWndProc(ref m);
                            break;
                    }
                    break;
                // The event data is copied out of the pointer in LParam into a managed structure.
                // Each branch fills strMessager, and only non-empty text is logged.
                case CCHelper.BRI_EVENT_MESSAGE:
                    BriSDKLib.TBriEvent_Data EvData = (BriSDKLib.TBriEvent_Data)Marshal.PtrToStructure(m.LParam, typeof(BriSDKLib.TBriEvent_Data));
                    string strMessager = "";
                    switch (EvData.lEventType)
                    {
                        case CCHelper.BRI_EVENT_OFFHOOK:
                            // uChannelID is zero-based, so channel 0 is shown as 通道1.
                            strMessager = "通道" + (EvData.uChannelID + 1).ToString() + "：电话机摘机";
                            try
                            {
                                // The path is DirectorySound plus the current number (or
                                // "unknown") as a subfolder, then a 14-digit yyyyMMddHHmmss
                                // timestamp and ".wav". The number comes from the latest CALLERID
                                // or NUMBER event.
                                string directorysound = CCHelper.DirectorySound.Trim() +
                                  (string.IsNullOrEmpty(CurrentPhone) ? "unknown" : CurrentPhone).Trim() +
                                 "\\" + DateTime.Now.ToString("yyyyMMddHHmmss").Trim();
                                directorysound = directorysound.Trim() + ".wav";
                                CCHelper.startrecfile_Click(EvData.uChannelID, directorysound, ref CurrentRecHandle);
                                this.CurrentFile = directorysound;
                            }
                            catch (Exception ex)
                            {
                                Loger.WriteErrorLog("【录音盒子】DefWndProc.BRI_EVENT_MESSAGE：" + ex.Message, ex);
                                MessageBox.Show(ex.Message);
                            }
                            break;
                        case CCHelper.BRI_EVENT_ONHOOK:
                            strMessager = "通道" + (EvData.uChannelID + 1).ToString() + "：电话机挂机";
                            // Stops the recording started on off-hook by its stored handle, then
                            // logs the call with that file and the session ids from the last
                            // heartbeat.
                            CCHelper.stoprecfile_Click(EvData.uChannelID, CurrentRecHandle);
                            CCBll.AddCall(
                                string.IsNullOrWhiteSpace(this.CurrentPhone) ? "unknown" : this.CurrentPhone,
                                this.CurrentFile, this.rentId, this.chainId, this.zenberexId, this.userId, State);
                            break;
                        case CCHelper.BRI_EVENT_RING:
                            strMessager = "通道" + (EvData.uChannelID + 1).ToString() + "：来电响铃";
                            break;
                        case CCHelper.BRI_EVENT_CALLERID:
                            this.InOut = 1;
                            this.State = true;
                            // Removes dashes, spaces and trailing NULs, then one leading zero. For
                            // example, "010-1234 5678" becomes "01012345678" and then
                            // "1012345678".
                            string customer = CCHelper.FromASCIIByteArray(EvData.szData).Trim().Replace("-", "").Replace(" ", "").TrimEnd('\0');
                            if (!string.IsNullOrEmpty(customer))
                            {
                                if (customer.StartsWith("0"))
                                {
                                    customer = customer.Substring(1);
                                }
                                strMessager = "通道" + (EvData.uChannelID + 1).ToString() + "：接收到来电号码 " + customer;
                                
                                // Because of the alternation, the pattern matches any string that
                                // starts with a digit or ends with 0. "12ab" matches, while "ab"
                                // does not and yields the 未识别 placeholder plus a timestamp.
                                string regex = "^[0-9]\\d*|0$";
                                Regex reg=new Regex(regex);
                                if (!reg.IsMatch(customer))
                                {
                                    this.CurrentPhone = "未识别" + DateTime.Now.ToString("yyyyMMddHHmmss");
                                    
                                }
                                else
                                {
                                    this.CurrentPhone = customer;
                                }
                                this.ShowMessage("当前来电号码：" + this.CurrentPhone);
                                var sargs = new Client.BELROBEX.FrmArgs() {
                                    CurrentChainId = this.chainId,
                                    CurrentErpUserId = this.userId,
                                    CurrentRentId = this.rentId,
                                    CurrentToken = this.token
                                };
                              
                                // The login check uses the session from the last heartbeat. A
                                // result of 0 shows a box and returns from DefWndProc, which skips
                                // both the push and the log line.
                                if (new Client.BELROBEX.BLL.BLLBarCode()
                                    .CheckUserByToken(sargs)==0)
                                {
                                    MessageBox.Show(string.Format("来电号码:{0},当前未登录无法提供相关客户信息！", customer));
                                    return;
                                }
                               
                                // The cleaned number, not CurrentPhone, is pushed to the first
                                // connection.
                                SendMsg("{'action':'phone','phone':'" + customer.Trim() + "'}");
                            }
                            break;
                        case CCHelper.BRI_EVENT_STOP:
                            strMessager = "通道" + (EvData.uChannelID + 1).ToString() + "：停止呼入，产生一个未接电话 ";
                            this.State = false;
                            // A ring that stops unanswered is logged with an empty file path and
                            // State false.
                            CCBll.AddCall(this.CurrentPhone, string.Empty,
                                this.rentId, this.chainId, this.zenberexId, this.userId, State);
                            break;
                        case CCHelper.BRI_EVENT_KEY:
                            strMessager = "通道" + (EvData.uChannelID + 1).ToString() + "：接收到按键 " + CCHelper.FromASCIIByteArray(EvData.szData).Trim().Replace("-", "").Replace(" ", "").TrimEnd('\0');
                            break;
                        case CCHelper.BRI_EVENT_CALLEE_ONHOOK:
                            strMessager = "通道" + (EvData.uChannelID + 1).ToString() + "：远程挂机 ";
                            this.State = true;
                            break;
                        case CCHelper.BRI_EVENT_BUSY:
                            strMessager = "通道" + (EvData.uChannelID + 1).ToString() + "：接收到忙音,线路已经断开 ";
                            this.State = false;
                            break;
                        case CCHelper.BRI_EVENT_DIAL:
                            this.InOut = -1;
                            strMessager = "通道" + (EvData.uChannelID + 1).ToString() + "：检测到拨号音 ";
                            break;
                        case CCHelper.BRI_EVENT_NUMBER:
                            // The dialed digits become CurrentPhone, with * and # removed, so an
                            // outgoing recording is filed under that number.
                            this.CurrentPhone = CCHelper.FromASCIIByteArray(EvData.szData).Trim().Replace("-", "").Replace(" ", "").TrimEnd('\0');
                            this.CurrentPhone = this.CurrentPhone.Replace("*", "").Replace("#", "");
                            strMessager = "通道" + (EvData.uChannelID + 1).ToString() + "：电话机拨号 " + CCHelper.FromASCIIByteArray(EvData.szData).Trim().Replace("-", "").Replace(" ", "").TrimEnd('\0');
                            break;
                        case CCHelper.BRI_EVENT_RINGBACK:
                            this.InOut = -1;
                            this.State = true;
                            strMessager = "通道" + (EvData.uChannelID + 1).ToString() + "：拨号后接收到回铃音 ";
                            break;

                        case CCHelper.BRI_EVENT_DEVICE_CHANGE:
                            // Only a pull-out result produces a message; other device changes are
                            // silent.
                            if (EvData.lResult == BriSDKLib.BriConst.BRI_DEVICE_DETECT_RESULT_PULLOUT)
                            {
                                strMessager = "通道" + (EvData.uChannelID + 1).ToString() + "：设备可能被移除 ";
                            }
                            break;
                        // These events leave strMessager empty, so nothing is logged for them.
                        case CCHelper.BRI_EVENT_VOLUME_REVISE_COMPLETE:
                            break;
                        case CCHelper.BRI_EVENT_MEMBERSHIP:
                            break;
                        case CCHelper.BRI_EVENT_ADSL_INFO:
                            break;
                        case CCHelper.BRI_EVENT_KEY_KL:
                            break;
                        case CCHelper.BRI_EVENT_KEY_SX:
                            break;
                        case CCHelper.BRI_EVENT_KEY_KEY_P_TAIL:
                            break;
                        case CCHelper.BRI_EVENT_AUDIT_DEVICE_NTF:
                            break;
                    }
                    if (strMessager.Length > 0)
                    {
                        JLogger.Current.Info("【录音盒子消息循环】" + strMessager);
                    }
                    break;
                default:
                    base.DefWndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// 播音
        /// </summary>
        /// <param name="speechText"></param>
        public void Speak(string speechText)
        {
            // A new voice object is created for each call. With the default flag, Speak returns
            // only after the text has been spoken, so the calling socket callback waits.
            SpeechLib.SpVoice spVoice = new SpeechLib.SpVoice();
            spVoice.Speak(speechText, SpeechLib.SpeechVoiceSpeakFlags.SVSFDefault);
        }

        /*=============================================微软api服务===============================================*/
        /*=============================================微软api服务===============================================*/
        #endregion
    }
}
