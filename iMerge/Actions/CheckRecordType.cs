/*
 * Blocks a merge when the duplicate ID is a parent, meaning some Name row has it as CO_ID, and the
 * merge-to ID is not flagged as a company record. All of the checking happens in Validate, which
 * shows a dialog and returns false in that case; Run always returns true.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using NLog;
using iMerge.Enums;

namespace iMerge.Actions
{
    class CheckRecordType : IAction
    {
        private string mergeToID;
        private string duplicateID;
        MergeProperties properties;

        public CheckRecordType(string duplicateID, string mergeToID, MergeProperties properties)
        {
            this.mergeToID = mergeToID;
            this.duplicateID = duplicateID;
            this.properties = properties;

        }

        public bool Run()
        {
            return true;
        }

        public string getName()
        {
            return "Check Record Type";
        }

        //Make sure the child records of the duplicate ID can be attached to the merge to ID, which requires a company record.
        private static NLog.Logger _nlogger = NLog.LogManager.GetCurrentClassLogger();
        public bool Validate(Batch batch)
        {
            // The && short-circuits, so the company query runs only when the duplicate has child
            // records.
            if (isParentRecord(duplicateID) && !isCompanyRecord(mergeToID))
            {
                MessageBoxEx.Show("Duplicate ID (" + duplicateID + ") has child records attached to it. However Merge to ID (" + mergeToID + ") is not a Company Member Type and therefore can not have child records attached to it.",
                    "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Hand, properties, duplicateID, mergeToID, CompanyMergeState.None);
                return false;
            }

            return true;
        }

        private static bool isParentRecord(string id)
        {
            DataTable result;
            string Sql;

            // Any matching row makes the ID a parent; the selected constant only marks that a row
            // exists.
            Sql = string.Format("SELECT 1 as VALUE from Name where CO_ID = '{0}'", EscapeSql(id));
            result = SQL.SQLQuery(Sql);

            if (result.Rows.Count == 0) return false;
            return true;
        }

        private static bool isCompanyRecord(string id)
        {
            DataTable result;
            string Sql;
            Sql = string.Format("SELECT COMPANY_RECORD from Name where ID = '{0}'", EscapeSql(id));
            result = SQL.SQLQuery(Sql);

            // Returns true if any row for the ID has COMPANY_RECORD set; an ID with no Name row
            // counts as not a company.
            foreach (DataRow dr in result.Rows)
            {
                if ((bool)dr[0]) return true;
            }
            return false;



        }

        /// <summary>
        /// Doubles single quotes so the ID can sit inside the quoted literal.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
