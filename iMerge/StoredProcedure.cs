/*
 * Loads a merge stored procedure's name and saved call text from System_Params, splits that text
 * back into parameters, rebuilds an EXEC batch from them and trial-runs it. RetrieveProcedure
 * reads the settings and then calls parseSQLToParameters, which expects the shape buildSQL writes:
 * procedure name, comma-separated name=value pairs, then "Select @ReturnCode as CODE". Test calls
 * buildSQL and asks the user whether to go on when the {Duplicate ID} or {Merge To ID}
 * placeholders are missing. It then substitutes sample IDs and runs the batch in a transaction
 * that its finally block rolls back. Parameter holds one name, type and value, all as strings.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using NLog;

namespace iMerge
{
    public class StoredProcedure
    {
        private string _procedureName;
        public string ProcedureName
        {
            get { return _procedureName; }
            set { _procedureName = value; }
        }
        /// <summary>
        /// Full EXEC batch text. RetrieveProcedure fills it from the LongValue column, and buildSQL
        /// overwrites it with the batch it builds from _parameters.
        /// </summary>
        private string _procedureSQL;
        public string ProcedureSQL
        {
            get { return _procedureSQL; }
            set { _procedureSQL = value; }
        }
        /// <summary>
        /// Starts empty, and parseSQLToParameters appends to it. A second parse on the same
        /// instance would add duplicate entries.
        /// </summary>
        private List<Parameter> _parameters = new List<Parameter>();
        public List<Parameter> Parameters
        {
            get { return _parameters; }
            set { _parameters = value; }
        }
        /// <summary>
        /// Display text chosen from the When value, such as "Calling X at the end of the merge.";
        /// StoredProcedureSeries joins these texts.
        /// </summary>
        private string _status;
        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }
        private WHEN _when;
        public WHEN When
        {
            get { return _when; }
            set { _when = value; }
        }

        /// <summary>
        /// Outcome of buildSQL. Test prompts the user on the three missing-ID results and stops on
        /// UNSUPPORTED_INPUT and UNKNOWN_ERROR.
        /// </summary>
        public enum BUILD_RESULTS
        {
            SUCCESS,
            NO_DUPLICATE_ID,
            NO_MERGE_ID,
            NO_IDS,
            UNKNOWN_ERROR,
            UNSUPPORTED_INPUT
        }

        private BUILD_RESULTS buildSQL()
        {
            try
            {
                
                string theStoredProcedure = $"Declare @ReturnCode INT EXEC @ReturnCode = {_procedureName} ";
                bool needToHaveMergeToID = false;
                bool needToHaveDuplicateID = false;

                foreach (Parameter param in _parameters)
                {
                    // Placeholders are matched only as the whole, exact value, so "{Duplicate ID}
                    // " with a trailing space does not count.
                    string value = param.value.ToString();
                    if (value == "{Duplicate ID}")
                        needToHaveDuplicateID = true;
                    else if (value == "{Merge To ID}")
                        needToHaveMergeToID = true;

                    theStoredProcedure += $"{param.name}=";
                    //this needs escaping to protect against the damage that can be (accidentally) done by someone typing a ' character in their param
                    //the escaped text is kept apart, so building again does not escape the value twice
                    string escaped = param.value.Replace("'", "''"); //double quote single quotes to escape them
                    escaped = escaped.Replace("\"\"", "\"\"\"\""); //double quote double quotes to escape them

                    // The type is lowercased in place, so the Parameter object itself keeps the
                    // lowercased type after building.
                    param.type = param.type.ToLower();
                    string[] numTypes = { "bigint", "int", "smallint", "tinyint", "bit", "decimal", "numeric", "money", "smallmoney", "float", "real" };
                    string[] charTypes = { "datetime", "smalldatetime", "char", "varchar", "nchar", "nvarchar", "date", "time", "datetime2", "datetimeoffset" };
                    string[] unsupportedTypes = { "text", "ntext", "binary", "varbinary", "image", "cursor", "sql_variant", "table", "timestamp", "uniqueidentifier" };

                    // Numeric and character types are both written as quoted literals. Every value
                    // in the batch is therefore quoted, and Test depends on this when it replaces
                    // "'{Duplicate ID}'" and "'{Merge To ID}'".
                    if (numTypes.Contains(param.type))
                    {
                        theStoredProcedure += "'" + escaped + "', ";  //a literal, which SQL Server converts to the parameter's type
                    }

                    if (charTypes.Contains(param.type))
                    {
                        theStoredProcedure += "'" + escaped + "', ";  //put it in there wrapped in single quotes
                    }
                    // The method returns as soon as it meets the first unsupported type.
                    // _procedureSQL then keeps its previous text, because the partial batch is
                    // never stored.
                    if (unsupportedTypes.Contains(param.type))
                    {
                        string noSupportString = $"The stored procedure {param.name} is not supported because it contains a {param.type} as input.";
                        Log.AddQuestion(noSupportString, "OK");
                        MessageBox.Show(noSupportString, "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return BUILD_RESULTS.UNSUPPORTED_INPUT;
                    }
                }
                // Removes the separator after the last parameter. With no parameters the text ends
                // in "= <name> " and is left as it is.
                if (theStoredProcedure.EndsWith(", "))
                    theStoredProcedure = theStoredProcedure.Substring(0, theStoredProcedure.Length - 2);

                theStoredProcedure += " Select @ReturnCode as CODE";

                _procedureSQL = theStoredProcedure;

                // Example: one parameter valued {Duplicate ID} and none valued {Merge To ID} gives
                // NO_MERGE_ID. The batch is still stored before the result is returned.
                if (!needToHaveMergeToID && !needToHaveDuplicateID)
                    return BUILD_RESULTS.NO_IDS;
                else if (!needToHaveMergeToID)
                    return BUILD_RESULTS.NO_MERGE_ID;
                else if (!needToHaveDuplicateID)
                    return BUILD_RESULTS.NO_DUPLICATE_ID;
                else
                    return BUILD_RESULTS.SUCCESS;
            }
            catch (Exception x)
            {
                Log.AddError(x.Message + x.StackTrace);
                return BUILD_RESULTS.UNKNOWN_ERROR;
            }
        }

        /// <summary>
        /// Returns true only when the batch runs and its last result set is the single CODE value.
        /// Every refusal or failure is logged and, apart from build errors, shown in a message box.
        /// </summary>
        public bool Test(string connectionString)
        {
            BUILD_RESULTS sResult = buildSQL();
            string srpString = "";
            // The user may continue with a missing placeholder. The batch then runs with whatever
            // literal values the parameters hold.
            if (sResult == BUILD_RESULTS.NO_IDS)
            {
                srpString = "Merge To and Duplicate ID's are not assigned.  Continue anyway?";
                if (MessageBox.Show(srpString, "iMerge", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    Log.AddQuestion(srpString, "Continue");
                else
                {
                    Log.AddQuestion(srpString, "Cancel");
                    return false;
                }

            }
            else if (sResult == BUILD_RESULTS.NO_MERGE_ID)
            {
                srpString = "Merge To ID is not assigned.  Continue anyway?";
                if (MessageBox.Show(srpString, "iMerge", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    Log.AddQuestion(srpString, "Continue");
                else
                {
                    Log.AddQuestion(srpString, "Cancel");
                    return false;
                }
            }
            else if (sResult == BUILD_RESULTS.NO_DUPLICATE_ID)
            {
                srpString = "Duplicate ID is not assigned.  Continue anyway?";
                if (MessageBox.Show(srpString, "iMerge", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    Log.AddQuestion(srpString, "Continue");
                else
                {
                    Log.AddQuestion(srpString, "Cancel");
                    return false;
                }
            }
            else if (sResult == BUILD_RESULTS.UNSUPPORTED_INPUT || sResult == BUILD_RESULTS.UNKNOWN_ERROR)
            {
                // buildSQL has already shown a message for unsupported input, or logged the
                // exception for an unknown error.
                return false;
            }

            // The quoted placeholders become the bare numbers 100 and 101, so the procedure
            // receives concrete IDs during the trial run.
            string sql = _procedureSQL;
            sql = sql.Replace("'{Duplicate ID}'", "100");
            sql = sql.Replace("'{Merge To ID}'", "101");
            using (var connection = new System.Data.SqlClient.SqlConnection(connectionString))
            {
                connection.Open();

                // The trial runs inside its own transaction on its own connection, apart from the
                // shared transaction in SQL.
                SqlTransaction transaction = connection.BeginTransaction();
                var command = connection.CreateCommand();
                command.Transaction = transaction;
                try
                {
                    command.CommandType = CommandType.Text;
                    command.CommandText = sql;
                    SqlDataAdapter adapter = new SqlDataAdapter(command);

                    adapter.SelectCommand = command;
                    DataSet dataSet = new DataSet();

                    // Fill collects every result set the procedure returns, followed by the table
                    // from the trailing Select @ReturnCode.
                    adapter.Fill(dataSet);

                    if (dataSet.Tables.Count == 0)
                    {
                        srpString = string.Format("The stored procedure {0} cannot be executed properly", _procedureName);
                        Log.AddQuestion(srpString, "OK");
                        MessageBox.Show(srpString, "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }

                    // Only the last table is checked, because the procedure's own result sets come
                    // before the CODE row. A procedure that returns one extra column or row at the
                    // end fails here.
                    DataTable lastResultTable = dataSet.Tables[dataSet.Tables.Count - 1];
                    if (lastResultTable.Rows.Count != 1 || lastResultTable.Columns.Count != 1 || lastResultTable.Columns[0].ColumnName != "CODE")
                    {
                        srpString = string.Format("The execution plan of the stored procedure {0} was not properly set", _procedureName);
                        Log.AddQuestion(srpString, "OK");
                        MessageBox.Show(srpString, "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                    return true; // Execution plan was properly retrieved that means the stored procedure is compatible with iMerge
                }
                catch (Exception x)
                {
                    // SQL errors skip the NLog entry here, but both kinds are still written to Log
                    // and shown to the user below.
                    if (!(x is SqlException))
                    {
                        _nlogger.Error(x.Message);
                    }
                    Log.AddError(x.StackTrace);
                    Console.WriteLine(x.StackTrace);
                    string error = "Sorry, this stored procedure " + _procedureName +
                                   " is not compatible with iMerge. Please choose another or contact Fabrikam. The reason is:" +
                                   "\n\n" + x.Message;
                    Log.AddQuestion(error, "OK");
                    MessageBox.Show(error, "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                finally
                {
                    if (transaction.Connection != null) //the procedure or a severe error may have ended the transaction already
                        transaction.Rollback(); //we don't want to accidentally commit a stored procedure test to the database
                }
            }
        }
        /// <summary>
        /// Class-wide NLog logger, shared by Test and parseSQLToParameters.
        /// </summary>
        private static Logger _nlogger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Reads the single procedure setting. The name and the batch text come from the ShortValue
        /// and LongValue columns of the same StoredProcedure_Name row. Returns null when no name is
        /// set.
        /// </summary>
        internal static StoredProcedure RetrieveProcedure()
        {
            StoredProcedure sp = null;
            string sql = "Select ShortValue from System_Params where ParameterName = 'zenlelixActivityMergeModule.StoredProcedure_Name'";

            // SQLScalarQuery turns a missing row or a DB NULL into an empty string, so either case
            // leaves sp null.
            string procedureName = SQL.SQLScalarQuery(sql);
            if (!String.IsNullOrEmpty(procedureName))
            {
                sp = new StoredProcedure();
                sp._procedureName = procedureName;
                sql = "Select LongValue from System_Params where ParameterName = 'zenlelixActivityMergeModule.StoredProcedure_Name'";
                sp._procedureSQL = SQL.SQLScalarQuery(sql);

                sql = "Select ShortValue from System_Params where ParameterName = 'zenlelixActivityMergeModule.SP_Position_new'";
                string position = SQL.SQLScalarQuery(sql);
                // Normalizes a null position to an empty string so that ToLower below cannot
                // throw. An empty value then falls through to the older position setting.
                if (position == null || position == "")
                    position = "";
                // SP_Position_new set to "true" (in any case) takes priority and means PREMERGE.
                if (position.ToLower() == "true")
                {
                    sp._when = WHEN.PREMERGE;
                }
                else
                {
                    sql = "Select ShortValue from System_Params where ParameterName = 'zenlelixActivityMergeModule.StoredProcedure_Position'";
                    position = SQL.SQLScalarQuery(sql);
                    // An unset StoredProcedure_Position defaults to "True", which means END. Any
                    // other value, such as "False", means BEGINNING.
                    if (position == null || position == "")
                        position = "True";
                    if (position.ToLower() == "true")
                    {
                        sp._when = WHEN.END;
                    }
                    else
                    {
                        sp._when = WHEN.BEGINNING;
                    }
                }
                // When has already been set by this point, so the status always matches the chosen
                // position.
                switch (sp.When)
                {
                    case WHEN.PREMERGE: sp.Status = "Calling " + sp._procedureName + " before the merge."; break;
                    case WHEN.BEGINNING: sp.Status = "Calling " + sp._procedureName + " at the beginning of the merge."; break;
                    case WHEN.END: sp.Status = "Calling " + sp._procedureName + " at the end of the merge."; break;
                }
                sp.parseSQLToParameters();
            }

            return sp;
        }

        /// <summary>
        /// Each WHEN value has its own System_Params key for name and text. Returns null for an
        /// undefined WHEN value or when no procedure name is stored.
        /// </summary>
        public static StoredProcedure RetrieveProcedure(WHEN when)
        {
            StoredProcedure sp = null;

            string baseParam = "";
            string statusString = "";

            switch (when)
            {
                case WHEN.PREMERGE:
                    baseParam = "zenlelixActivityMergeModule.StoredProcedure_PreMerge";
                    statusString = "Calling {0} before the merge.";
                    break;
                case WHEN.BEGINNING:
                    baseParam = "zenlelixActivityMergeModule.StoredProcedure_Beginning";
                    statusString = "Calling {0} at the beginning of the merge.";
                    break;
                case WHEN.END:
                    baseParam = "zenlelixActivityMergeModule.StoredProcedure_End";
                    statusString = "Calling {0} at the end of the merge.";
                    break;
                default: return sp;
            }

            string sql = string.Format("Select ShortValue from System_Params where ParameterName = '{0}'", baseParam);

            string procedureName = SQL.SQLScalarQuery(sql);
            if (!String.IsNullOrEmpty(procedureName))
            {
                sp = new StoredProcedure();
                sp.ProcedureName = procedureName;
                sql = string.Format("Select LongValue from System_Params where ParameterName = '{0}'", baseParam);
                sp.ProcedureSQL = SQL.SQLScalarQuery(sql);
                // Replace is used rather than string.Format, so braces inside the procedure name
                // cannot break the formatting.
                sp.Status = statusString.Replace("{0}", sp.ProcedureName);
                sp.parseSQLToParameters();
                // When is assigned after parsing, so it is set even if the saved text could not be
                // parsed.
                sp.When = when;
            }
            return sp;
        }

        /// <summary>
        /// Rebuilds _parameters from _procedureSQL. Parsing failures are logged, not thrown, and
        /// leave any parameters already added in place. Types are not stored in the saved text, so
        /// parsed parameters have a null type.
        /// </summary>
        private bool parseSQLToParameters()
        {
            if (!String.IsNullOrEmpty(_procedureSQL))
            {
                try
                {
                    // The parameter list starts after the first occurrence of the procedure name.
                    // In buildSQL's format that is the name right after "EXEC @ReturnCode =".
                    int start = _procedureSQL.IndexOf(_procedureName) + _procedureName.Length;
                    int end = _procedureSQL.IndexOf("Select @ReturnCode as CODE");
                    // Example: " @a='x', @b='{Merge To ID}' " splits into " @a='x'" and "
                    // @b='{Merge To ID}' ".
                    string[] parameterStrings = _procedureSQL.Substring(start, end - start).Split(new char[] { ',' });
                    foreach (string s in parameterStrings)
                    {
                        // A piece with no '=' has no second element, which throws and ends the
                        // parse in the catch block.
                        string[] NameValue = s.Split(new char[] { '=' });
                        NameValue[1] = NameValue[1].Trim();
                        // Removes one pair of surrounding quotes, so "'x'" becomes "x" and
                        // "'{Merge To ID}'" becomes "{Merge To ID}". Doubled quotes inside the
                        // value stay doubled.
                        if (NameValue[1].StartsWith("'") && NameValue[1].EndsWith("'"))
                            NameValue[1] = NameValue[1].Substring(1, NameValue[1].Length - 2);

                        Parameter para = new Parameter(NameValue[0].Trim(), NameValue[1].Trim());
                        _parameters.Add(para);
                    }
                }
                catch (Exception x)
                {
                    if (!(x is SqlException))
                    {
                        _nlogger.Error(x.Message);
                    }
                    Log.AddError(x.StackTrace);
                    Console.WriteLine(x.StackTrace);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Point in the merge at which the procedure runs. The numeric order here does not follow
        /// the order in which the points occur.
        /// </summary>
        public enum WHEN
        {
            BEGINNING,
            END,
            PREMERGE
        }
    }

    public class Parameter
    {
        public string name, type, value;
        public Parameter(string name, string type, string value)
        {
            this.name = name;
            this.type = type;
            this.value = value;
        }
        /// <summary>
        /// Leaves type null. Parameters made this way need a type assigned before buildSQL can use
        /// them.
        /// </summary>
        public Parameter(string name, string value)
        {
            this.name = name;
            this.value = value;
        }
        public Parameter() { }
    }
}
