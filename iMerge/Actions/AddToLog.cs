/*
 * Records a completed merge by writing one or two Name_Log rows and then one
 * zenlelix_MergedRecords row. Validate never blocks the merge. Run does the two writes in a fixed
 * order inside one try block. Any exception stops the sequence, shows its stack trace in a dialog
 * together with the merge properties and both IDs, and makes Run return false. Every SQL statement
 * is built by replacing placeholders in text, so each inserted value first passes through Escape.
 */
using System;
using System.Windows.Forms;
using iMerge.Enums;

using System.Data.SqlClient;
using NLog;

namespace iMerge.Actions
{
    /// <summary>
    /// Writes the merge audit trail: Name_Log entries and a row in zenlelix_MergedRecords.
    /// </summary>
    class AddToLog: IAction
    {
        private static NLog.Logger _nlogger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// These three fields are set only by the constructor. The two IDs and properties.UserLogin
        /// feed every INSERT this class sends.
        /// </summary>
        string duplicateID;
        string mergeToID;
        MergeProperties properties;

        public AddToLog(string duplicateID, string mergeToID, MergeProperties properties)
        {
            this.duplicateID = duplicateID;
            this.mergeToID = mergeToID;
            this.properties = properties;
        }

        /// <summary>
        /// Validate ignores the batch and always returns true, so this action can only fail during
        /// Run.
        /// </summary>
        public bool Validate(Batch batch) { return true; }

        public bool Run()
        {
            try
            {
                // The Name_Log entries are written first. If that step throws, the
                // zenlelix_MergedRecords row is never written and Run returns false.
                AddEntryToNameLog();
                AddLogOfDeletedRecords();
                return true;
            }
            catch (Exception exception)
            {
                // Only non-SQL exceptions are written to NLog here. Every exception, SQL or not,
                // reaches the dialog.
                if (!(exception is SqlException))
                {
                    _nlogger.Error(exception.Message);
                }
                MessageBoxEx.Show("A critical error occured adding an entry to the Name_Log table.\nMerge cannot continue\n\n"
                       + exception.StackTrace,
                       "iMerge",
                       MessageBoxButtons.OK,
                       MessageBoxIcon.Error,
                       properties,
                       duplicateID, mergeToID,
                       CompanyMergeState.None);
                return false;
            }
        }
        public string getName() { return "Add to Log"; }

        /// <summary>
        /// Adds an entry to the Name_Log table for the parent record and,
        /// unless the duplicate's name information is deleted, an entry
        /// for the duplicate record.
        /// </summary>
        private void AddEntryToNameLog()
        {
            // Add to Name Log
            const string mergeToLogQuery = @"INSERT INTO Name_Log(DATE_TIME, LOG_TYPE, SUB_TYPE, USER_ID, ID, LOG_TEXT) VALUES (GETDATE(), '@2', '@3', '@4', '@5', '@6')";

            // The placeholders are replaced as text, not bound as parameters, so each value goes
            // through Escape. For duplicate A1 and merge-to B2, the row is filed under ID B2 with
            // LOG_TEXT "Party.Merged: ID A1 -> ID B2".
            SQL.SQLNonQuery(mergeToLogQuery
                .Replace("@2", "CHANGE")
                .Replace("@3", "MERGE")
                .Replace("@4", Escape(properties.UserLogin))
                .Replace("@5", Escape(mergeToID))
                .Replace("@6", Escape(string.Format("Party.Merged: ID {0} -> ID {1}", duplicateID, mergeToID))));

            // When the duplicate's name information is being deleted, no Name_Log entry is written
            // under the duplicate ID. Only the merge-to entry above exists in that case.
            if (!properties.DeleteNameInformation)
            {
                const string duplicateLogQuery = @"INSERT INTO Name_Log(DATE_TIME, LOG_TYPE, SUB_TYPE, USER_ID, ID, LOG_TEXT) VALUES (getdate(), '@2', '@3', '@4', '@5', '@6')";

                // This entry is filed under the duplicate ID. For the same pair it reads "Merged
                // into B2".
                SQL.SQLNonQuery(duplicateLogQuery
                .Replace("@2", "CHANGE")
                .Replace("@3", "MERGE")
                .Replace("@4", Escape(properties.UserLogin))
                .Replace("@5", Escape(duplicateID))
                .Replace("@6", Escape("Merged into " + mergeToID)));
            }
        }

        /// <summary>
        /// Records the pair and the user in zenlelix_MergedRecords.
        /// </summary>
        private void AddLogOfDeletedRecords()
        {
            const string query = @"INSERT INTO zenlelix_MergedRecords (DuplicateID, MergeToID, UserName) VALUES ('@1', '@2', '@3')";

            // One row holds the pair and the login, with each value escaped and quoted as a string
            // literal.
            SQL.SQLNonQuery(query.Replace("@1", Escape(duplicateID)).Replace("@2", Escape(mergeToID)).Replace("@3", Escape(properties.UserLogin)));
        }

        private static string Escape(string value)
        {
            // Escape doubles every single quote so the value stays inside its quoted literal; for
            // example, O'Brien becomes O''Brien. A null stays null. String.Replace with a null
            // replacement removes the placeholder, so a null value becomes the empty literal ''.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
