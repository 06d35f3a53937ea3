namespace Zenlelix.Domain.Data
{
    using System.Data;

    /// <summary>
    /// This interface provides a connection.
    /// </summary>
    public interface IDbConnectionProvider
    {
        /// <summary>
        /// This method gets a connection.
        /// </summary>
        /// <returns>
        /// Database connection instance.
        /// </returns>
        IDbConnection GetItem();
    }
}
