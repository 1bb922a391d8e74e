// Replacement of the maker's framework XFrame: XFrame.Util._c, the conversions (member set taken from the callers).
// IfNull/ToInt/ToDecimal are also the callers' extension forms (value.IfNull(), value.ToInt(), value.ToDecimal()).
using System;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

namespace XFrame.Util
{
    public static class _c
    {
        #region 类型转换

        /// <summary>
        /// null 与 DBNull 转为空串，其余取 ToString()
        /// </summary>
        public static string IfNull(this object value)
        {
            return value == null || value is DBNull ? "" : value.ToString();
        }

        public static string ToString(object value)
        {
            return IfNull(value);
        }

        /// <summary>
        /// 转为整数，不能转换时为 0
        /// </summary>
        public static int ToInt(this object value)
        {
            try { return Convert.ToInt32(ToDecimal(value)); }
            catch (OverflowException) { return 0; }
        }

        /// <summary>
        /// 转为数值，不能转换时为 0
        /// </summary>
        public static decimal ToDecimal(this object value)
        {
            if (value is bool) return (bool)value ? 1 : 0;
            if (value is IConvertible && !(value is string) && !(value is DBNull) && !(value is DateTime))
            {
                try { return Convert.ToDecimal(value); }
                catch (Exception) { return 0; }
            }
            decimal d;
            return decimal.TryParse(IfNull(value).Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        /// <summary>
        /// true/false，或非 0 的数值为真
        /// </summary>
        public static bool ToBoolean(object value)
        {
            if (value is bool) return (bool)value;
            bool b;
            return bool.TryParse(IfNull(value).Trim(), out b) ? b : ToDecimal(value) != 0;
        }

        /// <summary>
        /// 转为日期，不能转换时为 DateTime.MinValue
        /// </summary>
        public static DateTime ToDate(object value)
        {
            if (value is DateTime) return (DateTime)value;
            DateTime d;
            return DateTime.TryParse(IfNull(value).Trim(), out d) ? d : DateTime.MinValue;
        }

        /// <summary>
        /// 日期按格式输出为字符串，空值或非日期为空串
        /// </summary>
        public static string ToDate(object value, string format)
        {
            DateTime d = ToDate(value);
            return d == DateTime.MinValue ? "" : d.ToString(format);
        }

        /// <summary>
        /// 单引号转义（SQL 字符串）
        /// </summary>
        public static string ConvertQuotation(string text)
        {
            return IfNull(text).Replace("'", "''");
        }

        #endregion

        #region XML 序列化

        public static bool Object2XmlFile(object value, string path)
        {
            try
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(path));
                if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
                using (StreamWriter writer = new StreamWriter(path))
                {
                    new XmlSerializer(value.GetType()).Serialize(writer, value);
                }
                return true;
            }
            catch (Exception ex)
            {
                XFrame.Data.JLogger.Current.Error("保存文件失败：" + path, ex);
                return false;
            }
        }

        /// <summary>
        /// 文件不存在或内容不能读取时为 default(T)
        /// </summary>
        public static T XmlFile2Object<T>(string path)
        {
            if (!File.Exists(path)) return default(T);
            try
            {
                using (StreamReader reader = new StreamReader(path))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                XFrame.Data.JLogger.Current.Error("读取文件失败：" + path, ex);
                return default(T);
            }
        }

        #endregion
    }
}
