using System;
using ZENLELIX.Core.Tokens;
using ZENLELIX.Core.Tracing;
using ZENLELIX.Core.Windows.ProductManagement;
using System.Reflection;

namespace ZENLELIX.Core.Windows.Login
{
    /// <summary>
    /// Manages login, sets token for application.
    /// </summary>
    public static class LoginManager
    {
        /// <summary>
        /// The exit code for the app when login fails.
        /// </summary>
        public const int APP_FAILED_LOGIN_EXIT_CODE = -42;

        /// <summary>
        /// Presents user with login dialog and sets current token
        /// </summary>
        /// <param name="legacyUrl">Url to use to connect to iMIS 15 database</param>
        /// <param name="legacyDsn">DSN (data source name) to connect to iMIS 15 database (instead of url)</param>
        /// <param name="legacyUsername">Username to use when connecting to iMIS 15 through API. <b>Only use this with extreme caution; never hard-code in an app</b></param>
        /// <param name="applicationName">The application's name</param>
        /// <param name="applicationVersion">The application's version number. If left empty, the version number reported in the Assembly file will be used.</param>
        /// <param name="noExit">When true, the application is not exited if login fails.</param>
        /// <returns>The established token</returns>
        public static Token Login(
            string applicationName = null,
            string applicationVersion = null,
            string legacyUrl = null,
            string legacyDsn = null,
            string legacyUsername = null,
            bool noExit = false)
        {
            LoginDialog dlg = new LoginDialog()
            {
                LegacyUrl = legacyUrl,
                LegacyDsn = legacyDsn,
                LegacyUsername = legacyUsername
            };
            // A blank or whitespace name leaves the dialog's own default in place instead of
            // overwriting it with null.
            if (!string.IsNullOrWhiteSpace(applicationName))
            {
                dlg.ApplicationName = applicationName;
            }
            if (!string.IsNullOrWhiteSpace(applicationVersion))
            {
                dlg.ApplicationVersion = applicationVersion;
            }
            bool? result = dlg.ShowDialog();

            // Only an explicit false counts as a failed login. A null result falls through to the
            // else branch and still stores the dialog's token.
            if (result.HasValue && !result.Value)
            {
                Trace.WriteInfo("Login failed, exiting application");
                // With noExit the method goes on to return null, and LoginService.CurrentToken
                // keeps whatever value it had before.
                if (!noExit) Environment.Exit(APP_FAILED_LOGIN_EXIT_CODE);
            }
            else
            {
                Core.Login.LoginService.CurrentToken = dlg.CurrentToken;
                return dlg.CurrentToken;
            }

            return null;
        }
    }
}
