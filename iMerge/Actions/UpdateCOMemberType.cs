/*
 * Copies the kept record's MEMBER_TYPE into the CO_MEMBER_TYPE column of Name rows and Orders rows
 * linked to the duplicate. Validate reads the member type, asks Utility for the IDs and order
 * numbers to change, and stores all three in fields. Run then walks the ID list and then the order
 * list, sending one update per entry. Each of the two public helpers reports success as a bool and
 * only writes to the merge log, so a helper failure stops Run without a message box.
 */
using System;
using System.Collections.Generic;
using iMerge.Enums;
using NLog;

namespace iMerge.Actions
{
    /// <summary>
    /// Sets CO_MEMBER_TYPE on the records and orders tied to the duplicate to the kept record's
    /// MEMBER_TYPE.
    /// </summary>
    class UpdateCOMemberType : IAction
    {
        #region class members

        private string duplicateID;
        private string mergeToID;

        /// <summary>
        /// Filled in Validate and written unchanged to every Name and Orders row that Run updates.
        /// </summary>
        private string _newMemberType;
        private List<string> _idsToUpdate;
        private List<string> _ordersToUpdate;

        private MergeProperties properties;

        #endregion

        #region constructor

        public UpdateCOMemberType(string duplicateID, string mergeToID, MergeProperties properties)
        {
            this.properties = properties;
            this.duplicateID = duplicateID;
            this.mergeToID = mergeToID;
        }

        #endregion

        #region IAction Members

        public bool Validate(Batch batch)
        {
            try
            {
                // A missing kept record gives no member type. The helpers then write an empty
                // string.
                _newMemberType = SQL.SQLScalarQuery("SELECT MEMBER_TYPE FROM Name WHERE (ID = '" + (mergeToID ?? "").Replace("'", "''") + "')");

                // These lists are built in Validate, so Run needs a successful Validate before it.
                _idsToUpdate = Utility.GetIDsToUpdateCOMemberType(duplicateID);
                // Both lists come from the duplicate ID. An empty list skips its loop in Run, and
                // Run still returns true.
                _ordersToUpdate = Utility.GetOrdersToUpdateCOMemberType(duplicateID);
                return true;
            }
            catch (Exception ex)
            {
                if (!(ex is System.Data.SqlClient.SqlException))
                    _nlogger.Error(ex.Message);
                MessageBoxEx.Show(
                    "An error was encountered while validating the UPDATE to member type. The merge will be cancelled.\n\n",
                    "iMerge",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error,
                    properties,
                    duplicateID,
                    mergeToID,
                    CompanyMergeState.None);

                Log.AddError(ex.Message + ex.StackTrace);
            }
            return false;
        }

        public bool Run()
        {
            try
            {
                foreach (string id in _idsToUpdate)
                {
                    // The helpers catch their own errors and return false, and a failed single
                    // update cancels the merge.
                    if (!DoNameCOMemberTypeTransfer(id, _newMemberType)) return false;
                }

                // Order rows are changed only after every Name update has succeeded.
                foreach (string id in _ordersToUpdate)
                {
                    if (!DoOrdersCOMemberTypeTransfer(id, _newMemberType)) return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // This catch sees errors the helpers do not handle themselves, such as a null list
                // when Validate has not filled it.
                if (!(ex is System.Data.SqlClient.SqlException)) _nlogger.Error(ex.Message);
                MessageBoxEx.Show(
                    "An error was encountered while updating the member type. The merge will be cancelled.\n\n",
                    "iMerge",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error,
                    properties,
                    duplicateID,
                    mergeToID,
                    CompanyMergeState.None);

                Log.AddError(ex.Message + ex.StackTrace);
            }
            return false;
        }

        public string getName()
        {
            return "UPDATE CO Member Type";
        }

        #endregion

        private static Logger _nlogger = LogManager.GetCurrentClassLogger();

        public bool DoNameCOMemberTypeTransfer(string id, string COMemberType)
        {
            try
            {
                SQL.SQLNonQuery(
                "UPDATE Name SET CO_MEMBER_TYPE = '" + (COMemberType ?? "").Replace("'", "''") + "' WHERE" +
                " (ID = '" + (id ?? "").Replace("'", "''") + "')");
                return true;
            }
            catch (Exception ex)
            {
                // Non-SQL errors from this helper go to the merge log only, not to NLog.
                Log.AddError(ex.Message + ex.StackTrace);
            }
            return false;
        }

        public bool DoOrdersCOMemberTypeTransfer(string orderID, string COMemberType)
        {
            try
            {
                // The order number goes into the statement as is, without quotes or quote
                // doubling, so it is read as a SQL literal. For example, order number 1042 gives
                // ORDER_NUMBER = 1042.
                SQL.SQLNonQuery(
                "UPDATE Orders SET CO_MEMBER_TYPE = '" + (COMemberType ?? "").Replace("'", "''") + "' WHERE" +
                " (ORDER_NUMBER = " + orderID + ")");
                return true;
            }
            catch (Exception ex)
            {
                Log.AddError(ex.Message + ex.StackTrace);
                if (!(ex is System.Data.SqlClient.SqlException)) _nlogger.Error(ex.Message);
            }
            return false;
        }
    }
}
