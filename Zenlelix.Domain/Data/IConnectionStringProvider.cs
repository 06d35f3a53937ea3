namespace Zenlelix.Domain.Data
{
    /// <summary>
    /// This interface provides a connection string
    /// </summary>
    public interface IConnectionStringProvider
    {
        /// <summary>
        /// This method gets a connection string 
        /// </summary>
        /// <returns>
        /// Connection string
        /// </returns>
        string GetItem();
    }
}
