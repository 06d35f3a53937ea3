/*
 * Manages the list of contact pairs that are not to be reported as duplicates. Each method builds
 * one query object and runs it through the shared IDbProvider, and the reading methods map rows
 * with ExcludeDuplicatePairMapper.
 */
using System.Collections.Generic;
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain;

namespace Zenlelix.IdupeFinder.Provider
{
    public class ExcludeDuplicatePairProvider : IExcludeDuplicatePairProvider
    {
        private readonly IDbProvider _dbProvider;

        public ExcludeDuplicatePairProvider(IDbProvider dbProvider)
        {
            _dbProvider = dbProvider;
        }

        public List<IDuplicatePair> GetList()
        {
            var query = new ExcludeDuplicatePairQueryGetList();
            var mapper = new ExcludeDuplicatePairMapper();
            return _dbProvider.ExecuteReader(query, mapper);
        }

        /// <summary>
        /// Selects with the same conditions Purge deletes with, so for the same flag it lists
        /// exactly the rows Purge would remove, namely pairs with a missing contact or, with
        /// includeStatusD, also a status-D contact.
        /// </summary>
        public List<IDuplicatePair> GetListToPurge(bool includeStatusD)
        {
            var query = new ExcludeDuplicatePairQueryGetListToPurge { IncludeStatusD = includeStatusD };
            var mapper = new ExcludeDuplicatePairMapper();
            return _dbProvider.ExecuteReader(query, mapper);
        }

        public void Add(IDuplicatePair duplicatePair)
        {
            var query = new ExcludeDuplicatePairQueryAdd { DuplicatePair = duplicatePair };
            _dbProvider.ExecuteNonQuery(query);
        }

        public void Delete(IDuplicatePair duplicatePair)
        {
            var query = new ExcludeDuplicatePairQueryDelete { DuplicatePair = duplicatePair };
            _dbProvider.ExecuteNonQuery(query);
        }

        public void Purge(bool includeStatusD)
        {
            var query = new ExcludeDuplicatePairQueryPurge {IncludeStatusD = includeStatusD};
            _dbProvider.ExecuteNonQuery(query);
        }
    }
}
