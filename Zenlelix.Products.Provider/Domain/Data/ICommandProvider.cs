namespace Zenlelix.Products.Domain.Data
{
    /// <summary>
    /// Runs commands against the database the connection provider names.
    /// </summary>
    public interface ICommandProvider
    {
        int ExecuteNonQuery(ICommand item);

        T ExecuteScalar<T>(ICommand item);

        T ExecuteReader<T>(ICommand item, IReader<T> mapper);
    }
}
