/*
 * Looks up a contact's display details by ID, running the lookup query through the injected
 * IDbProvider with a mapper that gives null when no row matches.
 */
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain.Validations;

namespace Zenlelix.IdupeFinder.Provider.Validations
{
    public class RecordInfoProvider: IRecordInfoProvider
    {
        #region RecordInfoProvider Members

        private readonly IDbProvider _dbProvider;

        public RecordInfoProvider(IDbProvider dbProvider)
        {
            _dbProvider = dbProvider;
        }

        public IRecordInfo GetItem(string contactId)
        {
            var query = new RecordInfoQueryGetItem { ContactId = contactId };
            var mapper = new RecordInfoMapper();
            return _dbProvider.ExecuteReader(query, mapper);
        }

        #endregion
    }
}
