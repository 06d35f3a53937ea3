/*
 * String helpers for Install: ordered regex matching of folder names and backslash-terminating a
 * directory path.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Zenlelix.Common.iMIS
{
  public static class StringProcessing
  {
    public static IEnumerable<string> FindStringsMatchingPatterns(string[] stringList, string[] patternList)
    {
      var matchedStrings = new List<string>();
      // Results are grouped by pattern, then by input order, and a string matching several
      // patterns is added once per pattern.
      foreach (var pattern in patternList)
      {
        foreach (var aString in stringList)
        {
          if (Regex.IsMatch(aString, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline))
          {
            matchedStrings.Add(aString);
          }
        }
      }
      return matchedStrings;
    }

    public static string AddSlashToDir(string directory)
    {
      // Adds a backslash only when one is missing, so "C:\Foo" becomes "C:\Foo\" and "C:\Foo\" is
      // unchanged.
      directory += (directory.EndsWith(@"\") ? "" : @"\");
      return directory;
    }
  }
}
