/*
 * Supplies the find-list fields setting as a single string.
 */
namespace Zenlelix.IdupeFinder.Domain.MemberControl
{
  public interface IFindListFieldsProvider
  {
    string GetItem();
  }
}
