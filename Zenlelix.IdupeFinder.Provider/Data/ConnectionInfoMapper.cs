/*
 * Turns the single row returned by the connection info query into a connection info object,
 * returning null when there is no row.
 */
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain.Data;
using System.Data;

namespace Zenlelix.IdupeFinder.Provider.Data
{
    internal class ConnectionInfoMapper : IDbMapper<IConnectionInfo>
    {
        #region Methods

        public IConnectionInfo Map(IDataReader reader)
        {
            // Columns are read with "as string", so a NULL becomes null instead of throwing. One
            // such case is a System_Params entry that does not exist.
            if (reader.Read())
            {
                return new CConnectionInfo
                {
                    SystemName = reader["SystemName"] as string,
                    SystemVersion = reader["SystemVersion"] as string,
                    ServerName = reader["ServerName"] as string,
                    DatabaseName = reader["DatabaseName"] as string,
                    SqlVersion = reader["SqlVersion"] as string
                };
            }
            return null;
        }

        #endregion Methods
    }
}
