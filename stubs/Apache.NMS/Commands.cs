// Replacement of the Apache NMS client over STOMP 1.2: destinations and the text message (Apache.NMS.ActiveMQ.Commands).
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Apache.NMS.ActiveMQ.Commands
{
    public abstract class ActiveMQDestination : IDestination
    {
        /// <summary>STOMP destination, /queue/name or /topic/name.</summary>
        internal readonly string Path;
        protected ActiveMQDestination(string path) { Path = path; }
    }

    public class ActiveMQQueue : ActiveMQDestination
    {
        public ActiveMQQueue(string name) : base("/queue/" + name) { }
    }

    public class ActiveMQTopic : ActiveMQDestination
    {
        public ActiveMQTopic(string name) : base("/topic/" + name) { }
    }

    /// <summary>Message properties; they travel as STOMP headers.</summary>
    internal class PrimitiveMap : Dictionary<string, object>, IPrimitiveMap
    {
        public void SetString(string key, string value) { this[key] = value; }
    }

    public class ActiveMQTextMessage : ITextMessage
    {
        /// <summary>Redeliveries per message-id of the messages this process handed over and not yet acknowledged (STOMP only says redelivered:true).</summary>
        private static readonly ConcurrentDictionary<string, int> Redeliveries = new ConcurrentDictionary<string, int>();
        private readonly PrimitiveMap _properties = new PrimitiveMap();
        internal Connection Connection;
        internal string MessageId, AckId;
        internal bool Redelivered;

        public string Text { get; set; }
        public MsgPriority NMSPriority { get; set; }
        public IPrimitiveMap Properties { get { return _properties; } }
        public int RedeliveryCounter { get; set; }

        internal IEnumerable<KeyValuePair<string, object>> PropertyItems { get { return _properties; } }

        /// <summary>As the message is handed to the application: a redelivery counts only if it was handed over before,
        /// not when it comes back unseen from a closed subscription's prefetch.</summary>
        internal void CountRedelivery()
        {
            RedeliveryCounter = Redeliveries.AddOrUpdate(MessageId, 0, (id, n) => Redelivered ? n + 1 : n);
        }

        /// <summary>ack:client is cumulative: acknowledges every earlier message of the subscription too; ack:client-individual
        /// (IndividualAcknowledge) only this one.</summary>
        public void Acknowledge()
        {
            if (AckId == null) return;
            Connection.Send("ACK", new Dictionary<string, string> { { "id", AckId } }, null, false);
            int n;
            Redeliveries.TryRemove(MessageId, out n);
        }
    }
}
