/*
 * Builds a request for the server method PrintAction.GetPrintInfo and returns the response packet
 * unchanged. The short overload forwards to the full one with isView 0 and an empty parameterId.
 * The tenant and chain ids come from AppUtil, so callers supply only the bill and template
 * identifiers.
 */
using BarCode.Util;
using Zenberex.BelreMex.Contract.Data;

namespace BarCode
{
    /// <summary>
    /// 单据打印数据：取单据数据与打印样式
    /// </summary>
    public class BLLPrint
    {
        /// <summary>
        /// 取单据打印数据及模版：report_style（reportname, reports, editdate），main_name/main_data、body_name/body_data
        /// </summary>
        /// <param name="rdlcVersion">本地缓存模版的版本（与服务端相同时不返回模版内容）</param>
        public ResponsePacket GetPrintInfo(string billType, string billId, string rdlcId, string rdlcVersion)
        {
            return GetPrintInfo(billType, billId, rdlcId, rdlcVersion, 0, string.Empty);
        }

        /// <summary>
        /// 同上；isView 不为0时数据在 ds 中（表依次为 Datatable_Report、Datatable_Report1…），取 parameterId 的数据
        /// </summary>
        public ResponsePacket GetPrintInfo(string billType, string billId, string rdlcId, string rdlcVersion, int isView, string parameterId)
        {
            // The caller is built from the current tenant id and the barcode SOA URL held in
            // AppUtil, so both must already be set before this runs.
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("PrintAction.GetPrintInfo");
            request.Version = 3;
            request.SetParameter("rentid", AppUtil.CurrentRentId);
            request.SetParameter("chainid", AppUtil.CurrentChainId);
            request.SetParameter("billType", billType);
            request.SetParameter("billId", billId);
            request.SetParameter("rdlcId", rdlcId);
            request.SetParameter("rdlcVersion", rdlcVersion);
            request.SetParameter("isView", isView);
            request.SetParameter("parameterId", parameterId);
            return callServer.Entrance(request);
        }
    }
}
