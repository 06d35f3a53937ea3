/*
 * Read-only sequence number, name and settings of a profile.
 */
namespace Zenlelix.IdupeFinder.Domain.Settings
{
  public interface IProfile
  {
    #region Properties

    int SequenceNumber { get; }
    string Name { get; }
    ISettings Settings { get; }

    #endregion Properties
  }
}
