/*
 * Reassigns the duplicate's event form responses to the kept ID as one merge step. Run reads the
 * system version and returns early on the excluded major versions. Otherwise it hands both IDs to
 * MergeFormResponse, which sends a single conditional UPDATE. Any exception shows a cancelling
 * message box, is added to the merge log, and makes Run return false.
 */
using System;
using System.Data.SqlClient;
using iMerge.Enums;

namespace iMerge.Actions
{
    /// <summary>
    /// Moves the duplicate's event form responses to the kept ID. The step is skipped on versions
    /// 10 and 15.
    /// </summary>
    class TransferEventFormResponse : IAction
    {
        #region constructors

        public TransferEventFormResponse(string duplicateId, string mergeToId, MergeProperties properties)
        {
            DuplicateId = duplicateId;
            MergeToId = mergeToId;
            ActionProperties = properties;
        }

        #endregion

        public bool Validate(Batch batch)
        {
            return true;
        }

        public bool Run()
        {
            try
            {
                var version = iMergeInitialize.GetIMISVersion(true);
                // Only the text before the first dot is compared. For example, "15.2.1" gives
                // "15".
                var mainVersion = version.Split('.')[0].Trim();
                // Returning true on a skipped version lets the merge go on as if the step had
                // succeeded. A version with no dot still works, because Split then returns the
                // whole string as its only element. A null version throws and ends in the catch
                // below.
                if (mainVersion == "10" || mainVersion == "15")
                    return true;

                MergeFormResponse(DuplicateId, MergeToId);
                return true;
            }
            catch (Exception ex)
            {
                // The box shows only the step name; the exception text and stack trace reach the
                // merge log on the next line.
                MessageBoxEx.Show(
                    string.Format("An error was encountered while executing {0}. The merge will be cancelled.\n\n", getName()),
                    "iMerge",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error,
                    ActionProperties,
                    DuplicateId,
                    MergeToId,
                    CompanyMergeState.None);
                Log.AddError(ex.Message + ex.StackTrace);
                // SQL errors stay in the merge log only; other exceptions also go to NLog.
                if (ex is SqlException)
                    return false;
                NLog.LogManager.GetCurrentClassLogger().Error(ex.Message);

            }
            // Reached only through the catch, for non-SQL exceptions after they are sent to NLog.
            return false;
        }

        public string getName()
        {
            return "Transfer Event Form Responses";
        }

        #region properties

        private MergeProperties ActionProperties { get; set; }
        private string DuplicateId { get; set; }
        private string MergeToId { get; set; }

        #endregion

        #region private methods

        /// <summary>
        /// Does nothing unless dbo.FormResponse has an ID column.
        /// </summary>
        private static void MergeFormResponse(string duplicateId, string mergeToId)
        {
            // A duplicate response is moved only if at least one of its fields has a
            // FormDefinitionFieldKey that no response of the kept ID answers, and then the whole
            // response row moves. For example, if the duplicate answered F1 and F2 and the kept ID
            // has a response holding F1, the F2 row finds no match, so the response gets the kept
            // ID. If the kept ID already answered both, the response stays with the duplicate. A
            // response with no field rows drops out of the inner join and also stays.
            SQL.SQLNonQuery(string.Format(
                @"
IF EXISTS(
 SELECT *
   FROM INFORMATION_SCHEMA.COLUMNS
  WHERE TABLE_SCHEMA='dbo'
    AND TABLE_NAME='FormResponse'
    AND COLUMN_NAME='ID'
)
BEGIN
 UPDATE fr_d
    SET ID='{1}'
   FROM dbo.FormResponse fr_d
   JOIN dbo.FormResponseField frf_d on frf_d.FormResponseKey=fr_d.FormResponseKey
   LEFT JOIN dbo.FormResponseField frf_m on frf_m.FormDefinitionFieldKey=frf_d.FormDefinitionFieldKey
    AND frf_m.FormResponseKey IN (
         SELECT fr_m.FormResponseKey
           FROM dbo.FormResponse fr_m
          WHERE fr_m.ID='{1}'
        )
  WHERE fr_d.ID='{0}'
    AND frf_m.FormResponseFieldKey IS NULL

END
", (duplicateId ?? string.Empty).Replace("'", "''"), (mergeToId ?? string.Empty).Replace("'", "''")));
        }

        #endregion private methods
    }
}
