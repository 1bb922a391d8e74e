/*
 * Pulls text messages from a named ActiveMQ queue or topic through Apache NMS. Each message
 * becomes a QueueMessage holding its text, mapped priority and redelivery count, and is
 * acknowledged only when the caller's callback returns true. Every receive path shares one lazily
 * opened connection. ListenQueue and ListenTopic attach asynchronous listeners that all run
 * through ConsumerListener. RecevieQueue blocks for a single message, and KeepRecevieQueue repeats
 * that round forever, opening and closing the connection each time.
 */
using System;
using System.Collections.Generic;
using Apache.NMS;
using Apache.NMS.ActiveMQ;
using Apache.NMS.ActiveMQ.Commands;
using BelreMex.MQ.IThirdPartyMQ;
using BelreMex.MQ.IThirdPartyMQ.Model;

namespace BelreMex.MQ.ActiveMQ
{
    /// <summary>
    /// 消费者
    /// </summary>
    public class Consumer : IConsumer
    {
        /// <summary>
        /// 服务器地址
        /// </summary>
        public string HostUrl { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        public string ConnectUserName { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string ConnectPassword { get; set; }

        /// <summary>
        /// Shared by every receive method; null means no connection has been opened yet or
        /// CloseConnection has discarded it.
        /// </summary>
        private IConnection _connection = null;
        /// <summary>
        /// Callback used by ConsumerListener; each ListenQueue or ListenTopic call overwrites it,
        /// so every listener already attached on this instance switches to the newest callback.
        /// </summary>
        private ReceiveSignRequired _onReceive;
        /// <summary>
        /// 客户端Id
        /// </summary>
        private string _clientId;
        /// <summary>
        /// 队列名称
        /// </summary>
        private string _queueName;

        public Consumer(string clientId, string queueName)
        {
            // Settings are copied from AmqUtils once, here, so later changes to AmqUtils do not
            // reach an existing instance.
            HostUrl = AmqUtils.HostUrl;
            ConnectUserName = AmqUtils.ConnectUserName;
            ConnectPassword = AmqUtils.ConnectPassword;
            _clientId = clientId;
            _queueName = queueName;
        }
        
        public Consumer(string hostUrl, string userName, string pwd, string clientId, string queueName)
        {
            HostUrl = hostUrl;
            ConnectUserName = userName;
            ConnectPassword = pwd;
            _clientId = clientId;
            _queueName = queueName;
        }

        /// <summary>
        /// 开启连接
        /// </summary>
        public bool OpenConnection()
        {
            // With no host there is nothing to connect to, and every caller treats false as a
            // reason to return without receiving.
            if (string.IsNullOrEmpty(HostUrl)) { return false; }

            if (_connection == null)
            {
                IConnectionFactory factory = new ConnectionFactory(HostUrl);
                // Credentials are used only when both user name and password are non-empty;
                // otherwise the connection is opened without them.
                if (!string.IsNullOrEmpty(ConnectUserName) && !string.IsNullOrEmpty(ConnectPassword))
                {
                    _connection = factory.CreateConnection(ConnectUserName, ConnectPassword);
                }
                else
                {
                    _connection = factory.CreateConnection();
                }
                // Appending a GUID in "N" form (32 hex digits, no dashes) gives each connection
                // its own client id, so "svc" becomes "svc" plus 32 hex digits and instances
                // sharing a clientId can connect side by side.
                _connection.ClientId = _clientId + Guid.NewGuid().ToString("N");
                _connection.Start();
            }
            else if (!_connection.IsStarted)
            {
                // A connection that exists but is stopped is restarted rather than recreated,
                // keeping its client id.
                _connection.Start();
            }
            return true;
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        public void CloseConnection()
        {
            // Only a started connection is closed; a stopped one stays in the field for
            // OpenConnection to restart.
            if (_connection != null && _connection.IsStarted)
            {
                _connection.Close();
                _connection.Dispose();
                // Clearing the field makes the next OpenConnection build a fresh connection with a
                // new client id.
                _connection = null;
            }
        }

        /// <summary>
        /// 监听队列
        /// </summary>
        /// <param name="onReceive">监听事件</param>
        public virtual void ListenQueue(ReceiveSignRequired onReceive)
        {
            // The selector built from "default" matches only messages whose filter property equals
            // default.
            ListenQueue("default", onReceive);
        }

        /// <summary>
        /// 监听队列消息（按条件）
        /// </summary>
        /// <param name="onReceive">监听事件</param>
        public virtual void ListenQueue(string filter, ReceiveSignRequired onReceive)
        {
            // If OpenConnection returns false, the method returns without storing the callback or
            // attaching a listener.
            if (_connection == null || !_connection.IsStarted)
            {
                if (!OpenConnection())
                    return;
            }
            this._onReceive = onReceive;

            // No reference to the consumer or its session is kept here, so closing the connection
            // is the way to stop this listener.
            IMessageConsumer consumer = CreateConsumerFilter(filter, AcknowledgementMode.IndividualAcknowledge);
            consumer.Listener += ConsumerListener;
        }

        /// <summary>
        /// 监听发布消息
        /// </summary>
        public virtual void ListenTopic(string filter, ReceiveSignRequired onReceive)
        {
            if (_connection == null || !_connection.IsStarted)
            {
                if (!OpenConnection())
                    return;
            }
            this._onReceive = onReceive;

            // Passing an empty or null filter to CreateTopicConsumerFilter subscribes to every
            // message on the topic.
            IMessageConsumer consumer = CreateTopicConsumerFilter(filter, AcknowledgementMode.ClientAcknowledge);
            consumer.Listener += ConsumerListener;
        }

        /// <summary>
        /// Runs for each message delivered to a listener attached by ListenQueue or ListenTopic. A
        /// false result from the callback, or no callback at all, leaves the message
        /// unacknowledged; the broker may then redeliver it, and RedeliveryCounter reports the
        /// earlier attempts.
        /// </summary>
        private void ConsumerListener(IMessage message)
        {
            ITextMessage textMessage = (ITextMessage)message;

            if (textMessage != null)
            {
                ActiveMQTextMessage activeMQTextMessage = textMessage as ActiveMQTextMessage;
                // The broker's NMS priority is translated into MessagePriority by AmqUtils.
                MessagePriority priority = AmqUtils.PriorityMapping(textMessage.NMSPriority);
                QueueMessage queueMessage = new QueueMessage()
                {
                    Msg = activeMQTextMessage.Text,
                    Priority = priority,
                    RetryCount = activeMQTextMessage.RedeliveryCounter
                };

                if (this._onReceive != null)
                {
                    //接收者处理成功后回调处理方法返回值ReceiveCallback
                    bool receiveCallback = this._onReceive(queueMessage);
                    //回复确认成功
                    if (receiveCallback)
                    {
                        // A queue's listener acknowledges only this message (IndividualAcknowledge), so
                        // an earlier refused one stays unacknowledged; a topic's (ClientAcknowledge)
                        // also acknowledges every earlier message received on the same session.
                        activeMQTextMessage.Acknowledge();
                    }
                }
            }
        }

        /// <summary>
        /// 持续接收消息(使用选择器)
        /// </summary>
        /// <param name="filter">选择器</param>
        /// <param name="onReceive">获取事件委托</param>
        public void KeepRecevieQueue(string filter, ReceiveSignRequired onReceive)
        {
            // Leaves only when OpenConnection returns false or an exception escapes Receive or the
            // callback.
            while (true)
            {
                // A connection is opened each round because the previous round's CloseConnection
                // discarded it, so each round also gets a new client id.
                if (!OpenConnection())
                    return;

                //AcknowledgementMode下面四个选项
                //AutoAcknowledge   自动确认
                //ClientAcknowledge 客户端确认
                //DupsOkAcknowledge 不是很严格的自动确认
                //Transactional     事务，可回滚
                IMessageConsumer consumer = CreateConsumerFilter(filter, AcknowledgementMode.ClientAcknowledge);

                // A new session and consumer in ClientAcknowledge mode are made each round, so an
                // acknowledgement covers just the one message that session received.
                try
                {
                    // Receive without a timeout blocks until a message matching the selector
                    // arrives.
                    IMessage messageobj = consumer.Receive();
                    if (messageobj != null)
                    {
                        ActiveMQTextMessage message = messageobj as ActiveMQTextMessage;
                        MessagePriority priority = AmqUtils.PriorityMapping(messageobj.NMSPriority);
                        QueueMessage queueMessage = new QueueMessage()
                        {
                            Msg = message.Text,
                            Priority = priority,
                            RetryCount = message.RedeliveryCounter
                        };

                        //接收者处理成功后回调处理方法返回值ReceiveCallback
                        bool receiveCallback = onReceive(queueMessage);

                        //回复确认成功
                        if (receiveCallback)
                        {
                            message.Acknowledge();
                        }
                    }
                }
                finally
                {
                    // Disposing the consumer releases any message that was not acknowledged, so
                    // the broker can redeliver it later.
                    if (consumer != null) consumer.Dispose();
                }
                // Skipped when Receive or the callback throws; the connection then stays open
                // while the exception propagates.
                CloseConnection();
                //usa非高峰时段频率低些，之前运行看cpu很高
                if (ConsumerUtils.IsRushHour) { System.Threading.Thread.Sleep(80); }
            }
        }

        /// <summary>
        /// 接收队列消息(使用选择器)
        /// </summary>
        /// <param name="filter">选择器</param>
        /// <param name="onReceive">获取事件委托</param>
        public void RecevieQueue(string filter, ReceiveSignRequired onReceive)
        {
            // Performs one round of KeepRecevieQueue: open, block for one matching message, hand
            // it to the callback, then release the consumer and connection.
            if (!OpenConnection())
                return;
            //AcknowledgementMode下面四个选项
            //AutoAcknowledge   自动确认
            //ClientAcknowledge 客户端确认
            //DupsOkAcknowledge 不是很严格的自动确认
            //Transactional     事务，可回滚
            IMessageConsumer consumer = CreateConsumerFilter(filter, AcknowledgementMode.ClientAcknowledge);

            try
            {

                // Blocks with no timeout, so this call does not return until a matching message
                // arrives or the connection fails.
                IMessage messageobj = consumer.Receive();
                if (messageobj != null)
                {
                    ActiveMQTextMessage message = messageobj as ActiveMQTextMessage;
                    MessagePriority priority = AmqUtils.PriorityMapping(messageobj.NMSPriority);
                    QueueMessage queueMessage = new QueueMessage()
                    {
                        Msg = message.Text,
                        Priority = priority,
                        RetryCount = message.RedeliveryCounter
                    };
                    //接收者处理成功后回调处理方法返回值ReceiveCallback
                    bool receiveCallback = onReceive(queueMessage);

                    //回复确认成功
                    if (receiveCallback)
                    {
                        // Acknowledged only on a true callback result; otherwise the disposal
                        // below leaves it for the broker to redeliver.
                        message.Acknowledge();
                    }
                }
            }
            finally
            {
                if (consumer != null) consumer.Dispose();
            }
            // Closes the connection after each single receive, so the next call reconnects under a
            // new client id.
            CloseConnection();
            //usa非高峰时段频率低些，之前运行看cpu很高
            if (ConsumerUtils.IsRushHour) { System.Threading.Thread.Sleep(80); }
        }

        #region 私有方法
        /// <summary>
        /// 创建消费者（Queue）
        /// </summary>
        /// <param name="filter">选择器</param>
        /// <param name="acknowledgementMode">队列消息确认模式</param> 
        private IMessageConsumer CreateConsumerFilter(string filter, AcknowledgementMode acknowledgementMode = AcknowledgementMode.AutoAcknowledge)
        {
            ISession session = _connection.CreateSession(acknowledgementMode);
            // Single quotes are doubled for the selector literal, so the filter a'b yields
            // filter='a''b' and a null filter yields filter=''.
            string selector = $"filter='{(filter ?? string.Empty).Replace("'", "''")}'";
            IDestination destination = new Apache.NMS.ActiveMQ.Commands.ActiveMQQueue(_queueName);
            IMessageConsumer consumer = session.CreateConsumer(destination, selector);
            return consumer;
        }

        /// <summary>
        /// 创建消费者（Queue）
        /// </summary>
        private IMessageConsumer CreateConsumer(string selector, AcknowledgementMode acknowledgementMode = AcknowledgementMode.AutoAcknowledge)
        {
            // Unlike CreateConsumerFilter, the selector is passed through exactly as given, with
            // no quoting or escaping.
            ISession session = _connection.CreateSession(acknowledgementMode);
            IDestination destination = new Apache.NMS.ActiveMQ.Commands.ActiveMQQueue(_queueName);
            IMessageConsumer consumer = session.CreateConsumer(destination, selector);
            return consumer;
        }

        /// <summary>
        /// 创建消费者（Topic）
        /// </summary>
        private IMessageConsumer CreateTopicConsumerFilter(string filter, AcknowledgementMode acknowledgementMode = AcknowledgementMode.AutoAcknowledge)
        {
            ISession session = _connection.CreateSession(acknowledgementMode);
            IMessageConsumer consumer;
            // An empty or null filter gives a consumer with no selector instead of one matching
            // filter=''.
            if (string.IsNullOrEmpty(filter))
            {
                consumer = session.CreateConsumer(new Apache.NMS.ActiveMQ.Commands.ActiveMQTopic(_queueName));
            }
            else
            {
                // Quotes are doubled as in CreateConsumerFilter, and the topic takes its name from
                // _queueName.
                string selector = $"filter='{filter.Replace("'", "''")}'";
                consumer = session.CreateConsumer(new Apache.NMS.ActiveMQ.Commands.ActiveMQTopic(_queueName), selector);
            }
            return consumer;
        }
        #endregion
    }
}
