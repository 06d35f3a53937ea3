namespace Zenlelix.Domain.License
{
    /// <summary>
    /// This interface determines whether the product is valid.
    /// </summary>
    public interface ILicensingProvider
    {
        /// <summary>
        /// This method determines whether the license or trial period is valid.
        /// </summary>
        /// <param name="licensing">
        /// License instance.
        /// </param>
        /// <returns>
        /// A value indicating whether the license or trial period is valid.
        /// </returns>
        bool IsValid(ILicensing licensing);
    }
}
