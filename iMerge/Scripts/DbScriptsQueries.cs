/*
 * Makes sure three stored procedures exist in the database at fixed versions, recording each
 * installed version in dbo.System_Params under "ZENLELIX.iMerge.<procedure name>". Initialize runs
 * the three setups in order. Each setup returns early when the procedure exists and its recorded
 * version matches exactly; otherwise it rebuilds the procedure from an embedded .sql resource and
 * then writes the version row. A failed rebuild logs, shows an error and ends the process.
 * DbVersionQueries keeps a separate application version row, rewrites it when the stored version
 * is not at least the running one part by part, and compares the two to decide whether this build
 * may run.
 */
using System;
using System.Windows.Forms;
using Zenlelix.IdupeFinder;
using iMerge.Properties;
using Zenlelix.IdupeFinder.Application;
using NLog;
using ZENLELIX.Core;
using iMerge.Validations;

namespace iMerge.Scripts
{
    public abstract class DbScriptsQueries
    {
        /// <summary>
        /// Any of these calls can end the process through Environment.Exit, so a failure in an
        /// earlier setup stops the later ones from running.
        /// </summary>
        public static void Initialize(string connectionString, string username, string versionMajor)
        {
            Initialize_MergeWebAccount(connectionString, username, versionMajor);
            Initialize_UpdateTrans(connectionString, username);
            Initialize_UpdateCommunications(connectionString, username);
        }

        /// <summary>
        /// versionMajor picks the script body: "15" and "20" share one resource, "10" uses the _106
        /// variant, and any other value leaves no resource, which ends the process.
        /// </summary>
        private static void Initialize_MergeWebAccount(string connectionString, string username, string versionMajor)
        {
            const string SPNAME = "zenlelix_sp_MergeWebAccount";
            const string SPVERSION = "4.1.23";
            var currentSqlVersionSql = $@"
 SELECT ShortValue
   FROM dbo.System_Params
  WHERE ParameterName='ZENLELIX.iMerge.{SPNAME}'
";
            // Inserts the version row when it is missing, otherwise overwrites it. It runs only
            // after a successful rebuild, so a failed rebuild never records the new version.
            var versionUpdateSql = $@"
IF NOT EXISTS(
 SELECT ShortValue
   FROM dbo.System_Params
  WHERE ParameterName='ZENLELIX.iMerge.{SPNAME}'
)
 INSERT dbo.System_Params(ParameterName, ShortValue)
 SELECT 'ZENLELIX.iMerge.{SPNAME}', '{SPVERSION}'
ELSE
 UPDATE dbo.System_Params
    SET ShortValue='{SPVERSION}'
  WHERE ParameterName='ZENLELIX.iMerge.{SPNAME}'
";
            // Any answer other than "false" counts as the procedure existing. When the procedure
            // is missing, the recorded version is ignored and the procedure is rebuilt.
            if (SQL.SQLScalarQuery("IF OBJECT_ID('dbo." + SPNAME + "','P') IS NOT NULL SELECT 'true' ELSE SELECT 'false'") != "false")
            {
                var currentVersion = SQL.SQLScalarQuery(currentSqlVersionSql);
                // This is an exact string match, not an ordering. A stored "4.1.22" or "4.1.24"
                // against "4.1.23" both lead to a rebuild.
                if (!string.IsNullOrEmpty(currentVersion) && currentVersion.Equals(SPVERSION))
                    return;
            }

            var resStr = "";
            switch (versionMajor)
            {
                case "15":
                case "20":
                    resStr = "zenlelix_sp_MergeWebAccount";
                    break;
                case "10":
                    resStr = "zenlelix_sp_MergeWebAccount_106";
                    break;
            }
            // With an unknown versionMajor, the short-circuit skips the creation attempt and goes
            // straight to the fatal error.
            if (string.IsNullOrEmpty(resStr) || !CreateStoredProcedures(connectionString, username, SPNAME, resStr))
            {
                var message = $"Sorry, the stored procedure '{SPNAME}' can not be created. Please try again or  \n" +
                                "contact your reseller.";
                Log.AddQuestion(message, "Quit");
                MessageBox.Show(message, "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Exit code 1 ends the whole application, so the caller never sees a return from
                // this method in the failure case.
                Environment.Exit(1);
            }

            // Reached only when the procedure already existed at another version, or was just
            // rebuilt successfully.
            SQL.SQLNonQuery(versionUpdateSql);
        }

        private static void Initialize_UpdateTrans(string connectionString, string username)
        {
            const string SPNAME = "zenlelix_sp_iMerge_UpdateTrans";
            const string SPVERSION = "4.2.1.0";
            var currentSqlVersionSql = $@"
 SELECT ShortValue
   FROM dbo.System_Params
  WHERE ParameterName='ZENLELIX.iMerge.{SPNAME}'
";
            var versionUpdateSql = $@"
IF NOT EXISTS(
 SELECT ShortValue
   FROM dbo.System_Params
  WHERE ParameterName='ZENLELIX.iMerge.{SPNAME}'
)
 INSERT dbo.System_Params(ParameterName, ShortValue)
 SELECT 'ZENLELIX.iMerge.{SPNAME}', '{SPVERSION}'
ELSE
 UPDATE dbo.System_Params
    SET ShortValue='{SPVERSION}'
  WHERE ParameterName='ZENLELIX.iMerge.{SPNAME}'
";
            if (SQL.SQLScalarQuery("IF OBJECT_ID('dbo." + SPNAME + "','P') IS NOT NULL SELECT 'true' ELSE SELECT 'false'") != "false")
            {
                var currentVersion = SQL.SQLScalarQuery(currentSqlVersionSql);
                if (!string.IsNullOrEmpty(currentVersion) && currentVersion.Equals(SPVERSION))
                    return;
            }

            // No resource name is passed, so the script is looked up as
            // "<namespace>.zenlelix_sp_iMerge_UpdateTrans.sql".
            if (!CreateStoredProcedures(connectionString, username, SPNAME))
            {
                var message = $"Sorry, the stored procedure '{SPNAME}' can not be created. Please try again or  \n" +
                                "contact your reseller.";

                Log.AddQuestion(message, "Quit");
                MessageBox.Show(message, "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(1);
            }

            SQL.SQLNonQuery(versionUpdateSql);
        }

        private static void Initialize_UpdateCommunications(string connectionString, string username)
        {
            const string SPNAME = "zenlelix_sp_iMerge_UpdateCommunications";
            const string SPVERSION = "4.4.3.0";
            var currentSqlVersionSql = $@"
                SELECT ShortValue
                FROM dbo.System_Params
                WHERE ParameterName='ZENLELIX.iMerge.{SPNAME}'
                ";
            var versionUpdateSql = $@"
                IF NOT EXISTS(
                    SELECT ShortValue
                    FROM dbo.System_Params
                    WHERE ParameterName='ZENLELIX.iMerge.{SPNAME}'
                )
                    INSERT dbo.System_Params(ParameterName, ShortValue)
                    SELECT 'ZENLELIX.iMerge.{SPNAME}', '{SPVERSION}'
                ELSE
                    UPDATE dbo.System_Params
                    SET ShortValue='{SPVERSION}'
                    WHERE ParameterName='ZENLELIX.iMerge.{SPNAME}'
                ";

            if (SQL.SQLScalarQuery("IF OBJECT_ID('dbo." + SPNAME + "','P') IS NOT NULL SELECT 'true' ELSE SELECT 'false'") != "false")
            {
                var currentVersion = SQL.SQLScalarQuery(currentSqlVersionSql);
                if (!string.IsNullOrEmpty(currentVersion) && currentVersion.Equals(SPVERSION))
                    return;
            }

            // Same lookup rule as above: the resource is
            // "<namespace>.zenlelix_sp_iMerge_UpdateCommunications.sql".
            if (!CreateStoredProcedures(connectionString, username, SPNAME))
            {
                var message = $"Sorry, the stored procedure '{SPNAME}' can not be created. Please try again or  \n" +
                                "contact your reseller.";

                Log.AddQuestion(message, "Quit");
                MessageBox.Show(message, "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(1);
            }

            SQL.SQLNonQuery(versionUpdateSql);
        }

        /// <summary>
        /// Loads the script and splits it at the first "CREATE PROCEDURE" into a leading drop part
        /// and a create part. It runs both parts and a GRANT in one transaction, then commits only
        /// if OBJECT_ID confirms the procedure. Returns false on rollback or on any exception.
        /// </summary>
        private static bool CreateStoredProcedures(string connectionString, string userName, string procedureName, string resourceName = null)
        {
            var sqlExecuted = true;
            try
            {
                var sqlCommand = string.Empty;
                var assembly = System.Reflection.Assembly.GetExecutingAssembly();
                // Example: namespace "iMerge.Scripts" with resourceName
                // "zenlelix_sp_MergeWebAccount_106" gives
                // "iMerge.Scripts.zenlelix_sp_MergeWebAccount_106.sql".
                if (string.IsNullOrEmpty(resourceName))
                    resourceName = $"{typeof(DbScriptsQueries).Namespace}.{procedureName}.sql";
                else resourceName = $"{typeof(DbScriptsQueries).Namespace}.{resourceName}.sql";
                // When no resource has that name, sqlCommand stays empty. IndexOf then returns -1
                // and Substring throws, and the catch turns that into a false result.
                using (var stream = assembly.GetManifestResourceStream(resourceName))
                    if (stream != null)
                        using (var reader = new System.IO.StreamReader(stream))
                        {
                            sqlCommand = reader.ReadToEnd();
                        }

                // GO is a batch separator for client tools, not T-SQL, so it is stripped. Only GO
                // lines wrapped in CRLF on both sides are removed.
                sqlCommand = sqlCommand.Replace("\r\nGO\r\n", "");

                using (var sql = new System.Data.SqlClient.SqlConnection(connectionString))
                {
                    sql.Open();

                    // CREATE PROCEDURE must start its own batch, so everything before it runs as a
                    // separate command. The match is case-sensitive and uses the first occurrence.
                    var indexOfCreateStatement = sqlCommand.IndexOf("CREATE PROCEDURE");

                    var sqlDrop = sqlCommand.Substring(0, indexOfCreateStatement);
                    var sqlCreate = sqlCommand.Substring(indexOfCreateStatement);


                    var transaction = sql.BeginTransaction();
                    var command = sql.CreateCommand();
                    command.Transaction = transaction;

                    // Create SP
                    command.CommandText = sqlDrop;
                    command.ExecuteNonQuery();
                    command.CommandText = sqlCreate;
                    command.ExecuteNonQuery();


                    // The grant runs inside the same transaction, so a rollback also undoes it.
                    command.CommandText = "GRANT EXECUTE ON dbo." + procedureName + " TO IMIS";
                    command.ExecuteNonQuery();

                    // The procedure is checked inside the uncommitted transaction, so a failed
                    // check can still undo the drop.
                    command.CommandText = "IF OBJECT_ID('dbo." + procedureName + "','P') IS NOT NULL  SELECT 'true' ELSE SELECT 'false'";
                    var result = (string)command.ExecuteScalar();

                    if (string.IsNullOrEmpty(result) || result != "true")
                    {
                        // Rolling back restores the state before the drop, including any previous
                        // procedure.
                        transaction.Rollback();
                        return false;
                    }

                    transaction.Commit();
                }
            }
            catch (Exception ex)
            {
                // SqlException is kept out of the NLog error log. Every exception is still shown
                // to the user, and reported when reporting is enabled.
                if (!(ex is System.Data.SqlClient.SqlException))
                {
                    iMergeInitialize._nlogger.Error(ex.Message);
                }

                MessageBox.Show(ex.Message, "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error);

                if (iMergeForm.ShouldReportError)
                {
                    // The report always uses the procedure name for the file, even when a
                    // different resource was loaded.
                    iMerge.Actions.Utility.ReportSqlError(ex, $"{procedureName}.sql");
                }

                sqlExecuted = false;
            }
            return sqlExecuted;
        }
    }

    public abstract class DbVersionQueries
    {
        private const string IMERGE_VERSION_NAME = "ZENLELIX.iMerge.Version";

        /// <summary>
        /// The stored version counts as current only when it has the same number of parts and each
        /// part is &gt;= the matching part of imergeVersion. Otherwise the row is replaced.
        /// Example: stored "4.2.0" against app "4.1.5" gives 4&gt;=4, 2&gt;=1, then 0&gt;=5 fails,
        /// so the row is rewritten to "4.1.5".
        /// </summary>
        public static void Initialize(string connectionString, string username, string imergeVersion, string imisVersion)
        {
            var versionIsCurrent = false;
            var currentDatabaseVersion = GetiMergeVersion();
            if (!string.IsNullOrEmpty(currentDatabaseVersion))
            {
                var split = currentDatabaseVersion.Split('.');
                var splitVersion = imergeVersion.Split('.');
                // Different part counts leave versionIsCurrent false, which forces a rewrite. A
                // non-numeric part makes int.Parse throw.
                if (splitVersion.Length == split.Length)
                {
                    versionIsCurrent = true;
                    for (var i = 0; i < splitVersion.Length; i++)
                    {
                        if (int.Parse(split[i]) >= int.Parse(splitVersion[i]))
                            continue;
                        versionIsCurrent = false;
                        break;
                    }
                }
            }

            if (!versionIsCurrent)
            {
                // Delete followed by insert leaves exactly one version row. The app version goes
                // into ShortValue and the imisVersion into LongValue, both as parameters.
                var sql = $@"DELETE dbo.System_Params WHERE ParameterName='{IMERGE_VERSION_NAME}'; INSERT dbo.System_Params(ShortValue, ParameterName, LongValue) VALUES (@ImergeVersion, '{IMERGE_VERSION_NAME}', @ImisVersion);";
                using (var cnn = new System.Data.SqlClient.SqlConnection(connectionString))
                {
                    cnn.Open();
                    using (var cmd = cnn.CreateCommand())
                    {
                        cmd.CommandText = sql;
                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.Parameters.AddWithValue("@ImergeVersion", imergeVersion ?? string.Empty);
                        cmd.Parameters.AddWithValue("@ImisVersion", imisVersion ?? string.Empty);

                        cmd.ExecuteNonQuery();
                    }
                    cnn.Close();
                }
            }
        }

        /// <summary>
        /// Both ref arguments come back filled in: imergeVersion falls back to
        /// Application.ProductVersion when empty, and databaseVersion receives the stored value so
        /// the caller can show both.
        /// </summary>
        public static bool IsThisVersionAllowedToRun( ref string imergeVersion, ref string databaseVersion)
        {
            if (string.IsNullOrEmpty(imergeVersion))
            {
                imergeVersion = Application.ProductVersion; //The most recent iMerge Version
            }

            databaseVersion = GetiMergeVersion(); //The version in the DATA base
            if (string.IsNullOrEmpty(databaseVersion))
            {
                // With no recorded version, any build may run.
                return true;
            }
            var dbVersion = databaseVersion.Split('.');
            var appVersion = imergeVersion.Split('.');
            // Versions with different part counts are refused.
            if (dbVersion.Length != appVersion.Length)
                return false;

            // Parts are compared left to right as integers, and the first differing part decides.
            // Example: database "4.3.0" against app "4.2.9" gives 4=4, then 3>2, so the result is
            // false. Equal versions are allowed.
            for (var i = 0; i < dbVersion.Length; i++)
            {
                if (int.Parse(dbVersion[i]) > int.Parse(appVersion[i]))
                    return false;

                if (int.Parse(dbVersion[i]) < int.Parse(appVersion[i]))
                    return true;
            }
            return true;
        }

        public static string GetiMergeVersion()
        {
            return SQL.SQLScalarQuery($"SELECT ShortValue FROM dbo.System_Params WHERE ParameterName='{IMERGE_VERSION_NAME}'");
        }
    }
}
