/*
 * Reads one priority preference via GetItem and stores a changed one via Update.
 */
namespace Zenlelix.IdupeFinder.Domain.Application
{
  public interface IPriorityPreferenceProvider
  {
    IPriorityPreference GetItem();

    void Update(IPriorityPreference preference);
  }
}
