namespace Zenlelix.Domain.License
{
    /// <summary>
    /// This interface provides a method to get a valid license instance.
    /// </summary>
    public interface ILicenseProvider
    {
        /// <summary>
        /// This method gets a valid license from storage.
        /// </summary>
        /// <param name="parameterName">
        /// Name of the parameter in database.
        /// </param>
        /// <param name="productKey">
        /// Value to determine the product id.
        /// </param>
        /// <param name="productName">
        /// Product name.
        /// </param>
        /// <returns>
        /// License instance.
        /// </returns>
        ILicense GetItem(string parameterName, string productKey, string productName);

        /// <summary>
        /// This method updates a license in storage.
        /// </summary>
        /// <param name="parameterName">
        /// Name of the parameter in database.
        /// </param>
        /// <param name="productKey">
        /// Value to determine the product id.
        /// </param>
        /// <param name="licenseKey">
        /// License number.
        /// </param>
        /// <returns>
        /// Indicates whether the license was updated successfully.
        /// </returns>
        bool Update(string parameterName, string productKey, string licenseKey);

        /// <summary>
        /// This method removes a valid license from storage.
        /// </summary>
        /// <param name="parameterName">
        /// Name of the parameter in database.
        /// </param>
        void Delete(string parameterName);
    }
}
