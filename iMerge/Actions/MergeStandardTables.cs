/*
 * Moves references to a duplicate ID onto the merge-to ID across a fixed list of table and column
 * pairs. Run calls TransferData, which asks GetStandardTablesAvailable for the pairs whose column
 * exists in the connected database. TransferData then issues one dynamic UPDATE batch with the
 * shared ID parameters plus one name set per pair. The existing pairs are kept in a static field,
 * so the schema lookup runs once and later instances reuse it. Any exception during the transfer
 * is reported to the user and logged, and Run then returns false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using iMerge.Enums;
using NLog;

namespace iMerge.Actions
{
    public class MergeStandardTables : IAction
    {
        private static readonly NLog.Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Names one column to rewrite; a table appears in one instance per column that holds the
        /// ID.
        /// </summary>
        public class StandardTable
        {
            public StandardTable(string tableName, string fieldName)
            {
                TableName = tableName;
                FieldName = fieldName;
            }

            public string TableName { get; set; }
            public string FieldName { get; set; }
        }

        #region Fields (4)

        /// <summary>
        /// Cached result of GetStandardTablesAvailable, shared by all instances. It stays null
        /// until a lookup finishes, because it is assigned only after every pair has been checked.
        /// </summary>
        private static StandardTable[] _availableStandardTables;

        private readonly string _duplicateId;
        private readonly string _mergeToId;
        private readonly MergeProperties _properties;

        #endregion Fields

        #region Constructors (1)

        public MergeStandardTables(string duplicateId, string mergeToId, MergeProperties properties)
        {
            _properties = properties;
            _duplicateId = duplicateId;
            _mergeToId = mergeToId;
        }

        #endregion Constructors

        #region Methods (6)

        // Public Methods (5) 

        public bool Validate(Batch batch)
        {
            // No precondition is checked, so this action never blocks a batch.
            return true;
        }

        /// <summary>
        /// Returns true only when TransferData completes without throwing. Any exception is shown
        /// in a dialog and written to the merge log with its stack trace; it is also sent to NLog
        /// unless it is a SqlException.
        /// </summary>
        public bool Run()
        {
            try
            {
                TransferData();
                return true;
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(
                    string.Format(
                        "An error was encountered while transferring Standard Tables data. " +
                        "The merge will be cancelled.\n\n{0}", ex.Message),
                    "iMerge",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    _properties,
                    _duplicateId,
                    _mergeToId,
                    CompanyMergeState.None);

                Log.AddError(string.Format("{0}\n{1}", ex.Message, ex.StackTrace));
                if (!(ex is SqlException))
                    _logger.Error(ex.Message);
            }
            return false;
        }

        public string getName()
        {
            return "Transfer Standard Tables";
        }

        /// <summary>
        /// Fixed candidate list, built as a new array on each call. Basket_Function, Basket_Meeting
        /// and Exhb_Wait_List each appear twice, so both of their ID columns are rewritten.
        /// </summary>
        public StandardTable[] GetStandardTables()
        {
            return new[]
            {
                new StandardTable("AsiNrdsAssociation","ID"),
                new StandardTable("AsiNrdsLog","ID"),
                new StandardTable("AsiNrdsMember","ID"),
                new StandardTable("AsiNrdsMemberDemographic","ID"),
                new StandardTable("AsiNrdsMemberDesignation","ID"),
                new StandardTable("AsiNrdsMemberEducation","ID"),
                new StandardTable("AsiNrdsMemberFinancial","ID"),
                new StandardTable("AsiNrdsMemberSupplemental","ID"),
                new StandardTable("AsiNrdsOffice","ID"),
                new StandardTable("AsiNrdsOfficeSupplemental","ID"),
                new StandardTable("AsiNrdsQueue","ID"),
                new StandardTable("Basket_Dues","ID"),
                new StandardTable("Basket_Function","ID"),
                new StandardTable("Basket_Function","ST_ID"),
                new StandardTable("Basket_Meeting","ID"),
                new StandardTable("Basket_Meeting","ST_ID"),
                new StandardTable("Basket_Order","ID"),
                new StandardTable("Basket_Payment","ID"),
                new StandardTable("CartBilling","ID"),
                new StandardTable("CartEvent","RegistrantID"),
                new StandardTable("Cmty_Discussion_Forums","ID"),
                new StandardTable("Cmty_Read_Tracking","ID"),
                new StandardTable("Cmty_Shared_Folders","ID"),
                new StandardTable("Donation_Premium","DONOR_ID"),
                new StandardTable("Exhb_Wait_List","EXHB_COMP_ID"),
                new StandardTable("Exhb_Wait_List","EXHB_ID"),
                new StandardTable("GiftAidDeclaration","ID"),
                new StandardTable("Order_Meet","REGISTERED_BY_ID"),
                new StandardTable("PasswordHistory","ID"),
                new StandardTable("Product_Cat","CONTACT_ID")

            };
        }

        public StandardTable[] GetStandardTablesAvailable()
        {
            // Once the cache is filled it is returned without touching the database, so pairs are
            // not re-checked for later merges.
            if (_availableStandardTables != null)
            {
                return _availableStandardTables;
            }

            var standardTablesAvailable = new List<StandardTable>();

            StandardTable[] standardTables = GetStandardTables();

            using (var conn = new SqlConnection(SQL.ConnectionString))
            {
                conn.Open();

                // One prepared command is reused for every pair; only the two parameter values
                // change per iteration.
                using (var cmd = new SqlCommand(
                    "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME=@TABLE_NAME AND COLUMN_NAME=@COLUMN_NAME", conn))
                {
                    cmd.Parameters.Add(new SqlParameter("@TABLE_NAME", string.Empty) { SqlDbType = SqlDbType.VarChar, Size = 128 });
                    cmd.Parameters.Add(new SqlParameter("@COLUMN_NAME", string.Empty) { SqlDbType = SqlDbType.VarChar, Size = 128 });
                    cmd.Prepare();

                    foreach (StandardTable table in standardTables)
                    {
                        cmd.Parameters["@TABLE_NAME"].Value = table.TableName;
                        cmd.Parameters["@COLUMN_NAME"].Value = table.FieldName;

                        // ExecuteScalar gives null when no matching column row exists, so only
                        // pairs found in INFORMATION_SCHEMA.COLUMNS are kept. The match uses table
                        // and column name only, with no schema filter.
                        object result = cmd.ExecuteScalar();

                        if ((result != null) && (result.ToString().Equals("1")))
                        {
                            standardTablesAvailable.Add(table);
                        }
                    }
                }

                conn.Close();
            }

            // If the lookup throws, this line is not reached and the cache stays null, so the next
            // call checks the schema again.
            _availableStandardTables = standardTablesAvailable.ToArray();

            return _availableStandardTables;
        }

        private void TransferData()
        {
            // The table and column parameters start empty here and get their per-table values from
            // childParams; the two IDs are the same for every table.
            var masterParams = new List<SqlParameter>
            {
                new SqlParameter("@TABLE_NAME", string.Empty) {SqlDbType = SqlDbType.VarChar, Size = 128},
                new SqlParameter("@COLUMN_NAME", string.Empty) {SqlDbType = SqlDbType.VarChar, Size = 128},
                new SqlParameter("@mergeToID", _mergeToId) {SqlDbType = SqlDbType.VarChar, Size = 10},
                new SqlParameter("@duplicateID", _duplicateId) {SqlDbType = SqlDbType.VarChar, Size = 10}
            };
            var childParams = new List<KeyValuePair<string, object>[]>();

            StandardTable[] standardTablesAvailable = GetStandardTablesAvailable();
            foreach (StandardTable table in standardTablesAvailable)
            {
                var parameters = new List<KeyValuePair<string, object>>
                {
                    new KeyValuePair<string, object>("@TABLE_NAME", table.TableName),
                    new KeyValuePair<string, object>("@COLUMN_NAME", table.FieldName)
                };
                childParams.Add(parameters.ToArray());
            }

            // Table and column names cannot be SQL parameters, so the statement text is built
            // inside SQL with bracketed names and run by sp_executesql, while the IDs stay
            // parameters. For Basket_Order and ID the built text is UPDATE [Basket_Order] SET
            // [ID]=@mergeToID WHERE ISNULL([ID],'')=@duplicateID. The four quotes become an
            // empty-string literal, so a NULL column is compared as empty text.
            SQL.SQLNonQuery(@"DECLARE @Stmt nvarchar(4000)
 SELECT @Stmt=N'UPDATE ['+@TABLE_NAME+'] SET ['+@COLUMN_NAME+']=@mergeToID WHERE ISNULL(['+@COLUMN_NAME+'],'''')=@duplicateID'
EXECUTE sp_executesql @Stmt, N'@mergeToID varchar(10), @duplicateID varchar(10)', @mergeToID, @duplicateID
", masterParams.ToArray(), childParams.ToArray(), 300);
        }

        #endregion Methods
    }
}
