namespace Zenlelix.Domain.Data
{
    /// <summary>
    /// This interface provides data access methods.
    /// </summary>
    public interface IDbProvider
    {
        /// <summary>
        /// This method executes no query.
        /// </summary>
        /// <param name="query">
        /// Database command.
        /// </param>
        void ExecuteNonQuery(IDbQuery query);

        /// <summary>
        /// This method executes a reader.
        /// </summary>
        /// <typeparam name="T">
        /// Entity.
        /// </typeparam>
        /// <param name="query">
        /// Database command.
        /// </param>
        /// <param name="mapper">
        /// Mapper service.
        /// </param>
        /// <returns>
        /// Query result.
        /// </returns>
        T ExecuteReader<T>(IDbQuery query, IDbMapper<T> mapper);

        /// <summary>
        /// This method executes a scalar.
        /// </summary>
        /// <param name="query">
        /// Database command.
        /// </param>
        /// <returns>
        /// Query result.
        /// </returns>
        object ExecuteScalar(IDbQuery query);
    }
}
