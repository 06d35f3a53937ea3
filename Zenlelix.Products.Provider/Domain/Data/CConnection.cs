namespace Zenlelix.Products.Domain.Data
{
    using System;

    public class CConnection
    {
        /// <summary>
        /// A DbConnection type with a parameterless constructor.
        /// </summary>
        public Type ConnectionType { get; set; }

        public string ConnectionString { get; set; }
    }
}
