/*
 * Both exports end in a DataTable; when the user confirms the save dialog, WriteFile writes one
 * header line of column names and one line per row, with every field quoted.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Zenlelix.IdupeFinder.Application.Domain
{
	/// <summary>
	/// Exports a grid or a table to a comma-separated file that the user picks.
	/// </summary>
	public class DataGridViewProvider : IDataGridViewProvider
	{
		public void ExportToFile(Form parent, DataGridView grid)
		{
			var table = grid.DataSource as DataTable;
			// A grid not bound directly to a DataTable is copied cell by cell into a new table
			// whose columns take the grid column names.
			if (table == null)
			{
				table = new DataTable();
				foreach (DataGridViewColumn column in grid.Columns)
					table.Columns.Add(column.Name);
				// The placeholder row for new entries is skipped so the file gets no empty
				// trailing row.
				foreach (DataGridViewRow row in grid.Rows)
					if (!row.IsNewRow)
						table.Rows.Add(row.Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray());
			}
			ExportToFile(parent, table);
		}

		public void ExportToFile(Form parent, DataTable table)
		{
			using (var dialog = new SaveFileDialog {Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*", DefaultExt = "csv"})
			{
				// Cancelling the dialog writes nothing.
				if (dialog.ShowDialog(parent) != DialogResult.OK) return;
				WriteFile(dialog.FileName, table);
			}
		}

		internal static void WriteFile(string fileName, DataTable table)
		{
			using (var writer = new StreamWriter(fileName))
			{
				writer.WriteLine(string.Join(",", table.Columns.Cast<DataColumn>().Select(c => Quote(c.ColumnName))));
				foreach (DataRow row in table.Rows)
					writer.WriteLine(string.Join(",", row.ItemArray.Select(v => Quote(v?.ToString()))));
			}
		}

		private static string Quote(string value)
		{
			// Example: He said "hi" is written as "He said ""hi""", and a null value as "".
			return "\"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";
		}
	}
}
