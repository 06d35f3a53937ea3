/*
 * Stores a pair in the ignore list as an IGNLST row of zenlelix_iMerge_DuplicateFinder. The first
 * ID goes in SUBSTITUTE, the second in DESCRIPTION, and both joined by a comma in CODE.
 */
using System.Data;
using System.Data.SqlClient;
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain;

namespace Zenlelix.IdupeFinder.Provider
{
    internal class ExcludeDuplicatePairQueryAdd : IDbQuery
    {
        /// <summary>
        /// The two left joins stop the insert when the pair is already stored either way round. For
        /// example, IDs 101 and 202 give CODE '101,202', and a later call with 202 and 101 inserts
        /// nothing.
        /// </summary>
        private const string _commandText = @"
 INSERT zenlelix_iMerge_DuplicateFinder(TABLE_NAME, CODE, SUBSTITUTE, DESCRIPTION)
 SELECT t.TABLE_NAME, t.CODE, t.SUBSTITUTE, t.DESCRIPTION
   FROM (
         SELECT TABLE_NAME='CSICONFIG/IDUPEFINDER/IGNLST'
              , CODE=@ContactId+','+@ReciprocalContactId
              , SUBSTITUTE=@ContactId
              , DESCRIPTION=@ReciprocalContactId
        ) t
  LEFT JOIN zenlelix_iMerge_DuplicateFinder gt1 ON gt1.TABLE_NAME='CSICONFIG/IDUPEFINDER/IGNLST'
    AND gt1.SUBSTITUTE=@ContactId
    AND gt1.DESCRIPTION=@ReciprocalContactId
  LEFT JOIN zenlelix_iMerge_DuplicateFinder gt2 ON gt2.TABLE_NAME='CSICONFIG/IDUPEFINDER/IGNLST'
    AND gt2.SUBSTITUTE=@ReciprocalContactId
    AND gt2.DESCRIPTION=@ContactId
  WHERE gt1.CODE IS NULL
    AND gt2.CODE IS NULL
";

        public IDuplicatePair DuplicatePair { get; set; }

        public IDbCommand Command
        {
            get
            {
                var command = new SqlCommand { CommandText = _commandText };
                command.Parameters.Add("@ContactId", SqlDbType.VarChar, 10).Value = DuplicatePair.ContactId;
                command.Parameters.Add("@ReciprocalContactId", SqlDbType.VarChar, 10).Value = DuplicatePair.ReciprocalContactId;
                return command;
            }
        }
    }
}
