namespace Zenlelix.Domain.License
{
    /// <summary>
    /// This class represesnts a licensee entity from database.
    /// </summary>
    public class CLicensee : ILicensee
    {
        /// <inheritdoc />
        public string LicensedTo { get; set; }

        /// <inheritdoc />
        public string UsersLicensed { get; set; }

        /// <inheritdoc />
        public string SerialNo { get; set; }

        /// <inheritdoc />
        public string SqlServerVersion { get; set; }

        /// <inheritdoc />
        public string MaximumRecords { get; set; }
    }
}
