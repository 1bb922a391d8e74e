// Shared by BarCode's tests: a fresh ERP stand-in in-process on a free port with BarCode's settings pointing at it
// (BarCode reads and AppUtil.SaveConfig writes this test assembly's config, BarCode.Tests.dll.config), a UI thread,
// and a driver for the modal dialogs the program opens.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BarCode;
using ErpServer;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BarCode.Tests
{
    public class ErpFixture : IDisposable
    {
        /// <summary>
        /// The seeded token of user admin (companies 5022 and 5023).
        /// </summary>
        public const string Token = "8f14e45fceea167a5a36dedd4bea2543";

        private readonly string _folder = Path.Combine(Path.GetTempPath(), "barcode-tests-" + Guid.NewGuid().ToString("N"));

        public ErpFixture()
        {
            Host = ErpServer.Program.Start(0, _folder);
            Set("BarCode.SOA.URL", Host.BaseUrl + "/soa");
            Set("BarCode.SOA.URL.LOCAL", Host.BaseUrl + "/soa");
            Set("DataCenter.SOA.URL", Host.BaseUrl + "/dc");
            Set("EPC.SOA.URL", Host.BaseUrl + "/epc");
            foreach (string key in new[] { "Rent", "Chain", "User" }) Set(key, "0");
            Set("Code", "");
            Set("LoginToken", "");
            Set("use.local", "0");
        }

        public ErpHost Host { get; private set; }

        public static void Set(string key, string value)
        {
            if (!AppUtil.SaveConfig(key, value)) throw new InvalidOperationException("配置未保存：" + key);
        }

        /// <summary>
        /// A setting as written in the config file.
        /// </summary>
        public static string Saved(string key)
        {
            KeyValueConfigurationElement e = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings[key];
            return e == null ? null : e.Value;
        }

        /// <summary>
        /// A query on the stand-in's database.
        /// </summary>
        public object Scalar(string sql)
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(_folder, "erp.db")))
            {
                conn.Open();
                object value = new SQLiteCommand(sql, conn).ExecuteScalar();
                return value is DBNull ? null : value;
            }
        }

        public void Dispose()
        {
            Host.Stop();
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }
    }

    public static class Ui
    {
        /// <summary>
        /// Runs WinForms code on an STA thread; an exception there (also one raised inside a message loop) fails the caller.
        /// </summary>
        public static void Run(Action action)
        {
            Exception error = null;
            Thread t = new Thread(() =>
            {
                ThreadExceptionEventHandler handler = (s, e) => { if (error == null) error = e.Exception; };
                Application.ThreadException += handler;
                try { action(); }
                catch (Exception ex) { if (error == null) error = ex; }
                finally
                {
                    Application.ThreadException -= handler;
                    foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToList()) f.Dispose();
                }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            t.Join();
            if (error != null) throw new Exception("UI: " + error.Message, error);
        }

        /// <summary>
        /// Raises a control's event as the window system does (OnKeyUp, OnLeave, OnColumnHeaderMouseClick…).
        /// </summary>
        public static void Raise(Control control, string method, EventArgs e)
        {
            try
            {
                control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        public static void Type(Form form, string name, string text)
        {
            Find<TextBox>(form, name).Text = text;
        }

        public static void Click(Form form, string name)
        {
            Find<Button>(form, name).PerformClick();
        }

        /// <summary>
        /// Clicks a menu item by its captions (e.g. "单据标签", "销售单").
        /// </summary>
        public static void Menu(Form form, params string[] path)
        {
            ToolStripItemCollection items = form.MainMenuStrip.Items;
            ToolStripItem item = null;
            foreach (string text in path)
            {
                item = items.Cast<ToolStripItem>().Single(i => i.Text == text);
                items = item is ToolStripMenuItem ? ((ToolStripMenuItem)item).DropDownItems : null;
            }
            item.PerformClick();
        }
    }

    /// <summary>
    /// Drives the dialogs the code under test opens, in order: each step waits until its form is the topmost open form,
    /// then acts on it from the message loop. Create it on the UI thread before the code that opens the dialogs.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        private readonly Queue<KeyValuePair<Func<Form, bool>, Action<Form>>> _steps = new Queue<KeyValuePair<Func<Form, bool>, Action<Form>>>();
        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 100 };
        private readonly DateTime _deadline = DateTime.Now.AddSeconds(60);

        public Dialogs()
        {
            _timer.Tick += Tick;
            _timer.Start();
        }

        public Dialogs Then<T>(Action<T> act) where T : Form
        {
            _steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f is T, f => act((T)f)));
            return this;
        }

        /// <summary>
        /// The next modal dialog of any type (Mono's file dialog, the print dialog): a plain Then&lt;Form&gt; could take the
        /// window that opens it when the timer ticks before the dialog shows.
        /// </summary>
        public Dialogs Modal(Action<Form> act)
        {
            _steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f.Modal, act));
            return this;
        }

        /// <summary>
        /// Reads a message box's text and closes it.
        /// </summary>
        public Dialogs MessageBox(Action<string> seen)
        {
            _steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f.GetType().Name == "MessageBoxForm", f =>
            {
                FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                seen(text == null ? f.Text : (string)text.GetValue(f));
                f.Close();
            }));
            return this;
        }

        public int Pending
        {
            get { return _steps.Count; }
        }

        private void Tick(object sender, EventArgs e)
        {
            if (_steps.Count == 0) return;
            Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
            if (top != null && _steps.Peek().Key(top))
            {
                Action<Form> act = _steps.Dequeue().Value;
                top.BeginInvoke(new Action(() => act(top)));
            }
            else if (DateTime.Now > _deadline && top != null && top.Modal)
            {
                top.Close(); // a dialog nobody expected: let the test go on and fail on Pending
            }
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
