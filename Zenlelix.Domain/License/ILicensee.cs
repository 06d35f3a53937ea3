namespace Zenlelix.Domain.License
{
    /// <summary>
    /// This interface represents the rules of use of a product.
    /// </summary>
    public interface ILicensee
    {
        /// <summary>
        /// Gets the name of the licensee.
        /// </summary>
        string LicensedTo { get; }

        /// <summary>
        /// Gets users license.
        /// </summary>
        string UsersLicensed { get; }

        /// <summary>
        /// Gets the serial number.
        /// </summary>
        string SerialNo { get; }

        /// <summary>
        /// Gets the version of SQLServer that is required to run the product.
        /// </summary>
        string SqlServerVersion { get; }

        /// <summary>
        /// Gets the maximum number of records that can be imported from a bank account.
        /// </summary>
        string MaximumRecords { get; }
    }
}
