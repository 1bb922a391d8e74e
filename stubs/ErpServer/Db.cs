// Stand-in for the ERP servers: their database, an SQLite file made fresh at every start from data/*.sql
// (file-name order), with the Oracle functions the client's SQL fragments use (OracleFunctions.cs).
// Values are bound as parameters @0, @1 … in argument order.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;

namespace ErpServer
{
    public class Db : IDisposable
    {
        private readonly SQLiteConnection _conn;

        internal Db(string file, string scriptFolder)
        {
            OracleFunctions.Register();
            if (File.Exists(file))
            {
                File.Delete(file);
            }
            _conn = new SQLiteConnection("Data Source=" + file);
            _conn.Open();
            foreach (string script in Directory.GetFiles(scriptFolder, "*.sql").OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal))
            {
                Execute(File.ReadAllText(script, Encoding.UTF8));
            }
        }

        /// <summary>
        /// Rows of a query as a plain DataTable (no keys, no read-only columns, so the client can edit it).
        /// Column types follow the declared column types (INT → Int32, INTEGER → Int64, TEXT → String,
        /// DECIMAL → Decimal, DATETIME → DateTime, BLOB → byte[]); an expression column takes the type of its values.
        /// </summary>
        public DataTable Table(string sql, params object[] args)
        {
            using (SQLiteCommand cmd = Command(sql, args))
            using (SQLiteDataReader reader = cmd.ExecuteReader())
            {
                DataTable table = new DataTable("table");
                List<object[]> rows = new List<object[]>();
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    rows.Add(values);
                }
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    Type type = reader.GetFieldType(i);
                    if (type == typeof(object))
                    {
                        List<Type> types = rows.Select(r => r[i]).Where(v => !(v is DBNull) && v != null).Select(v => v.GetType()).Distinct().ToList();
                        type = types.Count == 1 ? types[0] : typeof(string);
                    }
                    string name = reader.GetName(i);
                    int n = 1;
                    while (table.Columns.Contains(name))
                    {
                        name = reader.GetName(i) + (n++);
                    }
                    DataColumn column = table.Columns.Add(name, type);
                    if (type == typeof(DateTime))
                    {
                        column.DateTimeMode = DataSetDateTime.Unspecified;
                    }
                }
                table.BeginLoadData();
                foreach (object[] values in rows)
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (!(values[i] is DBNull) && values[i].GetType() != table.Columns[i].DataType)
                        {
                            values[i] = Convert.ChangeType(values[i], table.Columns[i].DataType, System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                    table.Rows.Add(values);
                }
                table.EndLoadData();
                return table;
            }
        }

        /// <summary>
        /// First column of the first row, or null.
        /// </summary>
        public object Scalar(string sql, params object[] args)
        {
            using (SQLiteCommand cmd = Command(sql, args))
            {
                object value = cmd.ExecuteScalar();
                return value is DBNull ? null : value;
            }
        }

        /// <summary>
        /// Runs one or more statements; returns the rows changed.
        /// </summary>
        public int Execute(string sql, params object[] args)
        {
            using (SQLiteCommand cmd = Command(sql, args))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Id of the row the last insert made.
        /// </summary>
        public long LastInsertId
        {
            get { return _conn.LastInsertRowId; }
        }

        /// <summary>
        /// The query as the real server builds it from the client's fragments:
        /// <c>select</c> (e.g. "select v.* from some_view v") + " where 1=1 " + strwhere (" and v.x = …")
        /// + group by + order by, one page of it (pageIndex from 1, pageSize &lt;= 0 = all rows),
        /// and the total row count of the whole query.
        /// </summary>
        public DataTable Page(string select, string strwhere, string groupBy, string orderBy, int pageIndex, int pageSize,
            out int total, params object[] args)
        {
            string sql = select + " where 1=1 " + strwhere;
            if (!string.IsNullOrWhiteSpace(groupBy))
            {
                sql += (groupBy.TrimStart().StartsWith("group ", StringComparison.OrdinalIgnoreCase) ? " " : " group by ") + groupBy;
            }
            total = Convert.ToInt32(Scalar("select count(*) from (" + sql + ") t", args));
            if (!string.IsNullOrWhiteSpace(orderBy))
            {
                sql += (orderBy.TrimStart().StartsWith("order ", StringComparison.OrdinalIgnoreCase) ? " " : " order by ") + orderBy;
            }
            if (pageSize > 0)
            {
                sql += string.Format(" limit {0} offset {1}", pageSize, (Math.Max(pageIndex, 1) - 1) * pageSize);
            }
            return Table(sql, args);
        }

        private SQLiteCommand Command(string sql, object[] args)
        {
            SQLiteCommand cmd = new SQLiteCommand(sql, _conn);
            for (int i = 0; i < args.Length; i++)
            {
                cmd.Parameters.AddWithValue("@" + i, args[i] ?? DBNull.Value);
            }
            return cmd;
        }

        public void Dispose()
        {
            _conn.Dispose();
        }
    }
}
