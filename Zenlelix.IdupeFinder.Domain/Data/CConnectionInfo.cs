/*
 * Settable connection description: system name and version, server and database names, and SQL
 * version, read through IConnectionInfo.
 */
namespace Zenlelix.IdupeFinder.Domain.Data
{
  public class CConnectionInfo : IConnectionInfo
  {
    #region Public properties
    public string SystemName { get; set; }
    public string SystemVersion { get; set; }
    public string ServerName { get; set; }
    public string DatabaseName { get; set; }
    public string SqlVersion { get; set; }
    #endregion Public properties
  }
}
