using ZENLELIX.Core.Licensing;
using ZENLELIX.Core.Tracing;
using System;
using System.Reflection;
using System.Windows;

namespace ZENLELIX.Core.Windows.Licensing
{
    /// <summary>
    /// Extension methods for licensing
    /// </summary>
    public static class LicenseManager
    {
        /// <summary>
        /// Kept distinct from the login failure exit code (-42) so the two failures can be told
        /// apart.
        /// </summary>
        public const int APP_FAILED_LICENSING_EXIT_CODE = -43;

        public static bool IsDemo { get; private set; }
        public static bool IsTrial { get; private set; }

        public static event Action LicenseKeyChanged;

        /// <summary>
        /// Loops until the license is Active, the server is a corporate demo server, or the user
        /// picks trial mode. Cancelling the dialog ends the process. The license is re-read from
        /// the database on every pass, so a stored key that is still not Active leads to another
        /// prompt.
        /// </summary>
        public static void CheckLicense(string applicationName = null, bool allowTrial = false, string connectionString = null)
        {
            Trace.WriteInfo("Check License call");
            // Only null is replaced here; an empty or whitespace name is passed through unchanged.
            applicationName = applicationName ?? Assembly.GetEntryAssembly().GetName().Name;
            Trace.WriteInfo("Application name is: " + applicationName);
            // Without an explicit connection string, a login must already have set a token.
            connectionString = connectionString ?? (Core.Login.LoginService.CurrentToken != null ? Core.Login.LoginService.CurrentToken.DatabaseInfo.GetConnectionString() : null);
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentNullException(
                    "connectionString", "A connection string was not specified, and there is no current token to fall back on.");
            }

            bool subsequentRun = false;
            LicenseInfo retrievedLicense;
            do
            {
                retrievedLicense = Core.Licensing.License.GetLicense(connectionString, applicationName);
                Trace.WriteInfo("Retrieve license, license status is: " + retrievedLicense.LicenseStatus);
                // Demo and Active both leave before any dialog is shown.
                if (retrievedLicense.LicenseStatus == LicenseState.CorporateServerDemo)
                {
                    // Don't prompt for license key if connecting to a demo server
                    IsDemo = true;
                    break;
                }
                if (retrievedLicense.LicenseStatus == LicenseState.Active)
                {
                    // License is valid
                    break;
                }

                // License is not valid. Prompt user to enter license key.
                Trace.WriteInfo("Prompting user for license key");

                // subsequentRun is false only on the first pass; later passes show the "key not
                // valid" message.
                var licenseDialog = new LicenseDialog(applicationName, subsequentRun, allowTrial, retrievedLicense.ExpirationDate);
                bool? ok = licenseDialog.ShowDialog();
                
                if (ok != null && ok.Value)
                {
                    // Dialog result is true, meaning the user clicked the OK button.
                    if (licenseDialog.IsTrialModeSelected)
                    {
                        Trace.WriteInfo("User selected trial mode");
                        // IsTrial ends the loop. The non-active license that was retrieved is
                        // still stored as CurrentLicense.
                        IsTrial = true;
                    }
                    else
                    {
                        Trace.WriteInfo("Updating license: applicationName={0}", applicationName);
                        // The key is not checked here; the next pass re-reads the license to see
                        // whether it became Active.
                        Core.Licensing.License.UpdateLicense(connectionString,
                            applicationName, licenseDialog.LicenseKey);
                    }
                }
                else
                {
                    // Dialog result is false or null, meaning the user clicked Cancel or otherwise closed the window.
                    // Either way the app cannot continue.
                    Trace.WriteWarning("License entry cancelled by user");
                    MessageBox.Show("License entry cancelled. The program will now exit.\r\n\r\nIf you would like to re-enter a license key, please re-run the program.",
                        "License Entry Cancelled", MessageBoxButton.OK, MessageBoxImage.Error);
                    // Environment.Exit does not return, so the loop never continues after a
                    // cancel.
                    Environment.Exit(APP_FAILED_LICENSING_EXIT_CODE);
                }
                subsequentRun = true;
            } while (retrievedLicense.LicenseStatus != LicenseState.CorporateServerDemo
                && retrievedLicense.LicenseStatus != LicenseState.Active
                && !IsTrial);
            Trace.WriteInfo("Exiting CheckLicense, current license status is: " + retrievedLicense.LicenseStatus);
            // Subscribers are notified only when the stored license actually changes.
            if (retrievedLicense != Core.Licensing.License.CurrentLicense)
            {
                Core.Licensing.License.CurrentLicense = retrievedLicense;
                LicenseKeyChanged?.Invoke();
            }
        }

        /// <summary>
        /// Prompts for a license. If connected to a Demo instance, no prompting is needed.
        /// </summary>
        /// <returns>
        /// <list type="bullet">
        /// <item>License if the license key was entered</item>
        /// <item>null if the dialog was cancelled</item>
        /// <item>null if the connection was to a demo instance, in which case licensing prompting is not needed.</item>
        /// </list>
        /// </returns>
        public static LicenseInfo PromptForLicense(string applicationName = null, string connectionString = null)
        {
            // If no application name is supplied, assume this is being called from main
            if (string.IsNullOrWhiteSpace(applicationName))
            {
                applicationName = Assembly.GetEntryAssembly().GetName().Name;
            }
            connectionString = connectionString ?? (Core.Login.LoginService.CurrentToken != null ? Core.Login.LoginService.CurrentToken.DatabaseInfo.GetConnectionString() : null);
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentNullException(
                    "connectionString", "A connection string was not specified, and there is no current token to fall back on.");
            }

            LicenseInfo currLicense = Core.Licensing.License.GetLicense(connectionString, applicationName);

            if (currLicense.LicenseStatus == LicenseState.CorporateServerDemo)
            {
                // Don't prompt for license if connecting to a corporate server demo instance
                MessageBox.Show("You are connected to an iMIS demo instance. No licensing is needed.\r\n\r\nLicense key entry cancelled.",
                    "Demo Licensing", MessageBoxButton.OK, MessageBoxImage.Information);
                return null;
            }

            // Trial is never offered here and there is no retry. A rejected key is still stored,
            // and the re-read license is returned whatever its status.
            LicenseDialog licenseDialog = new LicenseDialog(applicationName, false, false, currLicense.ExpirationDate);
            bool? ok = licenseDialog.ShowDialog();
            // Dialog result is true, meaning the user clicked the OK button.
            if (ok != null && ok.Value)
            {
                Core.Licensing.License.UpdateLicense(connectionString, applicationName, licenseDialog.LicenseKey);
            }
            else
            {
                // Dialog result is false or null, meaning the user clicked Cancel or otherwise closed the window.
                return null;
            }

            // Re-read so the caller gets the status the database reports after the update, not
            // just the typed key.
            var newLicense = Core.Licensing.License.GetLicense(connectionString, applicationName);
            if (newLicense != currLicense)
            {
                // Update the current license object and throw the event
                Core.Licensing.License.CurrentLicense = newLicense;
                LicenseKeyChanged?.Invoke();
            }
            return newLicense;
        }

        /// <summary>
        /// Asks the remote server for a license first, then runs the normal local check, then shows
        /// expiry and remote messages.
        /// </summary>
        public static void CheckLicenseWithRemote(string applicationName = null, bool allowTrial = false,
            string connectionString = null, bool forceCheck = false)
        {
            Trace.WriteInfo("Check license with remote call.");
            applicationName = applicationName ?? Assembly.GetEntryAssembly().GetName().Name;
            Trace.WriteInfo("Application name is: " + applicationName);
            connectionString = connectionString ?? Core.Login.LoginService.CurrentToken?.DatabaseInfo.GetConnectionString();
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentNullException(
                    "connectionString", "A connection string was not specified, and there is no current token to fall back on.");
            }

            // Any failure of the remote request is swallowed so an unreachable server does not
            // block startup. The local check then uses whatever license the database already
            // holds.
            try
            {
                Trace.WriteInfo("Requesting remote license from server");
                ProductManagement.ProductManager.RequestRemoteLicense(connectionString, applicationName);
            }
            catch
            {
            }
            Trace.WriteInfo("From remote, calling check license (local)");
            CheckLicense(applicationName, allowTrial, connectionString);
            Trace.WriteInfo("Communicating expired status to user, if any");
            // CheckLicense returns only after CurrentLicense holds the license it retrieved, so
            // this reads the final local state.
            ProductManagement.ProductManager.CommunicateExpiredStatus(Core.Licensing.License.CurrentLicense.ExpirationDate);
            Trace.WriteInfo("Displaying remote messages to user, if any");
            ProductManagement.ProductManager.CheckRemoteMessages(connectionString, applicationName, null);
        }
    }
}
