/*
 * Runs a configured SQL batch for the merge after writing the two IDs into its text, and turns the
 * batch's result sets into success or failure. Run substitutes the IDs and executes the text as a
 * data set. It reads the final result set's first cell as a return code and, when there is an
 * earlier set, uses the set just before it as the error message. A non-zero code or any exception
 * shows an error dialog and makes Run return false.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using iMerge.Enums;
using NLog;

namespace iMerge.Actions
{
    class StoredProcedureAction : IAction
    {
        #region class members
        private string duplicateID;
        private string mergeToID;
        private StoredProcedure _storedProcedure;
        private MergeProperties properties;
        #endregion

        #region constructor
        public StoredProcedureAction(string duplicateID, string mergeToID, StoredProcedure storedProcedure, MergeProperties properties)
        {
            this.properties = properties;
            this.duplicateID = duplicateID;
            this.mergeToID = mergeToID;
            _storedProcedure = storedProcedure;
        }
        #endregion
        #region properties
        /// <summary>
        /// These properties replace the constructor values; Run reads the fields at call time, so
        /// changes made before then take effect.
        /// </summary>
        public string DuplicateID
        {
            get { return this.duplicateID; }
            set { this.duplicateID = value; }
        }

        public string MergeToID
        {
            get { return this.mergeToID; }
            set { this.mergeToID = value; }
        }

        public StoredProcedure StoredProcedure
        {
            get { return _storedProcedure; }
            set { _storedProcedure = value; }
        }

        #endregion
        #region IAction Members

        public bool Validate(Batch batch)
        {
            return true;
        }

        public bool Run()
        {
            string sqlProc = _storedProcedure.ProcedureSQL;
            // Placeholders wrapped in doubled quotes are collapsed first, because after
            // substitution the pattern could no longer be found. For example, ''{Duplicate ID}''
            // becomes '{Duplicate ID}', and with ID A'B it then becomes 'A''B'.
            sqlProc = sqlProc.Replace("''{Duplicate ID}''", "'{Duplicate ID}'");
            sqlProc = sqlProc.Replace("''{Merge To ID}''", "'{Merge To ID}'");
            // A null ID is inserted as empty text, and each single quote in an ID is doubled so
            // the value stays inside its quoted literal.
            sqlProc = sqlProc.Replace("{Duplicate ID}", (duplicateID ?? string.Empty).Replace("'", "''"));
            sqlProc = sqlProc.Replace("{Merge To ID}", (mergeToID ?? string.Empty).Replace("'", "''"));

            try
            {
                DataSet ds = SQL.SQLDataSet(sqlProc);
                int tables = ds.Tables.Count;
                //check the return code for 0
                if (tables > 0)
                {
                    // With no result set at all, the batch counts as successful. A last set with
                    // no rows, or a first cell that cannot be converted to an integer, throws here
                    // and is reported by the catch block as a SQL error.
                    int returnCode = Convert.ToInt32(ds.Tables[tables - 1].Rows[0][0]);
                    if (returnCode != 0)
                    {
                        string message = string.Format(
                            "The stored procedure {0} called at {1} returns an error code({2}) and the merge will be rolled back.",
                            _storedProcedure.ProcedureName,
                            _storedProcedure.When,
                            returnCode);

                        // The message comes from the set just before the return-code set, so a
                        // batch returning a single set gives no message text.
                        if (tables > 1)
                        {
                            string errorMessage = ds.Tables[tables - 2].Rows[0][0].ToString();
                            message = message + " The error message is:\n\n" + errorMessage;
                        }

                        Log.UpdateMergeStatus(message);

                        MessageBoxEx.Show(
                            message,
                            "iMerge",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error,
                            properties,
                            duplicateID,
                            mergeToID,
                            CompanyMergeState.None);

                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                string message =
                    string.Format("The stored procedure {0} called at {1} has a SQL error and the merge will be rolled back. The error message is:\n\n",
                                  _storedProcedure.ProcedureName,
                                  _storedProcedure.When) + ex.Message;
                MessageBoxEx.Show(
                    message,
                    "iMerge",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    properties,
                    duplicateID,
                    mergeToID,
                    CompanyMergeState.None);

                // Unlike the return-code path, an exception during a pre-merge procedure is not
                // written to the merge status; NLog receives only non-SQL exceptions.
                if (_storedProcedure.When != StoredProcedure.WHEN.PREMERGE)
                    Log.UpdateMergeStatus(message);
                if (!(ex is SqlException))
                    _nlogger.Error(ex.Message);
                return false;
            }
            return true;
        }

        public string getName()
        {
            return "Stored Procedures";
        }

        #endregion

        private static Logger _nlogger = LogManager.GetCurrentClassLogger();

    }
}
