using BarCode.Util;
using Zenberex.BelreMex.Contract.Data;

namespace Client.BELROBEX.BLL
{
    /// <summary>
    /// 单据打印
    /// </summary>
    public class BLLPrint
    {
        /// <summary>
        /// 取单据打印数据及模版：report_style（模版），main_name/main_data、body_name/body_data（isView为0时），ds（其它）
        /// </summary>
        /// <param name="rdlcVersion">本地缓存模版的版本（与服务端相同时不返回模版内容）</param>
        public ResponsePacket GetPrintInfo(string billType, string billId, string rdlcId, string rdlcVersion, int isView, string parameterId)
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.RentId, AppUtil.SoaUrl);
            RequestPacket request = new RequestPacket("PrintAction.GetPrintInfo");
            request.Version = 3;
            request.SetParameter("rentid", AppUtil.RentId);
            request.SetParameter("chainid", AppUtil.ChainId);
            request.SetParameter("billType", billType);
            request.SetParameter("billId", billId);
            request.SetParameter("rdlcId", rdlcId);
            request.SetParameter("rdlcVersion", rdlcVersion);
            request.SetParameter("isView", isView);
            request.SetParameter("parameterId", parameterId);
            return callServer.Entrance(request);
        }

        /// <summary>
        /// 单据打印次数加一
        /// </summary>
        public ResponsePacket UpdatePrintQty(string billType, int id, int userId)
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.RentId, AppUtil.SoaUrl);
            RequestPacket request = new RequestPacket("PrintAction.UpdatePrintQty");
            request.Version = 3;
            request.SetParameter("rentid", AppUtil.RentId);
            request.SetParameter("chainid", AppUtil.ChainId);
            request.SetParameter("billtype", billType);
            request.SetParameter("id", id);
            request.SetParameter("userid", userId);
            return callServer.Entrance(request);
        }
    }
}
