/*
 * Checks that licence requests and SQL error reports reach the vendor service named in the
 * application settings. VendorServicesFixture starts a local server process on the port taken from
 * ErrorReporterServiceUrl and gives it a temporary reports file. ErrorReportingTests reads that
 * file to see what was sent.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace iMerge.Tests
{
    /// <summary>
    /// Starts the vendor services' stand-in (stubs/VendorServices) at the address iMerge's
    /// configuration names.
    /// </summary>
    public sealed class VendorServicesFixture : IDisposable
    {
        private readonly Process _server;
        public readonly string Reports = Path.GetTempFileName();

        public VendorServicesFixture()
        {
            // Only the port of the configured URL is passed to the server, along with the path of
            // the reports file.
            var server = SqlServerFixture.StandIn("VendorServices");
            var port = new Uri(System.Configuration.ConfigurationManager.AppSettings["ErrorReporterServiceUrl"]).Port;
            _server = Process.Start(new ProcessStartInfo("dotnet", $"\"{server}\" {port} \"{Reports}\"") { UseShellExecute = false, RedirectStandardOutput = true });
            // Reading one line of the server's output waits until it has started, before any test
            // runs.
            _server.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            // Kill throws InvalidOperationException when the process has already exited. That case
            // is ignored, so the handle is still released and the file deleted.
            try { _server.Kill(); } catch (InvalidOperationException) { }
            _server.Dispose();
            File.Delete(Reports);
        }
    }

    public class ErrorReportingTests : IClassFixture<SqlServerFixture>, IClassFixture<VendorServicesFixture>
    {
        private readonly SqlServerFixture _db;
        private readonly VendorServicesFixture _vendor;

        public ErrorReportingTests(SqlServerFixture db, VendorServicesFixture vendor)
        {
            _db = db;
            _vendor = vendor;
        }

        [Fact]
        public void TheLicenceServersRefusalBringsNoLicence()
        {
            // The server refuses the request, so the product stays unlicensed.
            ZENLELIX.Core.Windows.ProductManagement.ProductManager.RequestRemoteLicense(_db.ConnectionString, "iMerge");
            Assert.Equal(ZENLELIX.Core.Licensing.LicenseState.NotLicensed, ZENLELIX.Core.Licensing.License.GetLicense(_db.ConnectionString, "iMerge").LicenseStatus);
        }

        [Fact]
        public void SqlErrorsReachTheVendorOnlyWhenReportingIsOn()
        {
            using (var dialogs = new Dialogs("OK"))
            using (var form = StartUpTests.Open(_db, dialogs: dialogs))
            {
                // ShouldReportError is static and shared, so it is set off here and reset after
                // the second failing query.
                iMergeForm.ShouldReportError = false;
                Assert.Throws<SqlException>(() => SQL.SQLQuery("SELECT ID FROM NoSuchTable"));
                // With reporting off, the failed query writes nothing to the reports file.
                Assert.Equal("", File.ReadAllText(_vendor.Reports));

                // The menu item turns reporting on. The next failed query then sends a report
                // naming the statement, the login user and the product.
                Dialogs.Field<ToolStripMenuItem>(form, "reportErrorsToolStripMenuItem").PerformClick();
                Assert.True(iMergeForm.ShouldReportError);
                Assert.Throws<SqlException>(() => SQL.SQLQuery("SELECT ID FROM NoSuchTable"));
                iMergeForm.ShouldReportError = false;

                var report = File.ReadAllText(_vendor.Reports);
                Assert.Contains("SqlStatement: SELECT ID FROM NoSuchTable", report);
                Assert.Contains("LoginUser: MANAGER", report);
                Assert.Contains("ProductName: iMerge", report);
            }
        }
    }
}
