/*
 * Supplies the command that reads the ShortValue of the System_Params row named by ParameterName,
 * aliased as LicenseKey so that LicenseMapper can find it.
 */
using System.Data;
using System.Data.SqlClient;
using Zenlelix.Domain.Data;

namespace Zenlelix.Provider.License
{
    internal class LicenseQueryGetItem : ILicenseQueryGetItem
    {
        public string ParameterName { get; set; }
        public IDbCommand Command
        {
            get
            {
                // A fresh command is built on each read and captures ParameterName as it is at
                // that moment, sent as VarChar(50).
                var command = new SqlCommand {CommandText = _commandText};
                command.Parameters.Add("ParameterName", SqlDbType.VarChar, 50).Value = ParameterName;
                return command;
            }
        }

        #region Private Constants

        private const string _commandText = @"
 SELECT LicenseKey=ShortValue
   FROM dbo.System_Params
  WHERE ParameterName=@ParameterName
";

        #endregion
    }
}
