/*
 * Writes a list of EnsureThe records and their line items into tab_hastax and tab_hastaxdetail,
 * and reads back rows whose fphm has been filled in. Save first checks the catalog for a billdate
 * column on tab_hastax and adds it if absent. It then starts one transaction and sends the inserts
 * in batches of up to 30 headers, each batch as a single SQL text. Database errors are copied from
 * DB.Logger into Logger, and the connection is closed after the database work.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using XFrame.Util;
using XFrame.DB;

using BarCode.Entity;

namespace BarCode.DAO
{
    public class BLLEnsurethe : BaseEnsuretheBLL
    {
        public bool Save(List<EnsureThe> datas)
        {
            // Clears earlier messages so the caller sees only this call's errors.
            Logger.Clear();
            // A null or empty list is rejected with a message before any database access.
            if (datas == null || datas.Count == 0)
            {
                Logger.EMessages.Add("请选中记录！");
                return false;
            }
            // Returns a row with 1 only when tab_hastax is a user table with a column named
            // billdate.
            string sql = @"SELECT 1  FROM syscolumns sc
                INNER JOIN sysobjects so ON sc.id = so.id
                WHERE so.name = 'tab_hastax'
                AND sc.name = 'billdate'
                AND so.xtype = 'u'";

            int count = _c.ToInt(DB.ExecuteScalar(sql));
            // Any result other than 1 runs the ALTER, adding billdate as a nullable datetime,
            // before the transaction begins.
            if (count != 1)
            {
                DB.Execute(@"ALTER TABLE tab_hastax
                            ADD billdate datetime null;");
            }
            // Started once before the loop and committed once after it, so every batch runs inside
            // it and a failing batch rolls it back.
            DB.TransactionStart();
            double batchSize = 30d;
            // Example: 65 records / 30 = 2.17, rounded up to 3 batches covering indexes 0–29,
            // 30–59 and 60–64.
            int batchCount = _c.ToInt(Math.Ceiling(datas.Count / batchSize));
            int start = 0;
            for (int j = 0; j < batchCount; j++)
            {
                start = _c.ToInt(j * batchSize);
                StringBuilder strSql = new StringBuilder("declare @mid int; ");
                strSql = strSql.AppendLine().Append("begin");
                for (int i = start; i < start + batchSize; i++)
                {
                    // Ends the last, shorter batch at the end of the list.
                    if (i >= datas.Count) break;
                    EnsureThe item = datas[i];

                    // Each header insert is followed by set @mid=@@identity, so the detail rows
                    // appended after it in the same batch use that header's new identity as xtlsh.
                    strSql.AppendLine().AppendFormat(@"insert into tab_hastax(xsdh ,khdm,khmc,bz,date1,amt,invoiceunit,taxpayerno,invoice_addr,invoice_tel,finance_tel,invoice_bank,invoice_bankno)
values('{0}','{1}','{2}','{3}','{4}',{5},'{6}','{7}','{8}','{9}','{10}','{11}','{12}' );
                      set @mid=@@identity;"

                        , SqlText(item.XSDH), SqlText(item.KHDM), SqlText(item.KHMC), SqlText(item.BZ), SqlText(item.DATE1), item.AMT,
                        SqlText(item.invoiceunit), SqlText(item.taxpayerno), SqlText(item.invoice_addr), SqlText(item.invoice_tel), SqlText(item.finance_tel), SqlText(item.invoice_bank), SqlText(item.invoice_bankno));
                    foreach (EnsureTheItem pd in item.Items)
                    {
                        // zkl is always written as the literal 1; the numeric fields are formatted
                        // in without quotes.
                        strSql.AppendLine().AppendFormat(@"insert into tab_hastaxdetail(xtlsh,cpdm ,cpmc,cpmc2 ,cpdw,cpsl,cpdj,hsdj,bhsje,se,hsje,sl,zkl,cpy,tax_categorycode,packnumber)
values(@mid,'{0}','{1}','{2}','{3}',{4},{5},{6},{7},{8},{9},{10},1,{11},'{12}','{13}');",
                            SqlText(pd.CPDM), SqlText(pd.cpmc), SqlText(pd.cpmc2), SqlText(pd.cpdw), pd.cpsl, pd.cpdj, pd.hsdj, pd.bhsje, pd.se, pd.hsje, pd.sl, pd.cpy, SqlText(pd.tax_categorycode), SqlText(pd.packnumber));
                    }
                }
                strSql.AppendLine().Append("end;");
                // A batch fails when Execute returns a negative value or DB.Logger holds any
                // message; the messages move to Logger and the connection is closed.
                if (DB.Execute(strSql.ToString()) < 0 || DB.Logger.EMessages.Count > 0)
                {
                    DB.TransactionRollback();
                    Logger.EMessages.AddRange(DB.Logger.EMessages);
                    DB.Logger.Clear();
                    DB.Close();

                    return false;
                }
            }
            DB.TransactionCommit();
            DB.Close();
            return true;
        }

        /// <summary>
        /// 税控系统开票后写回 tab_hastax 的发票号码（fphm）和开票日期（billdate）；出错时为 null，信息在 Logger
        /// </summary>
        public DataTable GetTicketnos()
        {
            Logger.Clear();
            // isnull(fphm, '') <> '' leaves out rows whose fphm is null or empty.
            DataTable dt = DB.ExecuteDataTable("select xsdh, fphm, billdate from tab_hastax where isnull(fphm, '') <> ''");
            // Errors are copied before DB.Logger is cleared, so the caller reads them from Logger.
            Logger.EMessages.AddRange(DB.Logger.EMessages);
            DB.Logger.Clear();
            DB.Close();
            return dt;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(object value)
        {
            // Convert.ToString turns null into an empty string; doubling quotes keeps a'b inside
            // its literal as 'a''b'.
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
