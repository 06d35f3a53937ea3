/*
 * Moves a member's picture from a duplicate ID to the ID being kept by swapping the IDs of their
 * Name_Picture rows. Validate reads the duplicate's picture into _pictureToMerge. Run swaps the
 * rows only when that read returned something, so Validate must run first; if it has not, Run does
 * nothing and reports success. Caught failures are written to Log and return false, and Validate
 * and Run also show an error dialog.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using NLog;
using System.Windows.Forms;
using iMerge.Enums;

namespace iMerge.Actions
{
    internal class UpdateNamePicture : IAction
    {
        private static Logger _nlogger = LogManager.GetCurrentClassLogger();

        private string _pictureToMerge, _pictureToOverWrite;
        private string duplicateID;
        private string mergeToID;
        private MergeProperties properties;

        public UpdateNamePicture(string duplicateID, string mergeToID, MergeProperties properties)
        {
            this.properties = properties;
            this.duplicateID = duplicateID;
            this.mergeToID = mergeToID;
        }

        public bool Validate(Batch batch)
        {
            try
            {
                // Single quotes in the ID are doubled so the ID stays inside the quoted literal;
                // for example, A'B becomes A''B. Later code uses only whether the result is null
                // or empty.
                _pictureToMerge =
                    SQL.SQLScalarQuery(string.Format("SELECT convert(varbinary(max),[PICTURE_LOGO]) FROM Name_Picture WHERE ID = '{0}'", duplicateID.Replace("'", "''")));
                return true;
            }
            catch (Exception ex)
            {
                if (ex is System.Data.SqlClient.SqlException == false)
                {
                    _nlogger.Error(ex.Message);
                }
                MessageBoxEx.Show(@"An error was encountered while validating the member's picture. The merge will be cancelled.

", "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error, properties, duplicateID, mergeToID, CompanyMergeState.None);

                Log.AddError(ex.Message + ex.StackTrace);
                return false;
            }
        }

        public bool Run()
        {
            try
            {
                // With no picture on the duplicate there is nothing to move. The merge-to row is
                // left as it is, and the step still succeeds.
                if (!string.IsNullOrEmpty(_pictureToMerge))
                {
                    return UpdatePicFromDupeToMergeToId();
                }
                return true;
            }
            catch (Exception ex)
            {
                if (ex is System.Data.SqlClient.SqlException == false)
                {
                    _nlogger.Error(ex.Message);
                }

                MessageBoxEx.Show(@"An error was encountered while updating the member's picture. The merge will be cancelled.

", "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error, properties, duplicateID, mergeToID, CompanyMergeState.None);

                Log.AddError(ex.Message + ex.StackTrace);
                return false;
            }
        }

        public string getName()
        {
            return "UPDATE Member Picture";
        }

        public bool UpdatePicFromDupeToMergeToId()
        {
            try
            {
                SqlParameter[] sqlParams =
                {
                    new SqlParameter("@DUPLICATE_ID", duplicateID ?? string.Empty) { SqlDbType = SqlDbType.VarChar, Size = 10 },
                    new SqlParameter("@MERGE_TO_ID", mergeToID ?? string.Empty) { SqlDbType = SqlDbType.VarChar, Size = 10 }
                };

                // The CASE swaps the two rows' IDs in one statement. With duplicate 100 and
                // merge-to 200, row 100 becomes 200 and row 200 becomes 100. The duplicate's
                // picture then takes the kept ID, and any old kept picture moves to the duplicate
                // ID. If only the duplicate has a row, it is simply renamed.
                SQL.SQLQuery(
                    "UPDATE Name_Picture SET id = CASE WHEN ID = @DUPLICATE_ID THEN @MERGE_TO_ID ELSE @DUPLICATE_ID END WHERE ID IN (@DUPLICATE_ID, @MERGE_TO_ID) ",
                    sqlParams);
                return true;
            }
            catch (Exception ex)
            {
                Log.AddError(ex.Message + ex.StackTrace);
                return false;
            }
        }
    }
}
