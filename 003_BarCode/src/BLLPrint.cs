using System;
using Zenberex.BelreMex.Contract.Data;

namespace BarCode
{
    /// <summary>
    /// 单据打印数据（待完成：取单据数据与打印样式）
    /// </summary>
    public class BLLPrint
    {
        public ResponsePacket GetPrintInfo(string billType, string billId, string rdlcId, string rdlcVersion)
        {
            throw new NotImplementedException();
        }

        public ResponsePacket GetPrintInfo(string billType, string billId, string rdlcId, string rdlcVersion, int isView, string parameterId)
        {
            throw new NotImplementedException();
        }
    }
}
