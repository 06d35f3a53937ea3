/*
 * Turns the first row of the licensee query into a CLicensee, or returns null when there is no
 * row.
 */
using System.Data;
using Zenlelix.Domain.Data;
using Zenlelix.Domain.License;

namespace Zenlelix.Provider.License
{
    internal class LicenseeMapper : IDbMapper<ILicensee>
    {
        public ILicensee Map(IDataReader reader)
        {
            // Four columns use as string, so a NULL from a missing System_Params row becomes null;
            // SqlServerVersion is cast directly because the query's CASE always yields text.
            return reader.Read()
                       ? new CLicensee
                             {
                                 LicensedTo = reader["LicensedTo"] as string,
                                 UsersLicensed = reader["UsersLicensed"] as string,
                                 SerialNo = reader["SerialNo"] as string,
                                 MaximumRecords = reader["MaximumRecords"] as string,
                                 SqlServerVersion = (string) reader["SqlServerVersion"]
                             }
                       : null;
        }
    }
}
