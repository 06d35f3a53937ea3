/*
 * Reads and writes string values under subkeys of the current user's registry hive, with
 * RegistryPath giving a fixed base path; a read gives null when the key or value is missing, and a
 * write creates the key when needed.
 */
using System;
using Microsoft.Win32;

namespace Zenlelix.IdupeFinder.Provider.Settings
{
    internal static class CRegistry
    {
        #region CRegistry

        internal static string RegistryPath
        {
            get
            {
                return @"Software\Example Vendor\";
            }
        }

        /// <summary>
        /// The key is opened read-only, and the 'as string' cast also gives null when the value
        /// exists but is not a string.
        /// </summary>
        internal static string GetSetting(string subKey, string name)
        {
            using (var pKey = Registry.CurrentUser.OpenSubKey(subKey, false))
            {
                if (pKey == null)
                    return null;

                var value = pKey.GetValue(name) as string;
                pKey.Close();
                return value;
            }
        }

        internal static void SetSetting(string subKey, string name, string value)
        {
            // When the key cannot be opened for writing, it is created instead, so the first write
            // to a new subkey succeeds.
            using (var pKey = Registry.CurrentUser.OpenSubKey(subKey, true) ?? Registry.CurrentUser.CreateSubKey(subKey))
            {
                if (pKey == null)
                    throw new Exception();

                // A null value is stored as an empty string, so a later GetSetting returns ""
                // rather than null.
                pKey.SetValue(name, value ?? String.Empty, RegistryValueKind.String);
                pKey.Close();
            }
        }
        #endregion
    }
}
