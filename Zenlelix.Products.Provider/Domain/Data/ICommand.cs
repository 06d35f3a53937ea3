namespace Zenlelix.Products.Domain.Data
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// A database command: its text, its kind and the parameters it declares.
    /// </summary>
    public interface ICommand
    {
        string CommandText { get; }

        CommandType CommandType { get; }

        IEnumerable<IDbDataParameter> Parameters { get; }
    }
}
