/*
 * Base class whose Logger and DB are each created on first access and then reused by the same
 * instance; DB is a SQL Server DBHelper built from the text of AppUtil.EnsuretheDBSetting.
 */
using XFrame.Data;
using XFrame.DB;
namespace BarCode.DAO
{
    public abstract class BaseEnsuretheBLL
    {
        JLogger _logger;
        public JLogger Logger
        {
            get
            {
                if (_logger == null)
                {
                    _logger = new JLogger("BelreMex.Ensurethe");
                }

                return _logger;
            }
        }

        DBHelper _db;
        public DBHelper DB
        {
            get
            {

                if (_db == null)
                {
                    _db = new DBHelper(DbProvider.SqlServer, AppUtil.EnsuretheDBSetting.ToString());
                }

                return _db;
            }
        }
    }
}
