/*
 * Sends text messages to ActiveMQ queues and topics through the Apache NMS client. Constructors
 * fix the broker address and credentials, taking explicit arguments first and values from AmqUtils
 * otherwise. Every public send overload fills in defaults and ends in one of two private methods,
 * SendQueue or SendTopic. These receive the time to live, the synchronous or asynchronous flag and
 * any scheduling settings bundled in a MessageConfig. Each call opens its own connection, session
 * and producer, sends one message and disposes all three, so no connection state is kept between
 * sends.
 */
namespace BelreMex.MQ.ActiveMQ
{
	using Apache.NMS;
	using Apache.NMS.ActiveMQ;
	using BelreMex.MQ.IThirdPartyMQ;
	using BelreMex.MQ.IThirdPartyMQ.Model;
	using System;
	/// <summary>
	/// ActiveMQ生产者
	/// </summary>
	public class Producer : IProducer
	{
		#region 公共属性
		/// <summary>
		/// Set only by the constructors; when it ends up empty, every send returns without doing
		/// anything.
		/// </summary>
		private string _hostUrl = string.Empty;
		public string HostUrl { get { return this._hostUrl; } }

		/// <summary>
		/// The credentials are used only when both the name and the password are non-empty;
		/// otherwise the connection is opened without them.
		/// </summary>
		private string _ConnectUserName;
		public string ConnectUserName { get { return this._ConnectUserName; } set { this._ConnectUserName = value; } }

		private string _ConnectPassword;
		public string ConnectPassword { get { return this._ConnectPassword; } set { this._ConnectPassword = value; } }
		#endregion

		#region 构造函数
		/// <summary>
		/// A failure reading the host URL is thrown; failures reading the credentials are swallowed.
		/// </summary>
		public Producer()
		{
			// Can be null when the configured address is empty, which turns every later send into
			// a no-op.
			this._hostUrl = AmqUtils.HostUrl;

			try
			{
				this.ConnectUserName = AmqUtils.ConnectUserName;
				this.ConnectPassword = AmqUtils.ConnectPassword;
			}
			catch (Exception e)
			{ }
		}

		/// <summary>
		/// A null or empty hostUrl falls back to the configured address; the credentials always
		/// come from configuration, with failures swallowed as in the parameterless constructor.
		/// </summary>
		public Producer(string hostUrl)
		{
			if (!string.IsNullOrEmpty(hostUrl))
				this._hostUrl = hostUrl;
			else
				this._hostUrl = AmqUtils.HostUrl;

			try
			{
				this.ConnectUserName = AmqUtils.ConnectUserName;
				this.ConnectPassword = AmqUtils.ConnectPassword;
			}
			catch (Exception e)
			{ }
		}

		/// <summary>
		/// Each empty argument falls back to its configured value. A failure reading the host URL is
		/// thrown; one try block covers the credentials, so a failure there leaves the password unset.
		/// </summary>
		public Producer(string hostUrl, string userName, string pwd)
		{
			if (!string.IsNullOrEmpty(hostUrl))
				this._hostUrl = hostUrl;
			else
				this._hostUrl = AmqUtils.HostUrl;

			try
			{
				if (!string.IsNullOrEmpty(userName))
					this.ConnectUserName = userName;
				else
					this.ConnectUserName = AmqUtils.ConnectUserName;

				// The two credentials are resolved separately, so an explicit password can be
				// paired with the configured user name.
				if (!string.IsNullOrEmpty(pwd))
					this.ConnectPassword = pwd;
				else
					this.ConnectPassword = AmqUtils.ConnectPassword;
			}
			catch (Exception e)
			{ }
		}
		#endregion

		#region 实现IProducer
		public void SendQueue(string name, string msg)
		{
			// Messages sent without a filter carry the string default in their filter property.
			this.SendQueue(name, msg, "default");
		}

		public void SendQueue(string name, string msg, string filter)
		{
			// Defaults: persistent delivery, Normal priority and TimeSpan.MinValue as time to
			// live.
			this.SendQueue(name, msg, filter, true, MessagePriority.Normal, TimeSpan.MinValue);
		}

		public void SendQueue(string name, string msg, string filter, bool isPersistent)
		{
			this.SendQueue(name, msg, filter, isPersistent, MessagePriority.Normal, TimeSpan.MinValue);
		}

		public void SendQueue(string name, string msg, string filter, bool isPersistent, MessagePriority messagePriority)
		{
			this.SendQueue(name, msg, filter, isPersistent, messagePriority, TimeSpan.MinValue);
		}

		public void SendQueue(string name, string msg, string filter, bool isPersistent, MessagePriority messagePriority, TimeSpan timeToLive)
		{
			// Passing a MessageConfig selects the private overload rather than calling back into
			// this one; IsAsyncSend false leaves AsyncSend off on the connection factory.
			this.SendQueue(name, msg, filter, isPersistent, messagePriority, new MessageConfig { TimeToLive = timeToLive, IsAsyncSend = false });
		}

		/// <summary>
		/// Timed sends are always persistent and use Normal priority, with the same no-expiry time to
		/// live as the short overloads.
		/// </summary>
		public void SendTimmingQueue(string name, string msg, string filter, MessageTimmingConfig timmingConfig)
		{

			this.SendQueue(name, msg, filter, true, MessagePriority.Normal, new MessageConfig { TimeToLive = TimeSpan.MinValue, IsAsyncSend = false, TimmingConfig = timmingConfig });
		}


		public void AsyncSendQueue(string name, string msg)
		{
			this.AsyncSendQueue(name, msg, "default");
		}

		public void AsyncSendQueue(string name, string msg, string filter)
		{
			this.AsyncSendQueue(name, msg, filter, true, MessagePriority.Normal, TimeSpan.MinValue);
		}

		/// <summary>
		/// Same path as SendQueue, but IsAsyncSend true sets AsyncSend on the connection factory,
		/// so Send does not wait for the broker to acknowledge the message.
		/// </summary>
		public void AsyncSendQueue(string name, string msg, string filter, bool isPersistent, MessagePriority messagePriority, TimeSpan timeToLive)
		{
			this.SendQueue(name, msg, filter, isPersistent, messagePriority, new MessageConfig { TimeToLive = timeToLive, IsAsyncSend = true });
		}

		/// <summary>
		/// The topic overloads take no filter; topic messages are sent without a filter property.
		/// </summary>
		public void SendTopic(string name, string msg)
		{
			this.SendTopic(name, msg, true, MessagePriority.Normal, TimeSpan.MinValue);
		}

		public void SendTopic(string name, string msg, bool isPersistent)
		{
			this.SendTopic(name, msg, isPersistent, MessagePriority.Normal, TimeSpan.MinValue);
		}

		public void SendTopic(string name, string msg, bool isPersistent, MessagePriority messagePriority)
		{
			this.SendTopic(name, msg, isPersistent, messagePriority, TimeSpan.MinValue);
		}

		public void SendTopic(string name, string msg, bool isPersistent, MessagePriority messagePriority, TimeSpan timeToLive)
		{
			this.SendTopic(name, msg, isPersistent, messagePriority, new MessageConfig { TimeToLive = timeToLive, IsAsyncSend = false });
		}

		public void SendTimmingTopic(string name, string msg, string filter, MessageTimmingConfig timmingConfig)
		{
			this.SendTopic(name, msg, true, MessagePriority.Normal, new MessageConfig { TimeToLive = TimeSpan.MinValue, IsAsyncSend = false, TimmingConfig = timmingConfig });
		}

		public void AsyncSendTopic(string name, string msg)
		{
			this.AsyncSendTopic(name, msg, true, MessagePriority.Normal, TimeSpan.MinValue);
		}

		public void AsyncSendTopic(string name, string msg, bool isPersistent, MessagePriority messagePriority, TimeSpan timeToLive)
		{
			this.SendTopic(name, msg, isPersistent, messagePriority, new MessageConfig { TimeToLive = timeToLive, IsAsyncSend = true });
		}
		#endregion

		#region 私有
		/// <summary>
		/// Shared by every queue overload: it builds a text message carrying msg and the filter
		/// property, adds scheduling properties when config.TimmingConfig is set, maps the priority
		/// to NMS and sends with the chosen delivery mode and config.TimeToLive.
		/// </summary>
		private void SendQueue(string name, string msg, string filter, bool isPersistent, MessagePriority messagePriority, MessageConfig config)
		{
			// An empty address returns silently instead of throwing, so the caller sees no error
			// and no message is sent.
			if (string.IsNullOrEmpty(this._hostUrl))
				return;

			// A new factory per call carries this send's AsyncSend setting without affecting other
			// sends.
			IConnectionFactory connectionFactory = new ConnectionFactory(this._hostUrl) { AsyncSend = config.IsAsyncSend };
			using (IConnection connection = (!string.IsNullOrEmpty(this.ConnectUserName) && !string.IsNullOrEmpty(this.ConnectPassword)) ? connectionFactory.CreateConnection(this.ConnectUserName, this.ConnectPassword) : connectionFactory.CreateConnection())
			{
				using (ISession session = connection.CreateSession())
				{
					using (Apache.NMS.IMessageProducer producer = session.CreateProducer(new Apache.NMS.ActiveMQ.Commands.ActiveMQQueue(name)))
					{
						ITextMessage message = producer.CreateTextMessage();
						message.Text = msg;
						message.Properties.SetString("filter", filter);


						// A non-empty Cron wins: Delay, Period and Repeat are then not written at
						// all.
						if (config.TimmingConfig != null)
						{
							if (!string.IsNullOrEmpty(config.TimmingConfig.Cron))
								message.Properties["AMQ_SCHEDULED_CRON"] = config.TimmingConfig.Cron;//定时、延时、循环、间隔

							else
							{
								if (config.TimmingConfig.Delay != null)
								{
									message.Properties["AMQ_SCHEDULED_DELAY"] = config.TimmingConfig.Delay;

									// Adds the delay to the current UTC time in milliseconds since
									// the Unix epoch; at 1,000,000 ms with Delay 5,000 the value
									// is 1,005,000. Only queue sends write this property.
									message.Properties["_AMQ_SCHED_DELIVERY"] = (long)new TimeSpan(DateTime.UtcNow.Ticks - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks).TotalMilliseconds + config.TimmingConfig.Delay;
								}

								if (config.TimmingConfig.Period != null)
									message.Properties["AMQ_SCHEDULED_PERIOD"] = config.TimmingConfig.Period;

								if (config.TimmingConfig.Repeat != null)
									message.Properties["AMQ_SCHEDULED_REPEAT"] = config.TimmingConfig.Repeat;
							}
						}

						// Non-persistent unless isPersistent is true.
						MsgDeliveryMode msgDeliveryMode = MsgDeliveryMode.NonPersistent;
						if (isPersistent)
							msgDeliveryMode = MsgDeliveryMode.Persistent;

						// Default used when messagePriority matches no case below.
						MsgPriority priority = MsgPriority.Normal;

						// Any value not listed leaves priority at Normal. The
						// pairing of names here is the inverse of AmqUtils.PriorityMapping and
						// must be changed together with it.
						switch (messagePriority)
						{
							case MessagePriority.Lowest: priority = MsgPriority.Lowest; break;
							case MessagePriority.VeryLow: priority = MsgPriority.VeryLow; break;
							case MessagePriority.Low: priority = MsgPriority.Low; break;
							case MessagePriority.AboveLow: priority = MsgPriority.AboveLow; break;
							case MessagePriority.BelowNormal: priority = MsgPriority.BelowNormal; break;
							case MessagePriority.Normal: priority = MsgPriority.Normal; break;
							case MessagePriority.AboveNormal: priority = MsgPriority.AboveNormal; break;
							case MessagePriority.High: priority = MsgPriority.High; break;
							case MessagePriority.VeryHigh: priority = MsgPriority.VeryHigh; break;
							case MessagePriority.Highest: priority = MsgPriority.Highest; break;
						}

						// After Send returns, the using blocks dispose the producer, then the
						// session, then the connection.
						producer.Send(message, msgDeliveryMode, priority, config.TimeToLive);
					}
				}
			}
		}

		/// <summary>
		/// Matches SendQueue step for step, except that the destination is a topic, no filter
		/// property is set and no _AMQ_SCHED_DELIVERY time is computed for a delay.
		/// </summary>
		private void SendTopic(string name, string msg, bool isPersistent, MessagePriority messagePriority, MessageConfig config)
		{
			if (string.IsNullOrEmpty(this._hostUrl))
				return;

			IConnectionFactory connectionFactory = new ConnectionFactory(this._hostUrl) { AsyncSend = config.IsAsyncSend };
			using (IConnection connection = (!string.IsNullOrEmpty(this.ConnectUserName) && !string.IsNullOrEmpty(this.ConnectPassword)) ? connectionFactory.CreateConnection(this.ConnectUserName, this.ConnectPassword) : connectionFactory.CreateConnection())
			{
				using (ISession session = connection.CreateSession())
				{
					using (Apache.NMS.IMessageProducer producer = session.CreateProducer(new Apache.NMS.ActiveMQ.Commands.ActiveMQTopic(name)))
					{
						ITextMessage message = producer.CreateTextMessage();
						message.Text = msg;
						if (config.TimmingConfig != null)
						{
							if (!string.IsNullOrEmpty(config.TimmingConfig.Cron))
								message.Properties["AMQ_SCHEDULED_CRON"] = config.TimmingConfig.Cron;//定时、延时、循环、间隔

							else
							{
								if (config.TimmingConfig.Delay != null)
									message.Properties["AMQ_SCHEDULED_DELAY"] = config.TimmingConfig.Delay;

								if (config.TimmingConfig.Period != null)
									message.Properties["AMQ_SCHEDULED_PERIOD"] = config.TimmingConfig.Period;

								if (config.TimmingConfig.Repeat != null)
									message.Properties["AMQ_SCHEDULED_REPEAT"] = config.TimmingConfig.Repeat;
							}
						}

						MsgDeliveryMode msgDeliveryMode = MsgDeliveryMode.NonPersistent;
						if (isPersistent)
							msgDeliveryMode = MsgDeliveryMode.Persistent;

						// Same mapping as in SendQueue; any value not listed stays Normal.
						MsgPriority priority = MsgPriority.Normal;

						switch (messagePriority)
						{
							case MessagePriority.Lowest: priority = MsgPriority.Lowest; break;
							case MessagePriority.VeryLow: priority = MsgPriority.VeryLow; break;
							case MessagePriority.Low: priority = MsgPriority.Low; break;
							case MessagePriority.AboveLow: priority = MsgPriority.AboveLow; break;
							case MessagePriority.BelowNormal: priority = MsgPriority.BelowNormal; break;
							case MessagePriority.Normal: priority = MsgPriority.Normal; break;
							case MessagePriority.AboveNormal: priority = MsgPriority.AboveNormal; break;
							case MessagePriority.High: priority = MsgPriority.High; break;
							case MessagePriority.VeryHigh: priority = MsgPriority.VeryHigh; break;
							case MessagePriority.Highest: priority = MsgPriority.Highest; break;
						}

						producer.Send(message, msgDeliveryMode, priority, config.TimeToLive);
					}
				}
			}
		}
		#endregion
	}
}
