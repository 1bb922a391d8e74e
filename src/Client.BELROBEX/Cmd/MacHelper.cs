using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Client.BELROBEX.Cmd
{
    /// <summary>
    /// 本机网卡信息：取第一个已连接（非回环）网卡
    /// </summary>
    public class MacHelper
    {
        /// <summary>
        /// 第一个网卡的MAC地址（如 02:FC:00:00:00:01），无网卡时为空串
        /// </summary>
        public string GetFirstMacAddress()
        {
            NetworkInterface nic = Interfaces().FirstOrDefault();
            return nic == null ? string.Empty : string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
        }

        /// <summary>
        /// 第一个局域网IPv4地址，没有时为空串
        /// </summary>
        public static string GetFirstIPAddress()
        {
            UnicastIPAddressInformation ip = Interfaces().SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
            return ip == null ? string.Empty : ip.Address.ToString();
        }

        private static IEnumerable<NetworkInterface> Interfaces()
        {
            return NetworkInterface.GetAllNetworkInterfaces().Where(n => n.OperationalStatus == OperationalStatus.Up
                && n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Length > 0);
        }
    }
}
