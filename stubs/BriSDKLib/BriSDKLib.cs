// Stand-in for the CC301 phone box's device SDK BriSDKLib (the vendor's wrapper over its native DLL): the event
// data a device event message points at, and the SDK constants the callers read. Issue I adds the SDK calls.
using System.Runtime.InteropServices;

public class BriSDKLib
{
    /// <summary>
    /// 设备事件数据（窗口消息的 LParam 指向它）
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TBriEvent_Data
    {
        public int uChannelID;
        public int lEventType;
        public int lResult;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] szData;
    }

    public class BriConst
    {
        /// <summary>
        /// 设备检测结果：设备被拔出
        /// </summary>
        public const int BRI_DEVICE_DETECT_RESULT_PULLOUT = 2;
    }
}
