/*
 * Moves references from the duplicate ID to the merge-to ID in extra columns listed in
 * zenlelix_AMM_AdditionalFields. When DoAdditionalTables is set, Validate loads the list into
 * _tables, and Run then sends one UPDATE per entry. Run therefore relies on Validate having filled
 * _tables. Names go through QuoteIdentifier and values through Escape before being placed in the
 * SQL text. When the flag is off, both methods return true and nothing is touched.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using NLog;

namespace iMerge.Actions
{
    /// <summary>
    /// Replaces the duplicate ID with the merge-to ID in every database/table/column listed in
    /// zenlelix_AMM_AdditionalFields.
    /// </summary>
    class MergeAdditionalTables : IAction
    {
        private static Logger _nlogger = LogManager.GetCurrentClassLogger();

        string duplicateID;
        string mergeToID;

        MergeProperties properties;
        /// <summary>
        /// This list is filled by Validate, holds one entry per configured column, and is read by
        /// Run.
        /// </summary>
        List<AdditionalTable> _tables;

        public MergeAdditionalTables(string duplicateID, string mergeToID, MergeProperties properties)
        {
            this.duplicateID = duplicateID;
            this.mergeToID = mergeToID;
            this.properties = properties;
        }

        public bool Validate(Batch batch)
        {
            if (properties.DoAdditionalTables)
            {
                try
                {
                    _tables = GetAdditionalTables();
                    return true;
                }
                catch (Exception exception)
                {
                    if (!(exception is System.Data.SqlClient.SqlException))
                    {
                        _nlogger.Error(exception.Message);
                    }
                    MessageBoxEx.Show("An error was encountered while validating additional tables. The merge will be cancelled.\n\n"
                           + exception.StackTrace,
                           "iMerge",
                           MessageBoxButtons.OK,
                           MessageBoxIcon.Error,
                           properties,
                           duplicateID, mergeToID,
                           Enums.CompanyMergeState.None);
                    return false;
                }
            }
            else return true;
        }

        public bool Run()
        {
            if (properties.DoAdditionalTables)
            {
                try
                {
                    // Updates run one entry at a time, in row order. The first exception stops the
                    // loop, so entries after it are not updated and Run returns false.
                    foreach (AdditionalTable at in _tables)
                    {
                        UpdateAdditionalTable(at, duplicateID, mergeToID);
                    }
                    return true;
                }
                catch (Exception exception)
                {
                    if (!(exception is System.Data.SqlClient.SqlException))
                    {
                        _nlogger.Error(exception.Message);
                    }
                    MessageBoxEx.Show("An error was encountered while transferring additional table data. The merge will be cancelled.\n\n"
                           + exception.StackTrace,
                           "iMerge",
                           MessageBoxButtons.OK,
                           MessageBoxIcon.Error,
                           properties,
                           duplicateID, mergeToID,
                           Enums.CompanyMergeState.None);
                    return false;
                }
            }
            else return true;
        }
        public string getName() { return "Additional Tables"; }

        private List<AdditionalTable> GetAdditionalTables()
        {
            List<AdditionalTable> tables = new List<AdditionalTable>();
            // Each row names a database, a table and a column. ToString turns a DBNull cell into
            // "", which QuoteIdentifier then renders as [].
            var table = SQL.SQLQuery(@"SELECT db, tbl, fld from zenlelix_AMM_AdditionalFields");

            foreach (System.Data.DataRow row in table.Rows)
            {
                AdditionalTable at = new AdditionalTable();
                at._db = row["db"].ToString();
                at._table = row["tbl"].ToString();
                at._field = row["fld"].ToString();
                tables.Add(at);
            }

            return tables;
        }

        private void UpdateAdditionalTable(AdditionalTable table, string duplicateID, string mergeToID)
        {
            // For example, db Sales, table Members, field MemberID, duplicate 100 and merge-to 200
            // give: UPDATE [Sales].[dbo].[Members] Set [MemberID]= '200' Where [MemberID]= '100'.
            // The table is always taken from the dbo schema.
            SQL.SQLNonQuery(string.Format(@"UPDATE {0}.[dbo].{1} Set {2}= '{3}' Where {2}= '{4}'", QuoteIdentifier(table._db), QuoteIdentifier(table._table), QuoteIdentifier(table._field), Escape(mergeToID), Escape(duplicateID)));
        }

        private static string QuoteIdentifier(string name)
        {
            // Closing brackets are doubled so the name stays a single bracketed identifier. For
            // example, a]b becomes [a]]b], and null becomes [].
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        private static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }

    /// <summary>
    /// This class holds one configured location: a database, a table and a column.
    /// GetAdditionalTables fills it, and UpdateAdditionalTable reads it.
    /// </summary>
    class AdditionalTable
    {
        public AdditionalTable() { }
        public string _db;
        public string _table;
        public string _field;
    }
}
