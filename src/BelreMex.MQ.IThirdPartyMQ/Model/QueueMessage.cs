/*
 * Adds a priority level and a retry count to the base message text, both plain settable fields.
 */
namespace BelreMex.MQ.IThirdPartyMQ.Model
{
    public class QueueMessage : BaseMessage
    {
        private MessagePriority priority;
        /// <summary>
        /// Starts at zero until set.
        /// </summary>
        private int retryCount;

        public MessagePriority Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        public int RetryCount
        {
            get { return retryCount; }
            set { retryCount = value; }
        }
    }
}
