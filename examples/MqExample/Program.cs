/*
 * Runs one consumer and one producer against the same queue and topic name. Both listeners are
 * registered before anything is sent: a queue listener filtered to shop-a and an unfiltered topic
 * listener. The producer then sends two filtered queue messages, one delayed shop-a message and
 * one topic message. Main polls a shared counter, closes the listening connection, takes the
 * shop-b message with a one-off receive, and returns 0 only when exactly three messages arrived.
 */
using System;
using System.Threading;
using BelreMex.MQ.ActiveMQ;
using BelreMex.MQ.IThirdPartyMQ;
using BelreMex.MQ.IThirdPartyMQ.Model;

namespace MqExample
{
    /// <summary>
    /// 消息队列库的示例：生产者发两条不同过滤器的队列消息、一条延时消息和一条话题消息；
    /// 消费者按过滤器 shop-a 监听队列并监听话题，打印收到的每条消息，然后结束。
    /// 代理地址取自 Config\System.config（activemq_host_url）。
    /// </summary>
    class Program
    {
        static int Main()
        {
            const string name = "mq-example"; // Consumer 的队列与话题同名
            int received = 0;
            ReceiveSignRequired onReceive = m =>
            {
                Log("收到", $"{m.Msg}  优先级={m.Priority}  重试次数={m.RetryCount}");
                // The polling loop in Main reads this counter while the callback increments it, so
                // the increment is atomic.
                Interlocked.Increment(ref received);
                return true; // 签收
            };
            var consumer = new Consumer("mq-example", name);
            consumer.ListenQueue("shop-a", onReceive);
            consumer.ListenTopic(null, onReceive);

            var producer = new Producer();
            Console.WriteLine("代理: " + producer.HostUrl);
            Log("发送", "队列 filter=shop-a 优先级=High：门店A：订单 1001");
            producer.SendQueue(name, "门店A：订单 1001", "shop-a", true, MessagePriority.High);
            Log("发送", "队列 filter=shop-b：门店B：订单 2001（监听 shop-a 的消费者收不到）");
            producer.SendQueue(name, "门店B：订单 2001", "shop-b");
            Log("发送", "队列 filter=shop-a 延时 3000 毫秒：门店A：3 秒后的提醒");
            producer.SendTimmingQueue(name, "门店A：3 秒后的提醒", "shop-a", new MessageTimmingConfig { Delay = 3000 });
            Log("发送", "话题：全体门店：今晚 22:00 盘点");
            producer.SendTopic(name, "全体门店：今晚 22:00 盘点");

            // Polls every 100 ms for at most 100 rounds, about 10 seconds, which leaves room for
            // the 3000 ms delay; it stops early once the count reaches 3.
            for (int i = 0; i < 100 && received < 3; i++) Thread.Sleep(100);
            consumer.CloseConnection();

            // 另一处按 shop-b 取走一条，队列里不留消息
            consumer.RecevieQueue("shop-b", m => { Log("shop-b 取走", m.Msg); return true; });
            Console.WriteLine(received == 3 ? "完成：收到 3 条（shop-a 两条、话题一条）" : $"只收到 {received} 条，应为 3 条");
            return received == 3 ? 0 : 1;
        }

        static void Log(string what, string text)
        {
            Console.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {what}: {text}");
        }
    }
}
