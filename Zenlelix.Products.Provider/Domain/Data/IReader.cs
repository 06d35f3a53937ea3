namespace Zenlelix.Products.Domain.Data
{
    using System.Data;

    /// <summary>
    /// Turns an open result set into a value.
    /// </summary>
    public interface IReader<out T>
    {
        T Read(IDataReader reader);
    }
}
