/*
 * Holds what a sign-in established; DatabaseInfo turns its four stored values into a SQL Server
 * connection string through SqlConnectionStringBuilder, which writes the key=value syntax.
 */
using System.Data.SqlClient;

namespace ZENLELIX.Core.Tokens
{
    /// <summary>
    /// What a sign-in establishes: the iMIS database and the iMIS user.
    /// </summary>
    public class Token
    {
        public DatabaseInfo DatabaseInfo { get; set; }

        public iMISInfo iMISInfo { get; set; }
    }

    public class DatabaseInfo
    {
        public string DataSource { get; set; }

        public string Database { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Only user name and password are set, so the string uses SQL Server authentication and
        /// not integrated security.
        /// </summary>
        public string GetConnectionString()
        {
            return new SqlConnectionStringBuilder
            {
                DataSource = DataSource,
                InitialCatalog = Database,
                UserID = UserName,
                Password = Password
            }.ConnectionString;
        }
    }

    public class iMISInfo
    {
        public string Username { get; set; }
    }
}
