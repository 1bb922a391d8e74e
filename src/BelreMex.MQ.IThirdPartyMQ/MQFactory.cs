using BelreMex.MQ.IThirdPartyMQ.Model;

namespace BelreMex.MQ.IThirdPartyMQ
{
    /// <summary>
    /// 收到消息后，返回是否签收操作
    /// </summary>
    /// <param name="queueMsg">接收到的消息</param>
    public delegate bool ReceiveSignRequired(QueueMessage queueMsg);
}
