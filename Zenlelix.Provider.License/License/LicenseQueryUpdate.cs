/*
 * Supplies an insert-or-update command that stores ShortValue under ParameterName in
 * System_Params.
 */
using System.Data;
using System.Data.SqlClient;
using Zenlelix.Domain.Data;

namespace Zenlelix.Provider.License
{
    internal class LicenseQueryUpdate : ILicenseQueryUpdate
    {
        public string ShortValue { get; set; }
        public string ParameterName { get; set; }
        public IDbCommand Command
        {
            get
            {
                var command = new SqlCommand {CommandText = _commandText};
                // ShortValue goes in as VarChar(255) and ParameterName as VarChar(50); both are
                // read when Command is built, so they must be set first.
                command.Parameters.Add("ShortValue", SqlDbType.VarChar, 255).Value = ShortValue;
                command.Parameters.Add("ParameterName", SqlDbType.VarChar, 50).Value = ParameterName;
                return command;
            }
        }

        #region Private Constants

        /// <summary>
        /// The existence check picks INSERT for a new ParameterName and UPDATE otherwise, so
        /// repeated saves for one ParameterName overwrite the same row.
        /// </summary>
        private const string _commandText = @"
IF NOT EXISTS(
 SELECT ShortValue
   FROM dbo.System_Params
  WHERE ParameterName=@ParameterName
)
 INSERT dbo.System_Params(ShortValue, ParameterName)
 VALUES (@ShortValue, @ParameterName)
ELSE
 UPDATE dbo.System_Params
    SET ShortValue=@ShortValue
  WHERE ParameterName=@ParameterName
";
        #endregion
    }
}
