/*
 * Builds a parameterized SQL query that joins Name to Name_Security and returns the ID and web
 * login of rows whose WEB_LOGIN equals WebLogin.
 */
using Zenlelix.Domain.Data;
using System.Data;
using System.Data.SqlClient;

namespace Zenlelix.IdupeFinder.Provider.Application
{
    /// <summary>
    /// Finds the user whose security record carries the given web login.
    /// </summary>
    internal class UserQuery : IDbQuery
    {
        public string WebLogin { get; set; }

        public IDbCommand Command
        {
            get
            {
                // Each read of Command builds a new command, so set WebLogin before reading it.
                var command = new SqlCommand
                {
                    CommandText = _commandText
                };
                command.Parameters.Add("@WEB_LOGIN", SqlDbType.VarChar).Value = WebLogin;
                return command;
            }
        }

        #region Constants & Fields

        /// <summary>
        /// The join keeps only security rows that have a matching Name row.
        /// </summary>
        private const string _commandText = @"
 SELECT UserId=ns.ID, WebLogin=ns.WEB_LOGIN
   FROM Name n
   JOIN Name_Security ns ON n.ID=ns.ID
  WHERE ns.WEB_LOGIN=@WEB_LOGIN
";

        #endregion Constants & Fields
    }
}
