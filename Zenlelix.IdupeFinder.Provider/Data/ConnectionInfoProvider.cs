/*
 * Fetches details about the connected database by running the connection info query through the
 * database provider with its mapper. These are the system name and version held in its parameters,
 * plus the server name, database name and SQL Server version.
 */
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain.Data;

namespace Zenlelix.IdupeFinder.Provider.Data
{
    public class ConnectionInfoProvider : IConnectionInfoProvider
    {
        #region Constructors

        public ConnectionInfoProvider(IDbProvider dbProvider)
        {
            _dbProvider = dbProvider;
        }

        #endregion Constructors

        #region Methods

        public IConnectionInfo GetItem()
        {
            var query = new ConnectionInfoQuery();
            var mapper = new ConnectionInfoMapper();
            return _dbProvider.ExecuteReader(query, mapper);
        }

        #endregion Methods

        #region Constants & Fields

        private readonly IDbProvider _dbProvider;

        #endregion Constants & Fields
    }
}
