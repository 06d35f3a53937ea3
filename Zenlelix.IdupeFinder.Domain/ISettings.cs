/*
 * Read-only search settings passed to IDuplicateProvider.Find: a find-list maximum count plus
 * field list and formula strings.
 */
namespace Zenlelix.IdupeFinder.Domain
{
  public interface ISettings
  {
    #region Properties

    int FindListMaximum { get; }
    string FindListFields { get; }
    string DuplicateRecordCheckFormula { get; }
    string DuplicateRecordFilterFormula { get; }
    string DuplicateRecordOrderbyFormula { get; }
    string CheckForForeignCharacters { get; }

    #endregion Properties
  }
}
