/*
 * Fetches the find list maximum as an integer by running the maximum query through the database
 * provider. The mapper turns a missing or unreadable value into 0, so callers cannot tell that
 * case from a stored zero.
 */
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain.MemberControl;

namespace Zenlelix.IdupeFinder.Provider.MemberControl
{
    public class FindListMaximumProvider : IFindListMaximumProvider
    {
        #region Constructors

        public FindListMaximumProvider(IDbProvider dbProvider)
        {
            _dbProvider = dbProvider;
        }

        #endregion Constructors

        #region Methods

        public int GetItem()
        {
            var query = new FindListMaximumQuery();
            var mapper = new FindListMaximumMapper();
            return _dbProvider.ExecuteReader<int>(query, mapper);
        }

        #endregion Methods

        #region Constants & Fields

        private readonly IDbProvider _dbProvider;

        #endregion Constants & Fields
    }
}
