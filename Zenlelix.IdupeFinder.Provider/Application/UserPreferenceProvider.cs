/*
 * Keeps the login preferences as strings under a LoginInfo registry key below the program title:
 * user name, DSN, URL and connection timeout. GetItem turns missing text values into empty strings
 * and raises the timeout to at least 15. Update writes every value back.
 */
using Zenlelix.IdupeFinder.Domain.Application;
using Zenlelix.IdupeFinder.Provider.Settings;
using System.Globalization;

namespace Zenlelix.IdupeFinder.Provider.Application
{
    public class UserPreferenceProvider : IUserPreferenceProvider
    {
        public UserPreferenceProvider(IProgramProvider programProvider)
        {
            var program = programProvider.GetItem();
            _registryPath = string.Format(@"{0}\{1}\LoginInfo", CRegistry.RegistryPath, program.Title);
        }

        public IUserPreference GetItem()
        {
            // A missing value becomes "0" and an unparseable one leaves 0, so both are raised to
            // 15 below. For example, a stored "10" reads as 15, while "30" stays 30.
            int.TryParse(CRegistry.GetSetting(_registryPath, "ConnectionTimeout") ?? "0", out var connectionTimeout);
            if (connectionTimeout < 15)
            {
                connectionTimeout = 15;
            }

            return new CUserPreference
            {
                UserName = CRegistry.GetSetting(_registryPath, "UserName") ?? string.Empty,
                DSN = CRegistry.GetSetting(_registryPath, "DSN") ?? string.Empty,
                Url = CRegistry.GetSetting(_registryPath, "Url") ?? string.Empty,
                ConnectionTimeout = connectionTimeout
            };
        }

        public void Update(IUserPreference preference)
        {
            if (preference == null)
            {
                return;
            }
            CRegistry.SetSetting(_registryPath, "UserName", preference.UserName);
            CRegistry.SetSetting(_registryPath, "DSN", preference.DSN);
            CRegistry.SetSetting(_registryPath, "Url", preference.Url);
            // Invariant culture keeps the number in the plain digit form that int.TryParse reads
            // back.
            CRegistry.SetSetting(_registryPath, "ConnectionTimeout", preference.ConnectionTimeout.ToString(CultureInfo.InvariantCulture));
        }

        private readonly string _registryPath;
    }
}
