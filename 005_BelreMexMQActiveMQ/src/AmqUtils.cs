using System;
using System.Configuration;
using Apache.NMS;
using BelreMex.MQ.IThirdPartyMQ;
using BelreMex.MQ.IThirdPartyMQ.Model;

namespace BelreMex.MQ.ActiveMQ
{
    /// <summary>
    /// Reads broker settings from Config\System.config under the application base directory and
    /// caches them in static fields.
    /// </summary>
    public class AmqUtils
    {
        private static string hostUrl = null;
        private static string userName = null;
        private static string password = null;

        public static string HostUrl
        {
            get
            {
                // The cache is only kept when the value is non-empty, so an empty or missing
                // setting causes the file to be read again on every access.
                if (string.IsNullOrEmpty(hostUrl))
                {

                    try
                    {
                        string file = AppDomain.CurrentDomain.BaseDirectory + "Config\\System.config";
                        ExeConfigurationFileMap exeConfigurationFileMap = new ExeConfigurationFileMap();
                        exeConfigurationFileMap.ExeConfigFilename = file;
                        Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(exeConfigurationFileMap, ConfigurationUserLevel.None);
                        var val = configuration.AppSettings.Settings["activemq_host_url"];
                        // If the key is absent, val is null. The resulting exception is caught and
                        // turns into an empty result.
                        if (!string.IsNullOrEmpty(val.Value))
                        {
                            hostUrl = val.Value;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure, such as a missing file or key, yields an empty string
                        // rather than an exception.
                        hostUrl = string.Empty;
                    }
                }
                return hostUrl;
            }
        }

        public static string ConnectUserName
        {
            get
            {
                if (string.IsNullOrEmpty(userName))
                {

                    try
                    {
                        string file = AppDomain.CurrentDomain.BaseDirectory + "Config\\System.config";
                        ExeConfigurationFileMap exeConfigurationFileMap = new ExeConfigurationFileMap();
                        exeConfigurationFileMap.ExeConfigFilename = file;
                        Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(exeConfigurationFileMap, ConfigurationUserLevel.None);
                        var val = configuration.AppSettings.Settings["activemq_user_name"];
                        if (!string.IsNullOrEmpty(val.Value))
                        {
                            userName = val.Value;
                        }
                    }
                    catch (Exception ex)
                    {
                        userName = string.Empty;
                    }
                }
                return userName;
            }
        }

        public static string ConnectPassword
        {
            get
            {
                if (string.IsNullOrEmpty(password))
                {

                    try
                    {
                        string file = AppDomain.CurrentDomain.BaseDirectory + "Config\\System.config";
                        ExeConfigurationFileMap exeConfigurationFileMap = new ExeConfigurationFileMap();
                        exeConfigurationFileMap.ExeConfigFilename = file;
                        Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(exeConfigurationFileMap, ConfigurationUserLevel.None);
                        var val = configuration.AppSettings.Settings["activemq_user_pwd"];
                        if (!string.IsNullOrEmpty(val.Value))
                        {
                            password = val.Value;
                        }
                    }
                    catch (Exception ex)
                    {
                        password = string.Empty;
                    }
                }
                return password;
            }
        }

        /// <summary>
        /// Maps an NMS priority to the library's priority. Any unlisted value becomes MaxPriority.
        /// </summary>
        public static MessagePriority PriorityMapping(MsgPriority msgPriority)
        {
            switch (msgPriority)
            {
                case MsgPriority.Lowest: return MessagePriority.LowestPriority;
                case MsgPriority.VeryLow: return MessagePriority.FifthHighestPriority;
                case MsgPriority.Low: return MessagePriority.FifthLowestPriority;
                case MsgPriority.AboveLow: return MessagePriority.FourthHighestPriority;
                case MsgPriority.BelowNormal: return MessagePriority.FourthLowestPriority;
                case MsgPriority.Normal: return MessagePriority.ThirdHighestPriority;
                case MsgPriority.AboveNormal: return MessagePriority.ThirdLowestPriority;
                case MsgPriority.High: return MessagePriority.SecondHighestPriority;
                case MsgPriority.VeryHigh: return MessagePriority.SecondLowestPriority;
                case MsgPriority.Highest: return MessagePriority.HighestPriority;
                default: return MessagePriority.MaxPriority;
            }
        }
    }
}
