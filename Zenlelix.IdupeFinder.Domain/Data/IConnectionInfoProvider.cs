/*
 * Supplies one IConnectionInfo through a parameterless GetItem.
 */
namespace Zenlelix.IdupeFinder.Domain.Data
{
  public interface IConnectionInfoProvider
  {
    #region Methods
    IConnectionInfo GetItem();
    #endregion Methods
  }
}
