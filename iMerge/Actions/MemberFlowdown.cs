/*
 * Writes values derived from the surviving ID into records found from the duplicate ID, and logs
 * chosen field changes to Name_Log. Validate must run first. It builds the list of table and field
 * flowdowns, gives each its new value and record IDs, and drops those without a value. Run then
 * reads every current value and builds one parameterized command per record before executing any
 * of them, so logged old values predate the flowdown. AddressOrderFlowdownObject turns a stored
 * WHERE clause into a lookup of an affected person's ID.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using iMerge.Enums;

#endregion

namespace iMerge.Actions
{
    /// <summary>
    /// One field to flow down: the table and column to set, the value to write, and the IDs of the
    /// records to update. _recordIDs starts empty, so a flowdown without records produces no
    /// commands.
    /// </summary>
    public class MemberFlowdownObject
    {
        #pragma warning disable CS1591
        public string _fieldName;
        public object _newValue;
        public string _tableName;
        public List<string> _recordIDs = new List<string>();
        #pragma warning restore CS1591

        /// <summary>
        ///     Name/Comp IDs recorded for this flowdown
        /// </summary>
        /// <param name="table">Table flowdown affects</param>
        /// <param name="field">Field flowdown affects</param>
        public MemberFlowdownObject(string table, string field)
        {
            _tableName = table;
            _fieldName = field;
        }
    }

    /// <summary>
    /// A column, a WHERE clause and a value for address or order flowdown. FindID reads only the
    /// table part of _tableField and the value part of _whereClause.
    /// </summary>
    public class AddressOrderFlowdownObject
    {
        #pragma warning disable CS1591
        public string _newValue;
        public string _tableField;
        public string _whereClause;
        #pragma warning restore CS1591
        
        /// <summary>
        /// Values required to flowdown addresses and order values for companies
        /// </summary>
        /// <param name="tableField">Table and Field should be in the T-SQL format for multiple tables</param>
        /// <param name="whereClause">A T-SQL Where Clause for the Updating</param>
        /// <param name="newValue">New value for the given data</param>
        public AddressOrderFlowdownObject(string tableField, string whereClause, string newValue)
        {
            _tableField = tableField;
            _whereClause = whereClause;
            _newValue = newValue;
        }

        /// <summary>
        /// Determines the Name.ID of the Person who needs their Cat/SubCat updated
        /// </summary>
        /// <returns>The NameID</returns>
        public string FindID()
        {
            var id = "";
            var idQuery = "";
            // Only the text before the first dot picks the case, so Name_Address.CITY selects
            // Name_Address. For the first three cases, the text between the first and second = of
            // the clause is pasted in as is. ADDRESS_NUM = 42, for example, yields SELECT ID FROM
            // NAME_ADDRESS WHERE ADDRESS_NUM =  42.
            var tableName = _tableField.Split('.')[0];
            switch (tableName)
            {
                case "Name":
                {
                    idQuery = "SELECT ID FROM NAME WHERE ID = " + _whereClause.Split('=')[1];
                    break;
                }
                case "Name_Address":
                {
                    idQuery = "SELECT ID FROM NAME_ADDRESS WHERE ADDRESS_NUM = " + _whereClause.Split('=')[1];
                    break;
                }
                case "Orders":
                {
                    idQuery = "SELECT ST_ID FROM ORDERS WHERE ORDER_NUMBER = " + _whereClause.Split('=')[1];
                    break;
                }
                case "Order_Badge":
                {
                    // Order_Badge clauses carry a second condition, so the order number is cut
                    // from after the first = up to the first AND, ignoring case. ORDER_NUMBER =
                    // 1001 AND ... gives 1001 with its surrounding spaces.
                    var startIndex = _whereClause.IndexOf('=');
                    var endIndex = _whereClause.IndexOf("AND", StringComparison.CurrentCultureIgnoreCase);
                    idQuery = "SELECT ST_ID FROM ORDERS WHERE ORDER_NUMBER = " + _whereClause.Substring(startIndex+1,endIndex-startIndex-1);
                    break;
                }
            }
            // Any other table leaves idQuery empty, so no query runs and an empty string is
            // returned.
            if (!string.IsNullOrEmpty(idQuery))
            {
                 id = SQL.SQLScalarQuery(idQuery);
            }
            return id;
        }
    }
    internal class MemberFlowdown : IAction
    {
        #region Constructors

        /// <summary>
        /// Table.Field names whose changes get a Name_Log entry, compared case-sensitively with
        /// each flowdown's table and field. The empty initial list keeps lookups working when
        /// nothing is configured.
        /// </summary>
        private readonly List<string> _logFields = new List<string>();

        public MemberFlowdown(string duplicateId, string mergeToId, MergeProperties mergeProperties)
        {
            duplicateID = duplicateId;
            mergeToID = mergeToId;
            properties = mergeProperties;

            // If no SYSTEM_PARAMS row exists, _logFields stays empty and no field changes are
            // logged.
            var queryReturn =
                SQL.SQLQuery(
                    "SELECT SHORTVALUE, LONGVALUE FROM SYSTEM_PARAMS WHERE ParameterName = 'Member_Control.LogFieldsString'", null);
            if (queryReturn.Rows.Count > 0)
            {
                // LONGVALUE takes priority over SHORTVALUE. The list is comma-separated, and
                // spaces around each entry are dropped.
                var fields = queryReturn.Rows[0]["LONGVALUE"].ToString();
                if (string.IsNullOrEmpty(fields))
                {
                    fields = queryReturn.Rows[0]["SHORTVALUE"].ToString();
                }
                if (!string.IsNullOrEmpty(fields))
                {
                    _logFields = fields.Split(',').Select(f => f.Trim()).ToList();
                }
            }
        }

        /// <summary>
        /// Builds the action with default MergeProperties and without reading SYSTEM_PARAMS, so no
        /// field changes are logged.
        /// </summary>
        internal MemberFlowdown(string duplicateId, string mergeToId)
        {
            duplicateID = duplicateId;
            mergeToID = mergeToId;
            properties = new MergeProperties();
        }

        #endregion
        #region Methods

        /// <summary>
        /// Reads the record's current value of the flowdown column by ID. The table and column
        /// names go in brackets, and only the ID is quote-escaped.
        /// </summary>
        private static object GetOldValue(MemberFlowdownObject flowdown, string recordId)
        {
            return
                SQL.SQLScalarQuery(string.Format("SELECT [" + flowdown._fieldName + "] FROM [" + flowdown._tableName +
                                                 "] WHERE ID = '{0}'", (recordId ?? string.Empty).Replace("'", "''")));
        }

        /// <summary>
        ///     Compose the appropriate query to flow down company member type/subtype to people
        /// </summary>
        /// <param name="flowdown"></param>
        /// <param name="recordId"></param>
        /// <param name="oldValue"></param>
        /// <returns>SQL query to change specific field in all required tables</returns>
        private MemberFlowdownQuery GetMemberFlowdownQuery(MemberFlowdownObject flowdown, string recordId,
            object oldValue)
        {
            try
            {
                var fq = new MemberFlowdownQuery {CommandText = string.Empty};
                var sqlParameterList = new List<SqlParameter>();

                SqlParameter param;

                string oldValueStr = string.Empty;
                if (oldValue != null)
                {
                    oldValueStr = oldValue.ToString().Replace("'", "''");
                }

                string safeRecordId = (recordId ?? string.Empty).Replace("'", "''");

                // The parameter name joins the upper-cased table, the upper-cased field and the
                // record ID as given: Name, Category and 123 give @NAME_CATEGORY_123.
                string paramName = "@" + flowdown._tableName.ToUpper() + "_" + flowdown._fieldName.ToUpper() + "_" + recordId;

                DateTime dateTime;

                // A DateTime, or a string that DateTime.TryParse accepts, is sent as a DateTime
                // parameter. Anything else is sent as VarChar text, with null becoming an empty
                // string.
                if (flowdown._newValue is DateTime || DateTime.TryParse(flowdown._newValue as string, out dateTime))
                {
                    param = new SqlParameter(paramName, flowdown._newValue) {SqlDbType = SqlDbType.DateTime};
                }
                else
                {
                    var stringNewValue = flowdown._newValue != null ? flowdown._newValue.ToString() : string.Empty;
                    param = new SqlParameter(paramName, stringNewValue) {SqlDbType = SqlDbType.VarChar};
                }

                sqlParameterList.Add(param);


                var fieldString = string.Format("{0}.{1}", flowdown._tableName, flowdown._fieldName);

                if (_logFields.Contains(fieldString))
                {
                    // Only a value that changes gets a log entry. A null _newValue throws here, but
                    // Validate filters out nulls first.
                    if ((oldValue ?? string.Empty).ToString() != flowdown._newValue.ToString())
                    {
                        // The log row comes before the UPDATE in the same command text. Its text
                        // reads Table.Field: old -> new, with the new value cast from the
                        // parameter and the whole text cut to 255 characters.
                        string newNameLog =
                                string.Format(
                                    "INSERT INTO Name_Log(DATE_TIME, LOG_TYPE, SUB_TYPE, USER_ID, ID, LOG_TEXT)" +
                                    " VALUES (GETDATE(), 'CHANGE', 'CHANGE', '{0}', '{1}'," +
                                    " LEFT('{2}: ' + CAST('{3}' AS varchar(4000)) + ' -> ' + CAST({4} AS varchar(4000)), 255));",
                                    (properties.UserLogin ?? string.Empty).Replace("'", "''"), safeRecordId,
                                    fieldString,
                                    oldValueStr, paramName);

                        fq.CommandText += string.Format("{0}\n", newNameLog);
                    }
                }


                // The record ID is quote-escaped into the text, while the new value is supplied
                // through the parameter.
                string query = string.Format("UPDATE [{0}] SET [{1}]={2} WHERE ID='{3}';", flowdown._tableName,
                    flowdown._fieldName, paramName, safeRecordId
                    );

                fq.CommandText += string.Format("{0}\n", query);
                fq.Parameters = sqlParameterList.ToArray();

                return fq;
            }
            catch (Exception error)
            {
                if (!(error is System.Data.SqlClient.SqlException))
                {
                    _nlogger.Error(error.Message);
                }
                Log.AddError(error.StackTrace);
                // A null result makes Run stop before any command is executed.
                return null;
            }
        }

        #endregion

        private static readonly NLog.Logger _nlogger = NLog.LogManager.GetCurrentClassLogger();

        private List<MemberFlowdownObject> _memberFlowdownObjects;
        private readonly string duplicateID;
        private readonly string mergeToID;
        private readonly MergeProperties properties;

        /// <summary>
        /// Run reads the list built here, so this must be called first. Flowdowns whose new value
        /// is null are removed, so Run never writes a null.
        /// </summary>
        public bool Validate(Batch batch)
        {
            try
            {
                _memberFlowdownObjects =
                    Utility.GetMemberFlowdownObjects(properties.FlowdownCompanyNameAddress);

                foreach (MemberFlowdownObject flowdown in _memberFlowdownObjects)
                {
                    flowdown._newValue = Utility.GetMemberFlowdownValue(flowdown, mergeToID);
                    flowdown._recordIDs = Utility.GetMemberFlowdownIds(flowdown, duplicateID);
                }

                _memberFlowdownObjects = _memberFlowdownObjects.Where(o => o._newValue != null).ToList();

                Utility.GetAddressOrderFlowdownObjects(duplicateID, mergeToID);

                return true;
            }
            catch (Exception error)
            {
                MessageBoxEx.Show("The validation of member flowdown failed.",
                    "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error,
                    properties, duplicateID, mergeToID, CompanyMergeState.None);
                Log.AddError(error.Message + error.StackTrace);
                if (!(error is System.Data.SqlClient.SqlException))
                {
                    _nlogger.Error(error.Message);
                }
                return false;
            }
        }

        /// <summary>
        /// All commands are built first, reading each old value, and only then executed, so a
        /// failure while building changes nothing. During execution each command runs separately.
        /// One that throws stops the rest, and those already run are not undone here.
        /// </summary>
        public bool Run()
        {
            try
            {
                var commands = new List<MemberFlowdownQuery>();

                foreach (MemberFlowdownObject flowdown in _memberFlowdownObjects)
                {
                    foreach (string recordId in flowdown._recordIDs)
                    {
                        object oldValue = GetOldValue(flowdown, recordId);

                        MemberFlowdownQuery fq = GetMemberFlowdownQuery(flowdown, recordId, oldValue);

                        // GetMemberFlowdownQuery has already logged the error, so this returns
                        // false without a message box.
                        if (fq == null)
                            return false;

                        commands.Add(fq);
                    }
                }

                #region Execute All Queries

                foreach (MemberFlowdownQuery fq in commands)
                {
                    SQL.SQLQuery(fq.CommandText, fq.Parameters);
                }

                #endregion

                return true;
            }

            catch (Exception error)
            {
                MessageBoxEx.Show("Member flowdown failed.\nThe merge will be canceled.\n",
                    "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error,
                    properties, duplicateID, mergeToID, CompanyMergeState.None);
                Log.AddError(error.Message + error.StackTrace);
                if (!(error is System.Data.SqlClient.SqlException))
                {
                    _nlogger.Error(error.Message);
                }
                return false;
            }
        }

        public string getName()
        {
            return ("Member Flowdown");
        }

        #region Internal Classes

        /// <summary>
        /// Holds one record's log-and-update T-SQL together with the parameter it refers to.
        /// </summary>
        private class MemberFlowdownQuery
        {
            public string CommandText { get; set; }
            public SqlParameter[] Parameters { get; set; }
        }

        #endregion
    }
}
