/*
 * Builds a probe query that applies the duplicate filter formula as an extra WHERE condition over
 * Name and its join text, so the server rejects a condition it cannot evaluate.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenlelix.Domain.Data;

namespace Zenlelix.IdupeFinder.Provider.Validations
{
    internal class FormulaInfoQueryDuplicateRecordFilterFormula: IDbQuery
    {
        #region FormulaInfoQueryDuplicateRecordFilterFormula Members

        private const string _commandText = @"
 SELECT TOP 1 ID
   FROM Name{1}
  WHERE 1=1{0}
";

        public string DuplicateRecordFilterFormula { get; set; }
        public IDbCommand Command
        {
            get
            {
                var joinListTables = DuplicateQuery.GetJoinListTables(DuplicateRecordFilterFormula);
                var text = DuplicateRecordFilterFormula;

                // The condition always follows '1=1' joined by AND. 'Name.STATUS = 1' becomes
                // 'WHERE 1=1 AND Name.STATUS = 1' on a new line, and text already starting with
                // 'AND ' only gets a leading space.
                if (!text.StartsWith("AND ", StringComparison.CurrentCultureIgnoreCase))
                {
                    text = @"
            AND " + text;
                }
                else
                {
                    text = " " + text;
                }

                var cmdText = string.Format(_commandText, text, joinListTables);
                return new SqlCommand
                {
                    CommandText = cmdText
                };
            }
        }
        #endregion
    }
}
