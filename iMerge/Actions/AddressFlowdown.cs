/*
 * Copies the merge-to record's mail address, and optionally its company contact fields, onto
 * records that pointed at the duplicate company. Validate runs first and, when
 * FlowdownCompanyNameAddress is set, gathers AddressOrderFlowdownObject entries into
 * _updateObjects. The constructor supplies what Validate needs: the field list, the child-address
 * query and the configured log fields. Run then turns each entry into an UPDATE appended to
 * _flowdownSql, plus a Name_Log INSERT appended to _logSql when the field is configured for
 * logging. It executes the updates as one batch and the log inserts as a second batch. With the
 * flag off, both Validate and Run return true and nothing is touched.
 */
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Forms;

namespace iMerge.Actions
{
    class AddressFlowdown : IAction
    {
        private static Logger _nlogger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// This flag is set once in the constructor. When it is true, ADDRESS_3 is copied and also
        /// has to match when child addresses are selected.
        /// </summary>
        private bool _isAddress3Active;
        /// <summary>
        /// This list holds the Name_Address columns read from the merge-to mail address. Each
        /// column becomes one update per matched child address. It has 26 entries, or 27 with
        /// ADDRESS_3.
        /// </summary>
        List<string> _fieldList = new List<string>();
        /// <summary>
        /// This list is filled by Validate and read by Run, so Run relies on Validate having run
        /// first.
        /// </summary>
        List<AddressOrderFlowdownObject> _updateObjects = new List<AddressOrderFlowdownObject>();
        /// <summary>
        /// This list holds the Table.FIELD names, taken from SYSTEM_PARAMS, whose changes get a
        /// Name_Log entry. It stays empty when the parameter is missing or blank, and then nothing
        /// is logged.
        /// </summary>
        List<string> _logFields = new List<string>();
        string _sqlFlowdownAddresses;

        /// <summary>
        /// These two strings accumulate statements separated by a single space. Each is sent as one
        /// batch at the end of Run.
        /// </summary>
        string _flowdownSql = "";
        string _logSql = "";

        string duplicateID;
        string mergeToID;
        MergeProperties properties;

        public AddressFlowdown(string duplicateID, string mergeToID, MergeProperties properties)
        {
            this.duplicateID = duplicateID;
            this.mergeToID = mergeToID;
            this.properties = properties;

            _fieldList.Add("Name_Address.COMPANY");
            _fieldList.Add("Name_Address.ADDRESS_1");
            _fieldList.Add("Name_Address.ADDRESS_2");
            _fieldList.Add("Name_Address.CITY");
            _fieldList.Add("Name_Address.STATE_PROVINCE");
            _fieldList.Add("Name_Address.ZIP");
            _fieldList.Add("Name_Address.COUNTRY");
            _fieldList.Add("Name_Address.CRRT");
            _fieldList.Add("Name_Address.DPB");
            _fieldList.Add("Name_Address.BAR_CODE");
            _fieldList.Add("Name_Address.COUNTRY_CODE");
            _fieldList.Add("Name_Address.ADDRESS_FORMAT");
            _fieldList.Add("Name_Address.FULL_ADDRESS");
            _fieldList.Add("Name_Address.COUNTY");
            _fieldList.Add("Name_Address.US_CONGRESS");
            _fieldList.Add("Name_Address.STATE_SENATE");
            _fieldList.Add("Name_Address.STATE_HOUSE");
            _fieldList.Add("Name_Address.MAIL_CODE");
            _fieldList.Add("Name_Address.PHONE");
            _fieldList.Add("Name_Address.FAX");
            _fieldList.Add("Name_Address.TOLL_FREE");
            _fieldList.Add("Name_Address.COMPANY_SORT");
            _fieldList.Add("Name_Address.EMAIL");
            _fieldList.Add("Name_Address.LAST_UPDATED");
            _fieldList.Add("Name_Address.LAST_VERIFIED");
            _fieldList.Add("Name_Address.BAD_ADDRESS");

            // The query finds children of the duplicate (Name.CO_ID equals the duplicate ID) whose
            // primary address (ADDRESS_NUM_1) matches the duplicate's primary address on
            // ADDRESS_1, ADDRESS_2, CITY, STATE_PROVINCE, ZIP and COUNTRY. Because = never matches
            // NULL, a pair with NULL in any compared column is not returned.
            _sqlFlowdownAddresses = string.Format(@"SELECT       Child_Name.ID, Child_Name_Address.ADDRESS_NUM, Child_Name_Address.PREFERRED_MAIL 
                                                      FROM       Name Parent_Name INNER JOIN Name_Address Parent_Name_Address ON Parent_Name.ADDRESS_NUM_1 = Parent_Name_Address.ADDRESS_NUM 
                                                      INNER JOIN Name Child_Name ON Parent_Name.ID = Child_Name.CO_ID 
                                                      INNER JOIN Name_Address Child_Name_Address ON  Child_Name.ADDRESS_NUM_1 = Child_Name_Address.ADDRESS_NUM 
                                                                                                 AND Parent_Name_Address.ADDRESS_1 = Child_Name_Address.ADDRESS_1 
                                                                                                 AND Parent_Name_Address.ADDRESS_2 = Child_Name_Address.ADDRESS_2 
                                                                                                 AND Parent_Name_Address.CITY = Child_Name_Address.CITY 
                                                                                                 AND Parent_Name_Address.STATE_PROVINCE = Child_Name_Address.STATE_PROVINCE 
                                                                                                 AND Parent_Name_Address.ZIP = Child_Name_Address.ZIP 
                                                                                                 AND Parent_Name_Address.COUNTRY = Child_Name_Address.COUNTRY 
                                                      WHERE Parent_Name.ID = '{0}'",
                                                                Escape(duplicateID));
            _isAddress3Active = Utility.IsAddress3Active();
            if (_isAddress3Active)
            {
                _fieldList.Add("Name_Address.ADDRESS_3");
                // The extra condition is appended after the WHERE clause, so it narrows the match
                // further by requiring equal ADDRESS_3 values.
                _sqlFlowdownAddresses += " AND Parent_Name_Address.ADDRESS_3 = Child_Name_Address.ADDRESS_3";
            }

            DataTable table = SQL.SQLQuery("SELECT SHORTVALUE, LONGVALUE FROM SYSTEM_PARAMS WHERE ParameterName = 'Member_Control.LogFieldsString'");
            if (table.Rows.Count > 0)
            {
                // LONGVALUE is preferred and SHORTVALUE is the fallback. A DBNull cell converts to
                // an empty string, which triggers that fallback.
                string logString = table.Rows[0]["LONGVALUE"].ToString();

                if (string.IsNullOrEmpty(logString))
                {
                    logString = table.Rows[0]["SHORTVALUE"].ToString();
                }

                if (!string.IsNullOrEmpty(logString))
                {
                    // For example, "Name.EMAIL, Name_Address.CITY" becomes ["Name.EMAIL",
                    // "Name_Address.CITY"]. Entries must use the Table.FIELD form to match the
                    // _tableField checked in DoOtherFlowdown.
                    _logFields = logString.Split(',').Select(f => f.Trim()).ToList();
                }
            }
        }

        public bool Validate(Batch batch)
        {
            if (properties.FlowdownCompanyNameAddress)
            {
                try
                {
                    // Address updates are queued before order and badge updates. Run processes
                    // them in this same order.
                    AddAddressFlowdownFields();

                    AddOrderNameFlowDown();

                    return true;
                }
                catch (Exception exception)
                {
                    // A failure here can leave _updateObjects partly filled. Because Validate
                    // returns false, the caller gets the signal to cancel.
                    MessageBoxEx.Show("An error was encountered while validating address flowdown. The merge will be cancelled.\n\n",
                           "iMerge",
                           MessageBoxButtons.OK,
                           MessageBoxIcon.Error,
                           properties,
                           duplicateID,
                           mergeToID,
                           Enums.CompanyMergeState.None);

                    Log.AddError(exception.Message + exception.StackTrace);
                    if (!(exception is SqlException))
                    {
                        _nlogger.Error(exception.Message);
                    }
                    return false;
                }
            }
            else return true;
        }

        public bool Run()
        {
            if (properties.FlowdownCompanyNameAddress)
            {
                try
                {
                    // DoOtherFlowdown only builds SQL text at this stage and never writes. Its one
                    // query is the read of the old value for a logged field. As a result, every
                    // logged old value is read before any UPDATE in this run executes.
                    foreach (var uo in _updateObjects)
                    {
                        if (!DoOtherFlowdown(uo))
                            return false;
                    }
                    if (!string.IsNullOrEmpty(_flowdownSql))
                    {
                        // The updates run before the log inserts. If the update batch throws, the
                        // log batch is never sent.
                        SQL.SQLNonQuery(_flowdownSql);
                    }
                    if (!string.IsNullOrEmpty(_logSql))
                    {
                        SQL.SQLNonQuery(_logSql);
                    }
                    return true;
                }
                catch (Exception exception)
                {
                    MessageBoxEx.Show("An error was encountered while executing address flowdown. The merge will be cancelled.\n\n",
                           "iMerge",
                           MessageBoxButtons.OK,
                           MessageBoxIcon.Error,
                           properties,
                           duplicateID,
                           mergeToID,
                           Enums.CompanyMergeState.None);

                    Log.AddError(exception.Message + exception.StackTrace);
                    if (!(exception is SqlException))
                    {
                        _nlogger.Error(exception.Message);
                    }
                    return false;
                }
            }
            else return true;
        }
        public string getName() { return "Address Flowdown"; }

        private void AddAddressFlowdownFields()
        {
            //List of addresses that have the duplicate's address attached
            DataTable DupAddTable = SQL.SQLQuery(_sqlFlowdownAddresses);

            StringBuilder sb = new StringBuilder();

            // This loop builds "Name_Address.COMPANY, Name_Address.ADDRESS_1, ..." for the SELECT
            // below. The delimiter is empty before the first name only.
            string delimiter = "";
            foreach (string fieldName in _fieldList)
            {
                sb.Append(delimiter);
                sb.Append(fieldName);
                delimiter = ", ";
            }

            //The merge-to record primary address attributes
            DataTable MergeTable = SQL.SQLQuery(string.Format("SELECT " + sb.ToString() + " from Name_Address INNER JOIN Name ON Name.MAIL_ADDRESS_NUM = Name_Address.ADDRESS_NUM Where Name.ID = '{0}'", Escape(mergeToID)));

            // A merge-to record with no mail address has nothing to flow down.
            if (MergeTable.Rows.Count > 0)
            {
                foreach (System.Data.DataRow dr in DupAddTable.Rows)
                {
                    foreach (System.Data.DataColumn dc in MergeTable.Columns)
                    {
                        // One update is queued per column, and each is keyed by the child's
                        // ADDRESS_NUM. A DBNull cell becomes a null value, which is later written
                        // as SQL NULL. For example, two matched children give 52 address updates
                        // (2 × 26).
                        AddressOrderFlowdownObject uo = new AddressOrderFlowdownObject("Name_Address." + dc.ToString(), "Name_Address.ADDRESS_NUM = '" + Escape(dr["ADDRESS_NUM"].ToString()) + "'", MergeTable.Rows[0][dc] is DBNull ? null : MergeTable.Rows[0][dc].ToString());

                        _updateObjects.Add(uo);
                    }

                    // When the child's address is its preferred mail address, twelve address
                    // fields are also copied onto the child's Name row.
                    if (Convert.ToBoolean(dr["PREFERRED_MAIL"]))
                    {
                        // All twelve of these names are in _fieldList, so IndexOf below finds each
                        // one in MergeTable.
                        string[] namefieldlist = new string[] { "FULL_ADDRESS", "CITY", "STATE_PROVINCE", "ZIP", "COUNTRY", "MAIL_CODE", "CRRT", "BAR_CODE", "COUNTY", "US_CONGRESS", "STATE_SENATE", "STATE_HOUSE" };

                        foreach (string f in namefieldlist)
                        {
                            string tempID = dr["ID"].ToString();
                            int index = MergeTable.Columns.IndexOf(f);
                            // ToString turns a DBNull cell into "", so Name fields get an empty
                            // string rather than NULL. Continuing the example above, one preferred
                            // child adds 12 updates, for 64 in all.
                            string Value = MergeTable.Rows[0][index].ToString();

                            AddressOrderFlowdownObject uo = new AddressOrderFlowdownObject("Name." + f, "Name.ID = '" + Escape(tempID) + "'", Value);

                            _updateObjects.Add(uo);
                        }
                    }
                }
            }
        }

        private void AddOrderNameFlowDown()
        {
            // The order and badge flowdown runs only when no row matches, that is, when
            // Member_Control.UPDATEMeetingAddresses is not set to YES.
            DataTable table = SQL.SQLQuery("SELECT 1 from System_Params WHERE ParameterName = 'Member_Control.UPDATEMeetingAddresses' AND UPPER(ShortValue) = 'YES'");
            if (table.Rows.Count == 0 || (int)table.Rows[0][0] != 1)
            {
                // [TableField] is later replaced with a name such as "Name.COMPANY". That turns
                // Parent_[TableField] into Parent_Name.COMPANY and NewParent_[TableField] into
                // NewParent_Name.COMPANY, which are column references through the aliases. The
                // query picks orders on meetings whose status does not start with C, whose ship-to
                // person belongs to the duplicate, and whose order field still equals both the
                // person's and the duplicate's value. It returns the merge-to record's value for
                // that field.
                string ordersSql = string.Format(@"SELECT Orders.ORDER_NUMBER, NewParent_[TableField] 
                                            from Orders 
                                            INNER JOIN Order_Meet ON Orders.ORDER_NUMBER = Order_Meet.ORDER_NUMBER 
                                            INNER JOIN Meet_Master ON Order_Meet.MEETING = Meet_Master.MEETING AND Meet_Master.STATUS not like 'C%' 
                                            INNER JOIN Name ON Name.ID = Orders.ST_ID 
                                            INNER JOIN Name Parent_Name ON Name.CO_ID = Parent_Name.ID AND [TableField] = Orders.[Field] AND Parent_[TableField] = [TableField] 
                                            INNER JOIN Name NewParent_Name ON NewParent_Name.ID = '{0}' WHERE Parent_Name.ID = '{1}'", Escape(mergeToID), Escape(duplicateID));

                // This query works like the orders query but targets badge 1 of each order. It is
                // used only for COMPANY.
                string badgesSql = string.Format(@"SELECT Orders.ORDER_NUMBER, NewParent_[TableField] 
                                                from Orders 
                                                INNER JOIN Order_Meet ON Orders.ORDER_NUMBER = Order_Meet.ORDER_NUMBER 
                                                INNER JOIN Meet_Master ON Order_Meet.MEETING = Meet_Master.MEETING AND Meet_Master.STATUS not like 'C%' 
                                                INNER JOIN Name ON Name.ID = Orders.ST_ID 
                                                INNER JOIN Name Parent_Name ON Name.CO_ID = Parent_Name.ID 
                                                INNER JOIN Order_Badge ON Order_Badge.ORDER_NUMBER = Orders.ORDER_NUMBER AND Order_Badge.BADGE_NUMBER = 1 AND [TableField] = Order_Badge.[Field] AND Parent_[TableField] = [TableField] 
                                                INNER JOIN Name NewParent_Name ON NewParent_Name.ID = '{0}' WHERE Parent_Name.ID = '{1}'", Escape(mergeToID), Escape(duplicateID));

                //Make a Query For Orders and Order_Badges
                Hashtable namefield = new Hashtable();

                // Each key is a Name column and each value is the matching Orders column. For
                // example, Name.WORK_PHONE maps to Orders.PHONE.
                namefield.Add("Name.COMPANY", "COMPANY");
                namefield.Add("Name.COMPANY_SORT", "COMPANY_SORT");
                namefield.Add("Name.WORK_PHONE", "PHONE");
                namefield.Add("Name.FAX", "FAX");
                namefield.Add("Name.EMAIL", "EMAIL");

                foreach (string nameColumn in namefield.Keys)
                {
                    // Hashtable order is not fixed, but each field's updates are independent, so
                    // the order they are queued in does not matter.
                    DataTable orders = SQL.SQLQuery(ordersSql.Replace("[TableField]", nameColumn).Replace("[Field]", namefield[nameColumn].ToString()));

                    foreach (DataRow orderRow in orders.Rows)
                    {
                        AddressOrderFlowdownObject orderUpdate = new AddressOrderFlowdownObject("Orders." + namefield[nameColumn],
                        "Orders.ORDER_NUMBER = " + orderRow["ORDER_NUMBER"].ToString(),
                        orderRow[nameColumn.Split('.')[1]].ToString());

                        _updateObjects.Add(orderUpdate);
                    }
                }

                foreach (DataRow badgeRow in SQL.SQLQuery(badgesSql.Replace("[TableField]", "Name.COMPANY").Replace("[Field]", "COMPANY")).Rows)
                {
                    AddressOrderFlowdownObject badgeUpdate = new AddressOrderFlowdownObject("Order_Badge.COMPANY",
                    "Order_Badge.ORDER_NUMBER = " + badgeRow["ORDER_NUMBER"].ToString() + " AND Order_Badge.BADGE_NUMBER = 1",
                    badgeRow["COMPANY"].ToString());

                    _updateObjects.Add(badgeUpdate);
                }
            }
        }

        /// <summary>
        /// DoOtherFlowdown turns one queued entry into SQL text appended to _flowdownSql, and to
        /// _logSql when the field is logged. It returns false only when an exception is caught. Its
        /// only database call is the old-value read.
        /// </summary>
        private bool DoOtherFlowdown(AddressOrderFlowdownObject uo)
        {
            string table_field = uo._tableField;

            string whereClause = uo._whereClause;

            string new_value = uo._newValue;
            // A null value is logged as an empty string and written as SQL NULL.
            if (new_value == null)
            {
                new_value = "";
            }

            try
            {
                // _tableField is expected to have the form Table.FIELD. For example,
                // "Orders.PHONE" splits into the table Orders and the field PHONE.
                string[] parts = table_field.Split('.');
                string table = parts[0];
                string field = parts[1];

                if (_logFields.Contains(table_field))
                {
                    string old_value = SQL.SQLScalarQuery("SELECT " + field + " FROM " + table + " WHERE " + whereClause);
                    // Only a value that changes is logged.
                    if ((old_value ?? string.Empty) != new_value)
                    {
                        // The log text has the form Table.FIELD:old->new, with quotes doubled. For
                        // example, "Name_Address.CITY:Springfield->Dover".
                        string logSql = string.Format(@"INSERT INTO Name_Log(DATE_TIME, LOG_TYPE, SUB_TYPE, USER_ID, ID, LOG_TEXT) VALUES (getdate(), '{0}', '{1}', '{2}', '{3}', '{4}')", "CHANGE", "CHANGE", Escape(properties.UserLogin), Escape(uo.FindID()), table_field + ":" + old_value.Replace("'", "''") + "->" + new_value.Replace("'", "''"));

                        if (!string.IsNullOrEmpty(_logSql))
                        {
                            _logSql += " ";
                        }
                        _logSql += logSql;
                    }
                }


                if (!string.IsNullOrEmpty(_flowdownSql))
                {
                    _flowdownSql += " ";
                }
                // The original _newValue, not new_value, decides between NULL and a quoted
                // literal. This means a null is written as NULL, while an empty string is written
                // as ''.
                _flowdownSql += "UPDATE " + table + " SET " + field + " = " + (uo._newValue == null ? "NULL" : "'" + new_value.Replace("'", "''") + "'") + " WHERE " + whereClause;
                return true;
            }
            catch (Exception e)
            {
                Log.AddError(e.Message + e.StackTrace);
                if (!(e is SqlException))
                {
                    _nlogger.Error(e.Message);
                }
                return false;
            }
        }

        private static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
