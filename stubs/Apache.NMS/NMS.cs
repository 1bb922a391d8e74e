// Replacement of the Apache NMS client over STOMP 1.2: the Apache.NMS contracts that BelreMex.MQ.ActiveMQ calls.
using System;

namespace Apache.NMS
{
    /// <summary>
    /// Only three modes here; Apache NMS also has DupsOkAcknowledge and Transactional, so the
    /// numeric values differ from it too.
    /// </summary>
    public enum AcknowledgementMode { AutoAcknowledge, ClientAcknowledge, IndividualAcknowledge }

    public enum MsgDeliveryMode { Persistent, NonPersistent }

    /// <summary>JMS priority 0-9, sent as the STOMP header priority.</summary>
    public enum MsgPriority { Lowest = 0, VeryLow, Low, AboveLow, BelowNormal, Normal, AboveNormal, High, VeryHigh, Highest }

    public interface IConnectionFactory
    {
        IConnection CreateConnection();
        IConnection CreateConnection(string userName, string password);
    }

    public interface IConnection : IDisposable
    {
        string ClientId { get; set; }
        bool IsStarted { get; }
        void Start();
        void Close();
        ISession CreateSession();
        ISession CreateSession(AcknowledgementMode acknowledgementMode);
    }

    public interface ISession : IDisposable
    {
        IMessageConsumer CreateConsumer(IDestination destination);
        IMessageConsumer CreateConsumer(IDestination destination, string selector);
        IMessageProducer CreateProducer(IDestination destination);
    }

    public interface IDestination { }

    public interface IMessageProducer : IDisposable
    {
        ITextMessage CreateTextMessage();
        void Send(IMessage message, MsgDeliveryMode deliveryMode, MsgPriority priority, TimeSpan timeToLive);
    }

    public interface IMessageConsumer : IDisposable
    {
        /// <summary>
        /// An Action&lt;IMessage&gt; event here, where Apache NMS declares Listener with its own
        /// MessageListener delegate.
        /// </summary>
        event Action<IMessage> Listener;
        IMessage Receive();
    }

    public interface IPrimitiveMap
    {
        object this[string key] { get; set; }
        void SetString(string key, string value);
    }

    public interface IMessage
    {
        MsgPriority NMSPriority { get; set; }
        IPrimitiveMap Properties { get; }
    }

    public interface ITextMessage : IMessage
    {
        string Text { get; set; }
    }
}
