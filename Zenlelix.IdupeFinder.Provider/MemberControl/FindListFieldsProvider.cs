/*
 * Fetches the stored find list field names as one string by passing the field names query and its
 * mapper to the database provider. The result is null when System_Params holds no such parameter.
 */
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain.MemberControl;

namespace Zenlelix.IdupeFinder.Provider.MemberControl
{
    public class FindListFieldsProvider : IFindListFieldsProvider
    {
        #region Constructors

        public FindListFieldsProvider(IDbProvider dbProvider)
        {
            _dbProvider = dbProvider;
        }

        #endregion Constructors

        #region Methods

        public string GetItem()
        {
            var query = new FindListFieldsQuery();
            var mapper = new FindListFieldsMapper();
            return _dbProvider.ExecuteReader<string>(query, mapper);
        }

        #endregion Methods

        #region Constants & Fields

        private readonly IDbProvider _dbProvider;

        #endregion Constants & Fields
    }
}
