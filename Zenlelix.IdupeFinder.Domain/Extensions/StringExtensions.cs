/*
 * Title-cases a string, optionally swapping underscores for spaces.
 */
using System;

namespace Zenlelix.IdupeFinder.Domain.Extensions
{
  public static class StringExtensions
  {
    #region Public Methods

    public static string ToTitleCase(
      this string str,
      bool replaceUnderscoreWithSpace = true)
    {
      // Any casing of "ID" returns unchanged, so "id" stays "id".
      if (str.Equals("ID", StringComparison.CurrentCultureIgnoreCase))
      {
        return str;
      }

      if (replaceUnderscoreWithSpace)
      {
        str = str.Replace("_", " ");
      }

      // Lowercasing first makes all-caps words recase: "FIRST_NAME" becomes "First Name".
      return
        System.Globalization.CultureInfo.CurrentCulture
          .TextInfo.ToTitleCase(str.ToLowerInvariant());
    }

    #endregion Public Methods
  }
}
