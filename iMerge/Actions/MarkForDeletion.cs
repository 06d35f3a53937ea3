/*
 * Marks the duplicate record for deletion when the merge properties ask for it. It does this by
 * setting its Name status to D and writing the change to Name_Log.
 */
#region

using System;
using System.Data;
using System.Windows.Forms;
using iMerge.Enums;
using NLog;

#endregion

namespace iMerge.Actions
{
    class MarkForDeletion : IAction
    {
        private static Logger _nlogger = LogManager.GetCurrentClassLogger();
        private readonly string duplicateID;
        private readonly string mergeToID;
        private readonly MergeProperties properties;

        public MarkForDeletion(string duplicateID, string mergeToID, MergeProperties properties)
        {
            this.mergeToID = mergeToID;
            this.duplicateID = duplicateID;
            this.properties = properties;
        }

        /// <summary>
        /// With marking turned off there is nothing to check. With it on, the query returns one row
        /// holding 1 only when dbo.Name exists as a user table. No row means the step cannot run,
        /// and Validate returns false.
        /// </summary>
        public bool Validate(Batch batch)
        {
            if (properties.MarkForDeletion)
            {
                foreach (DataRow row in
                    SQL.SQLQuery(
                        "SELECT 1 from dbo.sysobjects where id = object_id(N'[dbo].[Name]') and OBJECTPROPERTY(id, N'IsUserTable') = 1",
                        null).Rows)
                {
                    if ((Int32) row[0] == 1)
                    {
                        return true;
                    }
                }
                return false;
            }
            return true;
        }

        public bool Run()
        {
            if (properties.MarkForDeletion)
            {
                try
                {
                    var safeDuplicateID = (duplicateID ?? string.Empty).Replace("'", "''");
                    var safeUserLogin = (properties.UserLogin ?? string.Empty).Replace("'", "''");
                    // Reading the old status first serves two purposes. Records already marked D
                    // are skipped, so repeating a merge adds no second log entry. It also supplies
                    // the before value for the log text, such as Name.STATUS: A -> D.
                    var oldStatus = SQL.SQLScalarQuery(string.Format("SELECT Status FROM [Name] WHERE ID='{0}'", safeDuplicateID));
                    if (oldStatus != "D")
                    {
                        SQL.SQLNonQuery(string.Format("UPDATE Name SET STATUS = 'D', LAST_UPDATED=GETDATE() WHERE ID = '{0}'", safeDuplicateID));
                        SQL.SQLNonQuery(string.Format("INSERT INTO Name_Log(DATE_TIME, LOG_TYPE, SUB_TYPE, USER_ID, ID, LOG_TEXT) VALUES (getdate(), '{0}', '{1}', '{2}', '{3}', '{4}')", "CHANGE", "CHANGE", safeUserLogin, safeDuplicateID, "Name.STATUS: " + oldStatus.Replace("'", "''") + " -> D"));
                    }
                    return true;
                }
                catch (Exception error)
                {
                    // On any failure the user is told the merge is cancelled, the stack trace goes
                    // to Log, SqlException stays out of NLog, and Run returns false.
                    MessageBoxEx.Show(
                        "There was an error marking the duplicate ID for deletion.\nThe merge has been cancelled.\n\n" +
                        error.Message, "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error,
                        properties, duplicateID, mergeToID, CompanyMergeState.None);
                    Log.AddError(error.StackTrace);
                    if (!(error is System.Data.SqlClient.SqlException))
                    {
                        _nlogger.Error(error.Message);
                    }
                    return false;
                }
            }
            return true;
        }

        public string getName()
        {
            return ("Mark for Deletion");
        }
    }
}
