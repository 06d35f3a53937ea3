/*
 * A settable ICommand whose CommandType starts as Text, so callers change it only for commands
 * that aren't plain SQL.
 */
namespace Zenlelix.Products.Domain.Data
{
    using System.Collections.Generic;
    using System.Data;

    public class CCommand : ICommand
    {
        public CCommand()
        {
            CommandType = CommandType.Text;
        }

        public string CommandText { get; set; }

        public CommandType CommandType { get; set; }

        public IEnumerable<IDbDataParameter> Parameters { get; set; }
    }
}
