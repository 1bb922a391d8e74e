/*
 * Supplies the vehicle and owner column rules to the base importer, which uses them to check the
 * sheet's headers, validate each row and rename headers to server fields when uploading. It also
 * fixes the upload batch size.
 */
using System;
using System.Collections.Generic;

namespace BarCode.Import.Engine
{
    /// <summary>
    /// Vehicle and owner importer. Rule names must match the spreadsheet headers exactly, and Field
    /// is the name sent to the server.
    /// </summary>
    public class ZXBCARImporter:AbsImporter
    {

        /// <summary>
        /// Equals the base default of 10: 25 valid rows go out in three requests of 10, 10 and 5.
        /// The base Import rejects any value of zero or less.
        /// </summary>
        protected override int ServerPageSize
        {
            get
            {
                return 10;
            }
        }
        /// <summary>
        /// Every one of the 18 headers must be in the sheet, or the column check fails. Five are
        /// Required. The three Dates columns are checked only when filled. String has no case in
        /// the base switch, so String columns are checked only for presence.
        /// </summary>
        protected override List<ColumnRule> ImporterColumns
        {
            get
            {
                // The list is rebuilt on every property access, and the base class reads this
                // property many times for each row.
                List<ColumnRule> rules = new List<ColumnRule>() { 
                    new ColumnRule(){ Name="档案号",Field="sercode",VerificationCode=ColumnRuleCode.String},
                    new ColumnRule(){ Name="车牌号"  ,Field="platenumber",VerificationCode=ColumnRuleCode.String,Required=true},
                    new ColumnRule(){ Name="VIN码"   ,Field="vin",VerificationCode=ColumnRuleCode.String},
                    new ColumnRule(){ Name="车型" ,Field="bullet",VerificationCode=ColumnRuleCode.String},
                    new ColumnRule(){ Name="颜色" ,Field="color",VerificationCode=ColumnRuleCode.String},
                    new ColumnRule(){ Name="品牌" ,Field="brand",VerificationCode=ColumnRuleCode.String},
                    new ColumnRule(){ Name="发动机号" ,Field="enginecode",VerificationCode=ColumnRuleCode.String},
                    new ColumnRule(){ Name="底盘号" ,Field="chassiscode",VerificationCode=ColumnRuleCode.String},
                    new ColumnRule(){ Name="变速箱号" ,Field="speedchangetype",VerificationCode=ColumnRuleCode.String},

                    new ColumnRule(){ Name="购车日期" ,Field="buydate",VerificationCode=ColumnRuleCode.Dates},
                    new ColumnRule(){ Name="车主" ,Field="custname",VerificationCode=ColumnRuleCode.String,Required=true},
                    new ColumnRule(){ Name="联系人" ,Field="linkname",VerificationCode=ColumnRuleCode.String,Required=true},
                    new ColumnRule(){ Name="联系人电话" ,Field="linkmobile" ,VerificationCode=ColumnRuleCode.String,Required=true},
                    new ColumnRule(){ Name="车主手机" ,Field="custmobile",VerificationCode=ColumnRuleCode.String,Required=true},
                    new ColumnRule(){ Name="保险公司" ,Field="safecompanyname",VerificationCode=ColumnRuleCode.String},
                    new ColumnRule(){ Name="保险日期" ,Field="begindate",VerificationCode=ColumnRuleCode.Dates},
                    new ColumnRule(){ Name="保险到期" ,Field="enddate",VerificationCode=ColumnRuleCode.Dates},
                    new ColumnRule(){ Name="备注" ,Field="remark" ,VerificationCode=ColumnRuleCode.String}

                };

                // Rule order sets message order: errors are prepended, so a row missing both 车牌号
                // and 车主 reads "车主不能为空;车牌号不能为空;".
                return rules;
            }
        }
    }
}
