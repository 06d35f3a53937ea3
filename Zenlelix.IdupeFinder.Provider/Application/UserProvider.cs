/*
 * Looks up a user by web login, passing a query carrying the login and a user mapper to the
 * database provider; the result is null when no row comes back.
 */
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain.Application;

namespace Zenlelix.IdupeFinder.Provider.Application
{
    public class UserProvider : IUserProvider
    {
        public UserProvider(IDbProvider dbProvider)
        {
            _dbProvider = dbProvider;
        }

        public IUser GetItem(string webLogin)
        {
            var query = new UserQuery()
            {
                WebLogin = webLogin
            };
            var mapper = new UserMapper();
            return _dbProvider.ExecuteReader(query, mapper);
        }

        private readonly IDbProvider _dbProvider;
    }
}
