/*
 * Removes from the duplicate ID the subscriptions whose product codes
 * Utility.GetDuplicateSubscriptions returns for the ID pair. Validate fetches the codes and asks
 * the user to confirm. Run deletes the duplicate ID's Subscriptions rows for each code in turn and
 * stops at the first failure, so Validate must run first on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using iMerge.Enums;

namespace iMerge.Actions
{
    class DeleteSubscriptions : IAction
    {
        private string duplicateID;
        private string mergeToID;
        private List<string> _productcodes;
        MergeProperties properties;

        public DeleteSubscriptions(string duplicateID, string mergeToID, MergeProperties properties)
        {


            this.properties = properties;

            this.duplicateID = duplicateID;
            this.mergeToID = mergeToID;


        }

        public bool Validate(Batch batch)
        {
            // Reset on every Validate so Run only acts on the latest result; if the lookup throws,
            // the list stays empty.
            _productcodes = new List<string>();

            try
            {
                _productcodes = Utility.GetDuplicateSubscriptions(duplicateID, mergeToID);
                // No codes means nothing to confirm and nothing for Run to delete.
                if (_productcodes.Count == 0)
                {
                    return true;
                }
                else
                {
                    string question = "The following Subscriptions for the Duplicate ID number " + duplicateID + " need to be deleted:\n\n";


                    foreach (string product in _productcodes)
                    {
                        question += product + "\n";

                    }

                    question += "\nDo you want to delete and continue?";

                    // No cancels the merge; either answer is logged with the full question.
                    if (MessageBoxEx.Show(question, "iMerge", MessageBoxButtons.YesNo, MessageBoxIcon.Question, properties, duplicateID, mergeToID, CompanyMergeState.None) == DialogResult.Yes)
                    {
                        Log.AddQuestion(question, "Delete and Continue");
                        return true;
                    }
                    else
                    {
                        Log.AddQuestion(question, "Cancel Merge");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                if (!(ex is System.Data.SqlClient.SqlException)) _nlogger.Error(ex.Message);
                // Unlike the other failures, this dialog includes the exception message as well as
                // the stack trace.
                MessageBoxEx.Show("There was an error validating subscriptions for deletion.\n\nError:\n" + ex.Message + "\n\n" + ex.StackTrace + "\n\nNo action will be taken.",
                        "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Hand, properties, duplicateID, mergeToID, CompanyMergeState.None);
                return false;

            }
        }

        public bool Run()
        {
            // Only the duplicate's rows are deleted; the merge-to ID keeps its own subscriptions.
            foreach (string product in _productcodes)
            {
                // Codes deleted before a failure are not restored.
                if (!DeleteSubscription(product, duplicateID))
                {
                    MessageBoxEx.Show("There was an error deleting the subscription '" + product + "' " +
                                      "\nfor the duplicate ID " + duplicateID + ". The merge has been terminated.",
                       "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Hand, properties, duplicateID, mergeToID, CompanyMergeState.None);
                    return false;
                }
            }

            return true;

        }

        public string getName()
        {
            return "Delete Subscriptions";
        }

        private bool DeleteSubscription(string subscription, string id)
        {

            try
            {
                // Both ID and product code are quote-escaped and must match for a row to be
                // removed.
                SQL.SQLNonQuery(string.Format("DELETE FROM Subscriptions WHERE (ID = '{0}') AND (PRODUCT_CODE = '{1}')", EscapeSql(id), EscapeSql(subscription)));

            }
            catch (Exception ex)
            {
                // Only the stack trace goes to Log; the message reaches NLog when it is not a
                // SqlException.
                Log.AddError(ex.StackTrace);
                if (!(ex is System.Data.SqlClient.SqlException)) _nlogger.Error(ex.Message);
                return false;
            }

            return true;
        }

        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        private static NLog.Logger _nlogger = NLog.LogManager.GetCurrentClassLogger();
    }
}
