/*
 * Holds the schedule for a timed message: an optional delay and an optional period in
 * milliseconds, an optional repeat count and a cron string. A null field means that value was
 * never set, and the setters take any value without checks.
 */
using System;

namespace BelreMex.MQ.IThirdPartyMQ.Model
{
    /// <summary>
    /// 定时消息配置
    /// </summary>
    public class MessageTimmingConfig
    {
        /// <summary>
        /// Nullable, so an unset delay can be told apart from a delay of zero.
        /// </summary>
        private Nullable<long> delay;
        private Nullable<long> period;
        private Nullable<int> repeat;
        private string cron;

        /// <summary>
        /// 延迟时间(毫秒)
        /// </summary>
        public Nullable<long> Delay
        {
            get { return delay; }
            set { delay = value; }
        }

        /// <summary>
        /// 投递时间间隔(毫秒)
        /// </summary>
        public Nullable<long> Period
        {
            get { return period; }
            set { period = value; }
        }

        /// <summary>
        /// 重复次数（周期消息专用）
        /// </summary>
        public Nullable<int> Repeat
        {
            get { return repeat; }
            set { repeat = value; }
        }

        /// <summary>
        /// cron表达式（不同MQ配置不同）
        /// </summary>
        public string Cron
        {
            get { return cron; }
            set { cron = value; }
        }
    }
}
