/*
 * Builds the SQL command that stores a new profile as six key/value rows in a shared configuration
 * table and returns the number assigned to it. The number comes from a counter row in the same
 * table. This query only ever increments the counter, and the delete query leaves the counter
 * untouched.
 */
using System.Data;
using System.Data.SqlClient;
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain.Settings;


namespace Zenlelix.IdupeFinder.Provider.Settings
{
    internal class ProfileQueryAdd: IDbQuery
    {
        #region ProfileQueryAdd Members

        /// <summary>
        /// First makes sure the counter row exists, starting at '0'. Then one UPDATE both
        /// increments it and captures the new value, so the number used is the one written. Each
        /// setting becomes a row whose CODE is the setting name, a slash and the number, all
        /// upper-cased. For example, with the counter at 4 the profile gets 5, with rows such as
        /// PROFILE/5 and FINDLISTMAXIMUM/5.
        /// </summary>
        private const string _commandText = @"
IF NOT EXISTS(
 SELECT 1
   FROM zenlelix_iMerge_DuplicateFinder
  WHERE TABLE_NAME='CSICONFIG/IDUPEFINDER'
    AND CODE='COUNTER'
)
 INSERT zenlelix_iMerge_DuplicateFinder(TABLE_NAME, CODE, [DESCRIPTION])
 VALUES ('CSICONFIG/IDUPEFINDER','COUNTER','0')

DECLARE @SequenceNumber int
 UPDATE zenlelix_iMerge_DuplicateFinder
    SET [DESCRIPTION]=CAST([DESCRIPTION] AS int)+1
      , @SequenceNumber=CAST([DESCRIPTION] AS int)+1
  WHERE TABLE_NAME='CSICONFIG/IDUPEFINDER'
    AND CODE='COUNTER'

 INSERT zenlelix_iMerge_DuplicateFinder(TABLE_NAME, CODE, [DESCRIPTION])
 SELECT TABLE_NAME='CSICONFIG/IDUPEFINDER'
      , CODE=UPPER(CODE+'/'+CAST(@SequenceNumber AS varchar))
      , [DESCRIPTION]
   FROM (
         SELECT CODE='Profile', [DESCRIPTION]=@Name
          UNION SELECT 'FindListMaximum', @FindListMaximum
          UNION SELECT 'FindListFields', @FindListFields
          UNION SELECT 'DuplicateRecordCheckFormula', @DuplicateRecordCheckFormula
          UNION SELECT 'DuplicateRecordFilterFormula', @DuplicateRecordFilterFormula
          UNION SELECT 'CheckForForeignCharacters', @CheckForForeignCharacters
        ) t

SELECT @SequenceNumber AS SequenceNumber
";
        public IProfile Profile { get; set; }
        public IDbCommand Command
        {
            get
            {
                var dbCommand = new SqlCommand
                {
                    CommandText = _commandText,
                };
                
                dbCommand.Parameters.Add("@Name", SqlDbType.VarChar, 4000).Value = Profile.Name;
                // Every value, including the integer maximum, is sent as varchar because
                // DESCRIPTION holds text; the get query casts the maximum back to int.
                dbCommand.Parameters.Add("@FindListMaximum", SqlDbType.VarChar, 4000).Value = Profile.Settings.FindListMaximum;
                dbCommand.Parameters.Add("@FindListFields", SqlDbType.VarChar, 4000).Value = Profile.Settings.FindListFields;
                dbCommand.Parameters.Add("@DuplicateRecordCheckFormula", SqlDbType.VarChar, 4000).Value = Profile.Settings.DuplicateRecordCheckFormula;
                // The filter formula and the foreign-character setting are stored as empty strings
                // when they are null.
                dbCommand.Parameters.Add("@DuplicateRecordFilterFormula", SqlDbType.VarChar, 4000).Value = (Profile.Settings.DuplicateRecordFilterFormula ?? string.Empty);
                dbCommand.Parameters.Add("@CheckForForeignCharacters", SqlDbType.VarChar, 4000).Value = (Profile.Settings.CheckForForeignCharacters ?? string.Empty);

                return dbCommand;
            }
        }
        #endregion
    }
}
