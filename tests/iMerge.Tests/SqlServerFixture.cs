/*
 * Runs a separate server process for the tests to share, listening on a free loopback port with
 * its own new database file. The constructor finds the built program with StandIn and starts it.
 * It then blocks until the process prints a line starting with "listening", and only after that
 * publishes ConnectionString. Execute, Scalar and Query each open and close their own connection.
 * Dispose ends the process and removes the database file.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace iMerge.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in (stubs/SqlServer) on a free port with a new iMIS database,
    /// and stops it when the tests that share it are done.
    /// </summary>
    public sealed class SqlServerFixture : IDisposable
    {
        /// <summary>
        /// Started in the constructor and killed in Dispose; its standard output is read once as
        /// the readiness signal.
        /// </summary>
        private readonly Process _server;
        private readonly string _database;

        public SqlServerFixture()
        {
            var server = StandIn("SqlServer");

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // The "N" format gives 32 hex digits without hyphens, so each fixture gets its own
            // file in the temp folder.
            _database = Path.Combine(Path.GetTempPath(), "imis-" + Guid.NewGuid().ToString("N") + ".db");
            // Standard output must be redirected so the ReadLine below can see the readiness line;
            // standard error is redirected only when STANDIN_LOG names a log file.
            _server = Process.Start(new ProcessStartInfo("dotnet", $"\"{server}\" --port {port} --db \"{_database}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = Environment.GetEnvironmentVariable("STANDIN_LOG") != null
            });
            var log = Environment.GetEnvironmentVariable("STANDIN_LOG");
            // The lock keeps appends from overlapping, since ErrorDataReceived can fire on
            // thread-pool threads.
            if (log != null) _server.ErrorDataReceived += (sender, e) => { lock (_server) File.AppendAllText(log, e.Data + Environment.NewLine); };
            if (log != null) _server.BeginErrorReadLine();
            // Blocks until the process writes its first line; null means the output closed before
            // any line came.
            var line = _server.StandardOutput.ReadLine();
            if (line == null || !line.StartsWith("listening")) throw new InvalidOperationException("The SQL Server stand-in did not start: " + line);

            // The number after the comma is the TCP port, the SqlClient syntax for a non-default
            // port.
            ConnectionString = $"Data Source=127.0.0.1,{port};Initial Catalog=iMIS;User ID=MANAGER;Password=secret";
        }

        public string ConnectionString { get; }

        /// <summary>The built program of a stand-in in the repository's stubs/ folder.</summary>
        internal static string StandIn(string name)
        {
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "iMerge.sln"))) root = Path.GetDirectoryName(root);
            // Only a Debug build for net10.0 is looked for.
            return Path.Combine(root, "stubs", name, "bin", "Debug", "net10.0", name + ".dll");
        }

        public int Execute(string sql)
        {
            using (var connection = new SqlConnection(ConnectionString))
            using (var command = new SqlCommand(sql, connection))
            {
                connection.Open();
                return command.ExecuteNonQuery();
            }
        }

        public object Scalar(string sql)
        {
            using (var connection = new SqlConnection(ConnectionString))
            using (var command = new SqlCommand(sql, connection))
            {
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        public DataTable Query(string sql)
        {
            using (var connection = new SqlConnection(ConnectionString))
            using (var adapter = new SqlDataAdapter(sql, connection))
            {
                var table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        public void Dispose()
        {
            // Pooled connections are discarded before the process is killed.
            SqlConnection.ClearAllPools();
            // Kill throws InvalidOperationException when the process has already exited, so that
            // case is ignored.
            try { _server.Kill(); } catch (InvalidOperationException) { }
            _server.Dispose();
            // IOException is ignored, so a file that cannot be deleted does not fail the test run.
            try { File.Delete(_database); } catch (IOException) { }
        }
    }
}
