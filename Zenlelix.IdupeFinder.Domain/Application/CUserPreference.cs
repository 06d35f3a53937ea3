/*
 * Settable user preference record; IUserPreference exposes UserName, DSN and Url read-only but
 * keeps ConnectionTimeout writable.
 */
namespace Zenlelix.IdupeFinder.Domain.Application
{
  public class CUserPreference : IUserPreference
  {
    #region Public Properties

    public string UserName { get; set; }
    public string DSN { get; set; }
    public string Url { get; set; }
    public int ConnectionTimeout { get; set; }

    #endregion Public Properties
  }
}
