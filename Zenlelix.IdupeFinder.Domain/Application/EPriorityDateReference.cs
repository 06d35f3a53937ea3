/*
 * Two-value choice held by the DateReference property of priority preferences.
 */
namespace Zenlelix.IdupeFinder.Domain.Application
{
  public enum EPriorityDateReference
  {
    FixedDate,
    FixedDays
  }
}
