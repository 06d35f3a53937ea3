/*
 * Serializable settings record: a find-list maximum plus strings for find-list fields, the
 * duplicate check, filter and order-by formulas, and foreign character checking.
 */
using System;

namespace Zenlelix.IdupeFinder.Domain
{
  [Serializable]
  public class CSettings : ISettings
  {
    #region Public Properties

    public int FindListMaximum { get; set; }
    public string FindListFields { get; set; }
    public string DuplicateRecordCheckFormula { get; set; }
    public string DuplicateRecordFilterFormula { get; set; }
    public string DuplicateRecordOrderbyFormula { get; set; }
    public string CheckForForeignCharacters { get; set; }

    #endregion Public Properties
  }
}
