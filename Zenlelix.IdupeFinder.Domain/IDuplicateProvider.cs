/*
 * Find turns ISettings into a DataSet; the string properties expose match key, rank, priority date
 * and converter function name.
 */
using System.Data;

namespace Zenlelix.IdupeFinder.Domain
{
  public interface IDuplicateProvider
  {
    #region Properties

    string DupMatchKey { get; }
    string DupMatchRank { get; }
    string DupPriorityDate { get; }
    string ForeignCharacterConverterFunctionName { get; }

    #endregion Properties

    #region Methods

    DataSet Find(ISettings parameters);

    #endregion Methods
  }
}
