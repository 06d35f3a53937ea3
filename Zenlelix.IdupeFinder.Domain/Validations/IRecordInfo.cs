/*
 * Writable contact summary contract: id, names, institute, customer type and its code, returned by
 * IRecordInfoProvider.
 */
namespace Zenlelix.IdupeFinder.Domain.Validations
{
  public interface IRecordInfo
  {
    #region Properties

    string ContactId { get; set; }
    string FullName { get; set; }
    string LastFirst { get; set; }
    string InstituteName { get; set; }
    string CustomerTypeCode { get; set; }
    string CustomerType { get; set; }

    #endregion Properties
  }
}
