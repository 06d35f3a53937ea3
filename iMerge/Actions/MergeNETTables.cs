/*
 * Forms one merge step that hands the eSeries web-account merge to a database stored procedure.
 * The constructor only stores the two IDs and the merge settings. Validate does nothing, and Run
 * makes a single call. A failure shows an error box, writes to the logs and returns false, so the
 * merge is cancelled.
 */
using NLog;
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace iMerge.Actions
{
    /// <summary>
    /// Step for eSeries tables. When MergeESeries is set, the duplicate's web account is merged
    /// into the kept record's by the installed zenlelix_sp_MergeWebAccount.
    /// </summary>
    class MergeNETTables : IAction
    {
        private static Logger _nlogger = LogManager.GetCurrentClassLogger();
        string duplicateID;
        string mergeToID;
        MergeProperties properties;

        public MergeNETTables(string duplicateID, string mergeToID, MergeProperties properties)
        {
            this.duplicateID = duplicateID;
            this.mergeToID = mergeToID;
            this.properties = properties;
        }
        /// <summary>
        /// No check is made before data changes, so a missing or failing stored procedure shows up
        /// only in Run.
        /// </summary>
        public bool Validate(Batch batch) { return true; }
        public bool Run()
        {
            // With MergeESeries off, this step is skipped and reports success.
            if (properties.MergeESeries)
            {
                try
                {
                    // The IDs go in as SQL parameters, so they need no quote escaping. The
                    // returned table is not read.
                    SQL.SQLQuery("EXEC dbo.zenlelix_sp_MergeWebAccount @DuplicateID, @MergeToID",
                        new[] { new SqlParameter("@DuplicateID", duplicateID), new SqlParameter("@MergeToID", mergeToID) });
                    return true;
                }
                catch (Exception exception)
                {
                    MessageBoxEx.Show("A critical error occured updating the .NET tables. "
           + "\nFailed to merge eSeries data. The merge will be cancelled.",
           "iMerge",
           MessageBoxButtons.OK,
           MessageBoxIcon.Error,
           properties,
           duplicateID, mergeToID,
           Enums.CompanyMergeState.None);

                    Log.AddError(exception.StackTrace);
                    // SQL exceptions are recorded only through Log. Other exceptions are also sent
                    // to NLog.
                    if (!(exception is System.Data.SqlClient.SqlException))
                    {
                        _nlogger.Error(exception.Message);
                    }
                    return false;
                }
            }
            else
                return true;
        }
        public string getName() { return "Merge .NET Tables"; }
    }
}
