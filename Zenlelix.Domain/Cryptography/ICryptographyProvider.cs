namespace Zenlelix.Domain.Cryptography
{
    /// <summary>
    /// This interface provides encryption and decryption services.
    /// </summary>
    public interface ICryptographyProvider
    {
        /// <summary>
        /// This method encrypts the commitments.
        /// </summary>
        /// <param name="text">
        /// Original text.
        /// </param>
        /// <param name="password">
        /// Security key.
        /// </param>
        /// <returns>
        /// Encrypted commitments.
        /// </returns>
        string Encrypt(string text, string password = null);

        /// <summary>
        /// This method decrypts the commitments.
        /// </summary>
        /// <param name="text">
        /// Encrypted commitments.
        /// </param>
        /// <param name="password">
        /// Security key.
        /// </param>
        /// <returns>
        /// Original text.
        /// </returns>
        string Decrypt(string text, string password = null);
    }
}
