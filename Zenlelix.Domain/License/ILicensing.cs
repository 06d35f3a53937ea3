namespace Zenlelix.Domain.License
{
    /// <summary>
    /// This interface represents a valid product license.
    /// </summary>
    public interface ILicensing
    {
        /// <summary>
        /// Gets the database license name.
        /// </summary>
        string ParameterName { get; }

        /// <summary>
        /// Gets the database license key.
        /// </summary>
        string ProductKey { get; }

        /// <summary>
        /// Gets the product name.
        /// </summary>
        string ProductName { get; }

        /// <summary>
        /// Gets the technical support contact name.
        /// </summary>
        string ContactName { get; }

        /// <summary>
        /// Gets the technical support contact phone number.
        /// </summary>
        string ContactPhone { get; }
    }
}
