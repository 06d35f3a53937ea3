using System.Data;
using System.Data.SqlClient;
using Zenlelix.Domain.Data;

namespace Zenlelix.Provider.Data
{
    /// <summary>
    /// A new, closed SQL Server connection on each call, to the database the connection string
    /// provider names.
    /// </summary>
    public class SqlConnectionProvider : IDbConnectionProvider
    {
        private readonly IConnectionStringProvider _connectionStringProvider;

        public SqlConnectionProvider(IConnectionStringProvider connectionStringProvider)
        {
            _connectionStringProvider = connectionStringProvider;
        }

        public IDbConnection GetItem()
        {
            return new SqlConnection(_connectionStringProvider.GetItem());
        }
    }
}
