// Replacement of the maker's framework XFrame: XFrame.DB.DBHelper over ADO.NET (member set taken from the callers).
// DbProvider.SqlServer is System.Data.SqlClient. A failing statement is logged to Logger (EMessages) instead of thrown;
// every statement goes to the log at Debug level before it runs.
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using XFrame.Data;

namespace XFrame.DB
{
    /// <summary>
    /// Runs SQL text over one SqlConnection, created on first use and reopened whenever it is not
    /// open. Every command joins the transaction begun by TransactionStart until a commit or
    /// rollback disposes and clears it, even when that commit or rollback fails. Close rolls back
    /// any pending transaction before closing the connection.
    /// </summary>
    public enum DbProvider
    {
        SqlServer
    }

    public class DBHelper
    {
        private readonly string _connectionString;
        private DbConnection _connection;
        private DbTransaction _transaction;

        /// <summary>
        /// provider：只有 SqlServer
        /// </summary>
        public DBHelper(DbProvider provider, string connectionString)
        {
            _connectionString = connectionString;
        }

        public JLogger Logger { get; } = new JLogger(typeof(DBHelper));

        private DbConnection Open()
        {
            if (_connection == null)
            {
                _connection = new SqlConnection(_connectionString);
            }
            if (_connection.State != ConnectionState.Open)
            {
                _connection.Open();
            }
            return _connection;
        }

        private DbCommand Command(string sql)
        {
            Logger.Debug(sql);
            DbCommand cmd = Open().CreateCommand();
            cmd.CommandText = sql;
            cmd.Transaction = _transaction;
            return cmd;
        }

        /// <summary>
        /// 返回第一行第一列，出错时为 null
        /// </summary>
        public virtual object ExecuteScalar(string sql)
        {
            try
            {
                using (DbCommand cmd = Command(sql)) return cmd.ExecuteScalar();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// 返回影响的行数，出错时为 -1
        /// </summary>
        public virtual int Execute(string sql)
        {
            try
            {
                using (DbCommand cmd = Command(sql)) return cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                return -1;
            }
        }

        /// <summary>
        /// 查询结果，出错时为 null
        /// </summary>
        public DataTable ExecuteDataTable(string sql)
        {
            try
            {
                using (DbCommand cmd = Command(sql))
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    DataTable table = new DataTable();
                    table.Load(reader);
                    return table;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                return null;
            }
        }

        public virtual void TransactionStart()
        {
            try
            {
                _transaction = Open().BeginTransaction();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
            }
        }

        public virtual void TransactionCommit()
        {
            EndTransaction(true);
        }

        public virtual void TransactionRollback()
        {
            EndTransaction(false);
        }

        private void EndTransaction(bool commit)
        {
            if (_transaction == null) return;
            try
            {
                if (commit) _transaction.Commit(); else _transaction.Rollback();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
            }
            _transaction.Dispose();
            _transaction = null;
        }

        public virtual void Close()
        {
            if (_transaction != null) TransactionRollback();
            if (_connection != null) _connection.Close();
        }
    }
}
