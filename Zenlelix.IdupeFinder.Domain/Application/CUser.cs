/*
 * Settable user record carrying a user id and web login, read through IUser.
 */
namespace Zenlelix.IdupeFinder.Domain.Application
{
  public class CUser : IUser
  {
    #region Public Properties

    public string UserId { get; set; }
    public string WebLogin { get; set; }

    #endregion Public Properties
  }
}
