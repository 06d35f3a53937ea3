/*
 * Supplies the SQL that reports the system name and version, plus the server, database and SQL
 * Server version, in one row.
 */
using Zenlelix.Domain.Data;
using System.Data;
using System.Data.SqlClient;

namespace Zenlelix.IdupeFinder.Provider.Data
{
    internal class ConnectionInfoQuery : IDbQuery
    {
        public IDbCommand Command => new SqlCommand
        {
            CommandText = _commandText
        };

        #region Constants & Fields

        /// <summary>
        /// Both variables stay NULL when no System_Params row matches. Because the final SELECT has
        /// no FROM clause, it always returns exactly one row.
        /// </summary>
        private const string _commandText = @"
DECLARE @SystemName varchar(255)
 SELECT @SystemName=ShortValue
   FROM System_Params
  WHERE ParameterName='System_Control.SystemName'

DECLARE @SystemVersion varchar(255)
 SELECT @SystemVersion=ShortValue
   FROM System_Params
  WHERE ParameterName='System_Control.Version'

 SELECT SystemName=@SystemName
      , SystemVersion=@SystemVersion
      , ServerName=@@SERVERNAME
      , DatabaseName=DB_NAME()
      , SqlVersion=@@version
";

        #endregion Constants & Fields
    }
}
