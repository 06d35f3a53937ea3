/*
 * Starts the Windows Forms application by reading the saved user name, data source and URL from
 * the iMerge registry area, logging in and checking the license. It then opens iMergeForm with the
 * database connection and user name taken from the current login token. A /debug argument switches
 * the form into debug mode. The form is only run when that connection string is non-empty;
 * otherwise the program ends without a window.
 */
using System;
using System.Data.SqlClient;
using System.Net;
using System.Windows.Forms;
using Zenlelix.Common.Windows;
using Zenlelix.IdupeFinder.Application;
using Zenlelix.IdupeFinder.Application.Setup;
using ZENLELIX.Core;
using ZENLELIX.Core.Windows.Login;
using ZENLELIX.Core.Windows.Licensing;


namespace iMerge
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();

            Application.SetCompatibleTextRenderingDefault(false);
            var registry = new Registry("iMerge");
            string username = registry.GetKey("UserName");            
            string dataSource = registry.GetKey("DSN");
            string imisURL = registry.GetKey("URL");

            // TLS 1.0, 1.1 and 1.2 are enabled before login, so the remote login and license calls
            // that follow can negotiate any of them.
            ServicePointManager.SecurityProtocol =
                SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            LoginManager.Login(null, null, imisURL, dataSource, username, false);

            LicenseManager.CheckLicenseWithRemote(null, false, null, false);            
            // These values are read from the token only after login and the license check.
            var iMISUserName = ZENLELIX.Core.Login.LoginService.CurrentToken.iMISInfo.Username;
            var iMISConnection = ZENLELIX.Core.Login.LoginService.CurrentToken.DatabaseInfo.GetConnectionString();

            var isDebugMode = false;

            foreach (var arg in args)
            {
                // Each argument is lowercased before the comparison, so /DEBUG or /Debug also
                // count, and the flag may appear anywhere in the list.
                if (arg.ToLower() == "/debug")
                {
                    isDebugMode = true;
                }
            }
           
            if (!String.IsNullOrEmpty(iMISConnection))
            {
                try
                {
                    // The static connection string is set before Application.Run, so it is already
                    // in place while the form runs.
                    Zenlelix.IdupeFinder.Application.Setup.Imerge.ConnectionString = iMISConnection;

                    var oleDbString = new Registry("iMerge").GetKey("ADODBC");
                    Application.Run(new iMergeForm(iMISConnection, oleDbString, iMISUserName, isDebugMode));
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }
    }
}
