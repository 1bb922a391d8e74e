// Stand-in for the ERP servers: the HTTP host. Every path (/soa, /dc, /epc …) takes one POSTed RequestPacket and
// answers the ResponsePacket of the action named in it; actions are static methods marked [ErpAction("name")]
// anywhere in this assembly (Actions/<Family>.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Zenberex.BelreMex.Contract.Data;

namespace ErpServer
{
    /// <summary>
    /// Marks a static method <c>ResponsePacket M(ActionContext c)</c> as the handler of a RequestPacket action.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class ErpActionAttribute : Attribute
    {
        public ErpActionAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class ErpHost
    {
        private static Dictionary<string, MethodInfo> _actions;
        private readonly HttpListener _listener = new HttpListener();
        private readonly Thread _thread;
        private readonly Db _db;

        internal ErpHost(int port, string dataFolder)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            BaseUrl = "http://127.0.0.1:" + port;
            Directory.CreateDirectory(dataFolder);
            _db = new Db(Path.Combine(dataFolder, "erp.db"),
                Path.Combine(Path.GetDirectoryName(typeof(ErpHost).Assembly.Location), "data"));
            _listener.Prefixes.Add(BaseUrl + "/");
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true, Name = "ErpServer" };
            _thread.Start();
        }

        public int Port { get; private set; }

        /// <summary>
        /// http://127.0.0.1:port (no trailing slash)
        /// </summary>
        public string BaseUrl { get; private set; }

        public void Stop()
        {
            _listener.Close();
            _thread.Join(5000);
            _db.Dispose();
        }

        private static Dictionary<string, MethodInfo> Actions
        {
            get
            {
                if (_actions == null)
                {
                    _actions = typeof(ErpHost).Assembly.GetTypes()
                        .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
                        .SelectMany(m => m.GetCustomAttributes<ErpActionAttribute>().Select(a => new { a.Name, m }))
                        .ToDictionary(x => x.Name, x => x.m);
                }
                return _actions;
            }
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext http;
                try
                {
                    http = _listener.GetContext();
                }
                catch (Exception)
                {
                    return; // Stop()
                }
                try
                {
                    Answer(http);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }
        }

        private static ResponsePacket Dispatch(RequestPacket request, ActionContext context)
        {
            MethodInfo action;
            if (!Actions.TryGetValue(request.Action ?? "", out action))
            {
                return new ResponsePacket(-1, "未知的服务请求：" + request.Action);
            }
            try
            {
                return (ResponsePacket)action.Invoke(null, new object[] { context });
            }
            catch (TargetInvocationException ex)
            {
                Console.Error.WriteLine(ex.InnerException);
                return new ResponsePacket(-1, ex.InnerException.Message);
            }
        }

        private void Answer(HttpListenerContext http)
        {
            RequestPacket request = null;
            string error = null;
            try
            {
                request = PacketXml.ReadRequest(http.Request.InputStream);
            }
            catch (Exception ex)
            {
                http.Response.StatusCode = 400;
                error = "请求包无法解析：" + ex.Message;
            }
            ResponsePacket response = request == null ? new ResponsePacket(-1, error)
                : Dispatch(request, new ActionContext(request, _db, BaseUrl, http.Request.Headers["RentId"]));
            Console.WriteLine("{0:HH:mm:ss} {1} {2} -> {3} {4}", DateTime.Now, http.Request.Url.AbsolutePath,
                request == null ? "?" : request.Action, response.State, response.Message);
            byte[] body = PacketXml.Write(response);
            http.Response.ContentType = "text/xml; charset=utf-8";
            http.Response.ContentLength64 = body.Length;
            http.Response.OutputStream.Write(body, 0, body.Length);
            http.Response.Close();
        }
    }
}
