/*
 * Static string helpers: half-width/full-width conversion, DES encryption to and from Base64,
 * digit checks, substring search and counting, removal of characters and keywords from input,
 * mapping characters to letters through byte ranges, and Base64 of code page 54936 bytes. The
 * methods are independent apart from IsDouble calling IsInteger, one GetStringCount calling
 * GetArrayString, and the one-argument DES methods delegating to the keyed ones. Several methods
 * catch exceptions and return "" or the input instead of throwing.
 */
using System;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.IO;
namespace Zenberex.VCS_SAAS.Common
{

    /// <summary>
    /// 判断字符串函数集
    /// </summary>
    public class StringerHelp
    {
        /// <summary>
        /// 半角转全角
        /// </summary>
        /// <param name="s">需要转全角的字符串</param>
        /// <returns>全角字符串</returns>
        public static string ToSBCCase(string s)
        {
            // Space becomes U+3000; U+0021 to U+007E move up by 0xFEE0, e.g. 'A' U+0041 has low
            // byte 0x41, which becomes 0x21 with high byte 0xFF, giving U+FF21; all other
            // characters stay as they are.
            char[] sArray = s.ToCharArray();
            for (int i = 0; i < sArray.Length; i++)
            {
                if (sArray[i] == ' ')
                {
                    sArray[i] = '\u3000';
                    continue;
                }
                // Encoding.Unicode is UTF-16 little-endian, so bArray[0] is the low byte and
                // bArray[1] the high byte.
                byte[] bArray = System.Text.Encoding.Unicode.GetBytes(sArray, i, 1);
                if ((bArray.Length == 2) && (bArray[1] == 0) && (bArray[0] > 32) && (bArray[0] < 127))
                {
                    bArray[0] -= 32;
                    bArray[1] = 0xff;
                    sArray[i] = System.Text.Encoding.Unicode.GetChars(bArray)[0];
                }
            }
            return new string(sArray);
        }


        /// <summary>
        /// 全角转半角
        /// </summary>
        /// <param name="s">需要转半角的字符串</param>
        /// <returns>半角字符串.</returns>
        public static string ToDBCCase(string s)
        {
            // Reverse of ToSBCCase: U+3000 becomes a space and U+FF01 to U+FF5E move down by
            // 0xFEE0, e.g. U+FF21 has low byte 0x21 plus 32 = 0x41, giving 'A'.
            char[] array = s.ToCharArray();
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] == '\u3000')
                {
                    array[i] = ' ';
                    continue;
                }
                byte[] bArray = System.Text.Encoding.Unicode.GetBytes(array, i, 1);
                if ((bArray.Length == 2) && (bArray[1] == 0xff) && (bArray[0] > 0) && (bArray[0] < 0x5f))
                {
                    bArray[0] += 32;
                    bArray[1] = 0;
                    array[i] = System.Text.Encoding.Unicode.GetChars(bArray)[0];
                }
            }
            return new string(array);
        }
        /// <summary>
        /// 加密字符串(使用默认密钥)
        /// </summary>
        /// <param name="srcText">待加密字符串</param>
        /// <returns>加密后字符串</returns>
        public static string DesEncrypt(string srcText)
        {
            return DesEncrypt(srcText, "YOUR_DES_KEY");
        }
        /// <summary>
        /// 加密字符串
        /// </summary>
        /// <param name="srcText">待加密字符串</param>
        /// <param name="encryptKey">密钥（大于等于8字节）</param>
        /// <returns>加密后字符串</returns>
        public static string DesEncrypt(string srcText, string encryptKey)
        {
            // Keys under 8 characters give "" without encrypting; only the first 8 characters are
            // used, and if they encode to other than 8 UTF-8 bytes DES throws and the catch
            // returns "".
            if (encryptKey.Length < 8)
            {
                return "";
            }

            byte[] bKey = null;
            string outString;
            // The IV is fixed, so the same text and key always give the same output.
            byte[] Iv = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };
            try
            {
                bKey = System.Text.Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] inputByteArray = System.Text.Encoding.UTF8.GetBytes(srcText);
                System.IO.MemoryStream mStream = new System.IO.MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, des.CreateEncryptor(bKey, Iv), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                // FlushFinalBlock adds the final padding block; a 5-byte input becomes 8 cipher
                // bytes, which is 12 Base64 characters.
                cStream.FlushFinalBlock();
                outString = System.Convert.ToBase64String(mStream.ToArray());
            }
            catch
            {
                // Any exception, including a null srcText, gives "", which callers cannot tell
                // apart from encrypting an empty string.
                outString = "";
            }
            return outString;

        }
        /// <summary>
        /// 解密字符串(使用默认密钥)
        /// </summary>
        /// <param name="encryptText">待解密的字符串（已加密）</param>
        /// <returns>解密后字符串</returns>
        public static string DesDecrypt(string encryptText)
        {
            return DesDecrypt(encryptText, "YOUR_DES_KEY");
        }
        /// <summary>
        /// 解密字符串
        /// </summary>
        /// <param name="encryptText">待解密的字符串（已加密）</param>
        /// <param name="decryptKey">密钥（大于等于8字节）</param>
        /// <returns>解密后字符串</returns>
        public static string DesDecrypt(string encryptText, string decryptKey)
        {
            // Decrypts only output made with the same first 8 key characters and the same fixed IV
            // as DesEncrypt.
            if (decryptKey.Length < 8)
            {
                return "";
            }
            byte[] bKey = null;
            byte[] Iv = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };
            byte[] bKeyBack = new byte[encryptText.Length];
            string outString;

            try
            {
                bKey = System.Text.Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                // Text that is not valid Base64, or a wrong key that breaks the padding, throws
                // here and the catch returns "".
                bKeyBack = Convert.FromBase64String(encryptText);

                System.IO.MemoryStream msBackup = new System.IO.MemoryStream();
                CryptoStream csBackup = new CryptoStream(msBackup, des.CreateDecryptor(bKey, Iv), System.Security.Cryptography.CryptoStreamMode.Write);
                csBackup.Write(bKeyBack, 0, bKeyBack.Length);
                csBackup.FlushFinalBlock();
                System.Text.Encoding encoding = new System.Text.UTF8Encoding();
                outString = encoding.GetString(msBackup.ToArray());
            }
            catch
            {
                outString = "";
            }
            return outString;

        }
        /// <summary>
        /// 判断字符串是否全部为数字String类型(-123456789到123456789)
        /// </summary>
        /// <param name="Value">需要判断的字符串</param>
        /// <returns>是否为数字</returns>
        public static bool IsInteger(string Value)
        {
            // No range is checked: any run of ASCII digits, such as "12345678901234567890",
            // returns true.
            if (Value == "")
            {
                return false;
            }
            // A lone "-" is not stripped, so it fails the digit check below; "-12" passes.
            if (Value.StartsWith("-") && Value.Length > 1)
            {
                Value = Value.Substring(1);
            }
            // Only '0' to '9' count, so "+5", "1,000" and " 7" return false.
            System.CharEnumerator enumer = Value.GetEnumerator();
            while (enumer.MoveNext())
            {
                if (enumer.Current < '0' || enumer.Current > '9')
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 获得指定字符串后的字符串
        /// </summary>
        /// <param name="sourceString">源字符串</param>
        /// <param name="startString">要截取的字符串</param>
        /// <returns>返回后面的字符串</returns>
        public static string GetSubString(string sourceString, string startString)
        {
            try
            {
                // The search runs on the upper-cased source with startString as given; ("abcDEF",
                // "DEF") finds 3 and returns "DEF", while a match at 0 or no match returns the
                // whole source.
                int position = sourceString.ToUpper().IndexOf(startString);
                if (position > 0)
                {
                    return sourceString.Substring(position);
                }
                else
                {
                    return sourceString;
                }
            }
            catch (Exception e)
            {
                // Any exception, such as a null argument, gives "".
                return "";
            }
        }
        /// <summary>
        /// 获得字符所在字符串中出现的次数
        /// </summary>
        /// <param name="stringArray">源字符串</param>
        /// <param name="findString">要统计的字符</param>
        /// <returns>统计出的次数</returns>
        public static int GetStringCount(string[] stringArray, string findString)
        {
            // Counts in the concatenated array, so matches across element boundaries count:
            // ["ab","ab"] with "ba" searches "abab" and returns 1; an empty array or empty
            // findString gives 0.
            int count = 0;
            string sourceString = GetArrayString(stringArray) ?? "";
            string source2 = sourceString;
            while (findString.Length > 0 && source2.IndexOf(findString) >= 0)
            {
                source2 = source2.Substring(source2.IndexOf(findString) + findString.Length);
                count++;
            }
            return count;
        }
        /// <summary>
        /// 获得字符所在字符串中出现的次数
        /// </summary>
        /// <param name="sourceString">源字符串</param>
        /// <param name="findString">要统计的字符</param>
        /// <returns>统计出的次数</returns>
        public static int GetStringCount(string sourceString, string findString)
        {
            // Each hit cuts the string after the match, so counts are non-overlapping: "aaaa" with
            // "aa" gives 2, not 3.
            int count = 0;
            int fsLength = findString.Length;
            string source2 = sourceString;
            while (fsLength > 0 && source2.IndexOf(findString) >= 0)
            {
                source2 = source2.Substring(source2.IndexOf(findString) + fsLength);
                count++;
            }

            return count;
        }
        /// <summary>
        /// 获得字符组的字符串
        /// </summary>
        /// <param name="stringArray"></param>
        /// <returns></returns>
        public static string GetArrayString(string[] stringArray)
        {
            // Starts at null, so an empty array returns null; += treats null as empty for later
            // elements.
            string rString = null;
            for (int i = 0; i < stringArray.Length; i++)
            {
                rString += stringArray[i];
            }
            return rString;

        }
        /// <summary>
        /// 判断字符串是否全部为数字Double类型(-9999.99到9999.99)
        /// </summary>
        /// <param name="Value">需要判断的字符串</param>
        /// <returns>是否为数字</returns>
        public static bool IsDouble(string Value)
        {
            if (Value == "") return false;
            // Splits at the first '.', so "1.2.3" fails because its fraction "2.3" is not all
            // digits.
            int iPos = Value.IndexOf(".");
            if (iPos < 0)
            {
                return IsInteger(Value);
            }
            else if (iPos == 0 || iPos == Value.Length - 1)
            {
                return false;
            }
            else
            {
                return (IsInteger(Value.Substring(0, iPos)) && IsInteger(Value.Substring(iPos + 1)));
            }
        }
        /// <summary>
        /// 除去传入字符串中的单引号
        /// </summary>
        /// <param name="text">要除去单引号的字符串</param>
        /// <returns>除去单引号的字符串</returns>
        public static string InputText(string text)
        {
            // Trimming runs first, so a null text throws here.
            text = text.Trim();
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            string before;
            // Passes repeat until nothing changes, so removals that join new matches are caught:
            // "drdropop" becomes "drop" and then "". Matches inside ordinary words go too, e.g.
            // "deleted" becomes "ed".
            do
            {
                before = text;
                text = text.Replace("'", "");
                // Without RegexOptions.Singleline '.' does not match a newline, so this removes
                // only script blocks on one line.
                text = Regex.Replace(text, @"<script[^>]*?>.*?</script>", "", RegexOptions.IgnoreCase);
                text = Regex.Replace(text, "drop", "", RegexOptions.IgnoreCase);
                text = Regex.Replace(text, "delete", "", RegexOptions.IgnoreCase);
                text = Regex.Replace(text, "truncate", "", RegexOptions.IgnoreCase);
                text = text.Replace(">", "");
                text = text.Replace("*", "");
                text = text.Replace("--", "");
                text = text.Replace("?", "");
                text = text.Replace("_", "");
                text = text.Replace("/", "");
                text = text.Replace(";", "");
            }
            while (text != before);
            return text;
        }

        #region 转拼音
        /// <summary>
        /// 获取汉子编码
        /// </summary>
        /// <param name="strText"></param>
        /// <returns></returns>
        public static string GetChineseSpell(string strText)
        {
            // Calls getSpell once per UTF-16 character and joins the results.
            int len = strText.Length;
            string myStr = "";
            for (int i = 0; i < len; i++)
            {
                myStr += getSpell(strText.Substring(i, 1));
            }
            return myStr;
        }
        /// <summary>
        /// 转换汉字
        /// </summary>
        /// <param name="cnChar"></param>
        /// <returns></returns>
        public static string getSpell(string cnChar)
        {
            // Encoding.Default depends on the runtime and system, so the byte pairs and results
            // vary with it; characters that encode to one byte are returned unchanged.
            byte[] arrCN = System.Text.Encoding.Default.GetBytes(cnChar);
            if (arrCN.Length > 1)
            {
                int area = arrCN[0];
                int pos = arrCN[1];
                // The two bytes form one number, e.g. bytes 200 and 10 give 200 × 256 + 10 =
                // 51210.
                int code = (area << 8) + pos;
                int[] areacode = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52698, 52698, 52980, 53689, 54481 };
                // Ranges are half-open, [areacode[i], next entry), with 55290 as the upper end of
                // the last; 51210 falls in [50906, 51387) at i = 16 and returns 'A' + 16 = 'Q'.
                // Equal neighbouring entries make empty ranges whose letters are never returned,
                // and codes outside every range give "*".
                for (int i = 0; i < 26; i++)
                {
                    int max = 55290;
                    if (i != 25) max = areacode[i + 1];
                    if (areacode[i] <= code && code < max)
                    {
                        return System.Text.Encoding.Default.GetString(new byte[] { (byte)(65 + i) });

                    }
                }
                return "*";
            }
            else
            {
                return cnChar;
            }
        }
        #endregion
        /// <summary>
        /// 字符串字符编码
        /// </summary>
        /// <param name="sourceString"></param>
        /// <returns></returns>
        public static string EncodingForString(string sourceString)
        {
            try
            {
                // Any exception, such as a null input or an unavailable encoding, returns
                // sourceString unchanged instead of Base64.
                return System.Convert.ToBase64String(System.Text.Encoding.GetEncoding(54936).GetBytes(sourceString));
            }
            catch
            {
                return sourceString;
            }
        }
    }
}
