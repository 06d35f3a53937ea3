/*
 * Read-only strings naming the system, its version, server, database and SQL version of a
 * connection.
 */
namespace Zenlelix.IdupeFinder.Domain.Data
{
  public interface IConnectionInfo
  {
    #region Public properties
    string SystemName { get; }
    string SystemVersion { get; }
    string ServerName { get; }
    string DatabaseName { get; }
    string SqlVersion { get; }
    #endregion Public properties
  }
}
