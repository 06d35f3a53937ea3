/*
 * Read-only table and column name pair.
 */
namespace Zenlelix.IdupeFinder.Domain
{
  public interface IField
  {
    #region Properties

    string Table { get; }
    string Column { get; }

    #endregion Properties
  }
}
