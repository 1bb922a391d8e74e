/*
 * Names ten integer priority levels, 0 through 9 in rising order, so casting High to int gives 7.
 */
namespace BelreMex.MQ.IThirdPartyMQ.Model
{
    /// <summary>
    /// 消息的优先级，范围0-9。0为最低优先级，9为最高优先级。优先级为0-4的消息，表达一种“非紧急”的概念，优先级为5-9的消息，表达一种“紧急”的概念
    /// </summary>
    public enum MessagePriority : int
    {
        Lowest=0,
        VeryLow=1,
        Low=2,
        AboveLow=3,
        BelowNormal=4,
        Normal=5,
        AboveNormal=6,
        High=7,
        VeryHigh=8,
        Highest=9
    }
}
