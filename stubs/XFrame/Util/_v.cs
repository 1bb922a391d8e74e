// Replacement of the maker's framework XFrame: XFrame.Util._v, the value checks (member set taken from the callers).
// IsNull is also the callers' extension form (value.IsNull()).
using System;
using System.Globalization;

namespace XFrame.Util
{
    public static class _v
    {
        public static bool IsNull(this object value)
        {
            return value == null || value is DBNull;
        }

        /// <summary>
        /// null、空串或只有空白
        /// </summary>
        public static bool IsEmpty(string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        public static bool IsNotEmpty(string value)
        {
            return !IsEmpty(value);
        }

        public static bool IsNumeric(string value)
        {
            decimal d;
            return decimal.TryParse(_c.IfNull(value).Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out d);
        }

        public static bool IsDate(string value)
        {
            DateTime d;
            return DateTime.TryParse(_c.IfNull(value).Trim(), out d);
        }
    }
}
