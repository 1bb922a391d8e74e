using System.Net;
using System.Net.Sockets;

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
        /// 端口是否已被占用：本机 127.0.0.1 上能否在该端口监听
        /// </summary>
        public bool portInUse(int port, PortType type)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            try
            {
                listener.Start();
                return false;
            }
            catch (SocketException)
            {
                return true;
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
