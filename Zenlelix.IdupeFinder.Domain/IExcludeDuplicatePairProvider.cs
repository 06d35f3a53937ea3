/*
 * Stores duplicate pairs with list, add and delete, plus GetListToPurge and Purge, both taking the
 * same includeStatusD flag.
 */
using System.Collections.Generic;

namespace Zenlelix.IdupeFinder.Domain
{
  public interface IExcludeDuplicatePairProvider
  {
    #region Methods

    List<IDuplicatePair> GetList();
    List<IDuplicatePair> GetListToPurge(bool includeStatusD);

    void Add(IDuplicatePair duplicatePair);
    void Delete(IDuplicatePair duplicatePair);

    void Purge(bool includeStatusD);

    #endregion Methods
  }
}
