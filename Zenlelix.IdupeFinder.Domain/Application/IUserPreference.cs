/*
 * User preference contract where ConnectionTimeout alone has a setter, letting callers change it
 * in place.
 */
namespace Zenlelix.IdupeFinder.Domain.Application
{
  public interface IUserPreference
  {
    #region Public Properties

    string UserName { get; }
    string DSN { get; }
    string Url { get; }
    int ConnectionTimeout { get; set; }

    #endregion Public Properties
  }
}
