/*
 * Tests the licence key prompt and key storage for a sample product described by the nested
 * Licensing class, plus the licence state of the main product. LicenseProvider reads, deletes and
 * looks up keys in System_Params. LicensingProvider.IsValid shows LicensingForm, which
 * Dialogs.Handler answers, until a key is accepted or the user cancels. Each test checks the
 * database through _db afterwards.
 */
using System.Windows.Forms;
using Xunit;
using ZENLELIX.Core.Licensing;
using Zenlelix.Domain.License;
using Zenlelix.IdupeFinder.Application.Setup;
using Zenlelix.Provider.Forms;
using Zenlelix.Provider.License;

namespace iMerge.Tests
{
    public class LicenceTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture _db;

        public LicenceTests(SqlServerFixture db)
        {
            _db = db;
            // The static connection string is set before any provider is built, for every test in
            // the class.
            Imerge.ConnectionString = db.ConnectionString;
        }

        /// <summary>
        /// Describes a product whose key parameter is not in the database at first, so no key is
        /// stored.
        /// </summary>
        private class Licensing : ILicensing
        {
            public string ParameterName => "ZENLELIX.Example.LicenseKey";
            public string ProductKey => "EXAMPLEKEY";
            public string ProductName => "Example";
            public string ContactName => "Support";
            public string ContactPhone => "555-0100";
        }

        /// <summary>
        /// Both the licensee lookup and the provider get their own ConnectionStringProvider.
        /// </summary>
        private static LicenseProvider Provider() =>
            new LicenseProvider(new LicenseeProvider(new ConnectionStringProvider()), new ConnectionStringProvider());

        [Fact]
        public void WithoutAStoredKeyIsValidAsksUntilCancelled()
        {
            var licensing = new Licensing();
            // No key is stored yet, so GetItem returns null.
            Assert.Null(Provider().GetItem(licensing.ParameterName, licensing.ProductKey, licensing.ProductName));

            var asked = 0;
            using (var dialogs = new Dialogs("OK"))
            {
                // On the first prompt the handler enters a key and presses OK. The key is rejected
                // with a message and the prompt returns. On the second prompt Cancel ends the
                // loop, so the form is shown exactly twice.
                dialogs.Handler = form =>
                {
                    if (!(form is LicensingForm licensingForm)) return false;
                    asked++;
                    licensingForm.LicenseKey = "00112233445566778899AABBCCDD";
                    Dialogs.Field<Button>(form, asked == 1 ? "buttonOk" : "buttonCancel").PerformClick();
                    return true;
                };
                Assert.False(new LicensingProvider(Provider()).IsValid(licensing));
                Assert.Equal(2, asked);
                Assert.Contains("The license key entered is invalid.", dialogs.Messages);
            }
            // The rejected key is never saved.
            Assert.Equal(0, _db.Scalar($"SELECT COUNT(*) FROM System_Params WHERE ParameterName = '{licensing.ParameterName}'"));
        }

        [Fact]
        public void OkIsNotAvailableWithoutAKey()
        {
            var okClosedTheWindow = false;
            using (var dialogs = new Dialogs())
            {
                dialogs.Handler = form =>
                {
                    if (!(form is LicensingForm licensingForm)) return false;
                    // A key made only of spaces counts as no key, so OK must not close the form
                    // with DialogResult.OK. Cancel is then pressed so that IsValid can return.
                    licensingForm.LicenseKey = "   ";
                    Dialogs.Field<Button>(form, "buttonOk").PerformClick();
                    okClosedTheWindow = form.DialogResult == DialogResult.OK;
                    Dialogs.Field<Button>(form, "buttonCancel").PerformClick();
                    return true;
                };
                Assert.False(new LicensingProvider(Provider()).IsValid(new Licensing()));
            }
            Assert.False(okClosedTheWindow);
        }

        [Fact]
        public void DeleteRemovesTheStoredKey()
        {
            _db.Execute("INSERT System_Params (ParameterName, ShortValue) VALUES ('ZENLELIX.Example.LicenseKey', 'x')");
            // Delete removes the row stored under the given parameter name.
            Provider().Delete("ZENLELIX.Example.LicenseKey");
            Assert.Equal(0, _db.Scalar("SELECT COUNT(*) FROM System_Params WHERE ParameterName = 'ZENLELIX.Example.LicenseKey'"));
        }

        [Fact]
        public void ImergeIsLicensedOnlyByAnAcceptedKeyOrOnADemoInstall()
        {
            // A fresh database has no licence. An unaccepted key makes UpdateLicense return false
            // and leaves the state unchanged.
            Assert.Equal(LicenseState.NotLicensed, License.GetLicense(_db.ConnectionString, "iMerge").LicenseStatus);

            Assert.False(License.UpdateLicense(_db.ConnectionString, "iMerge", "0123456789ABCDEF0123456789"));
            Assert.Equal(LicenseState.NotLicensed, License.GetLicense(_db.ConnectionString, "iMerge").LicenseStatus);

            // LicensedTo is saved here and restored in finally, since the demo value would
            // otherwise change the licence state for later tests.
            var licensedTo = _db.Scalar("SELECT ShortValue FROM System_Params WHERE ParameterName = 'System_Control.LicensedTo'");
            _db.Execute("UPDATE System_Params SET ShortValue = 'iMIS Demo Database' WHERE ParameterName = 'System_Control.LicensedTo'");
            try
            {
                // With LicensedTo set to the demo database name, the state becomes
                // CorporateServerDemo.
                Assert.Equal(LicenseState.CorporateServerDemo, License.GetLicense(_db.ConnectionString, "iMerge").LicenseStatus);
            }
            finally
            {
                _db.Execute($"UPDATE System_Params SET ShortValue = '{licensedTo}' WHERE ParameterName = 'System_Control.LicensedTo'");
            }
        }
    }
}
