/*
 * Holds a message's text body, which QueueMessage extends with priority and retry count.
 */
namespace BelreMex.MQ.IThirdPartyMQ.Model
{
    /// <summary>
    /// 消息基类
    /// </summary>
    public class BaseMessage
    {
        private string msg;
        public string Msg
        {
            get { return msg; }
            set { msg = value; }
        }
    }
}
