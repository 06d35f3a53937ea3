/*
 * Run acts only when the MergeESeries flag is set. It then builds a list of T-SQL statements with
 * both IDs quote-escaped and executes them in list order. For each community table keyed by ID and
 * COMMUNITY_SEQ, the duplicate's clashing rows are deleted before the remaining rows are
 * repointed. The comment and content tables are repointed directly. Any exception stops the
 * remaining statements, shows a dialog, logs the stack trace and makes Run return false.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using iMerge.Enums;
using NLog;

#endregion

namespace iMerge.Actions
{
    /// <summary>
    /// Moves community (eSeries) membership and content rows to the surviving ID. Nothing happens
    /// unless MergeESeries is set.
    /// </summary>
    class MergeEseries : IAction
    {
        private static Logger _nlogger = LogManager.GetCurrentClassLogger();
        private string duplicateID;
        private string mergeToID;
        /// <summary>
        /// Read for the MergeESeries and DeleteNameInformation flags, and passed to every error
        /// dialog.
        /// </summary>
        private MergeProperties properties;

        public MergeEseries(string duplicateID, string mergeToID, MergeProperties properties)
        {
            this.duplicateID = duplicateID;
            this.mergeToID = mergeToID;
            this.properties = properties;
        }

        public bool Validate(Batch batch)
        {
            return true;
        }

        public bool Run()
        {
            // With the flag off, Run reports success without touching the database, so the merge
            // goes on.
            if (properties.MergeESeries)
            {
                try
                {
                    // The raw fields are passed in, and escaping happens inside the method on its
                    // parameters. The fields therefore keep the unescaped IDs that the error
                    // dialog shows.
                    DoUpdateCmtyInfoTables(duplicateID, mergeToID);
                    return true;
                }
                catch (Exception error)
                {
                    MessageBoxEx.Show("A critical error occured doing UPDATEs in Community Information tables. \nFailed to merge eSeries data. The merge will be cancelled.",
                        "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error,
                        properties, duplicateID, mergeToID, CompanyMergeState.None);
                    Log.AddError(error.StackTrace);
                    // SQL exceptions are kept out of the NLog entry, but the stack trace still
                    // goes to Log.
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
            return ("Merge eSeries");
        }

        /// <summary>
        /// Updates the SQL for eSeries tables. Community SQL is affected by the Merge
        /// </summary>
        /// <param name="duplicateID"></param>
        /// <param name="mergeToID"></param>
        private void DoUpdateCmtyInfoTables(string duplicateID, string mergeToID)
        {
            // The parameters shadow the fields and are reassigned with quotes doubled, so O'B
            // becomes O''B inside each '{0}' literal, and a null ID becomes an empty literal. In
            // Invitees, Subscription and Administrators, it is the duplicate's row that is deleted
            // when both IDs share a community, so the survivor's row is kept.
            duplicateID = (duplicateID ?? string.Empty).Replace("'", "''");
            // Take one COMMUNITY_SEQ and NOTIFICATION_TYPE, with A as the duplicate's row and B as
            // the survivor's. An active A with a non-NONE frequency is kept only when no B
            // remains: an inactive B, or an active B with NONE, is deleted instead, while an
            // active B with a non-NONE frequency causes A to be deleted. An inactive A with a
            // non-NONE frequency is always deleted. The UPDATE skips rows whose frequency is NONE,
            // so those stay on the duplicate ID.
            mergeToID = (mergeToID ?? string.Empty).Replace("'", "''");

            // For each table, the duplicate's rows that clash with the survivor's in the same
            // community are deleted before the UPDATE. Running the UPDATE first would raise
            // duplicate-key errors.
            List<string> queries = new[]
                              {
                        // Email Notification queries are to eliminate duplicate key errors when an Update is performed
                        string.Format("delete A from Cmty_Email_Notification A inner join Cmty_Email_Notification B on A.COMMUNITY_SEQ = B.COMMUNITY_SEQ and A.NOTIFICATION_TYPE = B.NOTIFICATION_TYPE and A.ID = '{0}' and B.ID = '{1}' where A.STATUS = 'ACT' and B.STATUS = 'ACT' and  A.NOTIFICATION_FREQ <> 'NONE' and B.NOTIFICATION_FREQ <> 'NONE'", duplicateID, mergeToID),
                        string.Format("delete B from Cmty_Email_Notification A inner join Cmty_Email_Notification B on A.COMMUNITY_SEQ = B.COMMUNITY_SEQ and A.NOTIFICATION_TYPE = B.NOTIFICATION_TYPE and A.ID = '{0}' and B.ID = '{1}' where A.STATUS = 'ACT' and B.STATUS <> 'ACT'", duplicateID, mergeToID),
                        string.Format("delete B from Cmty_Email_Notification A inner join Cmty_Email_Notification B on A.COMMUNITY_SEQ = B.COMMUNITY_SEQ and A.NOTIFICATION_TYPE = B.NOTIFICATION_TYPE and A.ID = '{0}' and B.ID = '{1}' where A.STATUS = 'ACT' and B.STATUS = 'ACT' and A.NOTIFICATION_FREQ <> 'NONE' and B.NOTIFICATION_FREQ = 'NONE'", duplicateID, mergeToID),
                        string.Format("delete A from Cmty_Email_Notification A inner join Cmty_Email_Notification B on A.COMMUNITY_SEQ = B.COMMUNITY_SEQ and A.NOTIFICATION_TYPE = B.NOTIFICATION_TYPE and A.ID = '{0}' and B.ID = '{1}' where A.STATUS <> 'ACT' and A.NOTIFICATION_FREQ <> 'NONE'", duplicateID, mergeToID),
                        string.Format("UPDATE Cmty_Email_Notification set ID = '{0}' where ID = '{1}' and NOTIFICATION_FREQ <> 'NONE'", mergeToID, duplicateID),

                        // Invitees
                        string.Format("delete A from Cmty_Invitees A inner join Cmty_Invitees B on A.COMMUNITY_SEQ = B.COMMUNITY_SEQ and A.ID = '{0}' and B.ID = '{1}'", duplicateID, mergeToID),
                        string.Format("UPDATE Cmty_Invitees set ID = '{0}' where ID = '{1}'", mergeToID, duplicateID),

                        // Subscription
                        string.Format("delete A from Cmty_Subscription A inner join Cmty_Subscription B on A.COMMUNITY_SEQ = B.COMMUNITY_SEQ and  A.ID = '{0}' and B.ID = '{1}'", duplicateID, mergeToID),
                        string.Format("UPDATE Cmty_Subscription set ID = '{0}' where ID = '{1}'", mergeToID, duplicateID),

                        // Administrators
                        string.Format("delete A from Cmty_Administrators A inner join Cmty_Administrators B on A.COMMUNITY_SEQ = B.COMMUNITY_SEQ and A.ID = '{0}' and B.ID = '{1}'", duplicateID, mergeToID),
                        string.Format("UPDATE Cmty_Administrators set ID = '{0}' where ID = '{1}'", mergeToID, duplicateID),
                              }.ToList();

                // Read tracking is removed rather than moved, and only when the name information
                // is being deleted.
                if(properties.DeleteNameInformation)
                    queries.Add(string.Format("delete from Cmty_Read_Tracking where ID = '{0}'", duplicateID));

                // These tables get no clash deletes before their UPDATEs. Comment_Log is also
                // repointed in IDDataTransfers, so whichever of the two runs second finds no rows
                // left with the duplicate ID.
                queries.AddRange(new[]
                              {
                        // Comment Types
                        string.Format("UPDATE Comment_Types set ID = '{0}' where ID = '{1}'", mergeToID, duplicateID),

                        // Comment Log
                        string.Format("UPDATE Comment_Log set ID= '{0}' where ID= '{1}'", mergeToID, duplicateID),
                        
                        // Shared Files
                        string.Format("UPDATE Cmty_Shared_Files set ID = '{0}' where ID = '{1}'", mergeToID, duplicateID),
                        
                        // News
                        string.Format("UPDATE Cmty_News set ID = '{0}' where ID = '{1}'", mergeToID, duplicateID),

                        // Discussion Posts
                        string.Format("UPDATE Cmty_Discussion_Posts set ID = '{0}' where ID = '{1}'", mergeToID, duplicateID),
                              });

                // Each statement is sent on its own with no transaction. The first one that throws
                // ends the loop and reaches Run's catch, and the earlier deletes and updates stay
                // applied.
                foreach (string query in queries)
                {
                    SQL.SQLNonQuery(query);
                }
        }
    }
}
