/*
 * Removes the duplicate's _ORG-ADMIN relationships to targets that the merge-to record already
 * administers. Validate reads both records' _ORG-ADMIN rows with bound parameters and keeps one
 * entry per shared target. Run depends on that state and deletes the duplicate's shared rows only
 * when the list is non-empty. Any failure shows a dialog and makes the method return false. The
 * delete also writes the error to the Log. The delete query works out the shared targets again in
 * SQL instead of reusing the list.
 */
using NLog;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace iMerge.Actions
{
    internal class DeleteDuplicateOrgAdmin : IAction
    {
        private static Logger _nlogger = LogManager.GetCurrentClassLogger();
        string duplicateID;
        string mergeToID;

        /// <summary>
        /// This field holds the ID and TARGET_ID rows of both records. Validate fills it.
        /// </summary>
        DataTable table;
        MergeProperties properties;

        /// <summary>
        /// This field is null until Validate runs, so Run must be called after Validate.
        /// </summary>
        System.Collections.Generic.IEnumerable<bool> duplicateTargetId;

        public DeleteDuplicateOrgAdmin(string duplicateID, string mergeToID, MergeProperties properties)
        {
            this.properties = properties;
            this.duplicateID = duplicateID;
            this.mergeToID = mergeToID;
        }

        public bool Validate(Batch batch)
        {
            try
            {
                const string query = "SELECT ID, TARGET_ID " +
                                     "from Relationship " +
                                     "WHERE ID IN (@DuplicateID, @MergeToID) " +
                                     "AND RELATION_TYPE = '_ORG-ADMIN'";

                var parameters = new[]
                {
                    new SqlParameter("@DuplicateID", duplicateID) {SqlDbType = SqlDbType.VarChar},
                    new SqlParameter("@MergeToID", mergeToID) {SqlDbType = SqlDbType.VarChar}
                };

                // Parameters are bound here, so these two IDs need no escaping.
                table = SQL.SQLQuery(query, parameters);

                // Builds one entry for each TARGET_ID that both IDs administer. Run only checks
                // whether this list is empty, so the bool values themselves are never read.
                duplicateTargetId = table.AsEnumerable()
                             .GroupBy(t => t.Field<string>("TARGET_ID"))
                             .Where(t => t.Select(r => r.Field<string>("ID")).Distinct().Count() > 1)
                             .Select(t => t.Any())
                             .ToList();

                return true;
            }
            catch (Exception exception)
            {
                if (!(exception is SqlException))
                {
                    _nlogger.Error(exception.Message);
                }
                MessageBoxEx.Show("There was an error checking the relationship table for duplicates."
                       + "\n\nError:\n" + exception.Message
                       + "\n\n" + exception.StackTrace
                       + "\n\nNo action will be taken.",
                       "iMerge",
                       MessageBoxButtons.OK,
                       MessageBoxIcon.Error,
                       properties,
                       duplicateID, mergeToID,
                       Enums.CompanyMergeState.None);
                return false;
            }
        }

        public bool Run()
        {
            // With no shared target, Run succeeds without touching the database.
            if (duplicateTargetId.Any())
            {
                // Run fails if the delete removes no rows. This can happen even after Validate
                // found a shared target.
                if (DeleteDupeOrgAdmin())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        public string getName() { return "Delete Duplicate Org Admins"; }

        /// <summary>
        /// Removes duplicate Org Admin Relationship to Targets.
        /// Example:
        /// 
        /// Duplicate     9999
        /// Supervisor    8888
        /// 
        /// Records               Duplicates
        /// 
        /// ID      TARGET_ID    Setup ID Target ID
        /// 9999    XXXX         9999     XXXX
        /// 8888    XXXX         --------------------
        /// 9999    YYYY
        ///
        /// </summary>
        /// <returns></returns>
        public bool DeleteDupeOrgAdmin()
        {
            // Placeholder {0} is the duplicate, and {1} and {2} are the pair checked for sharing.
            // Only the duplicate's rows are deleted. In the example, (9999, XXXX) goes, while
            // (9999, YYYY) and (8888, XXXX) stay.
            string duplicateOrgAdminDeleteQuery = @"DELETE Relationship WHERE ID = '{0}' 
                       AND RELATION_TYPE= '_ORG-ADMIN' 
                       AND TARGET_ID in (SELECT TARGET_ID 
                                         FROM Relationship 
                                         WHERE ID IN ('{1}','{2}') 
                                         AND RELATION_TYPE = '_ORG-ADMIN' 
                                         GROUP BY TARGET_ID HAVING COUNT(DISTINCT ID) > 1)";

            try
            {
                string query = String.Format(duplicateOrgAdminDeleteQuery, Escape(duplicateID), Escape(duplicateID), Escape(mergeToID));
                // The method returns true only when at least one row was deleted.
                return SQL.SQLNonQuery(query) > 0;
            }
            catch (Exception exception)
            {
                if (!(exception is SqlException))
                {
                    _nlogger.Error(exception.Message);
                }
                MessageBoxEx.Show("An error was encountered while deleting the duplicate Org admin."
                       + " The merge will be cancelled.\n\n",
                       "iMerge",
                       MessageBoxButtons.OK,
                       MessageBoxIcon.Error,
                       properties,
                       duplicateID, mergeToID,
                       Enums.CompanyMergeState.None);
                Log.AddError(exception.Message + exception.StackTrace);
                return false;
            }
        }

        private static string Escape(string value)
        {
            // Single quotes are doubled so each ID stays inside its string literal. For example,
            // O'Brien becomes O''Brien.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
