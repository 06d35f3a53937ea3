/*
 * An IDbQuery that callers configure by setting ParameterName before using it.
 */
using Zenlelix.Domain.Data;

namespace Zenlelix.Provider.License
{
    public interface ILicenseQueryDelete : IDbQuery
    {
        string ParameterName { get; set; }
    }
}
