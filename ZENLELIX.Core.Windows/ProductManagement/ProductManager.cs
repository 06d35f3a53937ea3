/*
 * Gets text from a licence server and acts on it: RequestRemoteLicense stores a returned key
 * through License.UpdateLicense, and CheckRemoteMessages shows a returned message in a box.
 * CommunicateExpiredStatus does not contact the server; it warns from an expiry date alone. Both
 * server calls go through Request, which builds the address from the setting, the request word and
 * the product name, and returns null on a missing setting or a WebException, so callers treat null
 * and blank text alike as nothing to do.
 */
using System;
using System.Configuration;
using System.Net;
using System.Windows;

namespace ZENLELIX.Core.Windows.ProductManagement
{
    /// <summary>
    /// Talks to the vendor's licence server, whose address is the LicenseServerUrl appSetting.
    /// A refusal, an unreachable server or no address means there is nothing new.
    /// </summary>
    public static class ProductManager
    {
        /// <summary>
        /// Days before expiry from which the user is told that the licence is about to expire.
        /// </summary>
        private const int EXPIRY_WARNING_DAYS = 30;

        public static void RequestRemoteLicense(string connectionString, string applicationName)
        {
            var licenseKey = Request("license", applicationName);
            if (!string.IsNullOrWhiteSpace(licenseKey))
            {
                // UpdateLicense's result is not checked here; the key is trimmed of surrounding
                // whitespace and line breaks from the response first.
                Core.Licensing.License.UpdateLicense(connectionString, applicationName, licenseKey.Trim());
            }
        }

        public static void CheckRemoteMessages(string connectionString, string applicationName, Window owner)
        {
            var message = Request("messages", applicationName);
            if (string.IsNullOrWhiteSpace(message))
            {
                return;
            }
            // With an owner the box is modal to that window; otherwise no owner is passed.
            if (owner != null)
            {
                MessageBox.Show(owner, message, applicationName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show(message, applicationName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        public static void CommunicateExpiredStatus(DateTime? expirationDate)
        {
            if (expirationDate == null)
            {
                return;
            }
            // Both tests use local time including the time of day. Example: an expiry 20 days
            // ahead is not past but lies within 30 days, so the "expiring" box shows; 45 days
            // ahead shows nothing; yesterday shows "expired".
            if (expirationDate.Value < DateTime.Now)
            {
                MessageBox.Show(string.Format("Your license expired on {0:d}. Please contact support for a new license key.", expirationDate.Value),
                    "License Expired", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else if (expirationDate.Value < DateTime.Now.AddDays(EXPIRY_WARNING_DAYS))
            {
                MessageBox.Show(string.Format("Your license expires on {0:d}. Please contact support for a new license key.", expirationDate.Value),
                    "License Expiring", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        private static string Request(string request, string applicationName)
        {
            var serverUrl = ConfigurationManager.AppSettings["LicenseServerUrl"];
            if (string.IsNullOrWhiteSpace(serverUrl))
            {
                return null;
            }
            try
            {
                using (var client = new WebClient())
                {
                    // TrimEnd keeps a setting that ends in "/" from giving a double slash, and
                    // EscapeDataString encodes spaces or "&" in the product name. Only
                    // WebException is caught below.
                    return client.DownloadString(serverUrl.TrimEnd('/') + "/" + request + "?product=" + Uri.EscapeDataString(applicationName));
                }
            }
            catch (WebException)
            {
                return null;
            }
        }
    }
}
