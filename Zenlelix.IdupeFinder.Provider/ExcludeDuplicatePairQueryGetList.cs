/*
 * Returns every stored ignore pair, renaming SUBSTITUTE and DESCRIPTION to the column names
 * ExcludeDuplicatePairMapper reads.
 */
using System.Data;
using System.Data.SqlClient;
using Zenlelix.Domain.Data;

namespace Zenlelix.IdupeFinder.Provider
{
    internal class ExcludeDuplicatePairQueryGetList : IDbQuery
    {
        private const string _commandText = @"
 SELECT SUBSTITUTE AS ContactId, [DESCRIPTION] AS ReciprocalContactId
   FROM zenlelix_iMerge_DuplicateFinder
  WHERE TABLE_NAME='CSICONFIG/IDUPEFINDER/IGNLST'
";

        public IDbCommand Command
        {
            get
            {
                return new SqlCommand { CommandText = _commandText };
            }
        }
    }
}
