/*
 * Removes the duplicate ID's own rows when properties.DeleteNameInformation is set, first from
 * every table listed in UD_Table and then from a fixed set of Name tables. With the flag off,
 * Validate and Run both return true without touching the database. Validate only proves UD_Table
 * can be read, and Run reads it again before deleting. Errors are logged, shown in a dialog and
 * returned as false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using NLog;
using iMerge.Enums;

namespace iMerge.Actions
{
    internal class DeleteOldNameInfo : IAction
    {
        private string duplicateID;
        private MergeProperties properties;
        private string mergeToID;

        public DeleteOldNameInfo(string duplicateID, string mergeToID, MergeProperties properties)
        {
            this.mergeToID = mergeToID;
            this.duplicateID = duplicateID;
            this.properties = properties;
        }

        /// <summary>
        /// "Validates that the user defined tables can be read before deleting name info"
        /// </summary>
        /// <param name="batch"></param>
        /// <returns></returns>
        public bool Validate(Batch batch)
        {
            // Validation is needed only when deletion will happen.
            if (properties.DeleteNameInformation)
            {
                try
                {
                    // The table list is discarded; only the absence of an exception matters here.
                    GetUDTables();
                    return true;
                }
                catch (Exception ex)
                {
                    if (!(ex is System.Data.SqlClient.SqlException)) _nlogger.Error(ex.Message);
                    MessageBoxEx.Show("There was an error retrieving old name information for deletion. The merge failed.\n\n",
                   "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Hand, properties, duplicateID, mergeToID, CompanyMergeState.None);
                    // Unlike the SqlException filter above, Log receives every error.
                    Log.AddError(ex.Message + ex.StackTrace);
                    return false;
                }

            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// "Deletes record from user defined tables, and Name Tables"
        /// </summary>
        /// <returns></returns>
        public bool Run()
        {


            if (properties.DeleteNameInformation)
            {

                try
                {
                    // User-defined tables go first, then the Name tables; a failure in either
                    // stops the rest, and rows already deleted stay deleted here.
                    DeleteUDTables(duplicateID);
                    DeleteNametables(duplicateID);

                }
                catch (Exception ex)
                {
                    if (!(ex is System.Data.SqlClient.SqlException)) _nlogger.Error(ex.Message);
                    MessageBoxEx.Show("There was an error deleting the name tables (Delete Old Name Information). The merge failed.\n\n",
                        "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Hand, properties, duplicateID, mergeToID, CompanyMergeState.None);
                    Log.AddError(ex.Message + ex.StackTrace);
                    return false;
                }
                return true;
            }
            else
            {
                return true;
            }
        }

        public string getName()
        {
            return "Delete Old Name Information";
        }

        #region Private methods

        private void DeleteNametables(string id)
        {
            // Each statement first checks sysobjects that the table exists as a user table, so a
            // missing table is skipped instead of raising an error. Prospect is keyed by ImisID;
            // the others by ID.
            string[] sqlForDelete =
            {
                "if exists (SELECT 1 from dbo.sysobjects where id = object_id(N'[dbo].[Name]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) DELETE FROM Name WHERE (ID = @id)",
                "if exists (SELECT 1 from dbo.sysobjects where id = object_id(N'[dbo].[Name_Address]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) DELETE FROM Name_Address WHERE (ID = @id)",
                "if exists (SELECT 1 from dbo.sysobjects where id = object_id(N'[dbo].[Name_Fin]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) Delete From Name_Fin where (ID = @id)",
                "if exists (SELECT 1 from dbo.sysobjects where id = object_id(N'[dbo].[Name_Security]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) DELETE FROM Name_Security  WHERE (ID = @id)",
                "if exists (SELECT 1 from dbo.sysobjects where id = object_id(N'[dbo].[Name_Security_Groups]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) DELETE FROM Name_Security_Groups  WHERE (ID = @id)",
                "if exists (SELECT 1 from dbo.sysobjects where id = object_id(N'[dbo].[Name_Note]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) DELETE FROM Name_Note WHERE (ID = @id)",
                "if exists (SELECT 1 from dbo.sysobjects where id = object_id(N'[dbo].[Name_Picture]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) DELETE FROM Name_Picture  WHERE (ID = @id)",
                "if exists (SELECT 1 from dbo.sysobjects where id = object_id(N'[dbo].[Name_Indexes]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) DELETE FROM Name_Indexes WHERE (ID = @id)",
                "if exists (SELECT 1 from dbo.sysobjects where id = object_id(N'[dbo].[Prospect]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) DELETE FROM Prospect WHERE (ImisID = @id)",
                "if exists (SELECT 1 from dbo.sysobjects where id = object_id(N'[dbo].[Name_FR]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) DELETE FROM Name_FR WHERE (ID = @id)"
            };

            foreach (string sql in sqlForDelete)
            {
                // @id is replaced textually with the quote-escaped, quoted ID, not bound as a
                // parameter.
                SQL.SQLNonQuery(sql.Replace("@id", "'" + EscapeSql(id) + "'"));
            }
        }

        private void DeleteUDTables(String id)
        {
            List<string> UDtables = GetUDTables();
            foreach (string table in UDtables)
            {
                // The table name comes from UD_Table as read and is not escaped; every listed
                // table is queried by an ID column, and a table without one makes the statement
                // fail and Run return false.
                SQL.SQLNonQuery(string.Format("DELETE FROM " + table + " where ID = '{0}'", EscapeSql(id)));

            }
        }

        private List<string> GetUDTables()
        {
            List<string> rVal = new List<string>();
            // The first column of each row is taken as a table name; an empty UD_Table gives an
            // empty list and no deletes.
            DataTable tables = SQL.SQLQuery("SELECT TABLE_NAME FROM UD_Table", null);
            foreach (DataRow rows in tables.Rows)
            {
                rVal.Add(rows[0].ToString());
            }

            return rVal;
        }

        private static string EscapeSql(string value)
        {
            // Doubles single quotes so the ID can sit inside the quoted literal.
            return value == null ? null : value.Replace("'", "''");
        }
        private static NLog.Logger _nlogger = NLog.LogManager.GetCurrentClassLogger();
        #endregion
    }
}
