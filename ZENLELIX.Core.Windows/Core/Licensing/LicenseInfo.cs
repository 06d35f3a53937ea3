/*
 * Result of License.GetLicense: a licence state and, for a found licence, its expiry.
 */
using System;

namespace ZENLELIX.Core.Licensing
{
    public enum LicenseState
    {
        NotLicensed,
        Active,
        CorporateServerDemo
    }

    public class LicenseInfo
    {
        public LicenseState LicenseStatus { get; set; }

        public DateTime? ExpirationDate { get; set; }
    }
}
