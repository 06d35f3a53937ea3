namespace Zenlelix.Domain.Data
{
    using System.Data;

    /// <summary>
    /// This interface provides a convert service from table to entity.
    /// </summary>
    /// <typeparam name="T">
    /// Entity.
    /// </typeparam>
    public interface IDbMapper<out T>
    {
        /// <summary>
        /// This method converts a data reader to a entity.
        /// </summary>
        /// <param name="reader">
        /// Database resultset.
        /// </param>
        /// <returns>
        /// Entity instance.
        /// </returns>
        T Map(IDataReader reader);
    }
}
