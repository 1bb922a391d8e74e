/*
 * Static logging front end over JLogger that also reports errors to the server through
 * EPCServerCaller. Its static constructor runs once, on first use of any member. It reads WMI to
 * build an MD5-based machine code and a readable detail string, and to capture MAC, IP and OS
 * name. It then reads the program version from the config file beside the executable. These values
 * are attached to every server log packet. ErrorLogHandle stamps each error with a client-side log
 * id, writes the local and server logs in parallel, and returns the message with that id.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using XFrame.Data;
using System.Diagnostics;
using Zenberex.BelreMex.Contract.Data;
using Zenberex.BelreMex.Contract;

using System.Management;
using System.IO;
using System.Reflection;
using BelreMex.Service.Utils;
using XFrame.Util;

namespace Client.BELROBEX
{
    /// <summary>
    /// 日志管理器
    /// </summary>
    public static class Loger
    {
        #region  硬件数据收集

        /// <summary>
        /// Maps each WMI class name to the properties read from it. InitHardWareInfo fills it once,
        /// and GetComputerUniqueCode then only reads it.
        /// </summary>
        private static readonly Dictionary<string, string[]> hardWareList = new Dictionary<string, string[]>();

        /// <summary>
        /// VERSION, OS, IP and MAC stay null when their lookups fail, and that null goes into the
        /// server packets.
        /// </summary>
        private static string VERSION { get; set; }


        private static string OS { get; set; }

        private static string IP { get; set; }

        private static string MAC { get; set; }

        /// <summary>
        /// 唯一码
        /// </summary>
        public static string UniqueCode { get; private set; }

        /// <summary>
        /// 生成唯一码的硬件信息
        /// </summary>
        public static string CodeDtl { get; private set; }

        #endregion

        static Loger()
        {
            // InitHardWareInfo must come first, since GenerateUniqueCode reads the dictionary it
            // fills.
            InitHardWareInfo();
            GenerateUniqueCode();

            try
            {
                var configFile = AppDomain.CurrentDomain.BaseDirectory + "belremex.exe.Config";
                if (System.IO.File.Exists(configFile))
                {
                    var fileMap = new System.Configuration.ExeConfigurationFileMap
                    {
                        ExeConfigFilename = configFile
                    };
                    var config = System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(
                        fileMap, System.Configuration.ConfigurationUserLevel.None);
                    // A missing BELREMEX.VERSION key throws a NullReferenceException that the
                    // catch logs, leaving VERSION null. A missing file simply skips this step.
                    VERSION = config.AppSettings.Settings["BELREMEX.VERSION"].Value;
                }
            }
            catch (Exception ex)
            {
                JLogger.Current.Error("操作日志方法Loger异常！获取程序版本号失败！", ex);
            }
        }

        /// <summary>
        /// These are thin wrappers over JLogger.Current: WriteLog writes at debug level, and the
        /// WriteErrorLog overloads write at error level.
        /// </summary>
        public static void WriteLog(string debugstr)
        {
            JLogger.Current.Debug(debugstr);
        }

        public static void WriteErrorLog(string err)
        {
            JLogger.Current.Error(err);
        }

        public static void WriteErrorLog(string err, Exception ex)
        {
            JLogger.Current.Error(err, ex);
        }

        /// <summary>
        /// Logs locally first, then posts to the server. Returns true only when the server reports
        /// State &gt; 0; a failed send or a State of zero or less returns false.
        /// </summary>
        public static bool WriteServerLog(string log, string action, Exception ex, params string[] parameter)
        {
            // sent is never set to true here; success leaves through the return inside the State
            // check.
            bool sent = false;
            // Every call writes the local error log first, even when ex is null, so the local
            // record exists whether or not the server is reachable.
            JLogger.Current.Error(log, ex);

            try
            {
                string paraStr = string.Empty;
                if (parameter != null && parameter.Length > 0)
                {
                    paraStr = String.Join(",", parameter);
                }

                // The constructor throws when the service URL setting is empty. That error, a
                // non-timeout call error or a null response all land in the catch and give false.
                EPCServerCaller epcCaller = new EPCServerCaller();
                RequestPacket reqPacket = new RequestPacket("LogManageAction.AddClientLog");

                reqPacket.SetParameter("log", log);
                reqPacket.SetParameter("actionname", action);
                reqPacket.SetParameter("RentId", AppUtil.RentId);
                reqPacket.SetParameter("ChainId", AppUtil.ChainId);
                reqPacket.SetParameter("UserId", AppUtil.ErpUserId);
                // The client's local time is sent, formatted to the second, with no time zone.
                reqPacket.SetParameter("ClientDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                reqPacket.SetParameter("Version", VERSION);
                reqPacket.SetParameter("OSName", OS);
                reqPacket.SetParameter("IP", IP);
                reqPacket.SetParameter("MAC", MAC);
                reqPacket.SetParameter("UniqueCode", UniqueCode);
                reqPacket.SetParameter("CodeDtl", CodeDtl);
                reqPacket.SetParameter("Parameters", paraStr);

                if (ex != null)
                {
                    reqPacket.SetParameter("logex", ex.ToString());
                    reqPacket.SetParameter("StackTrace", ex.StackTrace);
                }
                ResponsePacket reqResult = epcCaller.Entrance(reqPacket);
                // On success with an exception, the user sees the message and the server's logId
                // as an error code. A failing message box is ignored, so the result stays true.
                if (reqResult.State > 0)
                {
                    var logId = reqResult.GetResultItemValue("logId");
                    try
                    {
                        if (ex != null)
                        {
                            System.Windows.Forms.MessageBox.Show(string.Format("{0}(错误码：{1})", log ?? ex.Message, logId));
                        }
                    }
                    catch { }
                    return true;
                }
            }
            catch (Exception)
            {
                sent = false;
            }
            return sent;
        }

        #region 错误扩展方法

        /// <summary>
        /// 惟一日志号生成规则：租户代码+机构代码+时间(精确到毫秒)
        /// </summary>
        /// <returns>返回惟一日志号</returns>
        private static string LogId
        {
            get
            {
                // Pauses one millisecond before reading the clock, so two ids taken one after
                // another on one thread are less likely to share a stamp. The id is RentId,
                // ChainId and a 17-digit local yyyyMMddHHmmssfff timestamp; RentId "R1" and
                // ChainId "C2" give "R1C2" followed by those digits.
                System.Threading.Thread.Sleep(1);
                return string.Format("{0}{1}{2}", AppUtil.RentId, AppUtil.ChainId, DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            }
        }

        /// <summary>
        /// Sends the client-made logId to LogManageAction.AddClientLogPlus and ignores the
        /// response. Every exception, including the constructor's missing-URL error, is logged
        /// locally and not rethrown.
        /// </summary>
        private static void WriteServerLog(string logId, string msg, string eMsg, string action,
            string stackTrace, string parameters)
        {
            try
            {
                EPCServerCaller epcCaller = new EPCServerCaller();
                RequestPacket reqPacket = new RequestPacket("LogManageAction.AddClientLogPlus");

                reqPacket.SetParameter("log", msg);
                reqPacket.SetParameter("actionname", action);
                reqPacket.SetParameter("logex", eMsg);
                reqPacket.SetParameter("RentId", AppUtil.RentId);
                reqPacket.SetParameter("ChainId", AppUtil.ChainId);
                reqPacket.SetParameter("UserId", AppUtil.ErpUserId);
                reqPacket.SetParameter("LogId", logId);
                reqPacket.SetParameter("ClientDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                reqPacket.SetParameter("Version", VERSION);
                reqPacket.SetParameter("OSName", OS);
                reqPacket.SetParameter("IP", IP);
                reqPacket.SetParameter("MAC", MAC);
                reqPacket.SetParameter("UniqueCode", UniqueCode);
                reqPacket.SetParameter("CodeDtl", CodeDtl);
                reqPacket.SetParameter("Parameters", parameters);
                reqPacket.SetParameter("StackTrace", stackTrace);
                epcCaller.Entrance(reqPacket);
            }
            catch (Exception ex)
            {
                JLogger.Current.Error("操作日志方法WriteServerLog异常", ex);
            }
        }

        /// <summary>
        /// 错误日志处理
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="Msg"></param>
        public static string ErrorLogHandle(this Exception ex, string Msg = null, params string[] parameters)
        {
            try
            {
                // An empty or null Msg falls back to the exception's message; a null ex then
                // throws and ends in the catch below.
                if (string.IsNullOrEmpty(Msg))
                {
                    Msg = ex.Message;
                }
                //错误方法
                string methodName = string.Empty;
                StackTrace trace = new StackTrace();
                // Frame 0 is ErrorLogHandle itself, so frame 1 names the method that called it,
                // and that name is sent as the action.
                StackFrame frame = trace.GetFrame(1);
                MethodBase method = frame.GetMethod();
                methodName = string.Format("{0}.{1}", method.ReflectedType.FullName, method.Name);

                string stackTrace = ex.StackTrace;
                string parameterStr = string.Empty;
                // Parameters are joined with commas; a null array passed explicitly throws here
                // and is handled by the catch.
                if (parameters.Length > 0)
                {
                    parameterStr = string.Join(",", parameters);
                }

                // The id is read once, so the server record and the returned text carry the same
                // value.
                var logId = LogId;
                Action writeLocalLog = () => WriteErrorLog(Msg, ex);
                var writeServerLog = new Action(() => WriteServerLog(logId, Msg, ex.Message, methodName, stackTrace, parameterStr));
                //开启两个线程执行执行日志的本地记录及服务器记录
                System.Threading.Tasks.Parallel.Invoke(new System.Threading.Tasks.ParallelOptions()
                {
                    MaxDegreeOfParallelism = 2
                }, writeLocalLog, writeServerLog);

                // Returns the message followed by the id, e.g. "Save failed错误码(R1C2…)", for the UI
                // to show.
                return string.Format("{0}错误码({1})", Msg, logId);
            }
            catch (Exception exMain)
            {
                // On failure the caller gets the message of the exception raised here, with no log
                // id.
                JLogger.Current.Error("操作日志方法ErrorLogHandle异常", exMain);
                return exMain.Message;
            }

        }

        #endregion

        #region 唯一码生成处理

        /// <summary>
        /// 初始化硬件采集
        /// </summary>
        private static void InitHardWareInfo()
        {
            //采集CPU信息 
            hardWareList.Add("Win32_Processor", new[] { "UniqueId", "ProcessorId", "DeviceID" });

            //读取HDD信息
            hardWareList.Add("Win32_DiskDrive", new[] { "Model", "Signature", "FirmwareRevision" });

            //读取主板信息
            hardWareList.Add("Win32_BaseBoard", new[] { "Model", "Product", "SerialNumber" });

            //读取显卡信息
            hardWareList.Add("Win32_VideoController", new[] { "DriverDate", "DriverVersion" });

            //读取MAC信息
            hardWareList.Add("Win32_NetworkAdapterConfiguration", new[] { "IPEnabled" });
        }

        /// <summary>
        /// 生成唯一计算机码
        /// </summary>
        private static void GenerateUniqueCode()
        {
            try
            {
                // sbArr[0] holds the concatenated raw values hashed into UniqueCode; sbArr[1]
                // holds the labelled copy kept as CodeDtl.
                StringBuilder[] sbArr = GetComputerUniqueCode();//取得设备信息
                byte[] bt = Encoding.UTF8.GetBytes(sbArr[0].ToString());
                System.Security.Cryptography.MD5CryptoServiceProvider md5Code = new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] hashBytes = md5Code.ComputeHash(bt);
                // If WMI fails part way, the hash covers only the values gathered before the
                // failure.
                UniqueCode = GetHexString(hashBytes);
                CodeDtl = sbArr[1].ToString();
            }
            catch (Exception ex)
            {
                JLogger.Current.Error("操作日志方法GenerateUniqueCode异常", ex);
            }
        }

        /// <summary>
        /// 获取计算机唯一码
        /// </summary>
        /// <returns>返回计算机唯一码</returns>
        private static StringBuilder[] GetComputerUniqueCode()
        {
            StringBuilder[] returnDatas = { new StringBuilder(), new StringBuilder() };
            ManagementClass wmiPath = new ManagementClass();
            try
            {
                foreach (var wmi in hardWareList)
                {
                    // For each class and property, instances are scanned in order and the first
                    // non-empty value is taken; later instances are ignored for that property.
                    wmiPath.Path = new ManagementPath(wmi.Key);
                    ManagementObjectCollection instances = wmiPath.GetInstances();
                    foreach (var item in wmi.Value)
                    {
                        foreach (ManagementObject mo in instances)
                        {
                            var info = string.Empty;
                            var dbgInfo = string.Empty;
                            // IPEnabled itself is not recorded. Each adapter with IPEnabled true
                            // sets MAC from its MAC address and IP from its first IP address. The
                            // scan stops at the first such adapter whose MAC is not empty, and
                            // disabled adapters give an empty value and are skipped.
                            if ("ipenabled".Equals(item, StringComparison.InvariantCultureIgnoreCase))
                            {
                                if ("true".Equals(Convert.ToString(mo[item]), StringComparison.InvariantCultureIgnoreCase))
                                {
                                    info = Convert.ToString(mo["MACAddress"]).Trim();
                                    dbgInfo = string.Format("MACAddress：{0}", info);
                                    MAC = info;

                                    var ipArray = mo["IPAddress"] as string[];
                                    if (ipArray != null)
                                    {
                                        IP = ipArray[0];
                                    }
                                }
                            }
                            else
                            {
                                info = Convert.ToString(mo[item]).Trim();
                                // The detail entry is labelled with class and property, e.g.
                                // "[(Win32_DiskDrive)Model]：" followed by the value.
                                dbgInfo = string.Format("[({2}){0}]：{1}", item, info, wmi.Key);
                            }

                            if (!string.IsNullOrEmpty(info))
                            {
                                returnDatas[0].Append(info);
                                returnDatas[1].Append(dbgInfo);
                                break;
                            }
                        }
                    }
                    instances.Dispose();
                }
                // The OS name is taken from the first Win32_OperatingSystem instance as
                // "Caption(OSArchitecture)".
                wmiPath.Path = new ManagementPath("Win32_OperatingSystem");
                using (ManagementObjectCollection osInstances = wmiPath.GetInstances())
                {
                    var osEnumerator = osInstances.GetEnumerator();
                    osEnumerator.MoveNext();
                    {
                        var os = osEnumerator.Current;
                        OS = string.Format("{0}({1})", Convert.ToString(os["Caption"]), Convert.ToString(os["OSArchitecture"]).Trim());
                    }
                }
            }
            catch (Exception ex)
            {
                JLogger.Current.Error("操作日志方法GetComputerUniqueCode异常", ex);
            }
            finally
            {
                // Errors are logged and whatever was collected is still returned, so callers
                // always get two builders, possibly empty.
                wmiPath.Dispose();
            }
            return returnDatas;
        }

        /// <summary>
        /// 获取MD5WithWindowsByte的十六进制字符串
        /// </summary>
        /// <param name="bt">MD5WithWindowsByte值</param>
        /// <returns>返回MD5WithWindowsByte的十六进制字符串</returns>
        private static string GetHexString(byte[] bt)
        {
            // Writes each byte as two uppercase hex digits, high nibble first, adding "-" after
            // every second byte except the last. Bytes AB 01 2C give "AB01-2C", and a 16-byte MD5
            // gives 32 digits with 7 dashes. For 0xAB, n2 = 10 becomes 'A' (10 - 10 + 65) and n1 =
            // 11 becomes 'B'.
            string s = string.Empty;
            for (int i = 0; i < bt.Length; i++)
            {
                byte b = bt[i];
                int n = b;
                int n1 = n & 15;
                int n2 = (n >> 4) & 15;
                if (n2 > 9)
                    s += ((char)(n2 - 10 + 65)).ToString();
                else
                    s += n2.ToString();
                if (n1 > 9)
                    s += ((char)(n1 - 10 + 65)).ToString();
                else
                    s += n1.ToString();
                if ((i + 1) != bt.Length && (i + 1) % 2 == 0)
                {
                    s += "-";
                }
            }
            return s;
        }
        #endregion
    }
}
