/*
 * Groups send settings for one message: a timing schedule, a time-to-live span and an async-send
 * flag, each a plain property with no checks.
 */
using System;

namespace BelreMex.MQ.IThirdPartyMQ.Model
{
    /// <summary>
    /// 消息配置类
    /// </summary>
    public class MessageConfig
    {
        /// <summary>
        /// Stays null unless assigned, since nothing here sets it.
        /// </summary>
        private MessageTimmingConfig timmingConfig;
        /// <summary>
        /// Defaults to TimeSpan.Zero when never assigned.
        /// </summary>
        private TimeSpan timeToLive;
        private Boolean isAsyncSend;
        public MessageTimmingConfig TimmingConfig
        {
            get { return timmingConfig; }
            set { timmingConfig = value; }
        }

        /// <summary>
        /// 设置存活期
        /// </summary>
        public TimeSpan TimeToLive
        {
            get { return timeToLive; }
            set { timeToLive = value; }
        }

        /// <summary>
        /// 异步发送
        /// </summary>
        public Boolean IsAsyncSend
        {
            get { return isAsyncSend; }
            set { isAsyncSend = value; }
        }
    }
}
