/*
 * Holds the settings for one SQL Server connection and turns them into a connection string through
 * ToString.
 */
using XFrame.DB;

namespace BarCode.Entity
{
    public class MsSQLDBSetting : IDBSetting
    {
        public string Title { get; set; }
        public DbProvider Provider { get; set; }
        public string Server { get; set; }
        public string Database { get; set; }
        public string UserName { get; set; }
        public string Passwrod { get; set; }

        /// <summary>
        /// Fills the placeholders in order with Server, UserName, Passwrod and Database; Title and
        /// Provider are left out of the string.
        /// </summary>
        public override string ToString()
        {
            string constr = "Data Source={0};User Id={1};Password={2};Database={3};";
            return string.Format(constr, this.Server, this.UserName, this.Passwrod, this.Database);
        }
    }
}
