/*
 * Removes a pair from the ignore list whichever way round it was stored, so deleting (A,B) also
 * removes a row saved as (B,A).
 */
using System.Data;
using System.Data.SqlClient;
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain;

namespace Zenlelix.IdupeFinder.Provider
{
    internal class ExcludeDuplicatePairQueryDelete : IDbQuery
    {
        private const string _commandText = @"
 DELETE zenlelix_iMerge_DuplicateFinder
  WHERE TABLE_NAME='CSICONFIG/IDUPEFINDER/IGNLST'
    AND (
            (SUBSTITUTE=@ContactId AND DESCRIPTION=@ReciprocalContactId)
         OR (SUBSTITUTE=@ReciprocalContactId AND DESCRIPTION=@ContactId)
        )
";
        public IDuplicatePair DuplicatePair { get; set; }

        public IDbCommand Command
        {
            get
            {
                var command = new SqlCommand { CommandText = _commandText };
                // IDs go as varchar(10), the same types Add uses.
                command.Parameters.Add("@ContactId", SqlDbType.VarChar, 10).Value = DuplicatePair.ContactId;
                command.Parameters.Add("@ReciprocalContactId", SqlDbType.VarChar, 10).Value = DuplicatePair.ReciprocalContactId;
                return command;
            }
        }
    }
}
