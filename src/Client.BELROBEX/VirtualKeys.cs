namespace Client.BELROBEX
{
    /// <summary>
    /// 键盘虚拟码（Win32 Virtual-Key Codes）
    /// </summary>
    public enum VirtualKeys : byte
    {
        /// <summary>
        /// 大写锁定键
        /// </summary>
        VK_CAPITAL = 0x14
    }
}
