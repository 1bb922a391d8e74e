/*
 * Runs the Producer and Consumer classes against a live broker, giving each test a fresh queue or
 * topic name so that messages from other tests never mix in. Listening tests push each delivered
 * message into a BlockingCollection and read it back with a timeout, closing the consumer in
 * finally. Single-receive tests call RecevieQueue on a task limited to 10 seconds. A handler
 * returns true to accept a message and false to refuse it. Behaviour that depends on configuration
 * runs in a second AppDomain whose base folder holds a Config/System.config written by the test.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using BelreMex.MQ.ActiveMQ;
using BelreMex.MQ.IThirdPartyMQ;
using BelreMex.MQ.IThirdPartyMQ.Model;
using Xunit;

namespace MQ.Tests
{
    /// <summary>005's Producer and Consumer against the running broker (Config\System.config: 127.0.0.1:61613).</summary>
    public class MqTests
    {
        static MqTests()
        {
            // xunit's test domain under Mono has a BaseDirectory without the trailing '/', and 005 reads
            // BaseDirectory + "Config\System.config": put the shipped file where it looks.
            string asRead = AppDomain.CurrentDomain.BaseDirectory + "Config/System.config";
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "System.config");
            // If BaseDirectory already ends in a separator, both strings name the same file, and
            // copying a file onto itself is skipped.
            if (asRead == shipped) return;
            // With BaseDirectory "/x/bin", asRead is "/x/binConfig/System.config", so the folder
            // "/x/binConfig" has to exist before the copy; overwrite lets reruns replace an older
            // copy.
            Directory.CreateDirectory(Path.GetDirectoryName(asRead));
            File.Copy(shipped, asRead, true);
        }

        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each call yields a new
        /// destination name.
        /// </summary>
        private static string NewName() { return "mqtest." + Guid.NewGuid().ToString("N"); }

        private static QueueMessage Next(BlockingCollection<QueueMessage> got, int ms = 10000)
        {
            QueueMessage m;
            // On timeout TryTake returns false and leaves m null, so Next returns null, which the
            // tests assert to show that nothing arrived.
            got.TryTake(out m, ms);
            return m;
        }

        private static void Receive(Consumer consumer, string filter, ReceiveSignRequired onReceive)
        {
            // The call runs on a worker task so that a receive that never returns fails the test
            // after 10 seconds instead of hanging it.
            Assert.True(Task.Run(() => consumer.RecevieQueue(filter, onReceive)).Wait(10000), "RecevieQueue got nothing");
        }

        [Fact]
        public void ListenQueue_with_a_filter_gets_only_the_matching_message()
        {
            string q = NewName();
            new Producer().SendQueue(q, "for-a", "a", false);
            new Producer().SendQueue(q, "for-b", "b");
            var got = new BlockingCollection<QueueMessage>();
            var consumer = new Consumer("test", q);
            consumer.ListenQueue("b", m => { got.Add(m); return true; });
            try
            {
                Assert.Equal("for-b", Next(got)?.Msg);
                // The short 500 ms wait shows that the "a"-filtered message never reached this
                // listener.
                Assert.Null(Next(got, 500));
            }
            finally { consumer.CloseConnection(); }
        }

        [Fact]
        public void ListenQueue_keeps_a_refused_message_for_redelivery_when_a_later_one_is_taken()
        {
            string q = NewName();
            new Producer().SendQueue(q, "a", "r");
            new Producer().SendQueue(q, "b", "r");
            var got = new BlockingCollection<QueueMessage>();
            var consumer = new Consumer("test", q);
            // The handler refuses "a" and accepts "b"; each is expected exactly once while
            // listening.
            consumer.ListenQueue("r", m => { got.Add(m); return m.Msg != "a"; });
            try
            {
                Assert.Equal("a", Next(got)?.Msg);
                Assert.Equal("b", Next(got)?.Msg);
                Assert.Null(Next(got, 500));
            }
            finally { consumer.CloseConnection(); }
            // A new consumer must get only the refused "a", now with RetryCount 1, so the refusal
            // kept the message even though the later "b" was taken.
            var seen = new List<string>();
            Receive(new Consumer("test", q), "r", m => { seen.Add(m.Msg + "#" + m.RetryCount); return true; });
            Assert.Equal(new[] { "a#1" }, seen);
        }

        [Fact]
        public void ListenTopic_gets_the_topic_message()
        {
            string t = NewName();
            var got = new BlockingCollection<QueueMessage>();
            var consumer = new Consumer("test", t);
            // The subscription is in place before SendTopic is called, so the message sent
            // afterwards is the one awaited.
            consumer.ListenTopic(null, m => { got.Add(m); return true; });
            try
            {
                new Producer().SendTopic(t, "news");
                Assert.Equal("news", Next(got)?.Msg);
            }
            finally { consumer.CloseConnection(); }
        }

        [Fact]
        public void A_delayed_message_arrives_only_after_its_delay()
        {
            string q = NewName();
            var got = new BlockingCollection<QueueMessage>();
            var consumer = new Consumer("test", q);
            consumer.ListenQueue("later", m => { got.Add(m); return true; });
            try
            {
                new Producer().SendTimmingQueue(q, "in 2 s", "later", new MessageTimmingConfig { Delay = 2000 });
                // With a 2000 ms delay, the 1500 ms wait must come back empty, and the next wait
                // of up to 10 s must deliver it.
                Assert.Null(Next(got, 1500));
                Assert.Equal("in 2 s", Next(got)?.Msg);
            }
            finally { consumer.CloseConnection(); }
        }

        [Fact]
        public void The_priority_sent_comes_back()
        {
            string q = NewName();
            new Producer().SendQueue(q, "urgent", "default", true, MessagePriority.VeryHigh);
            var got = new BlockingCollection<QueueMessage>();
            var consumer = new Consumer("test", q);
            // This overload takes no filter, yet it still receives a message sent with the
            // "default" filter.
            consumer.ListenQueue(m => { got.Add(m); return true; });
            try { Assert.Equal(MessagePriority.VeryHigh, Next(got)?.Priority); }
            finally { consumer.CloseConnection(); }
        }

        [Fact]
        public void RecevieQueue_takes_one_message()
        {
            string q = NewName();
            new Producer().SendQueue(q, "first", "r");
            new Producer().SendQueue(q, "second", "r", false);
            var got = new List<string>();
            Receive(new Consumer("test", q), "r", m => { got.Add(m.Msg); return true; });
            // Two messages are waiting, but one RecevieQueue call hands over only the first.
            Assert.Equal(new[] { "first" }, got);
        }

        [Fact]
        public void RetryCount_counts_only_the_times_the_handler_refused_the_message()
        {
            string q = NewName();
            new Producer().SendQueue(q, "a", "r");
            new Producer().SendQueue(q, "b", "r");
            var seen = new List<string>();
            var consumer = new Consumer("test", q);
            // Each handler call adds to seen and then returns seen.Count > 2. Calls 1 and 2 refuse
            // "a" (a#0, a#1), call 3 accepts it (a#2), and call 4 gets "b" with 0, so only
            // refusals raise the count and a refused message stays ahead of "b".
            for (int i = 0; i < 4; i++) Receive(consumer, "r", m => { seen.Add(m.Msg + "#" + m.RetryCount); return seen.Count > 2; });
            Assert.Equal(new[] { "a#0", "a#1", "a#2", "b#0" }, seen);
        }

        [Fact]
        public void A_waiting_backlog_comes_highest_priority_first()
        {
            string q = NewName();
            // All five are queued in mixed order before any consumer exists, so receiving them
            // shows the broker's ordering of a backlog by priority.
            foreach (var p in new[] { MessagePriority.Low, MessagePriority.Normal, MessagePriority.Highest, MessagePriority.VeryLow, MessagePriority.High })
                new Producer().SendQueue(q, p.ToString(), "p", true, p);
            var got = new List<string>();
            var consumer = new Consumer("test", q);
            for (int i = 0; i < 5; i++) Receive(consumer, "p", m => { got.Add(m.Msg); return true; });
            Assert.Equal(new[] { "Highest", "High", "Normal", "Low", "VeryLow" }, got);
        }

        [Fact]
        public void IsRushHour_reads_the_window_from_System_config()
        {
            // A 00:00–23:59:59 window covers nearly the whole day and must read true; a window
            // whose begin equals its end must read false.
            Assert.Equal(true, RunInFolder(Window("00:00", "23:59:59"), ReadRushHour));
            Assert.Equal(false, RunInFolder(Window("00:00", "00:00"), ReadRushHour));
        }

        [Fact]
        public void A_Producer_without_host_url_sends_nothing_and_says_which_setting_it_lacks()
        {
            string q = NewName();
            // With null, no System.config is written in the other domain, so that Producer must
            // fail with a message naming the setting. Sending "real" here and receiving only
            // "real" shows that "lost" never reached the queue.
            Assert.Contains("activemq_host_url", (string)RunInFolder(null, SendWithoutConfig, q));
            new Producer().SendQueue(q, "real");
            var got = new List<string>();
            Receive(new Consumer("test", q), "default", m => { got.Add(m.Msg); return true; });
            Assert.Equal(new[] { "real" }, got);
        }

        #region 另一个程序目录（AppDomain）：它的 Config\System.config 由测试给出
        private static string Window(string begin, string end)
        {
            return "<configuration><appSettings><add key=\"rush_hour_begin\" value=\"" + begin + "\"/><add key=\"rush_hour_end\" value=\"" + end + "\"/></appSettings></configuration>";
        }

        /// <summary>
        /// Copies every DLL from this base folder into a fresh temp folder so that the new domain,
        /// rooted there, loads the same assemblies. The queue name goes in through SetData, and the
        /// callback's answer comes back under "result". The domain is unloaded before its folder is
        /// deleted.
        /// </summary>
        private static object RunInFolder(string systemConfig, CrossAppDomainDelegate callback, string queue = null)
        {
            // The trailing "/" lets the plain concatenations below form paths inside this folder.
            string dir = Path.Combine(Path.GetTempPath(), NewName()) + "/";
            Directory.CreateDirectory(dir + "Config");
            foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
                File.Copy(dll, dir + Path.GetFileName(dll));
            if (systemConfig != null) File.WriteAllText(dir + "Config/System.config", systemConfig);
            AppDomain domain = AppDomain.CreateDomain("mq", null, new AppDomainSetup { ApplicationBase = dir });
            try
            {
                domain.SetData("queue", queue);
                domain.DoCallBack(callback);
                // This is null if the callback never set "result", for example when the send in
                // SendWithoutConfig did not throw.
                return domain.GetData("result");
            }
            finally
            {
                AppDomain.Unload(domain);
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// This runs inside the other domain, so IsRushHour is read from that domain's
        /// Config/System.config.
        /// </summary>
        private static void ReadRushHour() { AppDomain.CurrentDomain.SetData("result", ConsumerUtils.IsRushHour); }

        /// <summary>
        /// Only a thrown exception sets "result", to its message.
        /// </summary>
        private static void SendWithoutConfig()
        {
            string q = (string)AppDomain.CurrentDomain.GetData("queue");
            try
            {
                new Producer().SendQueue(q, "lost");
            }
            catch (Exception e)
            {
                AppDomain.CurrentDomain.SetData("result", e.Message);
            }
        }
        #endregion
    }
}
