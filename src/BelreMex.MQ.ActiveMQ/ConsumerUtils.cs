/*
 * Decides whether the current local time falls inside a configured daily window, defaulting to
 * 07:30 through 22:30 when either key is absent or empty.
 */
using System;
using System.Configuration;
using Apache.NMS;
using BelreMex.MQ.IThirdPartyMQ;
using BelreMex.MQ.IThirdPartyMQ.Model;

namespace BelreMex.MQ.ActiveMQ
{
	public class ConsumerUtils
	{
		public static bool IsRushHour
		{ 
			get
			{
				var begin = "07:30";
				var end = "22:30";
				// The file is opened on every read of the property, so edits to rush_hour_begin
				// and rush_hour_end apply without a restart.
				string file = AppDomain.CurrentDomain.BaseDirectory + "Config\\System.config";
				ExeConfigurationFileMap exeConfigurationFileMap = new ExeConfigurationFileMap();
				exeConfigurationFileMap.ExeConfigFilename = file;
				Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(exeConfigurationFileMap, ConfigurationUserLevel.None);

				var rush_hour_begin = configuration.AppSettings.Settings["rush_hour_begin"];
				if (rush_hour_begin != null && !string.IsNullOrEmpty(rush_hour_begin.Value))
				{
					begin = rush_hour_begin.Value;
				}

				var rush_hour_end = configuration.AppSettings.Settings["rush_hour_end"];
				if (rush_hour_end != null && !string.IsNullOrEmpty(rush_hour_end.Value))
				{
					end = rush_hour_end.Value;
				}

                // A time-only string parses to that time on today's date; a value that does not
                // parse throws FormatException.
                DateTime beginTime = Convert.ToDateTime(begin);
                DateTime endTime = Convert.ToDateTime(end);
                DateTime now = DateTime.Now;

                // Both ends are inclusive and the window does not wrap past midnight, so begin
                // must be earlier than end; with the defaults 22:30:00 is inside and 23:00 is not.
                return DateTime.Compare(now, beginTime) >= 0 && DateTime.Compare(now, endTime) <= 0;
			}
		}
	}
}
