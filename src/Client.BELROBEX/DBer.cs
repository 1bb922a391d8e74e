/*
 * Wraps a local SQLite file at sound\sounds.db under the application's startup folder. CheckFile
 * creates the folder, the file and the SoundList table when the file is missing, while the
 * constructor only logs an error in that case. Every query helper builds its own connection from
 * the shared connection string and disposes it before returning, and errors go back to the caller.
 * The paged ExecuteDatable first counts rows through ExecuteScalar, then fills one page of rows
 * through a data adapter.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;

namespace Client.BELROBEX
{
    /// <summary>
    /// 本地数据库操作
    /// </summary>
    public class DBer
    {
        public DBer()
        {
            // Only logs when the file is missing; creating the file is left to CheckFile.
            if (!File.Exists(fileName))
            {
                XFrame.Data.JLogger.Current.Error("数据库保存文件不存在,无法完成录音记录保存！");
            }
        }

        /// <summary>
        /// Static initializers run in text order, so this field must stay above connectionStr,
        /// which reads it. If it were moved below, connectionStr would be built from a null path.
        /// </summary>
        public static string fileName = Application.StartupPath + "\\sound\\sounds.db";

        //数据库存储对象
        private static string connectionStr = "data source = " + fileName;

        /// <summary>
        /// 检查数据库文件，不存在则创建数据库文件及必要的数据表
        /// </summary>
        public static void CheckFile()
        {
            // Runs only when the file is missing. An existing file without the SoundList table is
            // left as is.
            if (!File.Exists(fileName))
            {
                //创建数据库文件
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                // CreateFile makes an empty database file, so its directory has to exist first.
                // CreateDirectory above does nothing if the directory is already there.
                SQLiteConnection.CreateFile(fileName);

                using (SQLiteConnection sconn = new SQLiteConnection(connectionStr))
                {
                    sconn.Open();
                    //创建数据结构
                    string[] fieldName = { "NGUID", "PHONE", "CNAME", "CID", "STATE", "SOUNDID", "UPSTATE", "CDATE", "LNAME", "LID", "LENTIME", "RENT", "CHAIN", "ZENBEREX", "USERID", "USERNAME" };
                    string[] fieldType = { "TEXT", "TEXT", "TEXT", "INTEGER", "INTEGER", "TEXT", "INTEGER", "TEXT", "TEXT", "INTEGER", "TEXT", "INTEGER", "INTEGER", "INTEGER", "INTEGER", "TEXT" };
                    //录音记录表
                    string SoundListTableName = "SoundList";
                    // The first column goes in directly so each later one is prefixed with a
                    // comma. The result reads like CREATE TABLE IF NOT EXISTS SoundList( NGUID
                    // TEXT, PHONE TEXT, ... USERNAME TEXT ).
                    string CreateSoundListSql = "CREATE TABLE IF NOT EXISTS " + SoundListTableName + "( " + fieldName[0] + " " + fieldType[0];
                    for (int i = 1; i < fieldName.Length; i++)
                    {
                        CreateSoundListSql += ", " + fieldName[i] + " " + fieldType[i];
                    }
                    CreateSoundListSql += " \u00A0) ";
                    SQLiteCommand cmd = sconn.CreateCommand();
                    cmd.CommandText = CreateSoundListSql;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// 执行非查询SQL
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static int ExecuteNonQuery(string sql)
        {
            try
            {
                // A new connection per call, disposed by using even when the command throws.
                using (SQLiteConnection sqliteCon = new SQLiteConnection(connectionStr))
                {
                    sqliteCon.Open();
                    SQLiteCommand SqlCmd = new SQLiteCommand(sql, sqliteCon);
                    return SqlCmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 取单个值
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static object ExecuteScalar(string sql)
        {
            try
            {
                using (SQLiteConnection sqliteCon = new SQLiteConnection(connectionStr))
                {
                    sqliteCon.Open();
                    SQLiteCommand SqlCmd = new SQLiteCommand();
                    SqlCmd.Connection = sqliteCon;
                    //查询表脚本
                    SqlCmd.CommandText = sql;
                    return SqlCmd.ExecuteScalar();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 返回DataSet结果集
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static DataSet ExecuteDataSet(string sql)
        {
            try
            {
                using (SQLiteConnection sqliteCon = new SQLiteConnection(connectionStr))
                {
                    DataSet ds = new DataSet();
                    // The connection is not opened here, because Fill opens a closed connection
                    // itself and closes it again afterwards.
                    SQLiteDataAdapter adapter = new SQLiteDataAdapter(sql, sqliteCon);
                    adapter.Fill(ds);
                    adapter.Dispose();
                    return ds;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 报表表格分页
        /// </summary>
        /// <param name="table">查询表名</param>
        /// <param name="orderBy">排序</param>
        /// <param name="pageIndex">页数</param>
        /// <param name="pageSize">行数</param>
        /// <param name="rcount">记录条数</param>
        /// <returns>表格</returns>
        public static DataTable ExecuteDatable(string table, string orderBy, int pageIndex, int pageSize, ref int rcount)
        {
            try
            {
                //开启数据库连接
                using (SQLiteConnection sqliteCon = new SQLiteConnection(connectionStr))
                {
                    // The table name goes inside square brackets with each ] doubled, so a name
                    // such as a]b becomes [a]]b].
                    string strsql = "select count(1) as cn from [" + table.Replace("]", "]]") + "]";
                    // The count runs on a separate connection via ExecuteScalar. If the result
                    // cannot be parsed, rcount ends as 0.
                    int.TryParse(ExecuteScalar(strsql).ToString(), out rcount);
                    // No rows gives null rather than an empty table, so callers must check for
                    // null while still reading rcount.
                    if (rcount == 0)
                    {
                        return null;
                    }
                    strsql = "select * from [" + table.Replace("]", "]]") + "] " + (string.IsNullOrEmpty(orderBy) ? "" : " order by " + orderBy);
                    //获取DataSet
                    DataSet ds = new DataSet();
                    // The page starts at zero-based row (pageIndex - 1) * pageSize; page 3 with 26
                    // rows per page starts at row 52 and takes up to 26 rows. Fill reads the query
                    // from its start and skips the earlier rows. A pageIndex below 1 gives a
                    // negative start, which Fill rejects with an exception.
                    SQLiteDataAdapter adapter = new SQLiteDataAdapter(strsql, sqliteCon);
                    //计算所在行
                    int m = (pageIndex - 1) * pageSize;
                    //根据行数进行查询
                    adapter.Fill(ds, m, pageSize, "table");
                    //释放adapter资源
                    adapter.Dispose();
                    //如果ds为null或没有表
                    if (ds == null || ds.Tables.Count == 0)
                    {
                        return null;//ds=null或ds.Tables.Count==0时返回null
                    }
                    else
                    {
                        // Fill names the page's table "table", and it is the only table in this
                        // DataSet.
                        return ds.Tables[0];//否则返回下标为0的表格
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 报表表格分页不分页查询
        /// </summary>
        /// <param name="cmdText">查询SQL脚本</param>
        /// <returns>一个打印表</returns>
        public static DataTable ExecuteDatable(string cmdText)
        {
            // Starts empty, so a query returning no rows yields an empty table rather than null.
            DataTable dt = new DataTable();
            try
            {
                using (SQLiteConnection connection = new SQLiteConnection(connectionStr))
                {
                    connection.Open();
                    //创建sql命令对象
                    SQLiteCommand command = new SQLiteCommand(connection) { CommandText = cmdText };
                    // The reader is disposed by the inner using before the connection closes.
                    // dt.Load copies all its rows and columns into dt.
                    SQLiteDataReader sqlr = command.ExecuteReader();
                    using (sqlr)
                    {
                        dt.Load(sqlr); //查询的信息保存到dt中
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are rethrown as a plain Exception that carries only the original
                // message, so callers cannot catch SQLiteException from this method.
                throw new Exception(e.Message);
            }
            return dt;
        }
    }
}
