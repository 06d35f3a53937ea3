/*
 * Like the get and delete queries, but also carries a ShortValue.
 */
using Zenlelix.Domain.Data;

namespace Zenlelix.Provider.License
{
    public interface ILicenseQueryUpdate : IDbQuery
    {
        string ParameterName { get; set; }
        string ShortValue { get; set; }
    }
}
