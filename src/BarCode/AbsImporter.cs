/*
 * Imports the rows of a DataTable into a server action in stages, driven from a modal progress
 * window. Run creates the loading window, starts Do on a separate task and then blocks on the
 * dialog. Do calls CheckColumns, CheckData and Import in that order and stops at the first one
 * that returns false. Every stage reports through ShowLog, which passes the shared Progress value
 * to the window. The 導入結果 cell is each row's state: validation writes error text into it, only
 * rows whose cell is still empty are sent, and the server's per-row answer is written back, with
 * success counting the answers equal to "ok".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using XFrame.Util;
using XFrame.Data;
using BarCode.Util;
using System.Threading.Tasks;
using System.Threading;
using XFrame.Json;
using BarCode.Entity;

namespace BarCode
{
    /// <summary>
    /// Base for spreadsheet importers. Subclasses supply the column rules, the caller the server action; rows
    /// flow through column check, row validation and batched upload, and each row's outcome is
    /// written into its "导入结果" column.
    /// </summary>
    public abstract class AbsImporter
    {
        /// <summary>
        /// 导入器加载窗配置
        /// </summary>
        private FrmImportLoading loading;

        /// <summary>
        /// 导入成功总数
        /// </summary>
        protected int success = 0;
        /// <summary>
        /// 导入器标题
        /// </summary>
        public string Title
        {
            get;
            set;

        }

        /// <summary>
        /// 导入字段对应
        /// </summary>
        protected abstract List<ColumnRule> ImporterColumns
        {
            // Each rule ties a spreadsheet column to the upload. Name is the DataSource column
            // header that is checked and read, Field is the key its value is sent under, and
            // Required and VerificationCode drive CheckDataRows. A null or empty list makes
            // CheckColumns fail.
            get;
        }

        /// <summary>
        /// 服务器调用方法
        /// </summary>
        public string ServerAction { get; set; }

        /// <summary>
        /// 导入器是否在运行
        /// </summary>
        public bool RunState
        {
            // Do sets this true while it runs and stores each step's result in it; the finally
            // blocks of Do and Run set it false again.
            get;
            set;
        }

        /// <summary>
        /// 导入器进度
        /// </summary>
        public int Progress { get; set; }


        /// <summary>
        /// 数据源
        /// </summary>
        public DataTable DataSource
        {
            // Besides the rule columns, the table needs a 导入结果 column, which validation and Import
            // write into and filter on, and a 行号 column, whose value keys each row in the server's
            // reply.
            get;
            set;
        }


        /// <summary>
        /// 每次提交到服务器的数量
        /// </summary>
        protected virtual int ServerPageSize
        {
            get
            {
                // Sets how many rows go in each Import request, and subclasses can override it.
                // Import refuses to run when this is zero or negative.
                return 10;
            }
        }

        /// <summary>
        /// 一次校验数量
        /// </summary>
        private int pageSize = 1000;

        /// <summary>
        /// 主程序入口
        /// </summary>
        /// <returns></returns>
        public bool Run()
        {
            // Every normal return is true; a failed step is shown in the window rather than
            // returned.
            try
            {
                // The loading window and its handle must exist before the worker starts, because Do
                // and ShowLog call into it from the background task and marshal only once the
                // handle exists (without it they wrote to the controls from the worker thread).
                loading = new FrmImportLoading(Title);
                IntPtr loadingHandle = loading.Handle;
                // The task is not awaited, so Run's result does not depend on what Do returns.
                Task.Factory.StartNew(() =>
                {
                    this.Do();
                });

                // ShowDialog blocks the caller here until the window is closed.
                loading.ShowDialog();
            }
            catch(Exception ex)
            {
                JLogger.Current.Error(Title + "导入异常", ex);
                ShowLog("系统出错请联系管理员。");
            }
            finally
            {
                RunState = false;
            }
            return true;
        }


        /// <summary>
        /// 导入对象
        /// </summary>
        /// <returns></returns>
        public bool Do()
        {
            // Returns false when a step fails. It returns true after all three steps succeed, and
            // also after an exception, which is logged and shown instead of thrown.
            try
            {
                // Each step's result is stored in RunState, so a failed step leaves it false, and
                // the finally block clears it in every case.
                RunState = true;
                //检查列
                if (!(RunState = this.CheckColumns()))
                {
                    return false;
                }
                //检查数据
                if (!(RunState = this.CheckData()))
                {
                    return false;
                }
                //开始导入
                if (!(RunState = this.Import()))
                {
                    return false;
                }
                // The count is measured against every DataSource row, including rows that
                // validation rejected.
                ShowLog("所有导入步骤执行结束,成功导入数量：" + success + "/" + DataSource.Rows.Count);
            }
            catch(Exception ex)
            {
                JLogger.Current.Error(Title + "导入异常", ex);
                ShowLog("系统出错请联系管理员。");
            }
            finally
            {
                // The finally block also runs after the early returns above, so SetBtnClose(true)
                // reaches the window however Do ends.
                RunState = false;
                loading.SetBtnClose(true);
            }
            return true;
        }


        /// <summary>
        /// 默认的数据行检查列规则
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckColumns()
        {
            ShowLog("开始检查数据列完整性。");
            // Rules are checked first: with no rules there is nothing to map, so the data is not
            // examined.
            if (ImporterColumns == null || ImporterColumns.Count == 0)
            {
                ShowLog("导入失败数据列不完整。");
                return false;
            }
            if (DataSource == null || DataSource.Rows.Count == 0)
            {
                ShowLog("导入失败数据源不存在。");
                return false;
            }
            // Missing names are joined with a trailing comma that is trimmed for the message; with
            // rules A and B both absent this holds "A,B," and the log shows "A,B".
            string notExists = string.Empty;
            foreach (ColumnRule rule in ImporterColumns)
            {
                if (!DataSource.Columns.Contains(rule.Name))
                {
                    notExists += rule.Name + ",";
                }
            }
            if (!string.IsNullOrEmpty(notExists))
            {
                ShowLog("导入失败以下数据列不存在->" + notExists.TrimEnd(','));
                return false;
            }
            ShowLog("结束检查数据列完整性。");
            return true;
        }

        /// <summary>
        /// Validates the rows in chunks of pageSize and updates Progress after each chunk. It
        /// succeeds only if at least one row still has an empty 导入结果 afterwards.
        /// </summary>
        protected virtual bool CheckData()
        {
            ShowLog("开始数据校验。");
            double length = DataSource.Rows.Count;
            // With 2500 rows this is Math.Ceiling(2.5) = 3 chunks, starting at rows 0, 1000 and
            // 2000.
            double pages = Math.Ceiling(length / pageSize);
            for (int i = 0; i < pages; i++)
            {
                CheckDataRows(i);
                // For 3 chunks Progress moves to 33, then 66, then exactly 100, because the last
                // chunk is set directly instead of computed.
                Progress = (i == pages - 1) ? 100 : (int)(100 * (i + 1) / pages);
            }
            ShowLog("结束数据校验。");
            // A row counts as valid when no rule wrote into its 导入结果 cell; a value already in that
            // cell before validation also excludes it.
            DataRow[] dataRows = DataSource.Select("导入结果='' or 导入结果 is null");
            if (dataRows == null || dataRows.Length == 0)
            {
                ShowLog("结束数据校验，没有任何数据需要导入");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks one chunk of at most pageSize rows. Each failure is written into the row's 导入结果
        /// cell rather than stopping the check.
        /// </summary>
        private void CheckDataRows(int index)
        {
            try
            {
                // Chunk index 2 covers rows 2000 to 2999; the break below ends a short final chunk
                // at the last row.
                int start = index * pageSize;
                for (int i = 0; i < pageSize; i++)
                {
                    if (i + start > DataSource.Rows.Count - 1)
                    {
                        break;
                    }
                    DataRow row = DataSource.Rows[i + start];
                    foreach (ColumnRule rule in ImporterColumns)
                    {
                        if (rule.Required && string.IsNullOrEmpty(_c.IfNull(row[rule.Name])))
                        {
                            // Like the format checks below, this prepends to any earlier message
                            // on the row.
                            row["导入结果"] = rule.Name + "不能为空;" + _c.IfNull(row["导入结果"]);
                        }
                        // Format checks apply only to non-empty values, so a blank optional cell
                        // passes and a blank required cell gets only the message above.
                        if (!string.IsNullOrEmpty(_c.IfNull(row[rule.Name])))
                        {
                            // Codes other than these three leave the value unchecked.
                            switch (rule.VerificationCode)
                            {
                                case ColumnRuleCode.Integer:
                                    int number = 0;
                                    // int.TryParse with default settings rejects decimals such as
                                    // "1.5" and values outside the Int32 range.
                                    if (!int.TryParse(_c.IfNull(row[rule.Name]), out number))
                                    {
                                        row["导入结果"] = rule.Name + "不是整数;" + _c.IfNull(row["导入结果"]);
                                    }
                                    break;
                                case ColumnRuleCode.Number:
                                    if (!_v.IsNumeric(_c.IfNull(row[rule.Name])))
                                    {
                                        row["导入结果"] = rule.Name + "不是有效数字;" + _c.IfNull(row["导入结果"]);
                                    }
                                    break;
                                case ColumnRuleCode.Dates:
                                    if (!_v.IsDate(_c.IfNull(row[rule.Name])))
                                    {
                                        row["导入结果"] = rule.Name + "不是有效时间;" + _c.IfNull(row["导入结果"]);
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                JLogger.Current.Error(Title + "检查行记录异常" + index, ex);
                // The exception is logged with the chunk index and rethrown, which ends CheckData
                // and reaches the catch in Do.
                throw ex;
            }
        }

        /// <summary>
        /// 默认导入或子类导入方法，回设状态消息和进度
        /// </summary>
        protected virtual bool Import()
        {
            // Sends the rows that CheckData left valid to ServerAction in batches of
            // ServerPageSize and writes each server answer into its row. It then records the run's
            // totals in a separate request that it does not wait for.
            if (string.IsNullOrEmpty(ServerAction) || ServerPageSize <= 0)
            {
                ShowLog("服务器对象未设置");
                return false;
            }
            // Pending rows are selected again here, so only rows with an empty 导入结果 are sent, in
            // the order Select returns them.
            DataRow[] dataRows = DataSource.Select("导入结果='' or 导入结果 is null");
            if (dataRows == null || dataRows.Length == 0)
            {
                ShowLog("没有需要导入的数据");
                return false;
            }
            double total = dataRows.Length;
            // With 25 pending rows and the default size of 10, pages is 3, and the batches hold
            // rows 0–9, 10–19 and 20–24 of dataRows.
            double pages = Math.Ceiling(total / ServerPageSize);
            ShowLog("开始提交数据到服务器：0/" + total);
            //调用SOA提交数据到服务器
            BelreMexERPServerCaller caller = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            // One request object carries the shared identity parameters for every batch; only its
            // datas parameter changes from batch to batch.
            var request = new Zenberex.BelreMex.Contract.Data.RequestPacket(ServerAction);
            request.SetParameter("rentId", AppUtil.CurrentRentId);
            request.SetParameter("chainId", AppUtil.CurrentChainId);
            request.SetParameter("zenberexId", AppUtil.CurrentZenberexId);
            request.SetParameter("userId", AppUtil.CurrentUserId);
            request.SetParameter("from_app", "barcode_import");

            for (int i = 0; i < pages; i++)
            {
                List<Dictionary<string, string>> datas = new List<Dictionary<string, string>>();
                int start = i * ServerPageSize;
                for (int j = 0; j < ServerPageSize; j++)
                {
                    if (j + start > total - 1)
                    {
                        break;
                    }
                    DataRow dr = dataRows[j + start];
                    Dictionary<string, string> datarow = new Dictionary<string, string>();
                    // rownum carries the 行号 value so that the server's reply can be matched back
                    // to the row.
                    datarow["rownum"] = _c.IfNull(dr["行号"]);

                    foreach (ColumnRule rule in ImporterColumns)
                    {
                        // Each rule's cell is sent as a string under its Field key, after passing
                        // through _c.IfNull.
                        datarow[rule.Field] = _c.IfNull(dr[rule.Name]);
                    }
                    datas.Add(datarow);
                }

                // The first batch adds the datas parameter and later batches overwrite its value,
                // so each call carries only the current batch.
                if (request.GetParameter("datas") != null)
                {
                    request.GetParameter("datas").Value = JsonUtil.ObjectToJson(datas);
                }
                else
                {
                    request.SetParameter("datas", JsonUtil.ObjectToJson(datas));
                }
                var response = caller.Entrance(request);
                if (response.State == 1)
                {
                    // On State 1 the result item is read as JSON that maps each 行号 value to that
                    // row's outcome text. Every row in the batch needs an entry, because a missing
                    // key throws out to the catch in Do.
                    Dictionary<string, string> rowResults = JsonUtil.JsonToObject<Dictionary<string, string>>(_c.IfNull(response.GetResultItemValue("result")));

                    for (int j = 0; j < ServerPageSize; j++)
                    {
                        if (j + start > total - 1)
                        {
                            break;
                        }

                        DataRow dr = dataRows[j + start];
                        dr["导入结果"] = rowResults[_c.IfNull(dr["行号"])];
                        // Only answers equal to "ok", ignoring case, add to success; any other
                        // text stays in the row as its result.
                        if (rowResults[_c.IfNull(dr["行号"])].Equals("ok", StringComparison.OrdinalIgnoreCase))
                        {
                            success++;
                        }
                    }
                }
                else
                {
                    // Any other State marks every row of the batch with the response message, and
                    // the next batch is still sent.
                    for (int j = 0; j < ServerPageSize; j++)
                    {
                        if (j + start > total - 1)
                        {
                            break;
                        }

                        DataRow dr = dataRows[j + start];
                        dr["导入结果"] = response.Message;
                    }
                }

                // Progress here is the fraction of batches sent; with 3 batches it reads 33, 66
                // and then 100.
                Progress = (int)(100 * (i + 1) / pages);
                ShowLog("开始提交数据到服务器：" + success + "/" + total);
                // Waits half a second after each batch, the last one included.
                Thread.Sleep(500);
            }
            // The import record is sent on a separate task that Import does not wait for, so its
            // outcome and any error never reach the window.
            Task.Factory.StartNew(() =>
            {
                BelreMexERPServerCaller recordCaller = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
                var recordRequest = new Zenberex.BelreMex.Contract.Data.RequestPacket("ImporterAction.InsertImportRecord");
                recordRequest.SetParameter("rentId", AppUtil.CurrentRentId);
                recordRequest.SetParameter("chainId", AppUtil.CurrentChainId);
                recordRequest.SetParameter("zenberexId", AppUtil.CurrentZenberexId);
                recordRequest.SetParameter("userId", AppUtil.CurrentUserId);
                recordRequest.SetParameter("title", "从条码打印导入-" + Title);
                // total counts every DataSource row, while successCount is the number of "ok"
                // answers.
                recordRequest.SetParameter("total", DataSource.Rows.Count);
                recordRequest.SetParameter("successCount", success);
                recordCaller.Entrance(recordRequest);
            });
            // This message counts against the rows sent, unlike Do's summary, which counts against
            // every row.
            ShowLog("结束提交数据到服务器：" + success + "/" + dataRows.Length);
            return true;
        }

        /// <summary>
        /// 输出TextBox提示信息
        /// </summary>
        /// <param name="msg"></param>
        protected void ShowLog(string msg)
        {
            // Only Run creates loading, so Do and every step must be started through Run. Progress
            // is passed along with each message so the window shows the current value.
            loading.ShowMessage(msg, this.Progress);
        }
    }
}
