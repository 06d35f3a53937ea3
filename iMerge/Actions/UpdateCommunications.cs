/*
 * Acts as one merge step that moves a member's communications and interactions from a duplicate ID
 * to the ID being kept. Validate first looks up the stored procedure by name and fails if it is
 * absent; Run then executes it with both IDs. Each failure path writes the message and stack trace
 * to Log and returns false. Exceptions caught in Validate or Run also show an error dialog.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using NLog;
using System.Windows.Forms;
using iMerge.Enums;

namespace iMerge.Actions
{
    internal class UpdateCommunications : IAction
    {
        private static Logger _nlogger = LogManager.GetCurrentClassLogger();
        private string duplicateID;
        private string mergeToID;
        private MergeProperties properties;

        public UpdateCommunications(string duplicateID, string mergeToID, MergeProperties properties)
        {
            this.properties = properties;
            this.duplicateID = duplicateID;
            this.mergeToID = mergeToID;
        }

        public bool Validate(Batch batch)
        {
            try
            {
                // Type 'P' limits the sysobjects lookup to stored procedures. A null or empty
                // scalar result means no procedure of that name exists, so Run would have nothing
                // to call.
                if (string.IsNullOrEmpty(SQL.SQLScalarQuery("select * from sysobjects where type='P' and name='zenlelix_sp_iMerge_UpdateCommunications'")))
                {
                    MessageBoxEx.Show(@"An error was encountered while validating the member's communications/interactions. Could not find stored procedure 'zenlelix_sp_iMerge_UpdateCommunications'. The merge will be cancelled.

", "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error, properties, duplicateID, mergeToID, CompanyMergeState.None);
                    return false;
                }
                else
                    return true;
            }
            catch (Exception ex)
            {
                // SqlExceptions skip the NLog entry, but like every other exception they still
                // reach the dialog and Log below.
                if (ex is System.Data.SqlClient.SqlException == false)
                {
                    _nlogger.Error(ex.Message);
                }

                MessageBoxEx.Show(@"An error was encountered while validating the member's communications/interactions. The merge will be cancelled.

", "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error, properties, duplicateID, mergeToID, CompanyMergeState.None);

                // Returning false tells the caller this step failed, which the dialog text
                // describes as cancelling the merge.
                Log.AddError(ex.Message + ex.StackTrace);
                return false;
            }
        }

        public bool Run()
        {
            try
            {
                // This method catches its own exceptions, so a failed EXEC returns false here.
                return UpdateCommunicationsFromDupeToMergeToId();
            }
            catch (Exception ex)
            {
                if (ex is System.Data.SqlClient.SqlException == false)
                {
                    _nlogger.Error(ex.Message);
                }

                MessageBoxEx.Show(@"An error was encountered while updating the member's communications/interactions. The merge will be cancelled.

", "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error, properties, duplicateID, mergeToID, CompanyMergeState.None);

                Log.AddError(ex.Message + ex.StackTrace);
                return false;
            }
        }

        public string getName()
        {
            return "UPDATE Communications";
        }

        public bool UpdateCommunicationsFromDupeToMergeToId()
        {
            try
            {
                // Null IDs are sent as empty strings, so each parameter always has a value. Size
                // 10 caps each VarChar, so a longer ID is cut to its first 10 characters when
                // sent.
                SqlParameter[] sqlParams =
                {
                    new SqlParameter("@DUPLICATE_ID", duplicateID ?? string.Empty) { SqlDbType = SqlDbType.VarChar, Size = 10 },
                    new SqlParameter("@MERGE_TO_ID", mergeToID ?? string.Empty) { SqlDbType = SqlDbType.VarChar, Size = 10 }
                };

                SQL.SQLQuery("EXEC zenlelix_sp_iMerge_UpdateCommunications @DUPLICATE_ID, @MERGE_TO_ID", sqlParams);

                return true;
            }
            catch (Exception ex)
            {
                // Errors here are logged but not shown, so Run's caller sees only the false
                // result.
                Log.AddError(ex.Message + ex.StackTrace);
                return false;
            }
        }
    }
}
