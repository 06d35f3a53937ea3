/*
 * Builds the command that saves one profile. Six UPDATE statements each rewrite the DESCRIPTION of
 * one stored row: the name and the five settings. Each row is found by its code, which is the
 * setting name, a slash and the profile's sequence number. Only existing rows change and nothing
 * is inserted, so a profile whose rows are absent is left as it was.
 */
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain.Settings;
using System.Data;
using System.Data.SqlClient;

namespace Zenlelix.IdupeFinder.Provider.Settings
{
    internal class ProfileQueryUpdate : IDbQuery
    {
        /// <summary>
        /// Profile and its Settings must be set before Command is read, because the getter
        /// dereferences both.
        /// </summary>
        public IProfile Profile { get; set; }

        public IDbCommand Command
        {
            get
            {
                var command = new SqlCommand
                {
                    CommandText = _commandText
                };
                command.Parameters.Add("@SequenceNumber", SqlDbType.Int).Value = Profile.SequenceNumber;
                command.Parameters.Add("@Name", SqlDbType.VarChar, 4000).Value = Profile.Name;
                // Every setting is sent as VarChar(4000) because all of them share the one
                // DESCRIPTION column. The list query casts FindListMaximum back to int.
                command.Parameters.Add("@FindListMaximum", SqlDbType.VarChar, 4000).Value = Profile.Settings.FindListMaximum;
                command.Parameters.Add("@FindListFields", SqlDbType.VarChar, 4000).Value = Profile.Settings.FindListFields;
                command.Parameters.Add("@DuplicateRecordCheckFormula", SqlDbType.VarChar, 4000).Value = Profile.Settings.DuplicateRecordCheckFormula;
                // The last two settings fall back to an empty string when null, so those rows are
                // written with '' in place of a null value.
                command.Parameters.Add("@DuplicateRecordFilterFormula", SqlDbType.VarChar, 4000).Value = (Profile.Settings.DuplicateRecordFilterFormula ?? string.Empty);
                command.Parameters.Add("@CheckForForeignCharacters", SqlDbType.VarChar, 4000).Value = (Profile.Settings.CheckForForeignCharacters ?? string.Empty);
                return command;
            }
        }

        #region Constants & Fields

        /// <summary>
        /// Codes are upper-cased before matching; for example, sequence 3 targets
        /// 'FINDLISTMAXIMUM/3'.
        /// </summary>
        private const string _commandText = @"
 UPDATE zenlelix_iMerge_DuplicateFinder
    SET [DESCRIPTION]=@Name
  WHERE TABLE_NAME='CSICONFIG/IDUPEFINDER'
    AND CODE=UPPER('Profile/'+CAST(@SequenceNumber AS varchar))

 UPDATE zenlelix_iMerge_DuplicateFinder
    SET [DESCRIPTION]=@FindListMaximum
  WHERE TABLE_NAME='CSICONFIG/IDUPEFINDER'
    AND CODE=UPPER('FindListMaximum/'+CAST(@SequenceNumber AS varchar))

 UPDATE zenlelix_iMerge_DuplicateFinder
    SET [DESCRIPTION]=@FindListFields
  WHERE TABLE_NAME='CSICONFIG/IDUPEFINDER'
    AND CODE=UPPER('FindListFields/'+CAST(@SequenceNumber AS varchar))

 UPDATE zenlelix_iMerge_DuplicateFinder
    SET [DESCRIPTION]=@DuplicateRecordCheckFormula
  WHERE TABLE_NAME='CSICONFIG/IDUPEFINDER'
    AND CODE=UPPER('DuplicateRecordCheckFormula/'+CAST(@SequenceNumber AS varchar))

 UPDATE zenlelix_iMerge_DuplicateFinder
    SET [DESCRIPTION]=@DuplicateRecordFilterFormula
  WHERE TABLE_NAME='CSICONFIG/IDUPEFINDER'
    AND CODE=UPPER('DuplicateRecordFilterFormula/'+CAST(@SequenceNumber AS varchar))

 UPDATE zenlelix_iMerge_DuplicateFinder
    SET [DESCRIPTION]=@CheckForForeignCharacters
  WHERE TABLE_NAME='CSICONFIG/IDUPEFINDER'
    AND CODE=UPPER('CheckForForeignCharacters/'+CAST(@SequenceNumber AS varchar))
";

        #endregion Constants & Fields
    }
}
