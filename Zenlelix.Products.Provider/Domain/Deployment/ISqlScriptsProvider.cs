/*
 * Given an ISchemaData, one method returns script text, the other runs it.
 */
namespace Zenlelix.Products.Domain.Deployment
{
    public interface ISqlScriptsProvider
    {
        string GetSqlScripts(ISchemaData schemaData);

        void RunSqlScripts(ISchemaData schemaData);
    }
}
