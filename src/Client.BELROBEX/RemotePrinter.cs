using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BelreMex.MQ.ActiveMQ;
using BelreMex.MQ.IThirdPartyMQ.Model;
using Client.BELROBEX.Cmd;
using XFrame.Data;
using XFrame.Json;

namespace Client.BELROBEX
{
    /// <summary>
    /// 远程打印：监听消息队列中发给本机的打印任务（过滤条件为本机MAC，即打印模版的远程打印机），
    /// 任务内容同浏览器的打印请求，在界面线程打印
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
        /// <param name="queueName">队列名称</param>
        public string PrintListen(string queueName)
        {
            string mac = new MacHelper().GetFirstMacAddress();
            try
            {
                new Consumer(mac, queueName).ListenQueue(mac, this.Print);
                return "队列：" + queueName + "，本机：" + mac;
            }
            catch (Exception ex)
            {
                Loger.WriteErrorLog("[远程打印]监听失败：" + ex.Message, ex);
                return "监听失败：" + ex.Message;
            }
        }

        /// <summary>
        /// 打印一个任务（主窗口的界面线程），打印成功才签收
        /// </summary>
        private bool Print(QueueMessage message)
        {
            try
            {
                FrmArgs args = new FrmArgs { KeyValues = JsonUtil.JsonToObject<Dictionary<string, string>>(message.Msg) };
                Application.OpenForms[0].Invoke(new Action(() => new Printer().ClientInfo(message.Msg, "", 0)));
                this.Report(string.Format("远程打印任务已打印：单据类型 {0}{1}，模版 {2}", args.GetKeyValue("billtype"), args.GetKeyValue("flagid"), args.GetKeyValue("rdlcid")));
                return true;
            }
            catch (Exception ex)
            {
                Loger.WriteErrorLog("[远程打印]打印失败：" + ex.Message, ex);
                this.Report("远程打印任务打印失败：" + ex.Message);
                return false;
            }
        }

        private void Report(string msg)
        {
            JLogger.Current.Info("[远程打印]" + msg);
            if (this.OnReceiveEvent != null)
            {
                this.OnReceiveEvent(msg);
            }
        }
    }
}
