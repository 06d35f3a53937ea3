/*
 * Supplies the SQL that reads the find list maximum, stored as text in System_Params, by its fixed
 * parameter name; the mapper parses the text into a number.
 */
using Zenlelix.Domain.Data;
using System.Data;
using System.Data.SqlClient;

namespace Zenlelix.IdupeFinder.Provider.MemberControl
{
    internal class FindListMaximumQuery : IDbQuery
    {
        public IDbCommand Command => new SqlCommand
        {
            CommandText = _commandText
        };

        #region Constants & Fields

        private const string _commandText = @"
 SELECT ShortValue
   FROM System_Params
  WHERE ParameterName='Member_Control.FindListMaximum'
";

        #endregion Constants & Fields
    }
}
