// Replacement of Fleck's IWebSocketConnection: one WebSocketSharp session seen through Fleck's callbacks.
using System;
using System.Collections.Generic;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace Fleck
{
    /// <summary>
    /// Each WebSocketSharp session owns one Connection that points back to it through Session. The
    /// session passes open, text-message, close and error events on to Fleck-style callbacks, which
    /// do nothing until assigned. Origin and Cookies are filled from the handshake just before
    /// OnOpen runs.
    /// </summary>
    public interface IWebSocketConnection
    {
        Action OnOpen { get; set; }
        Action OnClose { get; set; }
        Action<Exception> OnError { get; set; }
        Action<string> OnMessage { get; set; }
        IWebSocketConnectionInfo ConnectionInfo { get; }
        void Send(string message);
        void Close();
    }

    public interface IWebSocketConnectionInfo
    {
        IDictionary<string, string> Cookies { get; }
        string Origin { get; }
    }

    internal class Connection : IWebSocketConnection, IWebSocketConnectionInfo
    {
        internal WebSocketConnection Session;

        public Action OnOpen { get; set; } = () => { };
        public Action OnClose { get; set; } = () => { };
        public Action<Exception> OnError { get; set; } = e => { };
        public Action<string> OnMessage { get; set; } = m => { };
        public IWebSocketConnectionInfo ConnectionInfo { get { return this; } }
        public IDictionary<string, string> Cookies { get; } = new Dictionary<string, string>();
        public string Origin { get; internal set; }

        public void Send(string message)
        {
            // Fleck does not throw on a connection that is no longer open
            if (Session.State == WebSocketState.Open)
            {
                Session.SendText(message);
            }
        }

        public void Close()
        {
            Session.Context.WebSocket.Close();
        }
    }

    internal class WebSocketConnection : WebSocketBehavior
    {
        internal readonly Connection Connection = new Connection();

        public WebSocketConnection()
        {
            Connection.Session = this;
        }

        internal void SendText(string message)
        {
            Send(message);
        }

        protected override void OnOpen()
        {
            Connection.Origin = Context.Origin;
            foreach (WebSocketSharp.Net.Cookie cookie in Context.CookieCollection)
            {
                Connection.Cookies[cookie.Name] = cookie.Value;
            }
            Connection.OnOpen();
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            // Binary messages are dropped in this stub, whereas Fleck hands them to OnBinary,
            // which this interface lacks.
            if (e.IsText)
            {
                Connection.OnMessage(e.Data);
            }
        }

        protected override void OnClose(CloseEventArgs e)
        {
            Connection.OnClose();
        }

        protected override void OnError(ErrorEventArgs e)
        {
            Connection.OnError(e.Exception ?? new Exception(e.Message));
        }
    }
}
