/*
 * Points orders at the merge-to ID's mailing address number. It reads MAIL_ADDRESS_NUM from the
 * Name row of mergeToID and writes it into ST_ADDRESS_NUM of every Orders row whose ST_ID is the
 * duplicate ID. Validate performs the same lookup only to prove it succeeds; Run looks it up again
 * and issues the update. Either failure is logged, shown to the user and returned as false.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Windows.Forms;
using iMerge.Enums;

namespace iMerge.Actions
{
    internal class AddressNumTransfers : IAction
    {
        private string duplicateID;
        private string mergeToID;
        MergeProperties properties;

        public AddressNumTransfers(string duplicateID, string mergeToID, MergeProperties properties)
        {
            this.properties = properties;

            this.duplicateID = duplicateID;
            this.mergeToID = mergeToID;
        }

        //Confirms that the address number of the merge to id can be fetched
        public bool Validate(Batch batch)
        {
            try
            {
                // The value is discarded; validation passes only if the lookup does not throw, so
                // a mergeToID with no Name row fails here because Rows[0] does not exist.
                getAddressNumber(mergeToID); //Get MergeToID's Information

                return true;
            }
            catch (Exception ex)
            {
                Log.AddError(ex.Message + ex.StackTrace);
                // SqlExceptions are recorded only in Log; other exceptions also go to NLog.
                if (!(ex is SqlException)) _nlogger.Error(ex.Message);
                MessageBoxEx.Show("Failed to fetch the mergeToID address number for validation. The merge will be cancelled.",
                        "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Hand, properties, duplicateID, mergeToID, CompanyMergeState.None);
                return false;
            }
        }

        public bool Run()
        {
            try
            {
                // Fetched anew rather than carried over from Validate.
                string AddressNumber = getAddressNumber(mergeToID);

                SQL.SQLNonQuery(string.Format("UPDATE Orders Set ST_ADDRESS_NUM = '{0}' where ST_ID = '{1}'",
                    EscapeSql(AddressNumber),
                    EscapeSql(duplicateID)));

                return true;
            }
            catch (Exception ex)
            {
                Log.AddError(ex.Message + ex.StackTrace);
                if (!(ex is SqlException)) _nlogger.Error(ex.Message);
                MessageBoxEx.Show("Failed to update the mergeToID address numbers. The merge will be cancelled.",
                        "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Hand, properties, duplicateID, mergeToID, CompanyMergeState.None);
                return false;
            }
        }

        public string getName()
        {
            return "Do Address Num Transfers";
        }

        public string getAddressNumber(string id)
        {
            string Sql;
            DataTable result = new DataTable();
            Sql = string.Format("SELECT MAIL_ADDRESS_NUM FROM Name WHERE (ID = '{0}')", EscapeSql(id));
            result = SQL.SQLQuery(Sql);
            // Takes the first column of the first row; a DBNull value becomes an empty string.
            return result.Rows[0][0].ToString();
        }

        private static string EscapeSql(string value)
        {
            // Doubles single quotes so a value such as O'Neil becomes O''Neil inside the quoted
            // literal; null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }
        private static NLog.Logger _nlogger = NLog.LogManager.GetCurrentClassLogger();
    }
}
