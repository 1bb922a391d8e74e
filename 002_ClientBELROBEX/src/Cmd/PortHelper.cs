using System.Linq;
using System.Net.NetworkInformation;

namespace Client.BELROBEX.Cmd
{
    /// <summary>
    /// 端口类型
    /// </summary>
    public enum PortType
    {
        TCP
    }

    /// <summary>
    /// 本机端口检测
    /// </summary>
    public class PortHelper
    {
        /// <summary>
        /// 端口是否已被本机监听
        /// </summary>
        public bool portInUse(int port, PortType type)
        {
            return IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(p => p.Port == port);
        }
    }
}
