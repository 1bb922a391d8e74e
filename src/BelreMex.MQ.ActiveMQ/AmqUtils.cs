/*
 * Reads the ActiveMQ broker address, user name and password from the Config\System.config file
 * under the application's base directory, caching each in a static field, and converts NMS message
 * priorities to the library's own priority values. Each property opens the file on its own the
 * first time it is read. It keeps the first non-empty value for the rest of the process, so later
 * edits to the file are not seen. The address property throws when reading fails, while the two
 * credential properties turn any failure into an empty string.
 */
using System;
using System.Configuration;
using Apache.NMS;
using BelreMex.MQ.IThirdPartyMQ;
using BelreMex.MQ.IThirdPartyMQ.Model;

namespace BelreMex.MQ.ActiveMQ
{
    public class AmqUtils
    {
        /// <summary>
        /// Shared by every caller in the process; null until a property finds a non-empty value,
        /// and never reset afterwards.
        /// </summary>
        private static string hostUrl = null;
        private static string userName = null;
        private static string password = null;

        public static string HostUrl
        {
            get
            {
                // The cache test is emptiness, not null: a key that exists with an empty value
                // leaves hostUrl null, so every later read opens the file again and returns null.
                if (string.IsNullOrEmpty(hostUrl))
                {

                    try
                    {
                        // The path is built from the base directory of the running application
                        // domain, so it follows the host process rather than the current working
                        // directory.
                        string file = AppDomain.CurrentDomain.BaseDirectory + "Config\\System.config";
                        ExeConfigurationFileMap exeConfigurationFileMap = new ExeConfigurationFileMap();
                        exeConfigurationFileMap.ExeConfigFilename = file;
                        Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(exeConfigurationFileMap, ConfigurationUserLevel.None);
                        var val = configuration.AppSettings.Settings["activemq_host_url"];
                        // If the key is absent, val is null. The resulting exception is caught and
                        // thrown on with the setting it concerns.
                        if (!string.IsNullOrEmpty(val.Value))
                        {
                            hostUrl = val.Value;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure, such as a missing file or key, is thrown on to the caller
                        // rather than yielding an empty address.
                        throw new ConfigurationErrorsException("消息队列地址读取失败：Config\\System.config 的 activemq_host_url", ex);
                    }
                }
                return hostUrl;
            }
        }

        public static string ConnectUserName
        {
            get
            {
                // As with the address, only a non-empty value is cached; after a failure the field
                // holds an empty string, which fails this test, so the next read tries the file
                // again.
                if (string.IsNullOrEmpty(userName))
                {

                    try
                    {
                        string file = AppDomain.CurrentDomain.BaseDirectory + "Config\\System.config";
                        ExeConfigurationFileMap exeConfigurationFileMap = new ExeConfigurationFileMap();
                        exeConfigurationFileMap.ExeConfigFilename = file;
                        Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(exeConfigurationFileMap, ConfigurationUserLevel.None);
                        var val = configuration.AppSettings.Settings["activemq_user_name"];
                        // A missing activemq_user_name key makes val null and this line throw; the
                        // catch below absorbs it.
                        if (!string.IsNullOrEmpty(val.Value))
                        {
                            userName = val.Value;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures are not reported: callers get an empty name, and Producer then
                        // connects without credentials, since it uses them only when name and
                        // password are both non-empty.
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
                        // Same handling as the user name: an empty password also makes Producer
                        // open its connection without credentials.
                        password = string.Empty;
                    }
                }
                return password;
            }
        }

        /// <summary>
        /// Maps an NMS priority to the library's priority. Any unlisted value becomes Normal.
        /// </summary>
        public static MessagePriority PriorityMapping(MsgPriority msgPriority)
        {
            switch (msgPriority)
            {
                case MsgPriority.Lowest: return MessagePriority.Lowest;
                case MsgPriority.VeryLow: return MessagePriority.VeryLow;
                case MsgPriority.Low: return MessagePriority.Low;
                case MsgPriority.AboveLow: return MessagePriority.AboveLow;
                case MsgPriority.BelowNormal: return MessagePriority.BelowNormal;
                case MsgPriority.Normal: return MessagePriority.Normal;
                case MsgPriority.AboveNormal: return MessagePriority.AboveNormal;
                case MsgPriority.High: return MessagePriority.High;
                case MsgPriority.VeryHigh: return MessagePriority.VeryHigh;
                case MsgPriority.Highest: return MessagePriority.Highest;
                default: return MessagePriority.Normal;
            }
        }
    }
}
