/*
 * Checks a product's stored license key against licensee data read from System_Params, and
 * decodes, verifies and saves keys that a user enters. GetItem and Update share one pipeline:
 * ExtractExpirationDate turns a 14-character key into a 10-character one with an expiry date.
 * ExtractLicenseKey then rebuilds a 10-character name from that key, UsersLicensed and the product
 * key, and compares it with the licensee name. The query objects are shared fields whose
 * properties are set just before each database call, so concurrent calls on one instance share
 * that state.
 */
using System;
using System.Globalization;
using Zenlelix.Domain.Data;
using Zenlelix.Domain.License;
using Zenlelix.Provider.Data;
using Microsoft.VisualBasic;

using ComStrings = Microsoft.VisualBasic.Strings;

namespace Zenlelix.Provider.License
{
    public class LicenseProvider : ILicenseProvider
    {
        private readonly IDbProvider _dbProvider;
        private readonly ILicenseeProvider _licenseeProvider;
        private readonly IDbMapper<ILicense> _licenseMapper;
        /// <summary>
        /// These query objects hold mutable parameters: GetItem, Update and Delete set
        /// ParameterName (and ShortValue) on them right before running them.
        /// </summary>
        private readonly ILicenseQueryDelete _licenseQueryDelete;
        private readonly ILicenseQueryGetItem _licenseQueryGetItem;
        private readonly ILicenseQueryUpdate _licenseQueryUpdate;

        /// <summary>
        /// Builds the default SQL Server stack from a connection string source; the other
        /// constructors let callers supply their own mapper and queries.
        /// </summary>
        public LicenseProvider(
            ILicenseeProvider licenseeProvider,
            IConnectionStringProvider connectionStringProvider)
            :
                this(
                    licenseeProvider,
                    new SqlConnectionProvider(connectionStringProvider),
                    new LicenseMapper(),
                    new LicenseQueryDelete(),
                    new LicenseQueryGetItem(),
                    new LicenseQueryUpdate()) {}

        public LicenseProvider(
            ILicenseeProvider licenseeProvider,
            IDbConnectionProvider dbConnectionProvider,
            IDbMapper<ILicense> licenseMapper,
            ILicenseQueryDelete licenseQueryDelete,
            ILicenseQueryGetItem licenseQueryGetItem,
            ILicenseQueryUpdate licenseQueryUpdate)
        {
            _licenseeProvider = licenseeProvider;
            // Wraps the connection provider in a DbProvider, whereas the next constructor takes an
            // IDbProvider ready-made.
            _dbProvider = new DbProvider(dbConnectionProvider);
            _licenseMapper = licenseMapper;
            _licenseQueryDelete = licenseQueryDelete;
            _licenseQueryGetItem = licenseQueryGetItem;
            _licenseQueryUpdate = licenseQueryUpdate;
        }

        public LicenseProvider(
            ILicenseeProvider licenseeProvider,
            IDbProvider dbProvider,
            IDbMapper<ILicense> licenseMapper,
            ILicenseQueryDelete licenseQueryDelete,
            ILicenseQueryGetItem licenseQueryGetItem,
            ILicenseQueryUpdate licenseQueryUpdate)
        {
            _licenseeProvider = licenseeProvider;
            _dbProvider = dbProvider;
            _licenseMapper = licenseMapper;
            _licenseQueryDelete = licenseQueryDelete;
            _licenseQueryGetItem = licenseQueryGetItem;
            _licenseQueryUpdate = licenseQueryUpdate;
        }

        /// <summary>
        /// Returns the decoded license for the product, a license with an empty key for demo
        /// installations, or null when no key is stored or the key fails the expiry or name checks;
        /// missing or unusable licensee data throws instead of returning null.
        /// </summary>
        public ILicense GetItem(string parameterName, string productKey, string productName)
        {
            #region Preconditions

            if (String.IsNullOrEmpty(parameterName))
                throw new ArgumentNullException("parameterName");

            // The product key must be exactly 10 characters because XORString only combines
            // strings of equal length with the 10-character decoded key; any other length is
            // rejected here with ArgumentNullException.
            if (String.IsNullOrEmpty(productKey) || productKey.Length != 10)
                throw new ArgumentNullException("productKey");

            if (String.IsNullOrEmpty(productName))
                throw new ArgumentNullException("productName");

            #endregion

            //get the custoer information
            var licensee = _licenseeProvider.GetItem();
            // A null licensee means the licensee query returned no row.
            if (licensee == null)
                throw new Exception("Could not get licensing information from iMIS.");

            //make sure all of the licensee fields are valid
            if (String.IsNullOrEmpty(licensee.LicensedTo))
                throw new Exception(String.Format(
                    "Could not get licensing information from iMIS. {0} will not run without a license (LicensedTo).",
                    productName));

            // UsersLicensed must parse to a non-zero integer here because ExtractLicensedTo later
            // calls int.Parse on it and uses it for both the multiplier and the rotation amount.
            int usersLicensed;
            if (String.IsNullOrEmpty(licensee.UsersLicensed) || !Int32.TryParse(licensee.UsersLicensed, out usersLicensed)
                || usersLicensed == 0)
            {
                throw new Exception(String.Format(
                    "Could not get licensing information from iMIS. {0} will not run without a license (UsersLicensed).",
                    productName));
            }

            if (String.IsNullOrEmpty(licensee.SerialNo))
                throw new Exception(String.Format(
                    "Could not get licensing information from iMIS. {0} will not run without a license (SerialNo).",
                    productName));

            //demo/business installations
            if (licensee.SerialNo.Equals("999999-00")
                || licensee.LicensedTo.StartsWith("iMIS Demo", StringComparison.CurrentCultureIgnoreCase)
                || licensee.LicensedTo.StartsWith("iMIS Business", StringComparison.CurrentCultureIgnoreCase)
                || licensee.LicensedTo.StartsWith("SQL Demo", StringComparison.CurrentCultureIgnoreCase))
                return new CLicense {ProductName = productName, LicenseKey = String.Empty};

            //populate the license query parameters
            _licenseQueryGetItem.ParameterName = parameterName;
            // ParameterName must be set first because the query builds its command from it when
            // read; the mapper returns the first row's key with any XXX wrapper stripped.
            var license = _dbProvider.ExecuteReader(_licenseQueryGetItem, _licenseMapper);
            // No stored key gives null, which LicensingProvider answers by prompting the user for
            // one.
            if (license == null || String.IsNullOrEmpty(license.LicenseKey))
                return null;

            
            //the license is invalid or has expired
            if (!ExtractExpirationDate(license))
                return null;

            //the license is invalid
            if (!ExtractLicenseKey(license, licensee, productKey))
                return null;

            // ProductName is set only on a license that passed both checks.
            license.ProductName = productName;
            return license;
        }

        /// <summary>
        /// Decodes a key typed by the user, validates it the same way GetItem does, and stores it
        /// only when both checks pass; it returns false for a non-hex character, an odd digit
        /// count, an expired key or a name mismatch.
        /// </summary>
        public bool Update(string parameterName, string productKey, string licenseKey)
        {
            #region Preconditions

            if (String.IsNullOrEmpty(parameterName))
                throw new ArgumentNullException("parameterName");

            if (String.IsNullOrEmpty(productKey) || productKey.Length != 10)
                throw new ArgumentNullException("productKey");

            if (String.IsNullOrEmpty(licenseKey))
                throw new ArgumentNullException("licenseKey");

            #endregion

            //get the custoer information
            var licensee = _licenseeProvider.GetItem();
            if (licensee == null)
                throw new Exception("Could not get licensing information from iMIS.");

            // Starts from an empty key because the loop appends one character per hex pair.
            var license = new CLicense { LicenseKey = String.Empty };

            //remove all of the dashes from the license key as provided by the user
            licenseKey = licenseKey.Replace("-", "");

            //decode the license key as provided by the user
            try
            {
                // Walks the dash-free key two hex digits at a time with 1-based Mid; for example
                // "4142" gives character codes 65 and 66, "AB". With an odd digit count the last
                // Mid returns an empty string, GetHex throws, and the catch returns false.
                for (int n = 1; n <= licenseKey.Length; n += 2)
                {
                    //convert the license key from hex to binary
                    license.LicenseKey +=
                        ComStrings.Chr(GetHex(ComStrings.Mid(licenseKey, n, 1))*16 + GetHex(ComStrings.Mid(licenseKey, n + 1, 1))).
                            ToString();
                }
            }
            catch
            {
                // Any GetHex failure lands here, and nothing is stored.
                return false;
            }

            //the license key has expired
            if (!ExtractExpirationDate(license))
                return false;

            //the license is invalid
            if (!ExtractLicenseKey(license, licensee, productKey))
                return false;

            //populate the license query parameters
            _licenseQueryUpdate.ShortValue = license.LicenseKey;
            // What is stored is license.LicenseKey after ExtractExpirationDate, so a 14-character
            // entry is saved in its decoded 10-character form; later GetItem calls pass that
            // through without setting ExpirationDate.
            _licenseQueryUpdate.ParameterName = parameterName;
            // The query inserts the row when ParameterName is absent and updates it otherwise.
            _dbProvider.ExecuteNonQuery(_licenseQueryUpdate);

            return true;
        }


        public void Delete(string parameterName)
        {
            //populate the license query parameters
            _licenseQueryDelete.ParameterName = parameterName;
            // Removes the System_Params row holding the product's key, so the next GetItem for
            // that ParameterName returns null.
            _dbProvider.ExecuteNonQuery(_licenseQueryDelete);
        }

        #region Helpers

        /// <summary>
        /// Returns false if the license key is invalid or has expired
        /// </summary>
        /// <param name="license"></param>
        /// <returns></returns>
        private bool ExtractExpirationDate(ILicense license)
        {
            // Keys of any other length are left untouched and count as valid, so 10-character keys
            // skip the expiry step and go straight to ExtractLicenseKey.
            if (license.LicenseKey.Length != 14)
                return true;

            //extract the four bytes of license information
            var licenseKeyPart1 = ComStrings.Left(license.LicenseKey, 4);

            //calculate and verify the version number
            var versionNumber = ComStrings.Asc(ComStrings.Right(licenseKeyPart1, 3))*Math.Pow(256, 2) +
                                ComStrings.Asc(ComStrings.Right(licenseKeyPart1, 2))*Math.Pow(256, 1) +
                                ComStrings.Asc(ComStrings.Right(licenseKeyPart1, 1))*Math.Pow(256, 0);
            // Asc returns the code of a string's first character, so Right(part1,3),
            // Right(part1,2) and Right(part1,1) yield characters 2, 3 and 4. versionNumber is
            // therefore c2*65536 + c3*256 + c4, and this check requires c1 to equal c2 + c3 + (c4
            // % 200), since % binds only to the last term.
            if (ComStrings.Asc(licenseKeyPart1) !=
                ComStrings.Asc(ComStrings.Right(licenseKeyPart1, 3)) + ComStrings.Asc(ComStrings.Right(licenseKeyPart1, 2)) +
                ComStrings.Asc(ComStrings.Right(licenseKeyPart1, 1))%200)
                return false;

            //calculate the expiration date
            var baseDate = new DateTime(1987, 4, 9);
            // versionNumber is a day count added to the fixed base date. An expiry on or before
            // now fails, and together with the next check the expiry must lie after now and no
            // more than 120 days ahead.
            if (DateAndTime.DateAdd(DateInterval.Day, versionNumber, baseDate) <= DateAndTime.Now)
                return false;

            //determine if the license has expired
            if (Math.Abs(DateAndTime.DateDiff(DateInterval.Day, DateAndTime.DateAdd(DateInterval.Day, versionNumber, baseDate),
                                             DateAndTime.Now, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1)) > 120)
                return false;

            // ExpirationDate is set only on keys that pass both date checks.
            license.ExpirationDate = DateAndTime.DateAdd(DateInterval.Day, versionNumber, baseDate);

            //extract the last 10 bytes of license information
            var licenseKeyPart2 = ComStrings.Right(license.LicenseKey, 10);
            // The key is rebuilt from the 10 trailing characters, so after this method LicenseKey
            // is 10 characters long, which ExtractLicenseKey requires.
            license.LicenseKey = String.Empty;

            // c1 % 4 picks one of four shifts. Each adds versionNumber modulo a small number, the
            // 1-based position n and a fixed offset, wrapping at 256. For case 3 with
            // versionNumber 1000, 1000 % 17 is 14, so a first character 65 becomes 65+14+1 = 80,
            // "P".
            switch (ComStrings.Asc(licenseKeyPart1)%4)
            {
                case 3:
                    for (int n = 1; n <= 10; n++)
                        license.LicenseKey +=
                            ComStrings.Chr(
                                (int) (ComStrings.Asc(ComStrings.Mid(licenseKeyPart2, n, 1)) + versionNumber%17 + n)%256).ToString();
                    break;
                case 2:
                    for (int n = 1; n <= 10; n++)
                        license.LicenseKey +=
                            ComStrings.Chr(
                                (int) (ComStrings.Asc(ComStrings.Mid(licenseKeyPart2, n, 1)) + versionNumber%13 + n + 2)%256).
                                ToString();
                    break;
                case 1:
                    for (int n = 1; n <= 10; n++)
                        license.LicenseKey +=
                            ComStrings.Chr(
                                (int) (ComStrings.Asc(ComStrings.Mid(licenseKeyPart2, n, 1)) + versionNumber%23 + n + 4)%256).
                                ToString();
                    break;
                case 0:
                    for (int n = 1; n <= 10; n++)
                        license.LicenseKey +=
                            ComStrings.Chr(
                                (int) (ComStrings.Asc(ComStrings.Mid(licenseKeyPart2, n, 1)) + versionNumber%5 + n + 12)%256).
                                ToString();
                    break;
            }

            //the license is valid
            return true;
        }

        /// <summary>
        /// Succeeds when the licensee name, cut to its first and last five characters, equals the
        /// name decoded from the key under any of four product-key variants; a key that is not 10
        /// characters long fails at once.
        /// </summary>
        private bool ExtractLicenseKey(ILicense license, ILicensee licensee, string productKey)
        {
            //extract the license key
            if (license.LicenseKey.Length != 10)
                return false;

            //test for valid LicensedTo - try with no database information embedded - normal for CustomEdition
            var licensedTo = ComStrings.Left(licensee.LicensedTo, 5) + ComStrings.Right(licensee.LicensedTo, 5);
            // Short names are padded with spaces to 10 characters; "Acme" gives "AcmeAcme  ",
            // because Left and Right both return the whole string when it is shorter.
            if (ComStrings.Len(licensedTo) < 10)
                licensedTo = licensedTo + ComStrings.Space(10 - ComStrings.Len(licensedTo));
            // must be padded to usersVerification(10) length before XORing!  That means '    A    A' instead of '    AA         '

            if (licensedTo == ExtractLicensedTo(license, licensee, productKey)
                || licensedTo == ExtractLicensedToWithDbType(license, licensee, productKey)
                || licensedTo == ExtractLicensedToWithDbSql(license, licensee, productKey)
                || licensedTo == ExtractLicensedToWithDbMsde(license, licensee, productKey))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reverses the key with UsersLicensed and the product key. It XORs the leading characters
        /// with digits derived from the user count, rotates the 8th character, then XORs all 10
        /// characters with the product key. The caller compares the result with the licensee name.
        /// </summary>
        private string ExtractLicensedTo(ILicense license, ILicensee licensee, string productKey)
        {
            //decode the license key
            var licenseKey = license.LicenseKey;

            //initialize variables
            var usersLicensed = licensee.UsersLicensed;

            //determine a multiplier based on the last digit of the number of users licensed
            var modules = 0;
            // Conversion.Val reads the leading number, and its last digit picks the multiplier.
            // For 100000 users the digit is 0, 15619 * 100000 = 1561900000, and Right keeps the
            // last nine digits, 561900000, which are XORed with the key's first nine characters.
            switch (Convert.ToInt64(Conversion.Val(usersLicensed))%10)
            {
                case 0:
                    modules = 15619;
                    break;
                case 1:
                    modules = 595;
                    break;
                case 2:
                    modules = 17;
                    break;
                case 3:
                    modules = 1097;
                    break;
                case 4:
                    modules = 3257;
                    break;
                case 5:
                    modules = 7351;
                    break;
                case 6:
                    modules = 1429;
                    break;
                case 7:
                    modules = 3299;
                    break;
                case 8:
                    modules = 2707;
                    break;
                case 9:
                    modules = 7351;
                    break;
            }

            //perform math on the users licensed
            var usersVerification = (modules*int.Parse(usersLicensed)).ToString(CultureInfo.InvariantCulture);
            //result should always be GE 10^8, so right 9

            usersVerification = ComStrings.Right(usersVerification, 9);

            //XOR a portion of the license key with the users licensed
            usersVerification = XORString(ComStrings.Left(licenseKey, ComStrings.Len(usersVerification)), usersVerification);

            //replace a portion of the original license key with the modified portion
            licenseKey = usersVerification + ComStrings.Mid(licenseKey, ComStrings.Len(usersVerification) + 1);

            //modularize the number of users licensed
            var modular = int.Parse(usersLicensed)%5;

            //shift one character of the license key left by the modular
            var tempAsc = (double) ComStrings.Asc(ComStrings.Mid(licenseKey, 8, 1));
            // Rotates the 8-bit code left by modular (users % 5, so 0 to 4) bits. The product
            // shifts the value left, and the quotient minus 0.4999999 converted to a long is the
            // floor of the bits that wrap round. For 129 with modular 1, 258 + 1 = 259, and 259 %
            // 256 = 3.
            tempAsc = (tempAsc*Math.Pow(2, modular) + Convert.ToInt64(tempAsc/Math.Pow(2, 8 - modular) - 0.4999999))%256;

            //remove a portion of the license key
            licenseKey = ComStrings.Left(licenseKey, 7) + ComStrings.Chr((int) tempAsc) + ComStrings.Mid(licenseKey, 9);

            //XOR the license key with the interfaceKey
            return XORString(licenseKey, productKey);
        }

        /// <summary>
        /// Tries the product key XORed with a repeated digit for the server type: '1' by default,
        /// '2' when the version text mentions MSDE, '3' for Desktop Engine. The Desktop Engine test
        /// runs last, so it wins if both match.
        /// </summary>
        private string ExtractLicensedToWithDbType(ILicense license, ILicensee licensee, string productKey)
        {
            char dbType = '1';

            if (licensee.SqlServerVersion.ToUpper().Contains(@"MSDE".ToUpper()))
            {
                dbType = '2';
            }
            if (licensee.SqlServerVersion.ToUpper().Contains(@"Desktop Engine".ToUpper()))
            {
                dbType = '3';
            }

            // XORing with ten copies of one digit keeps the key at 10 characters, as XORString
            // needs.
            var productKeyWithDb = XORString(productKey, "".PadLeft(10, dbType));
            return ExtractLicensedTo(license, licensee, productKeyWithDb);
        }

        private string ExtractLicensedToWithDbSql(ILicense license, ILicensee licensee, string productKey)
        {
            //embed a database type in the product key. forces a too-large database for demo to not be valid
            var productKeyWithDb = XORString(productKey, "".PadLeft(10, '4'));
            return ExtractLicensedTo(license, licensee, productKeyWithDb);
        }

        private string ExtractLicensedToWithDbMsde(ILicense license, ILicensee licensee, string productKey)
        {
            long maximumRecords;
            // The '5' variant applies only when MaximumRecords parses to a value from 50000 to
            // 75000 inclusive; otherwise this fourth candidate is the same as the plain one.
            if (Int64.TryParse(licensee.MaximumRecords, out maximumRecords) && maximumRecords >= 50000 && maximumRecords <= 75000)
            {
                //embed a new database type in the product key to allow msde databases
                var productKeyWithDb = XORString(productKey, "".PadLeft(10, '5'));
                return ExtractLicensedTo(license, licensee, productKeyWithDb);
            }
            return ExtractLicensedTo(license, licensee, productKey);
        }

        /// <summary>
        /// XORs character codes position by position. Strings of different length give an empty
        /// string, which never equals the 10-character licensee name, so any length mismatch fails
        /// the comparison. For 'A' (65) and '1' (49) the result is 112, 'p'.
        /// </summary>
        private string XORString(string str1, string str2)
        {
            var result = String.Empty;
            if (ComStrings.Len(str1) == ComStrings.Len(str2))
                for (int n = 1; n <= ComStrings.Len(str1); n++)
                    result +=
                        ComStrings.Chr(ComStrings.Asc(ComStrings.Mid(str1, n, 1)) ^ ComStrings.Asc(ComStrings.Mid(str2, n, 1)))
                                  .ToString();
            return result;
        }

        private int GetHex(string x)
        {
            // Returns 0 to 9 for a digit and 10 to 15 for A to F in either case; anything else,
            // including the empty string, throws ArgumentException, which Update catches.
            if (Information.IsNumeric(x))
            {
                var n = Int32.Parse(x);
                if (n >= 0 && n < 10)
                {
                    return n;
                }
            }
            switch (x.ToUpper())
            {
                case "A":
                    return 10;
                case "B":
                    return 11;
                case "C":
                    return 12;
                case "D":
                    return 13;
                case "E":
                    return 14;
                case "F":
                    return 15;
                default:
                    throw new ArgumentException();
            }
        }

        #endregion Helpers
    }
}
