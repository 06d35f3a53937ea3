/*
 * Copies the kept record's name and address details onto the duplicate's orders and onto badge 1
 * of each of those orders. Validate loads the kept address into an iMISObject and lists the
 * duplicate's order numbers. Run then rewrites every Orders row whose ST_ID is the duplicate ID,
 * and loops over the listed orders to rewrite their badges. Both writers share one address object
 * and replace its null fields with empty strings in place before building their SQL text. Failures
 * show a cancelling message box, are logged, and return false.
 */
using System;
using System.Collections.Generic;
using iMerge.Enums;
using NLog;

namespace iMerge.Actions
{
    /// <summary>
    /// Gives the duplicate's orders and their first badges the kept record's name and address.
    /// </summary>
    class TransferOrders : IAction
    {
        #region class members
        private string duplicateID;
        private string mergeToID;

        /// <summary>
        /// Switch for the extra ADDRESS_3 statement that each writer sends after its main update.
        /// </summary>
        private bool _address3;
        /// <summary>
        /// Set by Validate from the kept ID and then changed in place by both writers. Until
        /// Validate runs it is null, so Run's first field access on it throws into Run's catch.
        /// </summary>
        private iMISObject _newAddress;
        /// <summary>
        /// Order numbers of the duplicate, set by Validate. An empty list means Run updates only
        /// the Orders rows and no badges.
        /// </summary>
        private List<string> _orderNumbers;

        private MergeProperties properties;
        #endregion

        #region constructor
        public TransferOrders(string duplicateID, string mergeToID, MergeProperties properties)
        {
            this.properties = properties;
            this.duplicateID = duplicateID;
            this.mergeToID = mergeToID;

            // Because the setting is read here, a change to the address 3 setting after the step
            // is built is not seen by Run.
            _address3 = Utility.IsAddress3Active();
        }
        #endregion

        #region IAction Members

        /// <summary>
        /// The kept address and the order list are gathered here, before any change is made. Run
        /// depends on Validate having succeeded.
        /// </summary>
        public bool Validate(Batch batch)
        {
            try
            {
                // The address is looked up before the order list. If either call throws, Validate
                // returns false before this step has changed any row.
                _newAddress = Utility.GetAddressInfo(mergeToID, _address3);
                _orderNumbers = Utility.GetOrderNumbersForId(duplicateID);
                return true;
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(
                    "An error was encountered validating order transfers. The merge will be cancelled.\n\n",
                    "iMerge",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error,
                    properties,
                    duplicateID,
                    mergeToID,
                    CompanyMergeState.None);

                Log.AddError(ex.Message + ex.StackTrace);
                if (!(ex is System.Data.SqlClient.SqlException))
                    _nlogger.Error(ex.Message);
            }
            // Reached only after the catch; a successful Validate returns from inside the try.
            return false;
        }

        public bool Run()
        {
            try
            {
                // Filters by the duplicate's ST_ID, so this assumes the ST_ID has not yet been
                // switched to the kept ID.
                UpdateAddressOnOrders(duplicateID, _newAddress);
                // Each order number gets its own badge statements. The first one that throws stops
                // the loop, and Run returns false.
                foreach (string orderNumber in _orderNumbers)
                {
                    TransferOrderBadge(orderNumber, _newAddress);
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(
                    "An error was encountered while transferring orders. The merge will be cancelled.\n\n",
                    "iMerge",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error,
                    properties,
                    duplicateID,
                    mergeToID,
                    CompanyMergeState.None);

                Log.AddError(ex.Message + ex.StackTrace);
                if (!(ex is System.Data.SqlClient.SqlException))
                    _nlogger.Error(ex.Message);
            }
            return false;
        }

        public string getName()
        {
            return "Transfer Orders";
        }

        #endregion

        private static Logger _nlogger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Writes the kept details to the badge numbered 1 of one order. Other badges of the same
        /// order are left as they are.
        /// </summary>
        private void TransferOrderBadge(string orderNumber, iMISObject data)
        {
            // Null fields become empty strings so Replace cannot throw. This changes the shared
            // data object in place.
            data.fullName = data.fullName ?? "";
            data.title = data.title ?? "";
            data.company = data.company ?? "";
            data.fullAddress = data.fullAddress ?? "";
            data.prefix = data.prefix ?? "";
            data.firstName = data.firstName ?? "";
            data.middleName = data.middleName ?? "";
            data.lastName = data.lastName ?? "";
            data.suffix = data.suffix ?? "";
            data.designation = data.designation ?? "";
            data.informal = data.informal ?? "";
            data.address1 = data.address1 ?? "";
            data.address2 = data.address2 ?? "";
            data.address3 = data.address3 ?? "";
            data.city = data.city ?? "";
            data.stateProvince = data.stateProvince ?? "";
            data.zip = data.zip ?? "";
            data.country = data.country ?? "";
            data.barCode = data.barCode ?? "";
            // Badge rows get only part of the Orders columns: LAST_FIRST, COMPANY_SORT, DPB, PHONE
            // and FAX are not written here. Each value is wrapped in quotes with inner quotes
            // doubled, so the last name O'Neil goes into the SQL as 'O''Neil'.
            SQL.SQLNonQuery(
                "UPDATE Order_Badge " +
                "SET FULL_NAME = '" + data.fullName.Replace("'", "''") + "'" +
                ", TITLE = '" + (data.title).Replace("'", "''") + "'" +
                ", COMPANY = '" + (data.company).Replace("'", "''") + "'" +
                ", FULL_ADDRESS = '" + (data.fullAddress).Replace("'", "''") + "'" +
                ", PREFIX = '" + data.prefix.Replace("'", "''") + "'" +
                ", FIRST_NAME = '" + data.firstName.Replace("'", "''") + "'" +
                ", MIDDLE_NAME = '" + data.middleName.Replace("'", "''") + "'" +
                ", LAST_NAME = '" + data.lastName.Replace("'", "''") + "'" +
                ", SUFFIX = '" + data.suffix.Replace("'", "''") + "'" +
                ", DESIGNATION = '" + data.designation.Replace("'", "''") + "'" +
                ", INFORMAL = '" + data.informal.Replace("'", "''") + "'" +
                ", ADDRESS_1 = '" + data.address1.Replace("'", "''") + "'" +
                ", ADDRESS_2 = '" + data.address2.Replace("'", "''") + "'" +
                ", CITY = '" + data.city.Replace("'", "''") + "'" +
                ", STATE_PROVINCE = '" + data.stateProvince.Replace("'", "''") + "'" +
                ", ZIP = '" + data.zip.Replace("'", "''") + "'" +
                ", COUNTRY = '" + data.country.Replace("'", "''") + "'" +
                ", BAR_CODE = '" + data.barCode.Replace("'", "''") + "'" +
                " WHERE (ORDER_NUMBER = '" + (orderNumber ?? "").Replace("'", "''") + "') " +
                " AND (BADGE_NUMBER = 1)");
            // ADDRESS_3 is written only when the address 3 feature is active, and, like the other
            // fields, to badge 1 only.
            if (_address3)
            {
                // Uses the same order number and badge filter as the main badge update above.
                SQL.SQLNonQuery("UPDATE Order_Badge SET ADDRESS_3 = '" + (data.address3).Replace("'", "''") + "' WHERE (ORDER_NUMBER = '" +
                                orderNumber.Replace("'", "''") + "') AND (BADGE_NUMBER = 1)");
            }
        }

        /// <summary>
        /// The newID parameter receives the duplicate ID; rows are matched on it as ST_ID.
        /// </summary>
        private void UpdateAddressOnOrders(string newID, iMISObject data)
        {
            // The same null-to-empty step is repeated here because Run calls this method first,
            // before any badge update has touched the object. The extra fields normalised below,
            // LAST_FIRST, COMPANY_SORT, DPB, PHONE and FAX, are only used in the Orders statement.
            data.fullName = data.fullName ?? "";
            data.title = data.title ?? "";
            data.company = data.company ?? "";
            data.fullAddress = data.fullAddress ?? "";
            data.prefix = data.prefix ?? "";
            data.firstName = data.firstName ?? "";
            data.middleName = data.middleName ?? "";
            data.lastName = data.lastName ?? "";
            data.suffix = data.suffix ?? "";
            data.designation = data.designation ?? "";
            data.informal = data.informal ?? "";
            // LAST_FIRST is cut to 30 characters before quotes are doubled. For example, a
            // 40-character name stores its first 30, and a quote can still push the result past
            // 30.
            data.lastFirst = data.lastFirst ?? "";
            data.companySort = data.companySort ?? "";
            data.address1 = data.address1 ?? "";
            data.address2 = data.address2 ?? "";
            data.address3 = data.address3 ?? "";
            data.city = data.city ?? "";
            data.stateProvince = data.stateProvince ?? "";
            data.zip = data.zip ?? "";
            data.country = data.country ?? "";
            data.dpb = data.dpb ?? "";
            data.barCode = data.barCode ?? "";
            data.phone = data.phone ?? "";
            data.fax = data.fax ?? "";
            // One statement covers every order whose ST_ID equals the duplicate ID. The rows it
            // changes are therefore chosen by ST_ID, not by the order list gathered in Validate.
            // The ST_ID value is null-coalesced and quote-doubled like the field values.
            SQL.SQLNonQuery(
                "UPDATE Orders" +
                " SET FULL_NAME = '" + data.fullName.Replace("'", "''") + "'" +
                ", TITLE = '" + data.title.Replace("'", "''") + "'" +
                ", COMPANY = '" + data.company.Replace("'", "''") + "'" +
                ", FULL_ADDRESS = '" + data.fullAddress.Replace("'", "''") + "'" +
                ", PREFIX = '" + data.prefix.Replace("'", "''") + "'" +
                ", FIRST_NAME = '" + data.firstName.Replace("'", "''") + "'" +
                ", MIDDLE_NAME = '" + data.middleName.Replace("'", "''") + "'" +
                ", LAST_NAME = '" + data.lastName.Replace("'", "''") + "'" +
                ", SUFFIX = '" + data.suffix.Replace("'", "''") + "'" +
                ", DESIGNATION = '" + data.designation.Replace("'", "''") + "'" +
                ", INFORMAL = '" + data.informal.Replace("'", "''") + "'" +
                ", LAST_FIRST = '" + data.lastFirst.Substring(0, (data.lastFirst.Length > 30 ? 30 : data.lastFirst.Length)).Replace("'", "''") + "'" +
                ", COMPANY_SORT = '" + data.companySort.Replace("'", "''") + "'" +
                ", ADDRESS_1 = '" + data.address1.Replace("'", "''") + "'" +
                ", ADDRESS_2 = '" + data.address2.Replace("'", "''") + "'" +
                ", CITY = '" + data.city.Replace("'", "''") + "'" +
                ", STATE_PROVINCE = '" + data.stateProvince.Replace("'", "''") + "'" +
                ", ZIP = '" + data.zip.Replace("'", "''") + "'" +
                ", COUNTRY = '" + data.country.Replace("'", "''") + "'" +
                ", DPB = '" + data.dpb.Replace("'", "''") + "'" +
                ", BAR_CODE = '" + data.barCode.Replace("'", "''") + "'" +
                ", PHONE = '" + data.phone.Replace("'", "''") + "'" +
                ", FAX = '" + data.fax.Replace("'", "''") + "'" +
                " WHERE (ST_ID = '" + (newID ?? "").Replace("'", "''") + "')");
            // ADDRESS_3 uses the same ST_ID match as the main Orders update.
            if (_address3)
            {
                SQL.SQLNonQuery(
                    "UPDATE Orders" +
                    " SET ADDRESS_3 = '" + (data.address3).Replace("'", "''") + "'" +
                    " WHERE (ST_ID = '" + (newID ?? "").Replace("'", "''") + "')");
            }
        }
    }
}
