/*
 * Read-only pair of user id and web login strings.
 */
namespace Zenlelix.IdupeFinder.Domain.Application
{
  public interface IUser
  {
    #region Properties

    string UserId { get; }
    string WebLogin { get; }

    #endregion Properties
  }
}
