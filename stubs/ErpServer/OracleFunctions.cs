// Stand-in for the ERP servers: the Oracle functions the client's SQL fragments (strwhere / orderBy) use, as
// SQLite functions. Every SQLiteFunction subclass with [SQLiteFunction] in this assembly is registered, so a
// function another area needs is one more class in its own file.
using System;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ErpServer
{
    internal static class OracleFunctions
    {
        private static bool _registered;

        public static void Register()
        {
            lock (typeof(OracleFunctions))
            {
                if (_registered)
                {
                    return;
                }
                foreach (Type t in typeof(OracleFunctions).Assembly.GetTypes()
                    .Where(t => typeof(SQLiteFunction).IsAssignableFrom(t) && t.IsDefined(typeof(SQLiteFunctionAttribute), false)))
                {
                    SQLiteFunction.RegisterFunction(t);
                }
                _registered = true;
            }
        }
    }

    /// <summary>
    /// nlssort(x, 'NLS_SORT=SCHINESE_PINYIN_M'): a sort key in pinyin order. GBK orders the common Chinese
    /// characters by pinyin, so the key is the text's GBK bytes in hex.
    /// </summary>
    [SQLiteFunction(Name = "nlssort", Arguments = -1, FuncType = FunctionType.Scalar)]
    public class NlsSortFunction : SQLiteFunction
    {
        private static readonly Encoding Gbk = Encoding.GetEncoding(936);

        public override object Invoke(object[] args)
        {
            if (args.Length == 0 || args[0] == null || args[0] is DBNull)
            {
                return null;
            }
            return BitConverter.ToString(Gbk.GetBytes(Convert.ToString(args[0], CultureInfo.InvariantCulture))).Replace("-", "");
        }
    }

    /// <summary>
    /// to_char(x [, format]): a date (stored as text) in an Oracle format such as 'yyyy-mm-dd hh24:mi:ss';
    /// anything else as text.
    /// </summary>
    [SQLiteFunction(Name = "to_char", Arguments = -1, FuncType = FunctionType.Scalar)]
    public class ToCharFunction : SQLiteFunction
    {
        private static readonly Regex Token = new Regex("yyyy|yy|mm|dd|hh24|hh12|hh|mi|ss|\"[^\"]*\"|[a-z]", RegexOptions.IgnoreCase);

        public override object Invoke(object[] args)
        {
            if (args.Length == 0 || args[0] == null || args[0] is DBNull)
            {
                return null;
            }
            DateTime date;
            if (args.Length > 1 && args[1] is string && DateTime.TryParse(Convert.ToString(args[0], CultureInfo.InvariantCulture),
                CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return date.ToString(NetFormat((string)args[1]), CultureInfo.InvariantCulture);
            }
            return Convert.ToString(args[0], CultureInfo.InvariantCulture);
        }

        private static string NetFormat(string oracle)
        {
            StringBuilder sb = new StringBuilder();
            int last = 0;
            foreach (Match m in Token.Matches(oracle))
            {
                sb.Append(Literal(oracle.Substring(last, m.Index - last)));
                switch (m.Value.ToLowerInvariant())
                {
                    case "yyyy": sb.Append("yyyy"); break;
                    case "yy": sb.Append("yy"); break;
                    case "mm": sb.Append("MM"); break;
                    case "dd": sb.Append("dd"); break;
                    case "hh24": sb.Append("HH"); break;
                    case "hh12":
                    case "hh": sb.Append("hh"); break;
                    case "mi": sb.Append("mm"); break;
                    case "ss": sb.Append("ss"); break;
                    default: sb.Append(Literal(m.Value.Trim('"'))); break;
                }
                last = m.Index + m.Length;
            }
            sb.Append(Literal(oracle.Substring(last)));
            return sb.ToString();
        }

        private static string Literal(string s)
        {
            return s.Length == 0 ? s : "'" + s.Replace("'", "\\'") + "'";
        }
    }

    /// <summary>
    /// regexp_replace(source, pattern [, replacement]): every match replaced (Oracle's \1 back-references become $1).
    /// </summary>
    [SQLiteFunction(Name = "regexp_replace", Arguments = -1, FuncType = FunctionType.Scalar)]
    public class RegexpReplaceFunction : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args.Length < 2 || args[0] == null || args[0] is DBNull)
            {
                return null;
            }
            string replacement = args.Length > 2 && !(args[2] is DBNull) ? Convert.ToString(args[2], CultureInfo.InvariantCulture) : "";
            return Regex.Replace(Convert.ToString(args[0], CultureInfo.InvariantCulture), Convert.ToString(args[1], CultureInfo.InvariantCulture),
                Regex.Replace(replacement.Replace("$", "$$"), @"\\(\d)", "$$$1"));
        }
    }
}
