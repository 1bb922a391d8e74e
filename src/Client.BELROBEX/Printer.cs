using System;
using System.Collections.Generic;
using Client.BELROBEX.Forms;
using XFrame.Json;
using XFrame.Util;

namespace Client.BELROBEX
{
    /// <summary>
    /// 浏览器打印请求：请求参数加当前会话（AppUtil）组成窗口参数，打开单据打印或打印样式管理
    /// </summary>
    public class Printer
    {
        /// <summary>
        /// 处理打印请求（在界面线程调用）
        /// </summary>
        /// <param name="datas">请求参数（JSON对象：flagid、orderid、rdlcid、IsRDLCPrint、tabledata…；action为edit时打开打印样式管理）</param>
        /// <param name="source">来源</param>
        /// <param name="watermark">水印（1：带水印）</param>
        public void ClientInfo(string datas, string source, int watermark)
        {
            FrmArgs args = new FrmArgs
            {
                CurrentRentId = AppUtil.RentId,
                CurrentChainId = AppUtil.ChainId,
                CurrentErpUserId = AppUtil.ErpUserId,
                CurrentToken = AppUtil.Token,
                KeyValues = JsonUtil.JsonToObject<Dictionary<string, string>>(datas)
            };
            args.KeyValues["source"] = source;
            args.KeyValues["watermark"] = watermark.ToString();
            //打印样式管理（关闭时自行释放；未查询时构造中已提示并释放，不再显示）
            if ("edit".Equals(args.GetKeyValue("action").Trim(), StringComparison.CurrentCultureIgnoreCase))
            {
                StyleList styleList = new StyleList(args);
                if (!styleList.IsDisposed)
                {
                    styleList.Show();
                }
                return;
            }
            using (BrowserPrintBill frmPrint = new BrowserPrintBill(args))
            {
                //后台打印直接打印，其它预览并弹出打印对话框
                frmPrint.ShowPrintDialog = _c.ToInt(args.GetKeyValue("IsRDLCPrint")) != 2;
                frmPrint.ShowDialog();
            }
        }
    }
}
