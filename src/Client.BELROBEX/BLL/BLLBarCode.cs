using System;
using System.Text;
using BarCode.Util;
using XFrame.Util;
using Zenberex.BelreMex.Contract.Data;

namespace Client.BELROBEX.BLL
{
    /// <summary>
    /// 用户验证及打印模版管理（服务动作同条码打印程序的 BarCode.BLLBarCode）
    /// </summary>
    public class BLLBarCode
    {
        /// <summary>
        /// 令牌验证：成功返回1并设置当前会话（AppUtil），失败返回0
        /// </summary>
        public int CheckUserByToken(FrmArgs args)
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.RentId, AppUtil.DataCenterSoaUrl);
            RequestPacket request = new RequestPacket("GetLoginedUserByTokenForPrint");
            request.ShardId = 1;//指向数据中心
            request.SetParameter("token", args.CurrentToken);
            ResponsePacket response = callServer.Entrance(request);
            if (response.State <= 0)
            {
                return 0;
            }
            AppUtil.RentId = _c.ToInt(response.GetResultItemValue("rentid"));
            AppUtil.ChainId = args.CurrentChainId;
            AppUtil.ErpUserId = args.CurrentErpUserId;
            string soaUrl = _c.IfNull(response.GetResultItemValue("soa_url"));
            if (_v.IsNotEmpty(soaUrl))
            {
                AppUtil.SoaUrl = soaUrl;
            }
            return 1;
        }

        #region 打印模版管理
        /// <summary>
        /// 获取打印模版列表
        /// </summary>
        /// <param name="isView">模版类别（0单据，3条码）</param>
        /// <param name="billType">入口ID</param>
        /// <param name="flag">打印标记</param>
        public ResponsePacket GetPrintStyles(string isView, string billType, string flag)
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.RentId, AppUtil.SoaUrl);
            RequestPacket request = new RequestPacket("PrintAction.GetPrintStyleList");
            request.Version = 3;
            request.SetParameter("rentid", AppUtil.RentId);
            request.SetParameter("chainid", AppUtil.ChainId);
            request.SetParameter("TypeID", billType);
            request.SetParameter("flag", flag);
            request.SetParameter("isview", isView);
            return callServer.Entrance(request);
        }

        /// <summary>
        /// 打印模版操作
        /// </summary>
        /// <param name="action">操作（add/delete/edit/rename/setdefault/copyadd）</param>
        /// <param name="typeid">模版入口ID</param>
        /// <param name="printerName">打印机名称</param>
        /// <param name="rdlcid">模版ID</param>
        /// <param name="filedata">模版文件</param>
        public ResponsePacket PrintStyleOperation(string action, string typeid, string printerName, string rdlcid, string reportname, string rguid, byte[] filedata, int isdefault, string isview)
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.RentId, AppUtil.SoaUrl);
            RequestPacket request = new RequestPacket("PrintAction.PrintStyleOperation");
            request.Version = 3;
            request.SetParameter("operation", action);
            request.SetParameter("rentid", AppUtil.RentId);
            request.SetParameter("chainid", AppUtil.ChainId);
            request.SetParameter("userid", AppUtil.ErpUserId);
            request.SetParameter("isview", isview);

            if ("add".Equals(action.Trim(), StringComparison.CurrentCultureIgnoreCase))
            {
                request.SetParameter("flagid", typeid);
                request.SetParameter("reportname", reportname.Trim().Replace("'", ""));
                request.SetParameter("filedata", Encoding.UTF8.GetString(filedata));
                request.SetParameter("rguid", rguid.Trim());
            }
            if ("delete".Equals(action.Trim(), StringComparison.CurrentCultureIgnoreCase))
            {
                request.SetParameter("rdlcid", rdlcid);
            }
            else if ("edit".Equals(action.Trim(), StringComparison.CurrentCultureIgnoreCase))
            {
                request.SetParameter("rdlcid", rdlcid);
                request.SetParameter("flagid", typeid);
                request.SetParameter("filedata", Encoding.UTF8.GetString(filedata));
                request.SetParameter("reportname", reportname.Trim().Replace("'", ""));
            }
            else if ("rename".Equals(action.Trim(), StringComparison.CurrentCultureIgnoreCase) || "setdefault".Equals(action.Trim(), StringComparison.CurrentCultureIgnoreCase) || "copyadd".Equals(action.Trim(), StringComparison.CurrentCultureIgnoreCase))
            {
                request.SetParameter("rdlcid", rdlcid);
                request.SetParameter("flagid", typeid);
                request.SetParameter("reportname", reportname.Trim().Replace("'", ""));
                request.SetParameter("printername", printerName);
                request.SetParameter("setdefault", "setdefault".Equals(action.Trim(), StringComparison.CurrentCultureIgnoreCase) ? "1" : isdefault.ToString());
            }
            return callServer.Entrance(request);
        }

        /// <summary>
        /// 设置模版的默认打印机及远程打印机（主机MAC）
        /// </summary>
        public ResponsePacket RemoteMacSet(int reportId, string defaultPrinter, string remotePrinter)
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.RentId, AppUtil.SoaUrl);
            RequestPacket request = new RequestPacket("PrintAction.RemoteMacSet");
            request.Version = 3;
            request.SetParameter("rentid", AppUtil.RentId);
            request.SetParameter("chainid", AppUtil.ChainId);
            request.SetParameter("userid", AppUtil.ErpUserId);
            request.SetParameter("rdlcid", reportId);
            request.SetParameter("printername", defaultPrinter);
            request.SetParameter("remotemac", remotePrinter);
            return callServer.Entrance(request);
        }

        /// <summary>
        /// 设为单据图片分享的模版
        /// </summary>
        public ResponsePacket EditStylePictureDefault(int reportId)
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.RentId, AppUtil.SoaUrl);
            RequestPacket request = new RequestPacket("PrintAction.EditStylePictureDefault");
            request.Version = 3;
            request.SetParameter("rentid", AppUtil.RentId);
            request.SetParameter("chainid", AppUtil.ChainId);
            request.SetParameter("userid", AppUtil.ErpUserId);
            request.SetParameter("rdlcid", reportId);
            return callServer.Entrance(request);
        }
        #endregion
    }
}
