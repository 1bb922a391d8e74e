// Stand-in for the CC301 phone box's device SDK BriSDKLib (the vendor's wrapper over its native DLL). There is no
// device here: the device is a plain text file of events named by the appSetting CC301.EventFile (relative to the
// program's folder). While the device is open, every line appended to that file is one device event, sent to the
// registered window as the SDK sends it: the registered window message, its LParam pointing at a TBriEvent_Data.
// A line is "NAME CHANNEL [DATA]", NAME being a BriConst.BRI_EVENT_* name without the prefix, e.g.
//   RING 0 | CALLERID 0 013800138000 | OFFHOOK 0 | ONHOOK 0 | STOP 0 | KEY 0 5 | DEVICE_CHANGE 0 2
// DATA goes into szData as ASCII; a number there is also the event's lResult. The window gets the message on its own
// UI thread through its WndProc (there is no PostMessage under Mono). A recording is a PCM .wav (8 kHz, 16-bit,
// mono) of silence as long as the recording lasted, its sizes written when it stops.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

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

        #region 设备事件类型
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
    }

    private static readonly object sync = new object();
    private static Thread reader;
    private static int window, message;
    private static int lastHandle;
    private static readonly Dictionary<int, KeyValuePair<FileStream, DateTime>> recordings = new Dictionary<int, KeyValuePair<FileStream, DateTime>>();

    /// <summary>
    /// Opens the device: events appended to the event file from now on are sent. Returns the channel count, 0 when
    /// no event file is set (no device).
    /// </summary>
    public static int OpenDevice()
    {
        string setting = ConfigurationManager.AppSettings["CC301.EventFile"];
        if (string.IsNullOrEmpty(setting))
        {
            return 0;
        }
        string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, setting);
        long end = File.Exists(file) ? new FileInfo(file).Length : 0;
        lock (sync)
        {
            reader = new Thread(() => Read(file, end)) { IsBackground = true, Name = "CC301" };
            reader.Start();
        }
        return 1;
    }

    /// <summary>
    /// Closes the device: no more events are sent.
    /// </summary>
    public static void CloseDevice()
    {
        lock (sync)
        {
            reader = null;
        }
    }

    /// <summary>
    /// Sends the device's events to window hwnd as window message msg.
    /// </summary>
    public static void RegisterWindow(int hwnd, int msg)
    {
        lock (sync)
        {
            window = hwnd;
            message = msg;
        }
    }

    /// <summary>
    /// Starts recording channel's line into a .wav file; returns the recording's handle.
    /// </summary>
    public static int RecordFile(int channel, string file)
    {
        FileStream wav = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.Read);
        WriteHeader(wav, 0);
        lock (sync)
        {
            recordings[++lastHandle] = new KeyValuePair<FileStream, DateTime>(wav, DateTime.Now);
            return lastHandle;
        }
    }

    /// <summary>
    /// Stops a recording: the silence of its length is written and the file closed.
    /// </summary>
    public static void StopRecordFile(int channel, int handle)
    {
        KeyValuePair<FileStream, DateTime> recording;
        lock (sync)
        {
            if (!recordings.TryGetValue(handle, out recording))
            {
                return;
            }
            recordings.Remove(handle);
        }
        int bytes = (int)(DateTime.Now - recording.Value).TotalSeconds * 16000;
        recording.Key.Write(new byte[bytes], 0, bytes);
        WriteHeader(recording.Key, bytes);
        recording.Key.Close();
    }

    private static void WriteHeader(FileStream wav, int dataBytes)
    {
        wav.Position = 0;
        BinaryWriter w = new BinaryWriter(wav);
        w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + dataBytes); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
        w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
        w.Write(Encoding.ASCII.GetBytes("data")); w.Write(dataBytes);
        w.Flush();
    }

    /// <summary>
    /// The device: follows the event file until the device is closed or opened again.
    /// </summary>
    private static void Read(string path, long position)
    {
        while (true)
        {
            Thread.Sleep(100);
            lock (sync)
            {
                if (reader != Thread.CurrentThread)
                {
                    return;
                }
            }
            if (!File.Exists(path))
            {
                continue;
            }
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                if (fs.Length < position)
                {
                    position = 0; // a new file
                }
                fs.Position = position;
                string text = new StreamReader(fs, Encoding.ASCII).ReadToEnd();
                int end = text.LastIndexOf('\n') + 1; // whole lines only
                position += end;
                foreach (string line in text.Substring(0, end).Split('\n'))
                {
                    Send(line.Trim());
                }
            }
        }
    }

    /// <summary>
    /// Sends one event line to the registered window on its UI thread.
    /// </summary>
    private static void Send(string line)
    {
        string[] parts = line.Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
        FieldInfo type = parts.Length < 2 ? null : typeof(BriConst).GetField("BRI_EVENT_" + parts[0].ToUpper());
        Control target;
        int msg;
        lock (sync)
        {
            target = Control.FromHandle((IntPtr)window);
            msg = message;
        }
        int channel;
        if (type == null || !int.TryParse(parts[1], out channel) || target == null || target.IsDisposed)
        {
            return;
        }
        string data = parts.Length > 2 ? parts[2] : string.Empty;
        int result;
        int.TryParse(data, out result);
        TBriEvent_Data ev = new TBriEvent_Data { uChannelID = channel, lEventType = (int)type.GetValue(null), lResult = result, szData = new byte[256] };
        Encoding.ASCII.GetBytes(data, 0, Math.Min(data.Length, 255), ev.szData, 0);
        target.BeginInvoke(new Action(() =>
        {
            IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TBriEvent_Data)));
            try
            {
                Marshal.StructureToPtr(ev, lParam, false);
                object[] args = { Message.Create(target.Handle, msg, IntPtr.Zero, lParam) };
                typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
            }
            finally
            {
                Marshal.FreeHGlobal(lParam);
            }
        }));
    }
}
