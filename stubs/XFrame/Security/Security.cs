// Replacement of the maker's framework XFrame: XFrame.Security.Security (member set taken from the callers).
using XFrame.Util;

namespace XFrame.Security
{
    public class Security
    {
        /// <summary>
        /// 解密参数，与 Coder.Decrypt 相同
        /// </summary>
        public string DecryptQueryString(string value)
        {
            return Coder.Decrypt(value);
        }
    }
}
