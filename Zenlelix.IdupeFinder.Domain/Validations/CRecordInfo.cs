/*
 * Settable contact summary: id, full name, last-first name, institute name, and customer type with
 * its code, exposed through IRecordInfo.
 */
namespace Zenlelix.IdupeFinder.Domain.Validations
{
  public class CRecordInfo : IRecordInfo
  {
    #region Public Properties

    public string ContactId { get; set; }
    public string FullName { get; set; }
    public string LastFirst { get; set; }
    public string InstituteName { get; set; }
    public string CustomerTypeCode { get; set; }
    public string CustomerType { get; set; }

    #endregion Public Properties
  }
}
