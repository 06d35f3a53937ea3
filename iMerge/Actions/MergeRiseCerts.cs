/*
 * Repoints certification registrations from the duplicate's ContactKey to the survivor's. Validate
 * resolves both IDs to keys and stores them in fields. Run calls UpdateCertsFromDupeToMergeToId,
 * which reads those fields and issues one conditional UPDATE. A failure in Validate or Run shows a
 * dialog, logs the error and returns false.
 */
using System;
using System.Windows.Forms;
using iMerge.Enums;
using NLog;

namespace iMerge.Actions
{
    /// <summary>
    /// Moves certification registrations from the duplicate's ContactKey to the survivor's.
    /// Validate must run first to look up both keys.
    /// </summary>
    class MergeRiseCerts : IAction
    {
        private static Logger _nlogger = LogManager.GetCurrentClassLogger();
        private string duplicateID;
        private string mergeToID;
        /// <summary>
        /// Set by Validate and null until then.
        /// </summary>
        private string duplicateIDContactKey;
        private string mergeIDContactKey;
        private MergeProperties properties;
        
        public MergeRiseCerts(string duplicateID, string mergeToID, MergeProperties properties)
        {
            this.properties = properties;
            this.duplicateID = duplicateID;
            this.mergeToID = mergeToID;
        }
        
        public bool Validate(Batch batch)
        {
            try
            {
                // Each ContactKey is found through ContactMain.SyncContactID. If there is no
                // match, the result comes from SQLScalarQuery.
                duplicateIDContactKey = SQL.SQLScalarQuery(string.Format(
                    "SELECT ContactKey FROM ContactMain WHERE SyncContactID = '{0}'",
                    (duplicateID ?? string.Empty).Replace("'", "''")));
                
                // If this second lookup throws, duplicateIDContactKey already holds its new value
                // while this field keeps its old one.
                mergeIDContactKey = SQL.SQLScalarQuery(string.Format(
                    "SELECT ContactKey FROM ContactMain WHERE SyncContactID = '{0}'",
                    (mergeToID ?? string.Empty).Replace("'", "''")));
                
                return true;
            }

            catch (Exception error)
            {
                if (!(error is System.Data.SqlClient.SqlException))
                {
                    _nlogger.Error(error.Message);
                }
                // The dialog receives the raw IDs, not the contact keys.
                MessageBoxEx.Show("An error was encountered while validating the member's contact key."+
                                  " The merge will be cancelled.\n\n", "iMerge", 
                                  MessageBoxButtons.OK, MessageBoxIcon.Error, properties, duplicateID, mergeToID, CompanyMergeState.None);
                Log.AddError(error.Message + error.StackTrace);
                return false;
            }
        }

        public bool Run()
        {
            try
            {
                // The inner method catches its own exceptions and returns false without showing a
                // dialog. A failed update therefore comes back as false from here with no message
                // from this class.
                return UpdateCertsFromDupeToMergeToId();
            }
            catch (Exception error)
            {
                if (!(error is System.Data.SqlClient.SqlException))
                {
                    _nlogger.Error(error.Message);
                }
                MessageBoxEx.Show("An error was encountered while updating the member type."+
                                  " The merge will be cancelled.\n\n", "iMerge", 
                                  MessageBoxButtons.OK, MessageBoxIcon.Error, properties, duplicateID, mergeToID, CompanyMergeState.None);
                Log.AddError(error.Message + error.StackTrace);
                return false;
            }
            
        }

        public string getName()
        {
            return ("UPDATE RiSE Certs");
        }

        public bool UpdateCertsFromDupeToMergeToId()
        {
            try
            {
                // A key that is still null, as when Validate has not run, becomes an empty
                // literal. The statement would then match registrations whose ContactKey is empty.
                var duplicateKey = (duplicateIDContactKey ?? string.Empty).Replace("'", "''");
                // The IF EXISTS guard skips the UPDATE when no registration carries the duplicate
                // key. The keys are plain quoted literals, so O'B is sent as O''B.
                var mergeKey = (mergeIDContactKey ?? string.Empty).Replace("'", "''");

                // The CASE has no ELSE, but every row the WHERE picks equals the duplicate key, so
                // the WHEN always matches.
                SQL.SQLNonQuery(string.Format(@"IF EXISTS (SELECT ContactKey FROM CertificationProgramRegistration WHERE ContactKey = '{0}') " +
                                @"UPDATE CertificationProgramRegistration " +
                               "SET ContactKey = " +
                               "CASE " +
                               "WHEN ContactKey = '{1}' THEN '{2}' " +
                               "END " +
                               "WHERE ContactKey = '{3}'",
                               duplicateKey, duplicateKey, mergeKey, duplicateKey));
                
                // Returns true whether or not any row was changed.
                return true;
            }

            catch (Exception error)
            {
                // Errors are logged here, and the false returned fails Run and the merge.
                Log.AddError(error.Message + error.StackTrace);
                return false;
            }
        }
    }
}
