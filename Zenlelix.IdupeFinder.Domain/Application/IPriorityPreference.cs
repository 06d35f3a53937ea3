/*
 * Read-only priority settings: an enabled flag, a DateTime, a double day count and its
 * EPriorityDateReference.
 */
using System;

namespace Zenlelix.IdupeFinder.Domain.Application
{
  public interface IPriorityPreference
  {
    #region Public Properties

    bool IsEnabled { get; }
    DateTime Date { get; }
    double Days { get; }
    EPriorityDateReference DateReference { get; }

    #endregion Public Properties
  }
}
