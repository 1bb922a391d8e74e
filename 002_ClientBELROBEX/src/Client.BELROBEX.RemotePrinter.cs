using System;

namespace Client.BELROBEX
{
    /// <summary>
    /// 远程打印：接收消息队列中发给本机的打印任务
    /// 编译外壳：监听与打印由远程打印功能（issue I）完成
    /// </summary>
    public class RemotePrinter
    {
        /// <summary>
        /// 收到打印任务等事件
        /// </summary>
        public event Action<string> OnReceiveEvent;

        /// <summary>
        /// 开始监听，返回状态
        /// </summary>
        public string PrintListen(string datas)
        {
            return "未启用";
        }
    }
}
