using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Provider.Application;

namespace Zenlelix.Provider.Data
{
    /// <summary>
    /// The Duplicate Finder's DbProvider, with the command timeout the user set there.
    /// </summary>
    public class DbProvider : IdupeFinder.Provider.Data.DbProvider
    {
        public DbProvider(IDbConnectionProvider dbConnectionProvider)
            : base(dbConnectionProvider, new UserPreferenceProvider(new ProgramProvider())) {}
    }
}
