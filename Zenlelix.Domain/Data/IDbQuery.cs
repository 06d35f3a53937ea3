namespace Zenlelix.Domain.Data
{
    using System.Data;

    /// <summary>
    /// This interface represents a database command.
    /// </summary>
    public interface IDbQuery
    {
        /// <summary>
        /// Gets the database command instance.
        /// </summary>
        IDbCommand Command { get;  }
    }
}
