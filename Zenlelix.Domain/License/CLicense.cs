namespace Zenlelix.Domain.License
{
    using System;

    /// <summary>
    /// This class representsa license entity from database.
    /// </summary>
    public class CLicense : ILicense
    {
        /// <inheritdoc />
        public string ProductName { get; set; }

        /// <inheritdoc />
        public string LicenseKey { get; set; }

        /// <inheritdoc />
        public DateTime? ExpirationDate { get; set; }
    }
}
