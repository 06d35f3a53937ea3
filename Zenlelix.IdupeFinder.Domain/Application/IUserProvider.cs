/*
 * Looks up a user by web login string through GetItem.
 */
namespace Zenlelix.IdupeFinder.Domain.Application
{
  public interface IUserProvider
  {
    #region Methods

    IUser GetItem(string webLogin);

    #endregion Methods
  }
}
