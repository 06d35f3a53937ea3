/*
 * Mutable IPriorityPreference: public setters fill the enabled flag, date, day count and
 * EPriorityDateReference that the interface exposes read-only.
 */
namespace Zenlelix.IdupeFinder.Domain.Application
{
  using System;

  public class CPriorityPreference : IPriorityPreference
  {
    #region Public Properties

    public bool IsEnabled { get; set; }
    public DateTime Date { get; set; }
    public double Days { get; set; }
    public EPriorityDateReference DateReference { get; set; }

    #endregion Public Properties
  }
}
