/*
 * Finds a local installation in three ways: a registry value, a DSN read from imisloc.df1, or a
 * check of a folder for marker files. GetiMISDirectory scans the Program Files folders of fixed
 * drives for subfolders whose names match an ordered pattern list. SearchDirectoriesForPattern and
 * StringProcessing.FindStringsMatchingPatterns supply those candidates, and the first one that
 * DirectoryHasiMIS accepts is returned. DirectoryIsiMIS15 adds the presence of an ActiveX
 * subfolder to that same marker check.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Linq;

namespace Zenlelix.Common.iMIS
{
  public static class Install
  {
    /// <summary>
    ///   Gets the location of the iMIS server Configured in the registry.
    ///   If found, this will contain the application root for iMIS15
    /// </summary>
    public static string GetiMIS15ServerUrl()
    {
      RegistryKey rkHKLM = Registry.LocalMachine;
      const string keyPath = @"SOFTWARE\Advanced Solutions International";
      RegistryKey key = rkHKLM.OpenSubKey(keyPath);
      string iMISServerUrl = "";
      // The value is used only when it exists and is stored as a plain string kind; otherwise the
      // result stays the empty string set above.
      if (key != null && key.GetValue("ServerURL") != null && key.GetValueKind("ServerURL") == RegistryValueKind.String)
      {
        iMISServerUrl = key.GetValue("ServerURL").ToString();
      }
      if (key != null)
      {
        key.Close();
      }

      return iMISServerUrl;
    }

    public static string GetiMIS106DSNFromDir(string directory, bool throwFileErrors)
    {
      // The lazy groups skip to the first letter after the marker and stop at the first "!!!". For
      // example "O7ODBC!!MyDsn!!!" captures "MyDsn".
      const string dsnFromDf1 = @"O7ODBC!.*?([a-zA-Z].*?)!!!";
      if (!Directory.Exists(directory))
      {
        if (throwFileErrors)
        {
          throw new ArgumentException("Could not find directory: " + directory, directory);
        }
        return string.Empty;
      }


      // A trailing backslash is needed so the file name below joins into a valid path.
      directory = StringProcessing.AddSlashToDir(directory);

      var imisLoc = directory + "imisloc.df1";
      if (!File.Exists(imisLoc))
      {
        if (throwFileErrors)
        {
          throw new FileNotFoundException("Could not find " + imisLoc + " in the iMIS directory", imisLoc);
        }
        return string.Empty;
      }

      var DSN = string.Empty;
      using (var sr = File.OpenText(imisLoc))
      {
        // Only the first match is used; if nothing matches, DSN stays empty.
        var m = Regex.Match(sr.ReadToEnd(), dsnFromDf1);
        if (m.Success)
        {
          DSN = m.Groups[1].Value;
        }
      }

      return DSN;
    }

    public static bool DirectoryIsiMIS15(string directory)
    {
      if (!Directory.Exists(directory))
      {
        throw new ArgumentException("Could not find directory: " + directory, directory);
      }


      if (DirectoryHasiMIS(directory))
      {
        directory = StringProcessing.AddSlashToDir(directory);
        // The extra ActiveX subfolder is what separates this case from a plain DirectoryHasiMIS
        // match.
        directory += @"ActiveX\";
        return Directory.Exists(directory);
      }

      return false;


    }

    public static bool DirectoryHasiMIS(string directory)
    {
      if (!Directory.Exists(directory))
      {
        throw new ArgumentException("Could not find directory: " + directory, directory);
      }

      string[] iMISFileNames = { "iMIS4.lbr", "imisloc.df1" };

      bool isiMIS = true;
      var dirInfo = new DirectoryInfo(directory);

      foreach (var file in iMISFileNames)
      {
        // Every name in the list must exist directly in the folder. The loop does not stop early,
        // but any single miss makes the result false.
        var fileExists = dirInfo.GetFiles(file, SearchOption.TopDirectoryOnly).Length != 0;
        if (!fileExists)
        {
          isiMIS = false;
        }
      }

      return isiMIS;
    }

    public static string GetiMISDirectory()
    {
      string[] rootFolders = {@"Program Files (x86)\", @"Program Files\"};
      // Candidates come out pattern by pattern, so an exact "ASI" folder is listed before
      // "iMIS10", and so on. The last pattern also matches names the earlier ones matched, so a
      // folder can be checked more than once. IgnoreCase makes the TEST exclusion
      // case-insensitive.
      string[] subPatterns = {"^ASI$", "^iMIS10$", "^iMIS15$", "^(?!TEST)(.+)iMIS$", "(.*)iMIS(.*)"};

      // Drives are ordered by root name, so C:\ is searched before D:\.
      var drives = DriveInfo.GetDrives()
        .Where(d => d.DriveType == DriveType.Fixed)
        .OrderBy(d => d.Name);

      if (drives.FirstOrDefault() == null)
      {
        return string.Empty;
      }

      foreach (var drive in drives)
      {
        // Only drive roots of the form "C:\" are scanned.
        if (drive.Name.Length == 3)
        {
          // This will check for "Program Files" and "Program Files (x86)" in each drive of the system
          foreach (var folderPath in rootFolders.Select(folder => drive.Name + folder)
            // this checks for "iMIS" and "ASI" and their variants in each of the folders
            // if the iMIS folder is in the ASI folder, it is given a higher priority and is checked first

            .Where(folderPath => Directory.Exists(folderPath)))
          {
            DirectoryInfo rootDirectory = new DirectoryInfo(folderPath);

            List<DirectoryInfo> foundDirectories = SearchDirectoriesForPattern(rootDirectory, subPatterns).ToList();
            // When an ASI folder exists, its own matching subfolders are placed ahead of the
            // root-level candidates, so an install nested under ASI wins.
            if (foundDirectories.Where(subDir => subDir.Name.Equals("ASI", StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault() != null)
            {
              foundDirectories = SearchDirectoriesForPattern(rootDirectory.GetDirectories("ASI", SearchOption.TopDirectoryOnly)[0], subPatterns).Concat(foundDirectories).ToList();
            }

            foreach (var foundDirectory in foundDirectories)
            {
              // The first candidate holding both marker files ends the whole search; if none
              // qualify, the next root folder or drive is tried.
              if (DirectoryHasiMIS(foundDirectory.FullName))
              {
                return foundDirectory.FullName;
              }
            }
          }
        }
      }

      return string.Empty;
    }

    private static IEnumerable<DirectoryInfo> SearchDirectoriesForPattern(DirectoryInfo rootDirectory, string[] patternList)
    {
      //Get only the directories matching the pattern in patternList
      var directoryList = new List<DirectoryInfo>();
      // Folder names are matched as strings and then looked up again by name, so a name matched by
      // several patterns yields several entries.
      var matchingSubDirs = StringProcessing.FindStringsMatchingPatterns(rootDirectory.GetDirectories().Select(subDir => subDir.Name).ToArray(), patternList);

      foreach (var matchingSubDir in matchingSubDirs)
      {
        var matchingDir = rootDirectory.GetDirectories(matchingSubDir, SearchOption.TopDirectoryOnly)[0];
        directoryList.Add(matchingDir);
      }

      return directoryList;
    }
  }
}
