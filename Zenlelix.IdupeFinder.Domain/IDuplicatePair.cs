/*
 * Read-only pair linking a contact id to its reciprocal contact id.
 */
namespace Zenlelix.IdupeFinder.Domain
{
  public interface IDuplicatePair
  {
    #region Properties

    string ContactId { get; }
    string ReciprocalContactId { get; }

    #endregion Properties
  }
}
