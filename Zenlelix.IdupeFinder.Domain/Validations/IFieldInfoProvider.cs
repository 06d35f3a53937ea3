/*
 * Looks up metadata for one table column given as an IField.
 */
using Zenlelix.IdupeFinder.Domain;

namespace Zenlelix.IdupeFinder.Domain.Validations
{
  public interface IFieldInfoProvider
  {
    #region Methods

    IFieldInfo GetItem(IField field);

    #endregion Methods
  }
}
