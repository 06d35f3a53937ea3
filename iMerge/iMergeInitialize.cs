/*
 * Checks SQL Server logins and prepares the database before merging. AttemptLogin classifies a
 * connection attempt, and the sa prompt loops built on it fill the shared _superConnectionString.
 * The table and permission steps then use that string to create tables and grant rights under the
 * higher-privileged login. The version, name and permission lookups run single-value queries
 * through SQL.SQLScalarQuery, and GetIMISVersion keeps its answer in a cached property.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using NLog;
using Zenlelix.IdupeFinder.Common;
using Zenlelix.IdupeFinder.Scripts;
using Zenlelix.Products.Domain.Deployment;

namespace iMerge
{
	internal class iMergeInitialize
	{
		/// <summary>
		/// Empty means no elevated login has been accepted yet; InitializeSuperConnection prompts
		/// only while it is null or empty.
		/// </summary>
		internal static string _superConnectionString = "";

		internal static readonly Logger _nlogger = LogManager.GetCurrentClassLogger();

		internal enum LoginStatus
		{
			SUCCESS = 0,
			LOGIN_FAILED = 1,
			UNKNOWN_ERROR = 2
		}

		/// <summary>
		/// Opens and at once disposes a connection only to test the credentials. Any SqlError whose
		/// message contains "Login failed" gives LOGIN_FAILED, every other SqlException gives
		/// UNKNOWN_ERROR, and non-SQL exceptions reach the caller.
		/// </summary>
		internal static LoginStatus AttemptLogin(string connectionString)
		{
			using (var connection = new SqlConnection(connectionString))
			{
				try
				{
					connection.Open();
					return LoginStatus.SUCCESS;
				}
				catch (SqlException se)
				{
					var errors = "";
					foreach (SqlError anError in se.Errors)
					{
						if (anError.Message.Contains("Login failed"))
						{
							return LoginStatus.LOGIN_FAILED;
						}
						errors += anError.Message + "\n";
					}

					return LoginStatus.UNKNOWN_ERROR;
				}
			}
		}

		/// <summary>
		/// Cache for GetIMISVersion; null or empty means not loaded.
		/// </summary>
		private static string ImisVersion { get; set; }

		/// <summary>
		/// Returns true once an elevated connection string is set: at once if one is cached, by
		/// reusing the caller's string when the user name is sa in any letter case, or else after
		/// prompting for sa credentials until a login succeeds. Returns false if the user declines
		/// the first dialog, cancels the credential form, or cancels after a failed login.
		/// </summary>
		internal static bool InitializeSuperConnection(string connectionString, string userName)
		{
			if (string.IsNullOrEmpty(_superConnectionString))
			{
				if (userName.ToUpper() != "SA")
				{
					var loginSubmitDialog = MessageBox.Show("iMerge needs to grant table permissions/update stored procedures in order to continue, please provide your sa password.", "iMerge", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
					if (loginSubmitDialog != DialogResult.OK)
					{
						return false;
					}
					var loggedIn = LoginStatus.UNKNOWN_ERROR;
					// An UNKNOWN_ERROR result repeats the loop and reopens the credential form
					// without showing the failed-login message.
					while (loggedIn != LoginStatus.SUCCESS)
					{
						// A null result leaves the field null, which the IsNullOrEmpty check above
						// treats like empty, so the next call prompts again.
						_superConnectionString = GetSALogin(connectionString);
						if (_superConnectionString == null)
						{
							return false;
						}

						loggedIn = AttemptLogin(_superConnectionString);
						if (loggedIn == LoginStatus.LOGIN_FAILED && MessageBox.Show("Login failed for user 'sa'.\nPlease try a different password.", "iMerge", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand) == DialogResult.Cancel)
						{
							_superConnectionString = ""; // the refused login is not kept
							return false;
						}
					}
				}
				else
				{
					_superConnectionString = connectionString;
				}
			}

			return true;
		}

		/// <summary>
		/// Overlays the user name and password from the credential form on the given connection
		/// string, keeping its server, database and other settings. Returns null when the form
		/// returns no array or either element is null.
		/// </summary>
		public static string GetSALogin(string connectionString)
		{
			//build a super user connection string
			string[] userNamePassword = InstallStoredProcForm.GetLogin();
			if (userNamePassword == null || userNamePassword[0] == null || userNamePassword[1] == null)
			{
				return null;
			}
			var builder = new SqlConnectionStringBuilder(connectionString) { UserID = userNamePassword[0], Password = userNamePassword[1] };
			return builder.ToString();
		}

		/// <summary>
		/// Reads the user's LevelMembership from Users, doubling single quotes in the name before
		/// embedding it in the query text. Any exception is added to the merge log and gives false,
		/// and non-SQL exceptions also go to NLog. A level of 4 or more gives true, so 3 gives
		/// false and 4 gives true.
		/// </summary>
		public static bool UserHasPermissions( string userName )
		{
			int Level;
			try
			{
				// A non-numeric result makes Convert.ToInt32 throw FormatException, which the
				// catch turns into false.
				Level = Convert.ToInt32(SQL.SQLScalarQuery($"SELECT LevelMembership AS Level FROM Users WHERE UserId = '{userName?.Replace("'", "''")}'"));

			}
			catch (Exception ex)
			{
				Log.AddError(ex.Message + ex.StackTrace);
			    if (!(ex is SqlException ))
			    {
			        _nlogger.Error(ex.Message);
			    }

			    return false;
			}

			if (Level < 4)
			{
				return false;
			}

			return true;
		}

	    /// <summary>
	    /// Returns the cached version unless useCache is false, which clears the cache and forces a
	    /// fresh query. Only a non-empty value counts as cached, so an empty or null result is
	    /// queried again on every call.
	    /// </summary>
	    public static  string GetIMISVersion( bool useCache = true )
        {
            if (!useCache)
            {
                ImisVersion = null;
            }
            if ( !string.IsNullOrEmpty(ImisVersion) )
            {
                return ImisVersion;
            }

            ImisVersion = SQL.SQLScalarQuery( "SELECT ShortValue FROM System_Params WHERE ParameterName = 'System_Control.Version'" );
            return ImisVersion;
		}

        public static string GetSystemName()
        {
            return SQL.SQLScalarQuery( "SELECT ShortValue FROM System_Params WHERE ParameterName = 'System_Control.SystemName'" );
        }

        public static string GetSqlServerVersion()
		{
			return SQL.SQLScalarQuery("SELECT @@version");
		}

		public static string GetSqlServerName()
		{
			return SQL.SQLScalarQuery("SELECT @@servername");
		}

		public static string GetSqlServerLoginUser()
		{
			return SQL.SQLScalarQuery("SELECT SYSTEM_USER");
		}

		public static string GetDatabaseName()
		{
			return SQL.SQLScalarQuery("SELECT DB_NAME()");
		}

		public static string GetUserCompany()
		{

			return SQL.SQLScalarQuery( "SELECT ShortValue FROM System_Params WHERE ParameterName = 'System_Control.LicensedTo'");
		}

		/// <summary>
		/// Checks for three required tables and, if any is missing, asks for sa credentials and
		/// creates them over an elevated connection. Returns true when nothing is missing or every
		/// creation step succeeds, and false if the user cancels or a step fails. Tables created
		/// before a failure stay committed, since each is built in its own transaction.
		/// </summary>
		public static bool ProcessRequiredTables(string connectionString)
		{
			var additionalFieldsMissing = false;
			var mergedRecordsMissing = false;
			var duplicateFinderMissing = false;

			var tableExistence = SQL.SQLScalarQuery(@"IF EXISTS(SELECT name FROM sysobjects WHERE name = N'zenlelix_AMM_AdditionalFields' AND type = 'U') SELECT 'true' ELSE SELECT 'false'");
			// Any result other than "false", including null, counts as the table existing.
			if (tableExistence == "false") { additionalFieldsMissing = true; }

			tableExistence = SQL.SQLScalarQuery(@"IF EXISTS(SELECT name From sysobjects Where name = N'zenlelix_MergedRecords' AND    type = 'U')  SELECT 'true' ELSE SELECT 'false'");
			if (tableExistence == "false") { mergedRecordsMissing = true; }

            tableExistence = SQL.SQLScalarQuery(@"IF EXISTS(SELECT name From sysobjects Where name = N'zenlelix_iMerge_DuplicateFinder' AND    type = 'U')  SELECT 'true' ELSE SELECT 'false'");
            if (tableExistence == "false") { duplicateFinderMissing = true; }



            if (additionalFieldsMissing || mergedRecordsMissing || duplicateFinderMissing)
			{
				
				// Unlike ProcessRequiredPermissions, this path always prompts and overwrites
				// _superConnectionString, even for an sa user or when an elevated string is
				// already cached.
				var loginSubmitDialog = MessageBox.Show("iMerge needs to create/update tables and/or grant permissions in order to continue, please provide your sa password.", "iMerge", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
				if (loginSubmitDialog != DialogResult.OK)
				{
					return false;
				}
				var loggedIn = LoginStatus.UNKNOWN_ERROR;
				while (loggedIn != LoginStatus.SUCCESS)
				{
					_superConnectionString = GetSALogin(connectionString);
					if (_superConnectionString == null)
					{
						return false;
					}

					loggedIn = AttemptLogin(_superConnectionString);
					if (loggedIn == LoginStatus.LOGIN_FAILED && MessageBox.Show("Login failed for user 'sa'.\nPlease try a different password.", "iMerge", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand) == DialogResult.Cancel)
					{
						_superConnectionString = ""; // the refused login is not kept
						return false;
					}
				}


				using (var connection = new SqlConnection(_superConnectionString))
				{
					connection.Open();
					SqlTransaction transaction;

					if (additionalFieldsMissing)
					{
						transaction = connection.BeginTransaction();
						// Removes any stored version entry for the table first; it runs through
						// the SQL helper, not through this transaction's command.
						SQL.SQLNonQuery(@"IF EXISTS(SELECT ParameterName FROM dbo.System_Params WHERE ParameterName = 'zenlelix_AMM_AdditionalFields.Version') DELETE FROM dbo.System_Params WHERE ParameterName = 'zenlelix_AMM_AdditionalFields.Version'");
						var command = connection.CreateCommand();
						command.Transaction = transaction;
						command.CommandText = "CREATE TABLE dbo.zenlelix_AMM_AdditionalFields (db varchar(100) NOT NULL, tbl varchar(100) not null, fld varchar(100) not null )";
						command.ExecuteNonQuery();
						command.CommandText = "Grant SELECT, Insert, UPDATE, Delete ON zenlelix_AMM_AdditionalFields TO IMIS";
						command.ExecuteNonQuery();
						// Checking existence inside the transaction decides between commit and
						// rollback, so the CREATE and GRANT land together or not at all.
						command.CommandText = @"IF EXISTS(SELECT name From sysobjects Where name = N'zenlelix_AMM_AdditionalFields' AND type = 'U')  SELECT 'true' ELSE SELECT 'false'";
						string result = (string)command.ExecuteScalar();
						if (!string.IsNullOrEmpty(result) && result == "true")
						{
							transaction.Commit();
						}
						else
						{
							transaction.Rollback();
							return false;
						}
					}

					if (mergedRecordsMissing)
					{
						transaction = connection.BeginTransaction();
						SQL.SQLNonQuery(@"IF EXISTS(SELECT ParameterName FROM dbo.System_Params WHERE ParameterName = 'zenlelix_MergedRecords.Version') DELETE FROM dbo.System_Params WHERE ParameterName = 'zenlelix_MergedRecords.Version'");
						var command = connection.CreateCommand();
						command.Transaction = transaction;
						command.CommandText = @"create table dbo.zenlelix_MergedRecords ( DuplicateID varchar(10) not null, MergeToID varchar(10) not null, UserName varchar(30) not null, DateOfMerge datetime default getdate() )";
						command.ExecuteNonQuery();
						command.CommandText = "Grant SELECT, Insert, UPDATE, Delete ON zenlelix_MergedRecords TO IMIS";
						command.ExecuteNonQuery();
						// This check has no ELSE branch, so a missing table gives null, which the
						// IsNullOrEmpty test turns into a rollback.
						command.CommandText = @"IF EXISTS(SELECT name From sysobjects Where name = N'zenlelix_MergedRecords' AND type = 'U')  SELECT 'true'";
						string result = (string)command.ExecuteScalar();
						if (!string.IsNullOrEmpty(result) && result == "true")
						{
							transaction.Commit();
						}
						else
						{
							transaction.Rollback();
							return false;
						}
					}

                    // The script provider builds this table; a failing batch gives false.
                    if (duplicateFinderMissing)
                    {
                        // Only InvalidOperationException from the script run is caught and logged;
                        // other exceptions reach the caller.
                        var schemaData = new SchemaData();
                        var sqlScriptsProvider = CServiceLocator.GetInstance<ISqlScriptsProvider>();
                        try
                        {
                            sqlScriptsProvider.RunSqlScripts(schemaData);
                        }
                        catch (InvalidOperationException ex)
                        {
                            Log.AddError(ex.Message);
                            return false;
                        }
                    }
                }
			}
			return true;
		}


		/// <summary>
		/// Counts the rows in sys.database_permissions that grant any of the five permissions on
		/// the three event tables to the grantee named in the query. All five on all three make 15,
		/// so 14 (one grant missing) gives "false" and triggers the grants. If none of the tables
		/// exists, the query gives "true" and nothing is granted.
		/// </summary>
		public static bool ProcessRequiredPermissions(string connectionString, string iMISVersion, string userName)
		{
			var grantsMissing = false;
			var result = SQL.SQLScalarQuery(@"IF EXISTS( 
                                                    SELECT * FROM INFORMATION_SCHEMA.TABLES  
                                                    WHERE TABLE_NAME IN ('EventGuest','EventRegistrant','EventRegistrationAnswer')
                                                    ) 
                                                AND ( SELECT COUNT(*)   
                                                        FROM sys.database_permissions  
                                                        WHERE class=1    
                                                        AND OBJECT_NAME(major_id) IN ('EventGuest','EventRegistrant','EventRegistrationAnswer')    
                                                        AND permission_name IN ('DELETE','INSERT','REFERENCES','SELECT','UPDATE')    
                                                        AND state_desc='GRANT'    
                                                        AND USER_NAME(grantee_principal_id) = 'IMIS'
                                                    ) <> 15 
                                            SELECT 'false'
                                            Else 
                                                SELECT 'true'");

			if ( result == "false")
			{
				grantsMissing = true;
			}

			if (grantsMissing)
			{
				// Reuses a cached elevated string when one is present, so a login accepted earlier
				// is not asked for again.
				if (!InitializeSuperConnection(connectionString, userName))
				{
					return false;
				}

				using (SqlConnection connection = new SqlConnection(_superConnectionString))
				{
					connection.Open();
					// All three grants share one transaction, and any exception rolls back every
					// grant and returns false. For example, a missing EventGuest table fails the
					// first GRANT, and nothing is applied.
					var transaction = connection.BeginTransaction();
					var command = connection.CreateCommand();
					command.Transaction = transaction;
					try
					{
						command.CommandText = "GRANT SELECT,UPDATE,INSERT,DELETE,REFERENCES ON EventGuest TO IMIS";
						command.ExecuteNonQuery();
						command.CommandText = "GRANT SELECT,UPDATE,INSERT,DELETE,REFERENCES ON EventRegistrant TO IMIS";
						command.ExecuteNonQuery();
						command.CommandText = "GRANT SELECT,UPDATE,INSERT,DELETE,REFERENCES ON EventRegistrationAnswer TO IMIS";
						command.ExecuteNonQuery();
						transaction.Commit();
					}
					catch (Exception)
					{
						transaction.Rollback();
						return false;
					}
				}
			}

			return true;
		}
	}
}
