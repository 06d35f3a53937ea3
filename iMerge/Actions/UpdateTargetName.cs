/*
 * Rewrites the stored target name on Relationship rows as part of a merge. Validate looks up the
 * name for the merge-to ID and keeps it in _newName. Run then writes that name onto every
 * Relationship row whose TARGET_ID equals the duplicate ID, so Validate must have run first.
 */
using System.Data;
using System.Data.SqlClient;
using System;
using NLog;
using System.Windows.Forms;
using iMerge.Enums;

namespace iMerge.Actions
{
    internal class UpdateTargetName : IAction
    {
        private static Logger _nlogger = LogManager.GetCurrentClassLogger();
        private string _newName;
        private string duplicateID;
        private string mergeToID;
        private MergeProperties properties;

        public UpdateTargetName(string duplicateID, string mergeToID, MergeProperties properties)
        {
            this.properties = properties;
            this.duplicateID = duplicateID;
            this.mergeToID = mergeToID;
        }

        public bool Validate(Batch batch)
        {
            try
            {
                // The name is kept for Run. An exception from the lookup fails validation before
                // any row is changed.
                _newName = Utility.GetTargetName(mergeToID);
                return true;
            }
            catch (Exception ex)
            {
                if (ex is System.Data.SqlClient.SqlException == false)
                {
                    _nlogger.Error(ex.Message);
                }
                
                MessageBoxEx.Show(@"An error was encountered validating the updated target name. The merge will be cancelled.

", "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error, properties, duplicateID, mergeToID, CompanyMergeState.None);

                Log.AddError(ex.Message + ex.StackTrace);
                return false;
            }
        }

        public bool Run()
        {
            try
            {
                DoTargetNameTransfer(duplicateID, _newName);
                return true;
            }
            catch (Exception ex)
            {
                if (ex is System.Data.SqlClient.SqlException == false)
                {
                    _nlogger.Error(ex.Message);
                }

                MessageBoxEx.Show(@"An error was encountered while updating the target name. The merge will be cancelled.

", "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error, properties, duplicateID, mergeToID, CompanyMergeState.None);

                Log.AddError(ex.Message + ex.StackTrace);
                return false;
            }
        }

        public string getName()
        {
            return "UPDATE Target Name";
        }

        private void DoTargetNameTransfer(string id, string newTargetName)
        {
            // Size 60 caps the name and Size 10 caps the ID, so longer values are cut to those
            // lengths when sent.
            SqlParameter[] sqlParams =
            {
                new SqlParameter("@TARGET_NAME", newTargetName) { SqlDbType = SqlDbType.VarChar, Size = 60 },
                new SqlParameter("@TARGET_ID", id) { SqlDbType = SqlDbType.VarChar, Size = 10 }
            };

            // Only TARGET_NAME changes here, and TARGET_ID keeps the duplicate ID. An update that
            // matches zero rows throws nothing, so Run still returns true.
            SQL.SQLQuery("UPDATE Relationship SET TARGET_NAME = @TARGET_NAME WHERE TARGET_ID= @TARGET_ID", sqlParams);
        }


    }
}
