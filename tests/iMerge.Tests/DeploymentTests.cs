/*
 * Tests the deployment and data layer against a recording command provider and the
 * SqlServerFixture database. The first test checks that SqlScriptsProvider cuts a generated script
 * at its GO lines and sends each batch through ICommandProvider.ExecuteNonQuery in turn. It also
 * checks that the provider stops at the first batch that throws. The second test sets the static
 * Imerge.ConnectionString before it builds a CommandProvider, so that the query goes through
 * ConnectionProvider to the fixture's server with its SqlParameters bound.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Xunit;
using Zenlelix.IdupeFinder.Application.Setup;
using Zenlelix.IdupeFinder.Scripts;
using Zenlelix.Products.Domain.Data;
using Zenlelix.Products.Domain.Deployment;
using Zenlelix.Products.Provider.Data;
using Zenlelix.Products.Provider.Deployment;

namespace iMerge.Tests
{
    public class DeploymentTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture _db;

        public DeploymentTests(SqlServerFixture db)
        {
            _db = db;
        }

        private class RecordingCommandProvider : ICommandProvider
        {
            public readonly List<string> Batches = new List<string>();
            public bool Refuse;
            /// <summary>
            /// The batch text is recorded before the throw, so the refusing case can count how many
            /// batches were sent before the failure.
            /// </summary>
            public int ExecuteNonQuery(ICommand item) { Batches.Add(item.CommandText); if (Refuse) throw new System.Exception("refused"); return 0; }
            public T ExecuteScalar<T>(ICommand item) => default(T);
            public T ExecuteReader<T>(ICommand item, IReader<T> mapper) => default(T);
        }

        private class Script : CSchemaData
        {
            /// <summary>
            /// Holds an empty batch between two GO lines; the test expects only the two SELECTs, so
            /// empty batches must not be sent.
            /// </summary>
            public override string TransformText() => "SELECT 1\r\nGO\r\n\r\nGO\r\nSELECT 2\r\n";
        }

        [Fact]
        public void RunSqlScriptsSendsEachGoBatchAndStopsAtAFailure()
        {
            var commands = new RecordingCommandProvider();
            new SqlScriptsProvider(commands).RunSqlScripts(new SchemaData());

            // SchemaData's script is expected to split into three batches, and no batch may keep
            // its GO separator line.
            Assert.Equal(3, commands.Batches.Count);
            Assert.DoesNotContain(commands.Batches, b => b.Contains("\nGO"));
            Assert.Contains(commands.Batches, b => b.Contains("CREATE TABLE [dbo].[zenlelix_iMerge_DuplicateFinder]"));

            commands = new RecordingCommandProvider();
            new SqlScriptsProvider(commands).RunSqlScripts(new Script());
            Assert.Equal(new[] { "SELECT 1", "SELECT 2" }, commands.Batches.ConvertAll(b => b.Trim()));

            commands = new RecordingCommandProvider { Refuse = true };
            // The first batch throws inside ExecuteNonQuery; the provider is expected to surface
            // this as an InvalidOperationException and to send no later batch, so exactly one is
            // recorded.
            Assert.Throws<System.InvalidOperationException>(() => new SqlScriptsProvider(commands).RunSqlScripts(new SchemaData()));
            Assert.Single(commands.Batches);
        }

        [Fact]
        public void CommandProviderSendsTheParameters()
        {
            // The connection string is static state shared by every test, which is why tests in
            // this assembly run one at a time.
            Imerge.ConnectionString = _db.ConnectionString;
            // The T-SQL '+' joins the two strings, so "Ann " keeps its trailing space and the
            // result is "Ann Smith".
            var command = new CCommand { CommandText = "SELECT @first + @second", Parameters = new[] { new SqlParameter("@first", "Ann "), new SqlParameter("@second", "Smith") } };

            Assert.Equal("Ann Smith", new CommandProvider(new ConnectionProvider()).ExecuteScalar<string>(command));
        }
    }
}
