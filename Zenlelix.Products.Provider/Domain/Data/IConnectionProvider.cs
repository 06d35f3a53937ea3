namespace Zenlelix.Products.Domain.Data
{
    /// <summary>
    /// Names the connection class and the connection string commands run on.
    /// </summary>
    public interface IConnectionProvider
    {
        CConnection GetItem();
    }
}
