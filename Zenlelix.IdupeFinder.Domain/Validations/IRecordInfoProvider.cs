/*
 * Fetches one contact summary for the given contact id.
 */
namespace Zenlelix.IdupeFinder.Domain.Validations
{
  public interface IRecordInfoProvider
  {
    IRecordInfo GetItem(string contactId);
  }
}
