/*
 * Builds a probe query that selects and groups by the duplicate check formula over Name, plus the
 * join text DuplicateQuery.GetJoinListTables returns for it, so the server rejects a formula it
 * cannot evaluate.
 */
using System.Data;
using System.Data.SqlClient;
using Zenlelix.Domain.Data;

namespace Zenlelix.IdupeFinder.Provider.Validations
{
    internal class FormulaInfoQueryDuplicateRecordCheckFormula: IDbQuery
    {
        #region FormulaInfoQueryDuplicateRecordCheckFormula Members

        private const string _commandText = @"
 SELECT TOP 1 {0}
   FROM Name{1}
  GROUP BY {0}
";

        public string DuplicateRecordCheckFormula { get; set; }
        public IDbCommand Command
        {
            get
            {
                var joinListTables = DuplicateQuery.GetJoinListTables(DuplicateRecordCheckFormula);
                // The formula is inserted verbatim, once as the selected value and once as the
                // grouping key.
                var cmdText = string.Format(_commandText, DuplicateRecordCheckFormula, joinListTables);
                return new SqlCommand
                {
                    CommandText = cmdText,
                };
            }
        }
        #endregion
    }
}
