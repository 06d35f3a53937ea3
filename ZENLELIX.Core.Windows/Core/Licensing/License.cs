using Zenlelix.Domain.Data;
using Zenlelix.Provider.License;

namespace ZENLELIX.Core.Licensing
{
    /// <summary>
    /// A product's licence in the iMIS database, as Zenlelix.Provider.License keeps and checks
    /// it: the key in System_Params under ZENLELIX.&lt;product&gt;.LicenseKey, checked against the
    /// iMIS licensee; iMIS demo installs need none.
    /// </summary>
    public static class License
    {
        public static LicenseInfo CurrentLicense { get; set; }

        public static LicenseInfo GetLicense(string connectionString, string applicationName)
        {
            var license = GetProvider(connectionString).GetItem(ParameterName(applicationName), ProductKey(applicationName), applicationName);
            if (license == null)
            {
                return new LicenseInfo { LicenseStatus = LicenseState.NotLicensed };
            }

            return new LicenseInfo
            {
                LicenseStatus = string.IsNullOrEmpty(license.LicenseKey) ? LicenseState.CorporateServerDemo : LicenseState.Active,
                ExpirationDate = license.ExpirationDate
            };
        }

        /// <summary>
        /// Stores the key when the licence provider accepts it; a rejected key changes nothing.
        /// </summary>
        public static bool UpdateLicense(string connectionString, string applicationName, string licenseKey)
        {
            return GetProvider(connectionString).Update(ParameterName(applicationName), ProductKey(applicationName), licenseKey);
        }

        private static LicenseProvider GetProvider(string connectionString)
        {
            var connectionStringProvider = new ConnectionStringProvider(connectionString);
            return new LicenseProvider(new LicenseeProvider(connectionStringProvider), connectionStringProvider);
        }

        private static string ParameterName(string applicationName)
        {
            return "ZENLELIX." + applicationName + ".LicenseKey";
        }

        /// <summary>
        /// The licence provider's product key: ten characters of the product's name.
        /// </summary>
        private static string ProductKey(string applicationName)
        {
            return applicationName.ToUpperInvariant().PadRight(10, '_').Substring(0, 10);
        }

        private class ConnectionStringProvider : IConnectionStringProvider
        {
            private readonly string _connectionString;

            public ConnectionStringProvider(string connectionString)
            {
                _connectionString = connectionString;
            }

            public string GetItem()
            {
                return _connectionString;
            }
        }
    }
}
