namespace Zenberex.VCS_SAAS.Common
{
    /// <summary>
    /// 参数加解密
    /// </summary>
    public class Security
    {
        /// <summary>
        /// 解密地址栏参数（默认密钥的DES，与 StringerHelp.DesDecrypt 相同）
        /// </summary>
        public string DecryptQueryString(string value)
        {
            return StringerHelp.DesDecrypt(value);
        }
    }
}
