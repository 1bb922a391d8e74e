using System.Text;
using System.Windows.Forms;

namespace Client.BELROBEX.CC301
{
    /// <summary>
    /// CC301 电话录音盒子操作（设备SDK BriSDKLib 的封装）
    /// 编译外壳：设备的打开/关闭、事件登记与录音由电话盒子功能（issue I）完成，这里不做任何操作
    /// </summary>
    public class CCHelper
    {
        #region 设备事件（窗口消息及事件类型，各不相同）
        public const int BRI_EVENT_MESSAGE = 0x0400 + 2000;
        public const int BRI_EVENT_OFFHOOK = 1;
        public const int BRI_EVENT_ONHOOK = 2;
        public const int BRI_EVENT_RING = 3;
        public const int BRI_EVENT_CALLERID = 4;
        public const int BRI_EVENT_STOP = 5;
        public const int BRI_EVENT_KEY = 6;
        public const int BRI_EVENT_CALLEE_ONHOOK = 7;
        public const int BRI_EVENT_BUSY = 8;
        public const int BRI_EVENT_DIAL = 9;
        public const int BRI_EVENT_NUMBER = 10;
        public const int BRI_EVENT_RINGBACK = 11;
        public const int BRI_EVENT_DEVICE_CHANGE = 12;
        public const int BRI_EVENT_VOLUME_REVISE_COMPLETE = 13;
        public const int BRI_EVENT_MEMBERSHIP = 14;
        public const int BRI_EVENT_ADSL_INFO = 15;
        public const int BRI_EVENT_KEY_KL = 16;
        public const int BRI_EVENT_KEY_SX = 17;
        public const int BRI_EVENT_KEY_KEY_P_TAIL = 18;
        public const int BRI_EVENT_AUDIT_DEVICE_NTF = 19;
        #endregion

        /// <summary>
        /// 录音文件目录
        /// </summary>
        public static string DirectorySound { get; } = Application.StartupPath + "\\sound\\";

        /// <summary>
        /// 打开/关闭设备监听，设备事件发给窗口 hwnd
        /// </summary>
        public static void monitorPhoneOpt(bool open, int hwnd)
        {
        }

        /// <summary>
        /// 开始录音到文件
        /// </summary>
        public static void startrecfile_Click(int channelId, string file, ref int recHandle)
        {
        }

        /// <summary>
        /// 停止录音
        /// </summary>
        public static void stoprecfile_Click(int channelId, int recHandle)
        {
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
