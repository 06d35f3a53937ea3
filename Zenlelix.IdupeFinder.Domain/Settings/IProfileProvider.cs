/*
 * Stores profiles fetched by sequence number: list all, get one, add, update or delete; Add
 * returns an int.
 */
using System.Collections.Generic;

namespace Zenlelix.IdupeFinder.Domain.Settings
{
  public interface IProfileProvider
  {
    #region Methods

    List<IProfile> GetList();
    IProfile GetItem(int sequenceNumber);

    int Add(IProfile profile);
    void Update(IProfile profile);
    void Delete(IProfile profile);

    #endregion Methods
  }
}
