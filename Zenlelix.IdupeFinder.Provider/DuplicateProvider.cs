/*
 * Runs the duplicate search. Find copies the caller's settings and the fixed column names below
 * into a DuplicateQuery, executes it through the injected IDbProvider, and returns the rows as a
 * DataSet built by DuplicateMapper.
 */
using System.Data;
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain;

namespace Zenlelix.IdupeFinder.Provider
{
    public class DuplicateProvider : IDuplicateProvider
    {
        private readonly IDbProvider _dbProvider;

        public DuplicateProvider(IDbProvider dbProvider)
        {
            _dbProvider = dbProvider;
        }

        /// <summary>
        /// SQL expression whose value fills the priority-date column of each result row.
        /// </summary>
        public string DupPriorityDateField { get { return "Name.DATE_ADDED"; } }

        /// <summary>
        /// Column name the script gives the computed match key in its temporary tables and in the
        /// result.
        /// </summary>
        public string DupMatchKey { get { return "ZENLELIX_IDUPEFINDER_DUP_MATCH_KEY"; } }

        public string DupMatchRank { get { return "ZENLELIX_IDUPEFINDER_DUP_MATCH_RANK"; } }

        public string DupPriorityDate { get { return "ZENLELIX_IDUPEFINDER_DUP_PRIORITY_DATE"; } }

        public string ForeignCharacterConverterFunctionName { get { return "fn_asi_convert_foreign_string"; } }

        public DataSet Find(ISettings parameters)
        {
            var query = new DuplicateQuery
            {
                Parameters = parameters,
                DupMatchKey = DupMatchKey,
                DupMatchRank = DupMatchRank,
                DupPriorityDate = DupPriorityDate,
                DupPriorityDateField = DupPriorityDateField
            };
            var mapper = new DuplicateMapper();
            return _dbProvider.ExecuteReader(query, mapper);
        }
    }
}
