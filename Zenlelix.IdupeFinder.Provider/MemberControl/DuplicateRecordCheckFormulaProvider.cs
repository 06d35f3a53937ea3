/*
 * Reads the duplicate record check formula, stored as a system parameter, by running the formula
 * query through the database provider. The single value is mapped to a string, which is null when
 * the parameter row is absent.
 */
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain.MemberControl;

namespace Zenlelix.IdupeFinder.Provider.MemberControl
{
    public class DuplicateRecordCheckFormulaProvider : IDuplicateRecordCheckFormulaProvider
    {
        #region Constructors

        public DuplicateRecordCheckFormulaProvider(IDbProvider dbProvider)
        {
            _dbProvider = dbProvider;
        }

        #endregion Constructors

        #region Methods

        public string GetItem()
        {
            var query = new DuplicateRecordCheckFormulaQuery();
            var mapper = new DuplicateRecordCheckFormulaMapper();
            return _dbProvider.ExecuteReader<string>(query, mapper);
        }

        #endregion Methods

        #region Constants & Fields

        private readonly IDbProvider _dbProvider;

        #endregion Constants & Fields
    }
}
