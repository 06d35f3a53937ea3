namespace Zenlelix.Products.Domain.Deployment
{
    /// <summary>
    /// A deployment script: batches separated by lines that read GO.
    /// </summary>
    public interface ISchemaData
    {
        string TransformText();
    }
}
