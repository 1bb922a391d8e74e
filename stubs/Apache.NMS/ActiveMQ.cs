// Replacement of the Apache NMS client over STOMP 1.2 on a TcpClient (Apache.NMS.ActiveMQ): connection, session,
// producer and consumer as BelreMex.MQ.ActiveMQ calls them, talking to the ActiveMQ broker's STOMP port.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Apache.NMS.ActiveMQ.Commands;

namespace Apache.NMS.ActiveMQ
{
    public class ConnectionFactory : IConnectionFactory
    {
        private readonly Uri _uri;

        /// <param name="brokerUri">tcp://host:port of the broker's STOMP connector</param>
        public ConnectionFactory(string brokerUri) { _uri = new Uri(brokerUri); }

        /// <summary>Sends without waiting for the broker's receipt.</summary>
        public bool AsyncSend { get; set; }

        public IConnection CreateConnection() { return CreateConnection(null, null); }

        public IConnection CreateConnection(string userName, string password)
        {
            // Only the host and port of the URI are used; query options are ignored here, unlike
            // NMS, which applies them to the connection.
            return new Connection(_uri.Host, _uri.Port, userName, password, AsyncSend);
        }
    }

    internal class Frame
    {
        public string Command, Body;
        public readonly Dictionary<string, string> Headers = new Dictionary<string, string>();
        public string Get(string key) { string v; Headers.TryGetValue(key, out v); return v; }
    }

    /// <summary>One STOMP connection; a reader thread hands MESSAGE frames to the subscriptions and RECEIPTs to the waiting sender.</summary>
    internal class Connection : IConnection
    {
        private readonly string _host, _user, _password;
        private readonly int _port;
        internal readonly bool AsyncSend;
        private TcpClient _tcp;
        private Stream _out, _in;
        private readonly object _writeLock = new object();
        private readonly HashSet<string> _receipts = new HashSet<string>();
        private readonly ConcurrentDictionary<string, MessageConsumer> _consumers = new ConcurrentDictionary<string, MessageConsumer>();
        private string _error;
        private bool _closed;
        private int _nextId;

        public Connection(string host, int port, string user, string password, bool asyncSend)
        {
            _host = host; _port = port; _user = user; _password = password; AsyncSend = asyncSend;
        }

        /// <summary>
        /// Setting ClientId after the connection is open is accepted here but never sent to the
        /// broker; NMS throws in that case.
        /// </summary>
        public string ClientId { get; set; }
        public bool IsStarted { get; private set; }

        public void Start() { Connect(); IsStarted = true; }

        public ISession CreateSession() { return CreateSession(AcknowledgementMode.AutoAcknowledge); }

        public ISession CreateSession(AcknowledgementMode acknowledgementMode) { return new Session(this, acknowledgementMode); }

        public void Close()
        {
            IsStarted = false;
            if (_tcp == null) return;
            try { if (!_closed) Send("DISCONNECT", new Dictionary<string, string>(), null, true); }
            catch (Exception) { }
            _tcp.Close();
            _tcp = null;
        }

        public void Dispose() { Close(); }

        private void Connect()
        {
            if (_tcp != null) return;
            _tcp = new TcpClient(_host, _port);
            _out = _tcp.GetStream();
            _in = new BufferedStream(_out);
            _closed = false; _error = null;
            var h = new Dictionary<string, string> { { "accept-version", "1.2" }, { "host", _host }, { "heart-beat", "0,0" } };
            if (!string.IsNullOrEmpty(ClientId)) h["client-id"] = ClientId;
            if (!string.IsNullOrEmpty(_user)) { h["login"] = _user; h["passcode"] = _password; }
            Write("CONNECT", h, null);
            Frame f = ReadFrame();
            if (f.Command != "CONNECTED")
            {
                _tcp.Close(); _tcp = null;
                throw new IOException("STOMP CONNECT refused: " + (f.Get("message") ?? f.Body));
            }
            new Thread(ReadLoop) { IsBackground = true, Name = "STOMP " + ClientId }.Start();
        }

        internal string NextId(string prefix) { return prefix + Interlocked.Increment(ref _nextId); }

        internal void Register(string id, MessageConsumer consumer) { _consumers[id] = consumer; }

        internal void Unregister(string id) { MessageConsumer c; _consumers.TryRemove(id, out c); }

        internal bool Closed { get { return _tcp == null || _closed; } }

        /// <summary>Sends a frame; with receipt it waits until the broker has handled it (a synchronous send).</summary>
        internal void Send(string command, Dictionary<string, string> headers, string body, bool receipt)
        {
            Connect();
            string id = receipt ? headers["receipt"] = NextId("r") : null;
            Write(command, headers, body);
            if (id == null) return;
            lock (_receipts)
            {
                while (!_receipts.Remove(id))
                {
                    if (_error != null) throw new IOException("STOMP " + command + ": " + _error);
                    if (_closed) throw new IOException("STOMP connection closed");
                    if (!Monitor.Wait(_receipts, 10000)) throw new TimeoutException("STOMP " + command + ": no receipt");
                }
            }
        }

        private void ReadLoop()
        {
            try
            {
                while (true)
                {
                    Frame f = ReadFrame();
                    MessageConsumer c;
                    if (f.Command == "MESSAGE" && _consumers.TryGetValue(f.Get("subscription") ?? "", out c))
                        c.Deliver(f);
                    else if (f.Command == "RECEIPT" || f.Command == "ERROR")
                        lock (_receipts)
                        {
                            if (f.Command == "ERROR") _error = f.Get("message") ?? f.Body;
                            else _receipts.Add(f.Get("receipt-id"));
                            Monitor.PulseAll(_receipts);
                        }
                }
            }
            catch (Exception) { }
            lock (_receipts) { _closed = true; Monitor.PulseAll(_receipts); }
            foreach (MessageConsumer c in _consumers.Values) c.Close();
        }

        #region frames
        private void Write(string command, Dictionary<string, string> headers, string body)
        {
            var sb = new StringBuilder(command).Append('\n');
            foreach (var h in headers)
                sb.Append(h.Key).Append(':').Append(command == "CONNECT" ? h.Value : Escape(h.Value)).Append('\n');
            sb.Append('\n').Append(body).Append('\0');
            byte[] bytes = Encoding.UTF8.GetBytes(sb.ToString());
            lock (_writeLock) _out.Write(bytes, 0, bytes.Length);
        }

        private Frame ReadFrame()
        {
            var f = new Frame();
            do f.Command = ReadLine(); while (f.Command.Length == 0); // heart-beats between frames
            for (string line = ReadLine(); line.Length > 0; line = ReadLine())
            {
                int i = line.IndexOf(':');
                string key = Unescape(line.Substring(0, i));
                if (!f.Headers.ContainsKey(key)) f.Headers[key] = Unescape(line.Substring(i + 1));
            }
            var body = new MemoryStream();
            string length = f.Get("content-length");
            if (length != null)
            {
                for (int n = int.Parse(length, CultureInfo.InvariantCulture); n > 0; n--) body.WriteByte(Next());
                Next();
            }
            else
                for (byte b = Next(); b != 0; b = Next()) body.WriteByte(b);
            f.Body = Encoding.UTF8.GetString(body.ToArray());
            return f;
        }

        private string ReadLine()
        {
            var line = new MemoryStream();
            for (byte b = Next(); b != '\n'; b = Next()) line.WriteByte(b);
            return Encoding.UTF8.GetString(line.ToArray()).TrimEnd('\r');
        }

        private byte Next()
        {
            int b = _in.ReadByte();
            if (b < 0) throw new EndOfStreamException();
            return (byte)b;
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n").Replace(":", "\\c");
        }

        private static string Unescape(string s)
        {
            if (s.IndexOf('\\') < 0) return s;
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'c' ? ':' : c;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
        #endregion
    }

    internal class Session : ISession
    {
        private readonly Connection _connection;
        private readonly AcknowledgementMode _mode;

        public Session(Connection connection, AcknowledgementMode mode) { _connection = connection; _mode = mode; }

        public IMessageConsumer CreateConsumer(IDestination destination) { return CreateConsumer(destination, null); }

        public IMessageConsumer CreateConsumer(IDestination destination, string selector)
        {
            string ack = _mode == AcknowledgementMode.ClientAcknowledge ? "client" : _mode == AcknowledgementMode.IndividualAcknowledge ? "client-individual" : "auto";
            return new MessageConsumer(_connection, ((ActiveMQDestination)destination).Path, selector, ack);
        }

        public IMessageProducer CreateProducer(IDestination destination)
        {
            return new MessageProducer(_connection, ((ActiveMQDestination)destination).Path);
        }

        /// <summary>
        /// Disposing a session leaves its consumers and producers open here, unlike NMS, where
        /// closing a session closes them.
        /// </summary>
        public void Dispose() { }
    }

    internal class MessageProducer : IMessageProducer
    {
        private readonly Connection _connection;
        private readonly string _path;

        public MessageProducer(Connection connection, string path) { _connection = connection; _path = path; }

        public ITextMessage CreateTextMessage() { return new ActiveMQTextMessage(); }

        /// <summary>Properties go as headers; no content-length, so the broker keeps it a text message.</summary>
        public void Send(IMessage message, MsgDeliveryMode deliveryMode, MsgPriority priority, TimeSpan timeToLive)
        {
            var msg = (ActiveMQTextMessage)message;
            var h = new Dictionary<string, string>();
            foreach (var p in msg.PropertyItems)
                if (p.Value != null) h[p.Key] = Convert.ToString(p.Value, CultureInfo.InvariantCulture);
            h["destination"] = _path;
            h["persistent"] = deliveryMode == MsgDeliveryMode.Persistent ? "true" : "false";
            h["priority"] = ((int)priority).ToString(CultureInfo.InvariantCulture);
            if (timeToLive > TimeSpan.Zero)
            {
                long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
                h["expires"] = (now + (long)timeToLive.TotalMilliseconds).ToString(CultureInfo.InvariantCulture);
            }
            _connection.Send("SEND", h, msg.Text, !_connection.AsyncSend);
        }

        public void Dispose() { }
    }

    /// <summary>
    /// A subscription, made when the first Listener is added (dispatched on its own thread) or at the first
    /// Receive (prefetch 1; after an ACK the broker already pushes the next message). Dispose unsubscribes:
    /// messages not acknowledged go back to the broker and return with redelivered:true, a retry only for those
    /// that were handed to the application. Never NACKs.
    /// </summary>
    internal class MessageConsumer : IMessageConsumer
    {
        private readonly Connection _connection;
        private readonly string _id, _path, _selector, _ack;
        private readonly bool _clientAck;
        private readonly BlockingCollection<ActiveMQTextMessage> _received = new BlockingCollection<ActiveMQTextMessage>();
        private Action<IMessage> _listener;
        private bool _subscribed;

        public MessageConsumer(Connection connection, string path, string selector, string ack)
        {
            _connection = connection; _path = path; _selector = selector; _ack = ack; _clientAck = ack != "auto";
            _id = connection.NextId("sub");
        }

        public event Action<IMessage> Listener
        {
            add
            {
                _listener += value;
                if (Subscribe(null))
                    new Thread(() => { foreach (var m in _received.GetConsumingEnumerable()) Dispatch(m); }) { IsBackground = true }.Start();
            }
            remove { _listener -= value; }
        }

        public IMessage Receive()
        {
            Subscribe("1");
            ActiveMQTextMessage m;
            if (!_received.TryTake(out m, Timeout.Infinite)) return null;
            m.CountRedelivery();
            return m;
        }

        private void Dispatch(ActiveMQTextMessage m)
        {
            m.CountRedelivery();
            try { _listener?.Invoke(m); }
            catch (Exception) { } // left unacknowledged, as NMS does with a failing listener
        }

        private bool Subscribe(string prefetch)
        {
            if (_subscribed) return false;
            _subscribed = true;
            var h = new Dictionary<string, string> { { "id", _id }, { "destination", _path }, { "ack", _ack } };
            if (_selector != null) h["selector"] = _selector;
            if (prefetch != null) h["activemq.prefetchSize"] = prefetch;
            _connection.Register(_id, this);
            _connection.Send("SUBSCRIBE", h, null, true);
            return true;
        }

        internal void Deliver(Frame f)
        {
            int priority;
            var m = new ActiveMQTextMessage { Text = f.Body, Connection = _connection, MessageId = f.Get("message-id"), AckId = _clientAck ? f.Get("ack") : null };
            if (int.TryParse(f.Get("priority"), out priority)) m.NMSPriority = (MsgPriority)priority;
            m.Redelivered = f.Get("redelivered") == "true";
            try { _received.Add(m); } catch (InvalidOperationException) { } // consumer already closed
        }

        internal void Close() { _received.CompleteAdding(); }

        public void Dispose()
        {
            if (_subscribed && !_connection.Closed)
                _connection.Send("UNSUBSCRIBE", new Dictionary<string, string> { { "id", _id } }, null, true);
            _connection.Unregister(_id);
            Close();
        }
    }
}
