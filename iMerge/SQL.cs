using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace iMerge
{
	class SQL
	{
        public static String ConnectionString { get; set; }

		private static SqlTransaction _transaction;

		/// <summary>
		/// Extracts and logs useful information from a SQL Exception
		/// </summary>
		/// <param name="ex">The Exception</param>
		private static void HandleSQLException(SqlException ex)
		{
			string logMessage = "";
			for (int i = 0; i < ex.Errors.Count; i++)
			{
				logMessage += "Error #" + i + " Message: " +
					ex.Errors[i].Message + "\n";
			}
			Log.AddSQL(logMessage);
		}
		/// <summary>
		/// Performs an SQL Query
		/// NOTE: Used for performing data retrieval queries.
		/// </summary>
		/// <param name="commandText">The query in SQL</param>
		/// <param name="parameters">The query parameters (unrequired)</param>
		/// <returns>A DataTable representing the result</returns>
		public static DataTable SQLQuery(string commandText, SqlParameter[] parameters = null)
		{
			try
			{
				DataTable table = new DataTable();
				if (_transaction != null)//if we are in a transaction state
				{
					using (SqlCommand command = _transaction.Connection.CreateCommand())
					{
						command.Transaction = _transaction;
						command.CommandText = commandText;
						if (parameters != null)
						{
							foreach (SqlParameter param in parameters)
							{
								command.Parameters.Add(param);
							}
						}
						DebugOutput(command);
						using (SqlDataAdapter adapter = new SqlDataAdapter(command))
						{
							adapter.Fill(table);
						}
					}
				}
				else//else we are not in a transaction
				{
					using (SqlConnection connection = new SqlConnection(ConnectionString))
					{
						connection.Open();

						using (SqlCommand command = new SqlCommand(commandText, connection))
						{
							if (parameters != null)
							{
								foreach (SqlParameter param in parameters)
								{
									command.Parameters.Add(param);
								}
							}
							DebugOutput(command);
							using (SqlDataAdapter adapter = new SqlDataAdapter(command))
							{
								adapter.Fill(table);
							}
						}
						connection.Close();
					}
				}
				return table;
			}
            catch (SqlException ex)
            {
                if (iMergeForm.ShouldReportError)
                {
                    Actions.Utility.ReportSqlError(ex, commandText);
                }
                HandleSQLException(ex);
                //
                // Rethrow exception here because calling method catches SQLException and displays a special message box
                // to the user. We want it to happen, but we also want to report the SQL exception.
                //
                throw;
            }
		}

		/// <summary>
		/// Gets a scalar SQL query as the underlying type the result may be returned as
		/// NOTE: Used for performing data retrieval queries.
		/// NOTE: IF THE RESULT RETURNED IS DBNULL IT WILL RETURN NULL
		/// </summary>
		/// <param name="commandText"></param>
		/// <returns></returns>
		public static object SQLScalarQueryObject(string commandText)
		{
			try
			{
				Log.AddSQL(commandText);
				if (_transaction != null)//if we are in a transaction state
				{
					using (SqlCommand command = _transaction.Connection.CreateCommand())
					{
						command.Transaction = _transaction;
						command.CommandText = commandText;
						DebugOutput(command);
						object result = command.ExecuteScalar();
						return (result != DBNull.Value) ? result : null;
					}
				}
				else//else we are not in a transaction
				{
					object result = null;
					using (SqlConnection connection = new SqlConnection(ConnectionString))
					{
						connection.Open();
						using (SqlCommand command = new SqlCommand(commandText, connection))
						{
							DebugOutput(command);
							result = command.ExecuteScalar();
						}
						connection.Close();
					}
					return (result != DBNull.Value) ? result : null;
				}
			}
			catch (SqlException ex)
			{
                if (iMergeForm.ShouldReportError)
                {
                    Actions.Utility.ReportSqlError(ex, commandText);
                }
                HandleSQLException(ex);
                throw; // Rethrow here because calling method displays special message box to user.
			}
		}

		/// <summary>
		/// Gets a scalar SQL query as a string
		/// NOTE: Used for performing data retrieval queries.
		/// </summary>
		/// <param name="commandText"></param>
		/// <returns></returns>
		public static string SQLScalarQuery(string commandText)
		{
			try
			{
				object result = SQLScalarQueryObject(commandText);
				return (result != null) ? result.ToString() : string.Empty;
			}
            catch (SqlException)
            {
                throw; // SQLScalarQueryObject has already reported and logged it; the calling method displays special message box to user.
            }
		}

		/// <summary>
		/// Default command timeout will be used, when is not defined otherwise.
		/// </summary>
		public static int DefaultCommandTimeout
		{
			get { return 30; }
		}

		/// <summary>
		/// Performs an SQL non-query
		/// NOTE: Used for performing inserts, updates, and deletions.
		/// </summary>
		/// <param name="commandText">The text of the query in SQL</param>
		/// <returns>The number of rows affected</returns>
		public static int SQLNonQuery(string commandText)
		{
			return SQLNonQuery(commandText, DefaultCommandTimeout);
		}

		/// <summary>
		/// Performs an SQL non-query
		/// NOTE: Used for performing inserts, updates, and deletions.
		/// </summary>
		/// <param name="commandText">The text of the query in SQL</param>
		/// <param name="timeOut"></param>
		/// <returns>The number of rows affected</returns>
		public static int SQLNonQuery(string commandText, int timeOut)
		{
			return SQLNonQuery(commandText, null, null, timeOut);
		}

		/// <summary>
		/// Performs a prepared SQL non-query (commandText with parameters and array of these parameters' values)
		/// </summary>
		/// <param name="commandText">The text of the query in SQL</param>
		/// <param name="parameters">an array of parameters to be used in a command</param>
		/// <param name="parametersValues">array of keyvalue pair collections where KeyValue pair is (ParameterName, ParameterValue)</param>
		/// <returns>The number of rows affected</returns>
		public static int SQLNonQuery(string commandText, SqlParameter[] parameters, KeyValuePair<string, object>[][] parametersValues)
		{
			return SQLNonQuery(commandText, parameters, parametersValues, DefaultCommandTimeout);
		}

		/// <summary>
		/// Performs a prepared SQL non-query (commandText with parameters and array of these parameters' values)
		/// </summary>
		/// <param name="commandText">The text of the query in SQL</param>
		/// <param name="parameters">an array of parameters to be used in a command</param>
		/// <param name="parametersValues">array of keyvalue pair collections where KeyValue pair is (ParameterName, ParameterValue)</param>
		/// <param name="timeOut"></param>
		/// <returns>The number of rows affected</returns>
		public static int SQLNonQuery(string commandText, SqlParameter[] parameters, KeyValuePair<string, object>[][] parametersValues, int timeOut)
		{
			try
			{
				Log.AddSQL(commandText);

				int result;
				if (_transaction != null)//if we are in a transaction state
				{
					using (SqlCommand command = _transaction.Connection.CreateCommand())
					{
						command.Transaction = _transaction;
						command.CommandText = commandText;
					    command.CommandTimeout = timeOut;
						if (parameters != null)
						{
							foreach (SqlParameter param in parameters)
							{
								command.Parameters.Add(param);
							}
						}
						DebugOutput(command);

						if (parametersValues == null)
						{
							result = command.ExecuteNonQuery();
						}
						else
						{
							command.Prepare();
							result = 0;
							foreach (var parameterValueRow in parametersValues)
							{
								foreach (var parameterValue in parameterValueRow)
								{
									command.Parameters[parameterValue.Key].Value = parameterValue.Value;
								}
								result += command.ExecuteNonQuery();
							}
						}
					}
				}
				else//else we are not in a transaction
				{
					using (SqlConnection connection = new SqlConnection(ConnectionString))
					{
						connection.Open();

						using (SqlCommand command = new SqlCommand(commandText, connection))
						{
							command.CommandTimeout = timeOut;
							if (parameters != null)
							{
								foreach (SqlParameter param in parameters)
								{
									command.Parameters.Add(param);
								}
							}
							DebugOutput(command);

							if (parametersValues == null)
							{
								result = command.ExecuteNonQuery();
							}
							else
							{
								command.Prepare();
								result = 0;
								foreach (var parameterValueRow in parametersValues)
								{
									foreach (var parameterValue in parameterValueRow)
									{
										command.Parameters[parameterValue.Key].Value = parameterValue.Value;
									}
									result += command.ExecuteNonQuery();
								}
							}
						}
						connection.Close();
					}
				}
				return result;
			}
            catch (SqlException ex)
            {
                if (iMergeForm.ShouldReportError)
                {
                    Actions.Utility.ReportSqlError(ex, commandText);
                }
                HandleSQLException(ex);
                throw; // Rethrow here because calling method displays special message box to user.
            }
		}
		/// <summary>
		/// Performs an SQL Query but returns results in the form of a DataSet containing a table.
		/// NOTE: Used for performing data retrieval queries.
		/// </summary>
		/// <param name="commandText"></param>
		/// <returns></returns>
		public static DataSet SQLDataSet(string commandText)
		{
			try
			{
				DataSet dataSet = new DataSet();
				if (_transaction != null)//if we are in a transaction state
				{
					using (SqlCommand command = _transaction.Connection.CreateCommand())
					{
						command.Transaction = _transaction;
						command.CommandText = commandText;
						DebugOutput(command);
						using (var adapter = new SqlDataAdapter(command))
						{
							adapter.Fill(dataSet);
						}
					}
				}
				else//else we are not in a transaction
				{
					using (SqlConnection connection = new SqlConnection(ConnectionString))
					{
						connection.Open();

						using (SqlCommand command = new SqlCommand(commandText, connection))
						{
							DebugOutput(command);
							using (var adapter = new SqlDataAdapter(command))
							{
								adapter.Fill(dataSet);
							}
						}
						connection.Close();
					}
				}
				return dataSet;
			}
            catch (SqlException ex)
            {
                if (iMergeForm.ShouldReportError)
                {
                    Actions.Utility.ReportSqlError(ex, commandText);
                }
                HandleSQLException(ex);
                throw;
            }
		}

		/// <summary>
		/// Rollback the current transaction to 
		/// preserve the data consistency
		/// </summary>
		/// <returns>True if succeeds</returns>
		public static bool RollbackTransaction()
		{
			bool success = true;
			Log.AddSQL("Transaction Rolled back!!");
			var connection = _transaction?.Connection;
			try
			{
				_transaction.Rollback();
			}
			catch (Exception ex)
			{
				Log.AddError(ex.Message + ex.StackTrace);
				success = false;
			}
			finally
			{
				if (_transaction != null)
				{
					_transaction.Dispose();
					_transaction = null;
				}
				connection?.Dispose();
			}
			return success;
		}

		/// <summary>
		/// Commits the current transaction
		/// </summary>
		/// <returns></returns>
		public static bool CompleteTransaction()
		{
			bool success = true;
			Log.AddSQL("Transaction Commited!");
			var connection = _transaction?.Connection;
			try
			{
				_transaction.Commit();
			}
			catch (Exception ex)
			{
				Log.AddError(ex.Message + ex.StackTrace);
				RollbackTransaction();
				success = false;
			}
			finally
			{
				if (_transaction != null)
				{
					_transaction.Dispose();
					_transaction = null;
				}
				connection?.Dispose();
			}
			return success;
		}

		/// <summary>
		/// Use for creating a global connection transaction. 
		/// You can use it in case you want to group
		/// queries into a transaction.
		/// </summary>
		public static void BeginTransaction(string connectionString)
		{
			Log.AddSQL("Beginning Transaction...");
			SqlConnection connection = new SqlConnection(connectionString);
			connection.Open();
			_transaction = connection.BeginTransaction();
		}

		internal static void DebugOutput(IDbCommand command)
		{
		}

		internal static string GetCommandText(IDbCommand command)
		{
			return string.Concat(
				command.Parameters.Cast<SqlParameter>()
					.Aggregate(Environment.NewLine, (string current, SqlParameter parameter) => current +
						string.Format("DECLARE {0} {1}{2}; SET {0}={3}{4}",
							parameter.ParameterName, parameter.SqlDbType, (parameter.Size > 0) ? string.Format("({0})", parameter.Size) : "",
							(parameter.Value == null ? "NULL" : string.Format("'{0}'", parameter.Value)), Environment.NewLine)) + command.CommandText,
				Environment.NewLine);
		}

		internal static string GetStackTrace()
		{
			System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
			//3 gets us the second to last one on the stack, the guy who called if DebugLastQuery
			if (stackTrace.FrameCount >= 4)
			{
				System.Diagnostics.StackFrame frame = stackTrace.GetFrame(3);
				return String.Format("{0} at line {1}", frame.GetFileName(), frame.GetFileLineNumber());
			}
			return String.Empty;
		}
	}
}
