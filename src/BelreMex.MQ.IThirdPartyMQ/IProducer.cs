using BelreMex.MQ.IThirdPartyMQ.Model;
using System;
namespace BelreMex.MQ.IThirdPartyMQ
{
    /// <summary>
    /// Each overload of SendQueue and SendTopic adds one parameter to the previous one: filter,
    /// then isPersistent, then messagePriority, then timeToLive. Values that a shorter overload
    /// omits are left to the implementation. The same holds for the async variants, but they skip
    /// some steps: AsyncSendQueue has no overload with only filter and isPersistent. AsyncSendTopic
    /// goes straight from two parameters to five. Topic sends take a filter only in the timed form,
    /// SendTimmingTopic. Queue sends accept a filter in every overload except the two-argument
    /// ones. All methods return void, so neither the sync nor the async forms report success or
    /// failure through this contract. Priority is ranked from low to high, so High (7) outranks
    /// Normal (5). The timed forms take a MessageTimmingConfig instead of persistence, priority and
    /// time-to-live. Its Delay and Period are in milliseconds, and Repeat applies only to periodic
    /// delivery.
    /// </summary>
    public interface IProducer
    {
        /// <summary>
        /// This interface only reads HostUrl, whereas IConsumer declares it with a setter.
        /// Implementations must supply the address by other means, such as a constructor.
        /// </summary>
        string HostUrl { get; }
        /// <summary>
        /// 发送消息到队列
        /// </summary>
        /// <param name="name">队列名</param>
        /// <param name="msg">消息内容</param>
        void SendQueue(string name, string msg);

        /// <summary>
        /// 发送消息到队列带过滤器
        /// </summary>
        /// <param name="name">队列名</param>
        /// <param name="msg">消息内容</param>
        /// <param name="filter">过滤器</param>
        void SendQueue(string name, string msg, string filter);

        /// <summary>
        /// 发送消息到队列带过滤器
        /// </summary>
        /// <param name="name">队列名</param>
        /// <param name="msg">消息内容</param>
        /// <param name="filter">过滤器</param>
        /// <param name="isPersistent">是否持久化</param>
        void SendQueue(string name, string msg, string filter, Boolean isPersistent);

        /// <summary>
        /// 发送消息到队列带过滤器和优先级
        /// </summary>
        /// <param name="name">队列名</param>
        /// <param name="msg">消息内容</param>
        /// <param name="filter">过滤器</param>
        /// <param name="isPersistent">是否持久化</param>
        /// <param name="messagePriority">消息优先级（由低到高）</param>
        void SendQueue(string name, string msg, string filter, Boolean isPersistent, MessagePriority messagePriority);

        /// <summary>
        /// 发送消息到队列带过滤器和优先级
        /// </summary>
        /// <param name="name">队列名</param>
        /// <param name="msg">消息内容</param>
        /// <param name="filter">过滤器</param>
        /// <param name="isPersistent">是否持久化</param>
        /// <param name="messagePriority">消息优先级（由低到高）</param>
        /// <param name="timeToLive">消息的存活时间</param>
        void SendQueue(string name, string msg, string filter, Boolean isPersistent, MessagePriority messagePriority, TimeSpan timeToLive);

        /// <summary>
        /// 发送定时消息到队列
        /// </summary>
        /// <param name="name">队列名</param>
        /// <param name="msg">消息</param>
        /// <param name="filter">过滤器</param>
        /// <param name="timmingConfig">定时配置</param>
        void SendTimmingQueue(string name, string msg, string filter, MessageTimmingConfig timmingConfig);

        /// <summary>
        /// 异步发送消息到队列
        /// </summary>
        /// <param name="name">队列名</param>
        /// <param name="msg">消息内容</param>
        void AsyncSendQueue(string name, string msg);

        /// <summary>
        /// 异步发送消息到队列
        /// </summary>
        /// <param name="name">队列名</param>
        /// <param name="msg">消息内容</param>
        /// <param name="filter">过滤器</param>
        void AsyncSendQueue(string name, string msg, string filter);

        /// <summary>
        /// 异步发送消息到队列带过滤器和优先级
        /// </summary>
        /// <param name="name">队列名</param>
        /// <param name="msg">消息内容</param>
        /// <param name="filter">过滤器</param>
        /// <param name="isPersistent">是否持久化</param>
        /// <param name="messagePriority">消息优先级（由低到高）</param>
        /// <param name="timeToLive">消息的存活时间</param>
        void AsyncSendQueue(string name, string msg, string filter, Boolean isPersistent, MessagePriority messagePriority, TimeSpan timeToLive);

        /// <summary>
        /// 异步发送消息到话题
        /// </summary>
        /// <param name="name">话题名</param>
        /// <param name="msg">消息内容</param>
        void AsyncSendTopic(string name, string msg);

        /// <summary>
        /// 异步发送消息到话题
        /// </summary>
        /// <param name="name">话题名</param>
        /// <param name="msg">消息内容</param>
        /// <param name="isPersistent">是否持久化</param>
        /// <param name="messagePriority">消息优先级（由低到高）</param>
        /// <param name="timeToLive">消息的存活时间</param>
        void AsyncSendTopic(string name, string msg, Boolean isPersistent, MessagePriority messagePriority, TimeSpan timeToLive);

        /// <summary>
        /// 发送消息到话题
        /// </summary>
        /// <param name="name">话题名</param>
        /// <param name="msg">消息内容</param>
        void SendTopic(string name, string msg);

        /// <summary>
        /// 发送消息到话题
        /// </summary>
        /// <param name="name">话题名</param>
        /// <param name="msg">消息内容</param>
        /// <param name="isPersistent">是否持久化</param>
        void SendTopic(string name, string msg, Boolean isPersistent);

        /// <summary>
        /// 发送消息到话题
        /// </summary>
        /// <param name="name">话题名</param>
        /// <param name="msg">消息内容</param>
        /// <param name="isPersistent">是否持久化</param>
        /// <param name="messagePriority">消息优先级（由低到高）</param>
        void SendTopic(string name, string msg, Boolean isPersistent, MessagePriority messagePriority);

        /// <summary>
        /// 发送消息到话题
        /// </summary>
        /// <param name="name">话题名</param>
        /// <param name="msg">消息内容</param>
        /// <param name="isPersistent">是否持久化</param>
        /// <param name="messagePriority">消息优先级（由低到高）</param>
        /// <param name="timeToLive">消息的存活时间</param>
        void SendTopic(string name, string msg, Boolean isPersistent, MessagePriority messagePriority, TimeSpan timeToLive);

        /// <summary>
        /// 发送定时消息到话题
        /// </summary>
        /// <param name="name">话题名</param>
        /// <param name="msg">消息</param>
        /// <param name="filter">过滤器</param>
        /// <param name="timmingConfig">定时配置</param>
        void SendTimmingTopic(string name, string msg, string filter, MessageTimmingConfig timmingConfig);
    }
}
