namespace Zenlelix.Domain.License
{
    using System;

    /// <summary>
    /// This interface represents a product license.
    /// </summary>
    public interface ILicense
    {
        /// <summary>
        /// Gets or sets the product name.
        /// </summary>
        string ProductName { get; set; }

        /// <summary>
        /// Gets or sets the license key.
        /// </summary>
        string LicenseKey { get; set; }

        /// <summary>
        /// Gets or sets the license expiration date.
        /// </summary>
        DateTime? ExpirationDate { get; set; }
    }
}
