/*
 * Builds the command that removes one profile by deleting its six setting rows. Their codes are
 * rebuilt from the sequence number exactly as the add query builds them.
 */
using System.Data;
using System.Data.SqlClient;
using Zenlelix.Domain.Data;
namespace Zenlelix.IdupeFinder.Provider.Settings
{
    internal class ProfileQueryDelete: IDbQuery
    {
        #region ProfileQueryDelete Members

        private const string _commandText = @"
 DELETE zenlelix_iMerge_DuplicateFinder
  WHERE TABLE_NAME='CSICONFIG/IDUPEFINDER'
    AND CODE IN (
            UPPER('Profile/'+CAST(@SequenceNumber AS varchar))
          , UPPER('FindListMaximum/'+CAST(@SequenceNumber AS varchar))
          , UPPER('FindListFields/'+CAST(@SequenceNumber AS varchar))
          , UPPER('DuplicateRecordCheckFormula/'+CAST(@SequenceNumber AS varchar))
          , UPPER('DuplicateRecordFilterFormula/'+CAST(@SequenceNumber AS varchar))
          , UPPER('CheckForForeignCharacters/'+CAST(@SequenceNumber AS varchar))
        )
";
        public int SequenceNumber { get; set; }
        public IDbCommand Command
        {
            get
            {
                var dbCommand = new SqlCommand
                {
                    CommandText = _commandText,
                };
                
                dbCommand.Parameters.Add("@SequenceNumber", SqlDbType.Int).Value = SequenceNumber;

                return dbCommand;
            }
        }
        #endregion
    }
}
