namespace Zenlelix.Domain.License
{
    /// <summary>
    /// This interface provides a methos to get a valid licensee instance.
    /// </summary>
    public interface ILicenseeProvider
    {
        /// <summary>
        /// This method gets decrypted licensee info from registry.
        /// </summary>
        /// <returns>
        /// Decrypted licensee instance.
        /// </returns>
        ILicensee GetItem();
    }
}
