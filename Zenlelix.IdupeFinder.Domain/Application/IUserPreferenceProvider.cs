/*
 * Reads one user preference via GetItem and stores a changed one via Update.
 */
namespace Zenlelix.IdupeFinder.Domain.Application
{
  public interface IUserPreferenceProvider
  {
    IUserPreference GetItem();

    void Update(IUserPreference preference);
  }
}
