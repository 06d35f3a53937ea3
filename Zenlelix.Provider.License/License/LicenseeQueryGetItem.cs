/*
 * Supplies a parameterless command that gathers four System_Params values and the server type into
 * one row.
 */
using System.Data;
using System.Data.SqlClient;
using Zenlelix.Domain.Data;

namespace Zenlelix.Provider.License
{
    internal class LicenseeQueryGetItem : IDbQuery
    {
        public IDbCommand Command
        {
            get { return new SqlCommand {CommandText = _commandText}; }
        }

        #region Private Constants

        private const string _commandText = @"
DECLARE @LicensedTo varchar(255)
      , @UsersLicensed varchar(255)
      , @SerialNo varchar(255)
      , @MaximumRecords varchar(255)

 SELECT @LicensedTo=ShortValue
   FROM dbo.System_Params
  WHERE ParameterName='System_Control.LicensedTo'

 SELECT @UsersLicensed=ShortValue
   FROM dbo.System_Params
  WHERE ParameterName='System_Control.UsersLicensed'

 SELECT @SerialNo=ShortValue
   FROM dbo.System_Params
  WHERE ParameterName='System_Control.SerialNo'

 SELECT @MaximumRecords=ShortValue
   FROM dbo.System_Params
  WHERE ParameterName='System_Control.MaximumRecords'

 SELECT LicensedTo=@LicensedTo
      , UsersLicensed=@UsersLicensed
      , SerialNo=@SerialNo
      , MaximumRecords=@MaximumRecords
      , SqlServerVersion=
            CASE
                WHEN @@VERSION LIKE '%Desktop Engine%' THEN 'SQL Server Desktop Engine'
                WHEN @@VERSION LIKE '%MSDE%' THEN 'Microsoft Database Engine (MSDE)'
                ELSE 'Microsoft SQL Server'
            END
";

        #endregion
    }
}
