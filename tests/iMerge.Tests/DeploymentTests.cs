using System.Collections.Generic;
using Xunit;
using Zenlelix.IdupeFinder.Scripts;
using Zenlelix.Products.Domain.Data;
using Zenlelix.Products.Provider.Deployment;

namespace iMerge.Tests
{
    public class DeploymentTests
    {
        private class RecordingCommandProvider : ICommandProvider
        {
            public readonly List<string> Batches = new List<string>();
            public int ExecuteNonQuery(ICommand item) { Batches.Add(item.CommandText); throw new System.Exception("refused"); }
            public T ExecuteScalar<T>(ICommand item) => default(T);
            public T ExecuteReader<T>(ICommand item, IReader<T> mapper) => default(T);
        }

        [Fact]
        public void RunSqlScriptsSendsEachGoBatchAndGoesOnAfterAFailure()
        {
            var commands = new RecordingCommandProvider();
            new SqlScriptsProvider(commands).RunSqlScripts(new SchemaData());

            Assert.True(commands.Batches.Count > 1);
            Assert.DoesNotContain(commands.Batches, b => b.Contains("\nGO"));
            Assert.Contains(commands.Batches, b => b.Contains("CREATE TABLE [dbo].[zenlelix_iMerge_DuplicateFinder]"));
        }
    }
}
