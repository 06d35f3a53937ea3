namespace Zenlelix.Products.Provider.Deployment
{
    using Zenlelix.Products.Domain.Data;
    using Zenlelix.Products.Domain.Deployment;

    public class SqlScriptsProvider
        : ISqlScriptsProvider
    {
        private readonly ICommandProvider _commandProvider;

        public SqlScriptsProvider(ICommandProvider commandProvider)
        {
            _commandProvider = commandProvider;
        }

        public string GetSqlScripts(ISchemaData schemaData)
        {
            return schemaData.TransformText();
        }

        public void RunSqlScripts(ISchemaData schemaData)
        {
            var lines = System.Environment.NewLine;
            var sqlScripts = schemaData.TransformText();
            // Splitting on '\n' alone and stripping '\r' per line accepts both CRLF and LF
            // scripts. The end of the script ends its final batch as a GO line would.
            var arrayBlock = (sqlScripts + lines + "GO").Split('\n');
            var sectionBlock = string.Empty;
            for (long i = 0; i < arrayBlock.Length; i++)
            {
                sqlScripts = arrayBlock[i].Replace("\r", "");
                if (string.IsNullOrEmpty(sqlScripts))
                {
                    continue;
                }
                // A batch ends only at a line that is exactly GO, ignoring case; "GO 5" or GO with
                // trailing spaces stays part of the batch text.
                if (!sqlScripts.Equals("GO", System.StringComparison.CurrentCultureIgnoreCase))
                {
                    sectionBlock += string.Format("{0}{1}", sqlScripts, lines);
                }
                else if (sectionBlock.Trim().Length > 0)
                {
                    var command = new CCommand { CommandText = sectionBlock };
                    try
                    {
                        // A failing batch stops the deployment, so no later batch runs on a
                        // schema that is only partly applied.
                        _commandProvider.ExecuteNonQuery(command);
                    }
                    catch (System.Exception exception)
                    {
                        throw new System.InvalidOperationException("A deployment batch failed:" + lines + sectionBlock, exception);
                    }
                    sectionBlock = string.Empty;
                }
            }
        }
    }
}
