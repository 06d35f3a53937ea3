/*
 * Supplies the duplicate record check formula as one string.
 */
namespace Zenlelix.IdupeFinder.Domain.MemberControl
{
  public interface IDuplicateRecordCheckFormulaProvider
  {
    string GetItem();
  }
}
