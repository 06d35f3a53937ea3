/*
 * Implements profile storage. Each method builds the matching query object, pairs it with a row
 * mapper when rows come back, and hands both to the injected IDbProvider, which runs them.
 * Profiles are addressed by their SequenceNumber, which Add obtains from the database rather than
 * from the caller.
 */
using System.Collections.Generic;
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain.Settings;

namespace Zenlelix.IdupeFinder.Provider.Settings
{
    public class ProfileProvider: IProfileProvider
    {
        #region ProfileProvider Members

        private readonly IDbProvider _dbProvider;
        public ProfileProvider(IDbProvider dbProvider)
        {
            _dbProvider = dbProvider;
        }
        
        public List<IProfile> GetList()
        {
            var query = new ProfileQueryGetList();
            var mapper = new ProfileMapperGetList();
            return _dbProvider.ExecuteReader(query, mapper);
        }

        public IProfile GetItem(int sequenceNumber)
        {
            var query = new ProfileQueryGetItem {SequenceNumber = sequenceNumber};
            var mapper = new ProfileMapperGetItem();
            return _dbProvider.ExecuteReader(query, mapper);
        }

        public int Add(IProfile profile)
        {
            var query = new ProfileQueryAdd {Profile = profile};
            // The add command ends by selecting the newly assigned sequence number as an int, and
            // that value is returned here.
            return (int) _dbProvider.ExecuteScalar(query);
        }

        public void Update(IProfile profile)
        {
            var query = new ProfileQueryUpdate {Profile = profile};
            _dbProvider.ExecuteNonQuery(query);
        }

        public void Delete(IProfile profile)
        {
            // Only the sequence number is used; every other field of the profile is ignored.
            var query = new ProfileQueryDelete {SequenceNumber = profile.SequenceNumber};
            _dbProvider.ExecuteNonQuery(query);
        }
        #endregion
    }
}
