/*
 * Supplies the SQL that selects the duplicate check formula text from System_Params by its fixed
 * parameter name.
 */
using Zenlelix.Domain.Data;
using System.Data;
using System.Data.SqlClient;

namespace Zenlelix.IdupeFinder.Provider.MemberControl
{
    internal class DuplicateRecordCheckFormulaQuery : IDbQuery
    {
        public IDbCommand Command => new SqlCommand
        {
            CommandText = _commandText
        };

        #region Constants & Fields

        /// <summary>
        /// No row comes back when the parameter is absent.
        /// </summary>
        private const string _commandText = @"
 SELECT ShortValue
   FROM System_Params
  WHERE ParameterName='Member_Control.CPDupFormulaSQL'
";

        #endregion Constants & Fields
    }
}
