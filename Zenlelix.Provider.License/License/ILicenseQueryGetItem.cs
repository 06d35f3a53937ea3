/*
 * Like the delete query, an IDbQuery configured only through ParameterName.
 */
using Zenlelix.Domain.Data;

namespace Zenlelix.Provider.License
{
    public interface ILicenseQueryGetItem : IDbQuery
    {
        string ParameterName { get; set; }
    }
}
