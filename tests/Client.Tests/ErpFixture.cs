using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Client.BELROBEX;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The ERP stand-in in this process on a free port. The library reads its service URLs from the host program's
    /// config, here this test assembly's (App.config); the port in it is moved to the stand-in's and the config
    /// reloaded.
    /// </summary>
    public class ErpFixture : IDisposable
    {
        private readonly ErpServer.ErpHost host;
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "client-tests-" + Guid.NewGuid().ToString("N"));

        public ErpFixture()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            File.WriteAllText(config, Regex.Replace(File.ReadAllText(config), @"127\.0\.0\.1:\d+", "127.0.0.1:" + port));
            // Mono's RefreshSection does not reload: its config system keeps the loaded file in "cfg" until dropped.
            ConfigurationManager.RefreshSection("appSettings");
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            FieldInfo loaded = system.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance);
            if (loaded != null)
            {
                loaded.SetValue(system, null);
            }
            host = ErpServer.Program.Start(port, DataFolder);
        }

        /// <summary>
        /// A query on the stand-in's database.
        /// </summary>
        public object Scalar(string sql)
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(DataFolder, "erp.db")))
            {
                conn.Open();
                return new SQLiteCommand(sql, conn).ExecuteScalar();
            }
        }

        public void Dispose()
        {
            host.Stop();
            Directory.Delete(DataFolder, true);
        }
    }

    [CollectionDefinition("client")]
    public class ClientCollection : ICollectionFixture<ErpFixture>
    {
    }

    /// <summary>
    /// FrmArgs as JalnoVan builds them: the web session (token, company, branch, ERP user) and the page's keys.
    /// </summary>
    public static class Session
    {
        public const string Token = "8f14e45fceea167a5a36dedd4bea2543";

        public static FrmArgs Args(params string[] keyValues)
        {
            Dictionary<string, string> keys = new Dictionary<string, string>();
            for (int i = 0; i + 1 < keyValues.Length; i += 2)
            {
                keys[keyValues[i]] = keyValues[i + 1];
            }
            return new FrmArgs { CurrentToken = Token, CurrentRentId = 5022, CurrentChainId = 621, CurrentErpUserId = 11, KeyValues = keys };
        }
    }

    /// <summary>
    /// Drives the modal dialogs a form opens: each step acts on the topmost modal form, in order. A timer on the
    /// test's thread (the dialogs' message loops run it) posts the step to the form, so a step may open a dialog of
    /// its own for the next step. Dialogs still open after 20 s are closed.
    /// </summary>
    public static class Ui
    {
        public static void Run(Action action, params Action<Form>[] steps)
        {
            int next = 0;
            bool posted = false;
            using (Timer timer = new Timer { Interval = 100 })
            {
                DateTime deadline = DateTime.Now.AddSeconds(20);
                timer.Tick += (s, e) =>
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                    if (top != null && DateTime.Now > deadline)
                    {
                        top.Close(); // a dialog nobody expected: fail instead of waiting
                    }
                    else if (!posted && next < steps.Length && top != null)
                    {
                        Action<Form> step = steps[next++];
                        posted = true;
                        top.BeginInvoke(new Action(() => { posted = false; step(top); }));
                    }
                };
                timer.Start();
                action();
                Application.DoEvents();
            }
            Assert.Equal(steps.Length, next);
        }

        public static T Find<T>(Control parent, Func<T, bool> match = null) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                T found = c as T;
                if (found != null && (match == null || match(found)))
                {
                    return found;
                }
                found = Find(c, match);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static void Click(Control parent, string text)
        {
            Find<Button>(parent, b => b.Text == text).PerformClick();
        }
    }
}
