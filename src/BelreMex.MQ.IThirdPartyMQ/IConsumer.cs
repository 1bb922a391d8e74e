using BelreMex.MQ.IThirdPartyMQ.Model;
namespace BelreMex.MQ.IThirdPartyMQ
{
    /// <summary>
    /// 消息收听者
    /// </summary>
    public interface IConsumer
    {
        /// <summary>
        /// 连接
        /// </summary>
        string HostUrl { get; set; }

        /// <summary>
        /// 初始化队列
        /// </summary>
        void ListenQueue(ReceiveSignRequired onReceive);
        /// <summary>
        /// 初始化队列
        /// </summary>
        void ListenQueue(string filter, ReceiveSignRequired onReceive);


        /// <summary>
        /// 初始化话题
        /// </summary>
        void ListenTopic(string filter, ReceiveSignRequired onReceive);

        /// <summary>
        /// 关闭连接
        /// </summary>
        void CloseConnection();
    }
}
