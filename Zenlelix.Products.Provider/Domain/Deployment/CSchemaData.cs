namespace Zenlelix.Products.Domain.Deployment
{
    using System.Text;

    /// <summary>
    /// Base of the preprocessed script templates: TransformText writes the script into
    /// GenerationEnvironment and returns it.
    /// </summary>
    public abstract class CSchemaData : ISchemaData
    {
        private StringBuilder _generationEnvironment;

        protected StringBuilder GenerationEnvironment
        {
            get { return _generationEnvironment ?? (_generationEnvironment = new StringBuilder()); }
            set { _generationEnvironment = value; }
        }

        public abstract string TransformText();

        public void Write(string textToAppend)
        {
            GenerationEnvironment.Append(textToAppend);
        }
    }
}
