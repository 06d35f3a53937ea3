/*
 * Reads appSettings values and connection strings from the application's config file through
 * ConfigurationManager. A missing key or a config load error either throws or yields a default,
 * depending on throwError. The single-argument overloads pass false, so their callers get
 * string.Empty instead of exceptions. GetSettingAsInt builds on GetSetting and falls back to 0
 * when the value will not parse.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;

namespace Zenlelix.Common.Configuration
{
    public static class ConfigUtility
    {
        /// <summary>
        /// Wrapper for System.Configuration.ConfigurationManager 
        /// </summary>
        public static NameValueCollection GetAppSettings => ConfigurationManager.AppSettings;

        /// <summary>
        /// Wrapper for System.Configuration.ConfigurationManager 
        /// </summary>
        public static ConnectionStringSettingsCollection GetConnectionStrings => ConfigurationManager.ConnectionStrings;

        public static string GetSetting(string setting)
        {
            // Non-throwing form: a missing key or an unreadable config both come back as
            // string.Empty.
            return GetSetting(setting, false);
        }

        public static string GetSetting(string setting, bool throwError)
        {
            try
            {
                // The indexer returns null only for an absent key, so a key present with an empty
                // value is returned as an empty string.
                if (ConfigurationManager.AppSettings[setting] == null)
                {
                    if (throwError) throw new ArgumentException(string.Format("GetSetting could not find an appSetting called {0} in the .Config file", setting), "setting");

                    return string.Empty;
                }

                return ConfigurationManager.AppSettings[setting];
            }
            catch (ConfigurationErrorsException)
            {
                // ConfigurationErrorsException comes from a config file that can't be loaded or
                // parsed, and the bare throw keeps its original stack trace.
                if (throwError) throw;

                return string.Empty;
            }
        }

        public static int GetSettingAsInt(string setting, bool throwError)
        {
            // With throwError false, a missing key becomes string.Empty, which TryParse rejects,
            // so the result is 0. For example "42" gives 42, while "4.2" or "" give 0. With
            // throwError true, a missing key throws inside GetSetting before this parse check
            // runs.
            if (int.TryParse(GetSetting(setting, throwError), out var result)) return result;

            if (throwError) throw new ArgumentException(string.Format("GetSettingAsInt could not parse setting {0} in the .Config file as an Integer", setting), "setting");

            return 0;
        }

        public static string GetConnectionString(string setting, bool throwError)
        {
            try
            {
                // A null entry means no connection string with this name exists in any loaded
                // config.
                if (ConfigurationManager.ConnectionStrings[setting] == null)
                {
                    if (throwError) throw new ArgumentException(string.Format("GetConnectionString could not find an Connection string called {0} in the .Config file", setting), "setting");

                    return String.Empty;
                }

                // Only the ConnectionString text of the entry is returned, not its provider name.
                return ConfigurationManager.ConnectionStrings[setting].ConnectionString;
            }
            catch (ConfigurationErrorsException)
            {
                if (throwError) throw;

                return String.Empty;
            }
        }

        public static string GetConnectionString(string setting)
        {
            return GetConnectionString(setting, false);
        }
    }
}
