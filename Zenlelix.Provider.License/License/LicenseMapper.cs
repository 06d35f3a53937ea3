/*
 * Reads the first row's LicenseKey and strips a three-character XXX wrapper from it; when there is
 * no row it returns null.
 */
using System;
using System.Data;
using Zenlelix.Domain.Data;
using Zenlelix.Domain.License;

namespace Zenlelix.Provider.License
{
    internal class LicenseMapper : IDbMapper<ILicense>
    {
        public ILicense Map(IDataReader reader)
        {
            if (!reader.Read())
                return null;

            var license = reader["LicenseKey"] as string;
            // The Length >= 6 test keeps Substring in range, so "XXXABCXXX" becomes "ABC" while
            // "XXXX" is left as it is.
            if (!String.IsNullOrEmpty(license) && license.StartsWith("XXX")
                && license.EndsWith("XXX") && license.Length >= 6)
                license = license.Substring(3, license.Length - 6);

            return new CLicense {LicenseKey = license};
        }
    }
}
