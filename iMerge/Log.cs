/*
 * Collects merge log entries in two static, process-wide lists: a plain-text detailed log and a
 * list of typed LogItem entries. Each Add method writes its own line or banner to the detailed log
 * and routes a LogItem through AddLogItem, which also pushes it to the BatchBox registered by
 * SetBox. PrintMessages writes the detailed log to a text file in the temp folder.
 */
using System.Collections.Generic;
using System.IO;

namespace iMerge
{
	internal class Log
	{

		private static List<string> _detailedLog = new List<string>();
		private static List<LogItem> _userVisibleLog = new List<LogItem>();
		private static BatchBox _box = null;

		/// <summary>
		/// Entries added before SetBox stay in the list but are never pushed to the box.
		/// </summary>
		private static void AddLogItem(LogItem i)
		{
			if (_box != null)
			{
				_box.UpdateLog(i);
			}

			_userVisibleLog.Add(i);
		}

		public static void AddSQL(string str)
		{
			_detailedLog.Add("###SQL: " + str);
			AddLogItem(new LogItem(LogItem.ItemType.SQL, str));
		}

		public static void AddQuestion(string str, string response)
		{
			_detailedLog.Add("@@@Dialog Message: " + str + " Response: " + response);
			AddLogItem(new LogItem(LogItem.ItemType.Dialog, str, response));
		}

		public static void UpdateMergeStatus(string str)
		{
			AddLogItem(new LogItem(LogItem.ItemType.Status, str));
			_detailedLog.Add("*******************************************************");
			_detailedLog.Add("*** " + str + " ***");
			_detailedLog.Add("*******************************************************");
		}

		public static void PrintMessages()
		{
			TextWriter textWriter = new StreamWriter(Path.GetTempPath() + "\\\\ZENLELIX-imerge.txt");
			foreach (string aString in _detailedLog)
			{
				textWriter.WriteLine(aString);
			}
			textWriter.Close();
		}

		public static void AddError(string str)
		{
			AddLogItem(new LogItem(LogItem.ItemType.Error, str));
			_detailedLog.Add("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx");
			_detailedLog.Add("ERROR!! \n" + str + "\n");
			_detailedLog.Add("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx");
		}

		public static void SetBox( BatchBox box )
		{
			_box = box;
		}

		/// <summary>
		/// Adds no detailed-log line, so a merge start shows only in the typed list and the box.
		/// </summary>
		public static void BeginMerge( string DuplicateID, string MergeToID )
		{
			AddLogItem( new LogItem( LogItem.ItemType.Begin, DuplicateID, MergeToID ) );
		}

	}
}
