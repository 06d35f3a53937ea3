/*
 * Loads the licensee record (name, user count, serial number, record limit and server type)
 * through DbProvider with LicenseeMapper and LicenseeQueryGetItem; LicenseProvider calls GetItem
 * at the start of each check.
 */
using Zenlelix.Domain.Data;
using Zenlelix.Domain.License;
using Zenlelix.Provider.Data;

namespace Zenlelix.Provider.License
{
    public class LicenseeProvider : ILicenseeProvider
    {
        private readonly IDbProvider _dbProvider;
        private readonly IDbMapper<ILicensee> _licenseeMapper;
        private readonly IDbQuery _licenseeQueryGetItem;

        /// <summary>
        /// Default wiring for SQL Server from a connection string source.
        /// </summary>
        public LicenseeProvider(IConnectionStringProvider connectionStringProvider)
            :
                this(
                    new SqlConnectionProvider(connectionStringProvider),
                    new LicenseeMapper(),
                    new LicenseeQueryGetItem()) {}

        public LicenseeProvider(
            IDbConnectionProvider dbConnectionProvider,
            IDbMapper<ILicensee> licenseeMapper,
            IDbQuery licenseeQueryGetItem)
        {
            _dbProvider = new DbProvider(dbConnectionProvider);
            _licenseeMapper = licenseeMapper;
            _licenseeQueryGetItem = licenseeQueryGetItem;
        }

        public ILicensee GetItem()
        {
            // Returns null when the query yields no row.
            return _dbProvider.ExecuteReader(_licenseeQueryGetItem, _licenseeMapper);
        }
    }
}
