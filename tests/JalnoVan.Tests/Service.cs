// Shared by JalnoVan's tests: the ERP stand-in in-process on a free port (Client.Tests' ErpFixture: JalnoVan's settings,
// this assembly's config, pointed at it), the print service as the program runs it (FrmMain on its own UI thread), and a page's WebSocket.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Client.Tests;
using JalnoVan;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalnoVan.Tests
{
    [CollectionDefinition("jalnovan")]
    public class JalnoVanCollection : ICollectionFixture<ErpFixture>
    {
    }

    /// <summary>
    /// FrmMain started as Program.Main runs it (its own STA thread and message loop), listening on its port.
    /// </summary>
    public sealed class Service : IDisposable
    {
        public readonly FrmMain Main;
        private readonly Thread ui;

        public Service()
        {
            FrmMain main = null;
            ManualResetEvent loaded = new ManualResetEvent(false);
            ui = new Thread(() =>
            {
                main = new FrmMain();
                main.Shown += (s, e) => loaded.Set();
                Application.Run(main);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(loaded.WaitOne(20000), "FrmMain did not start");
            Main = main;
        }

        public int Port
        {
            get { return (int)Field("_port"); }
        }

        /// <summary>
        /// The window's log box.
        /// </summary>
        public string Log
        {
            get { return OnUi(() => ((TextBox)Field("txtmsg")).Text); }
        }

        /// <summary>
        /// Whether the window's message loop still runs after the given time.
        /// </summary>
        public bool Running(int ms)
        {
            return !ui.Join(ms);
        }

        public T OnUi<T>(Func<T> f)
        {
            return (T)Main.Invoke(f);
        }

        /// <summary>
        /// Waits until the UI thread finds what it looks for.
        /// </summary>
        public T WaitFor<T>(Func<T> find) where T : class
        {
            for (DateTime end = DateTime.Now.AddSeconds(20); DateTime.Now < end; Thread.Sleep(100))
            {
                T found = OnUi(find);
                if (found != null)
                {
                    return found;
                }
            }
            throw new TimeoutException("not found: " + typeof(T).Name);
        }

        /// <summary>
        /// A page; a browser's from the given site (its Origin header), else a client that sends no Origin.
        /// </summary>
        public Page Connect(string origin = null)
        {
            return new Page(Port, origin);
        }

        private object Field(string name)
        {
            return typeof(FrmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Main);
        }

        public void Dispose()
        {
            // the program's 退出 closes the listener (ServerClose) and ends the process; here only the listener is closed
            ((IDisposable)Field("server")).Dispose();
            if (ui.IsAlive) Main.Invoke(new Action(() =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToList())
                {
                    f.Dispose();
                }
                // Mono's loops (the main one and a dialog's) outlive their disposed forms: a second loop in the process
                // then takes the X events (a NoExpose) the next service's window waits for
                Application.Exit();
            }));
            Assert.True(ui.Join(20000), "the service's UI thread did not end");
        }
    }

    /// <summary>
    /// The web page's connection: sends requests, receives the service's replies.
    /// </summary>
    public sealed class Page : IDisposable
    {
        private readonly WebSocketSharp.WebSocket socket;
        private readonly BlockingCollection<string> replies = new BlockingCollection<string>();
        private readonly ManualResetEvent closed = new ManualResetEvent(false);

        public Page(int port, string origin)
        {
            socket = new WebSocketSharp.WebSocket("ws://127.0.0.1:" + port);
            socket.Origin = origin;
            socket.OnMessage += (s, e) => replies.Add(e.Data);
            socket.OnClose += (s, e) => closed.Set();
            socket.Connect();
            Assert.Equal(WebSocketSharp.WebSocketState.Open, socket.ReadyState);
        }

        public void Send(string message)
        {
            socket.Send(message);
        }

        public string Reply()
        {
            string reply;
            Assert.True(replies.TryTake(out reply, 10000), "no reply");
            return reply;
        }

        public string Ask(string message)
        {
            Send(message);
            return Reply();
        }

        /// <summary>
        /// Waits until the service has handled everything sent before (it handles a page's messages in order).
        /// </summary>
        public void Sync()
        {
            Assert.Equal("success", Ask("{\"action\":\"sync\",\"datas\":\"x\"}"));
        }

        /// <summary>
        /// Whether the service closes the connection within the given time.
        /// </summary>
        public bool Closed(int ms)
        {
            return closed.WaitOne(ms);
        }

        public void Dispose()
        {
            socket.Close();
        }
    }
}
