/*
 * Settable pair of contact ids, a contact and its reciprocal, read through IDuplicatePair.
 */
namespace Zenlelix.IdupeFinder.Domain
{
  public class CDuplicatePair : IDuplicatePair
  {
    #region Public Properties
    public string ContactId { get; set; }
    public string ReciprocalContactId { get; set; }
    #endregion Public properties
  }
}
