/*
 * Supplies the find-list maximum as an integer.
 */
namespace Zenlelix.IdupeFinder.Domain.MemberControl
{
  public interface IFindListMaximumProvider
  {
    int GetItem();
  }
}
