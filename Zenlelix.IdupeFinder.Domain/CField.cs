/*
 * Settable table and column name pair exposed through IField.
 */
namespace Zenlelix.IdupeFinder.Domain
{
  public class CField : IField
  {
    #region Public Properties
    public string Table { get; set; }
    public string Column { get; set; }
    #endregion Public properties
  }
}
