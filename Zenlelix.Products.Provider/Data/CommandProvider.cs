/*
 * Runs command descriptions against a database whose connection class and connection string come
 * from an injected connection provider. Each public execute method builds a provider-specific
 * command from the description, opens a new connection from GetConnection, runs the command, and
 * closes and disposes both before returning. GetCommand picks the SqlClient, Odbc or OleDb command
 * and parameter classes from the exact runtime type of a connection. GetConnection creates that
 * connection class by reflection, so no connection is shared between calls.
 */
namespace Zenlelix.Products.Provider.Data
{
    using System.Data.Common;
    using System;
    using Zenlelix.Products.Domain.Data;

    public class CommandProvider
        : ICommandProvider
    {
        /// <summary>
        /// This provider is asked again on every GetConnection call, so each execute call asks it
        /// twice: once inside GetCommand and once for the connection that runs the command.
        /// </summary>
        private readonly IConnectionProvider _connectionProvider;

        public CommandProvider(IConnectionProvider connectionProvider)
        {
            _connectionProvider = connectionProvider;
        }

        public int ExecuteNonQuery(ICommand item)
        {
            int result;
            // The command is built before this connection exists, because GetCommand makes and
            // disposes a separate connection of its own.
            using (var command = GetCommand(item))
            {
                using (var connection = GetConnection())
                {
                    command.Connection = connection;
                    command.Connection.Open();
                    // Returns the affected-row count that the provider reports.
                    result = command.ExecuteNonQuery();
                    command.Connection.Close();
                }
            }

            return result;
        }

        public T ExecuteScalar<T>(ICommand item)
        {
            T result;
            using (var command = GetCommand(item))
            {
                using (var connection = GetConnection())
                {
                    command.Connection = connection;
                    command.Connection.Open();
                    // The scalar object is cast directly, so T must match the boxed type the
                    // provider returns. For example, a SQL int column comes back as Int32, and
                    // casting it to long throws InvalidCastException.
                    result = (T)command.ExecuteScalar();
                    command.Connection.Close();
                }
            }

            return result;
        }

        public T ExecuteReader<T>(ICommand item, IReader<T> mapper)
        {
            T result;
            using (var command = GetCommand(item))
            {
                using (var connection = GetConnection())
                {
                    command.Connection = connection;
                    command.Connection.Open();
                    using (var reader = command.ExecuteReader())
                    {
                        // The mapper must read everything it needs inside Read, because the reader
                        // is closed and disposed right afterwards and the connection then closes.
                        result = mapper.Read(reader);
                        reader.Close();
                    }
                    command.Connection.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// The provider is matched on the exact connection type, so a subclass or any other
        /// provider falls through to InvalidProgramException. The connection made here is only
        /// inspected for its type and is never opened.
        /// </summary>
        private DbCommand GetCommand(ICommand item)
        {
            using (var connection = GetConnection())
            {
                Type commandType;
                var connectionType = connection.GetType();
                if (connectionType == typeof(System.Data.SqlClient.SqlConnection))
                {
                    commandType = typeof(System.Data.SqlClient.SqlCommand);
                }
                else if (connectionType == typeof(System.Data.Odbc.OdbcConnection))
                {
                    commandType = typeof(System.Data.Odbc.OdbcCommand);
                }
                else if (connectionType == typeof(System.Data.OleDb.OleDbConnection))
                {
                    commandType = typeof(System.Data.OleDb.OleDbCommand);
                }
                else
                {
                    throw new InvalidProgramException();
                }

                Type parameterType;
                if (connectionType == typeof(System.Data.SqlClient.SqlConnection))
                {
                    parameterType = typeof(System.Data.SqlClient.SqlParameter);
                }
                else if (connectionType == typeof(System.Data.Odbc.OdbcConnection))
                {
                    parameterType = typeof(System.Data.Odbc.OdbcParameter);
                }
                else if (connectionType == typeof(System.Data.OleDb.OleDbConnection))
                {
                    parameterType = typeof(System.Data.OleDb.OleDbParameter);
                }
                else
                {
                    throw new InvalidProgramException();
                }

                var result = System.Activator.CreateInstance(commandType) as DbCommand;
                if (result == null)
                {
                    throw new InvalidProgramException();
                }
                result.CommandText = item.CommandText;
                result.CommandType = item.CommandType;
                // A null Parameters collection means the command gets no parameters. Otherwise
                // each parameter is copied into a new provider parameter by its name, DbType, Size
                // and Value.
                if (item.Parameters != null)
                {
                    foreach (var parameter in item.Parameters)
                    {
                        var currentParameter = System.Activator.CreateInstance(parameterType) as DbParameter;
                        if (currentParameter == null)
                        {
                            throw new InvalidProgramException();
                        }

                        currentParameter.ParameterName = parameter.ParameterName;
                        currentParameter.DbType = parameter.DbType;
                        currentParameter.Size = parameter.Size;
                        currentParameter.Value = parameter.Value;
                        result.Parameters.Add(currentParameter);
                    }
                }

                return result;
            }
        }

        private DbConnection GetConnection()
        {
            var connection = _connectionProvider.GetItem();
            // If ConnectionType does not derive from DbConnection, the as-cast yields null and
            // InvalidProgramException is thrown.
            var result = System.Activator.CreateInstance(connection.ConnectionType) as DbConnection;
            if (result == null)
            {
                throw new InvalidProgramException();
            }

            result.ConnectionString = connection.ConnectionString;

            return result;
        }
    }
}
