/*
 * Runs queries against the database for the other providers. Each call takes a new connection from
 * the connection provider and the command from the query, sets the timeout from the user's
 * preferences, opens the connection, executes, and disposes of both. The reader variant hands the
 * open data reader to a mapper, so a mapper must finish reading before the call returns.
 */
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain.Application;

namespace Zenlelix.IdupeFinder.Provider.Data
{
    public class DbProvider : IDbProvider
    {
        #region Constructors

        public DbProvider(IDbConnectionProvider dbConnectionProvider, IUserPreferenceProvider userPreferenceProvider)
        {
            _dbConnectionProvider = dbConnectionProvider;
            _userPreferenceProvider = userPreferenceProvider;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// This is read on every command, so a changed preference applies to the next call. Values
        /// under 15 are raised to 15; for example, 0 or 10 gives 15 seconds.
        /// </summary>
        private int ConnectionTimeout
        {
            get
            {
                var result = _userPreferenceProvider.GetItem().ConnectionTimeout;
                if (result < 15)
                {
                    result = 15;
                }

                return result;
            }
        }

        #endregion Properties

        #region Methods

        public void ExecuteNonQuery(IDbQuery query)
        {
            // The using blocks dispose of the connection and the command even when execution
            // throws.
            using (var conn = _dbConnectionProvider.GetItem())
            using (var cmd = query.Command)
            {
                // The same preference value serves as the command timeout, in seconds.
                cmd.CommandTimeout = ConnectionTimeout;
                cmd.Connection = conn;
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();
            }
        }

        public T ExecuteReader<T>(IDbQuery query, IDbMapper<T> mapper)
        {
            T result;
            using (var conn = _dbConnectionProvider.GetItem())
            using (var cmd = query.Command)
            {
                cmd.CommandTimeout = ConnectionTimeout;
                cmd.Connection = conn;
                cmd.Connection.Open();
                using (var reader = cmd.ExecuteReader())
                {
                    result = mapper.Map(reader);
                    reader.Close();
                }
                cmd.Connection.Close();
            }
            return result;
        }

        public object ExecuteScalar(IDbQuery query)
        {
            object result;
            using (var conn = _dbConnectionProvider.GetItem())
            using (var cmd = query.Command)
            {
                cmd.CommandTimeout = ConnectionTimeout;
                cmd.Connection = conn;
                cmd.Connection.Open();
                result = cmd.ExecuteScalar();
                cmd.Connection.Close();
            }
            return result;
        }

        #endregion Methods

        #region Constants & Fields

        private readonly IDbConnectionProvider _dbConnectionProvider;
        private readonly IUserPreferenceProvider _userPreferenceProvider;

        #endregion Constants & Fields
    }
}
