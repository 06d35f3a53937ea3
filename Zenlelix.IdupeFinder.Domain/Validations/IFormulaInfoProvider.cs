/*
 * Checks find-list fields, check formula and filter formula text, returning validity and passing a
 * message back by ref.
 */
namespace Zenlelix.IdupeFinder.Domain.Validations
{
  public interface IFormulaInfoProvider
  {
    bool IsValidFindListFields(string text, ref string message);
    bool IsValidDuplicateRecordCheckFormula(string text, ref string message);
    bool IsValidDuplicateRecordFilterFormula(string text, ref string message);
  }
}
