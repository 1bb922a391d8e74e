// Replacement of Fleck's WebSocketServer: hands on to WebSocketSharp's server, one service on "/".
using System;

namespace Fleck
{
    /// <summary>
    /// WebSocket 监听服务
    /// </summary>
    public class WebSocketServer : IDisposable
    {
        private readonly WebSocketSharp.Server.WebSocketServer _server;

        /// <param name="location">如 ws://127.0.0.1:16660</param>
        public WebSocketServer(string location)
        {
            _server = new WebSocketSharp.Server.WebSocketServer(location);
            ListenerSocket = new ListenerOptions();
        }

        /// <summary>
        /// Kept for the callers; WebSocketSharp keeps listening after a failed accept by itself.
        /// </summary>
        public bool RestartAfterListenError { get; set; }

        public ISocket ListenerSocket { get; set; }

        /// <summary>
        /// Starts listening; config is called once per new connection, before its OnOpen.
        /// A port already taken throws, as the real server does.
        /// </summary>
        public void Start(Action<IWebSocketConnection> config)
        {
            _server.AddWebSocketService<WebSocketConnection>("/", c => config(c.Connection));
            _server.Start();
        }

        public void Dispose()
        {
            _server.Stop();
        }
    }

    public interface ISocket
    {
        bool NoDelay { get; set; }
    }

    /// <summary>
    /// WebSocketSharp does not hand out its listening socket: the option is only remembered.
    /// </summary>
    internal class ListenerOptions : ISocket
    {
        public bool NoDelay { get; set; }
    }
}
