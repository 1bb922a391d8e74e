namespace Client.BELROBEX.CC301
{
    /// <summary>
    /// 来电记录
    /// 编译外壳：记录保存（SoundList 表）由电话盒子功能（issue I）完成
    /// </summary>
    public class CCBll
    {
        /// <summary>
        /// 保存一次来电
        /// </summary>
        public static void AddCall(string phone, string file, int rentId, int chainId, int zenberexId, int userId, bool state)
        {
        }
    }
}
