using System.IO;
using System.Text;
using XFrame.Data;

namespace Client.BELROBEX.CC301
{
    /// <summary>
    /// CC301 电话录音盒子操作（设备SDK BriSDKLib 的封装）
    /// </summary>
    public class CCHelper
    {
        #region 设备事件（窗口消息及设备SDK的事件类型）
        public const int BRI_EVENT_MESSAGE = 0x0400 + 2000;
        public const int BRI_EVENT_OFFHOOK = BriSDKLib.BriConst.BRI_EVENT_OFFHOOK;
        public const int BRI_EVENT_ONHOOK = BriSDKLib.BriConst.BRI_EVENT_ONHOOK;
        public const int BRI_EVENT_RING = BriSDKLib.BriConst.BRI_EVENT_RING;
        public const int BRI_EVENT_CALLERID = BriSDKLib.BriConst.BRI_EVENT_CALLERID;
        public const int BRI_EVENT_STOP = BriSDKLib.BriConst.BRI_EVENT_STOP;
        public const int BRI_EVENT_KEY = BriSDKLib.BriConst.BRI_EVENT_KEY;
        public const int BRI_EVENT_CALLEE_ONHOOK = BriSDKLib.BriConst.BRI_EVENT_CALLEE_ONHOOK;
        public const int BRI_EVENT_BUSY = BriSDKLib.BriConst.BRI_EVENT_BUSY;
        public const int BRI_EVENT_DIAL = BriSDKLib.BriConst.BRI_EVENT_DIAL;
        public const int BRI_EVENT_NUMBER = BriSDKLib.BriConst.BRI_EVENT_NUMBER;
        public const int BRI_EVENT_RINGBACK = BriSDKLib.BriConst.BRI_EVENT_RINGBACK;
        public const int BRI_EVENT_DEVICE_CHANGE = BriSDKLib.BriConst.BRI_EVENT_DEVICE_CHANGE;
        public const int BRI_EVENT_VOLUME_REVISE_COMPLETE = BriSDKLib.BriConst.BRI_EVENT_VOLUME_REVISE_COMPLETE;
        public const int BRI_EVENT_MEMBERSHIP = BriSDKLib.BriConst.BRI_EVENT_MEMBERSHIP;
        public const int BRI_EVENT_ADSL_INFO = BriSDKLib.BriConst.BRI_EVENT_ADSL_INFO;
        public const int BRI_EVENT_KEY_KL = BriSDKLib.BriConst.BRI_EVENT_KEY_KL;
        public const int BRI_EVENT_KEY_SX = BriSDKLib.BriConst.BRI_EVENT_KEY_SX;
        public const int BRI_EVENT_KEY_KEY_P_TAIL = BriSDKLib.BriConst.BRI_EVENT_KEY_KEY_P_TAIL;
        public const int BRI_EVENT_AUDIT_DEVICE_NTF = BriSDKLib.BriConst.BRI_EVENT_AUDIT_DEVICE_NTF;
        #endregion

        /// <summary>
        /// 录音文件目录：录音记录数据库所在的 sound 目录（按来电号码分目录）
        /// </summary>
        public static string DirectorySound
        {
            get { return Path.GetDirectoryName(DBer.fileName) + "\\"; }
        }

        /// <summary>
        /// 打开/关闭设备监听，设备事件以 BRI_EVENT_MESSAGE 消息发给窗口 hwnd
        /// </summary>
        public static void monitorPhoneOpt(bool open, int hwnd)
        {
            if (!open)
            {
                BriSDKLib.CloseDevice();
                JLogger.Current.Info("【录音盒子】关闭设备");
                return;
            }
            if (BriSDKLib.OpenDevice() <= 0)
            {
                JLogger.Current.Info("【录音盒子】未检测到电话盒子设备");
                return;
            }
            BriSDKLib.RegisterWindow(hwnd, BRI_EVENT_MESSAGE);
            JLogger.Current.Info("【录音盒子】打开设备，开始监听");
        }

        /// <summary>
        /// 开始录音到文件（创建来电号码目录）
        /// </summary>
        public static void startrecfile_Click(int channelId, string file, ref int recHandle)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            recHandle = BriSDKLib.RecordFile(channelId, file);
        }

        /// <summary>
        /// 停止录音
        /// </summary>
        public static void stoprecfile_Click(int channelId, int recHandle)
        {
            BriSDKLib.StopRecordFile(channelId, recHandle);
        }

        /// <summary>
        /// 设备事件数据转文本
        /// </summary>
        public static string FromASCIIByteArray(byte[] data)
        {
            return Encoding.ASCII.GetString(data);
        }
    }
}
