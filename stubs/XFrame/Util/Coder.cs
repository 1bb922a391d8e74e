// Replacement of the maker's framework XFrame: XFrame.Util.Coder (member set taken from the callers).
// Decrypt is DES-CBC as the project's own StringerHelp.DesDecrypt (003 Zenberex/VCS_SAAS/Common), same default key and IV.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace XFrame.Util
{
    public class Coder
    {
        private const string DefaultKey = "YOUR_DES_KEY";
        private static readonly byte[] Iv = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };

        /// <summary>
        /// 解密（Base64 密文），失败时为空串
        /// </summary>
        public static string Decrypt(string encryptText)
        {
            try
            {
                byte[] key = Encoding.UTF8.GetBytes(DefaultKey.Substring(0, 8));
                byte[] data = Convert.FromBase64String(encryptText);
                using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
                using (MemoryStream ms = new MemoryStream())
                using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(key, Iv), CryptoStreamMode.Write))
                {
                    cs.Write(data, 0, data.Length);
                    cs.FlushFinalBlock();
                    return Encoding.UTF8.GetString(ms.ToArray());
                }
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 生成唯一编码（32 位，不含分隔符）
        /// </summary>
        public static string GenerateUniqueCode()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
