/*
 * Contract for exporting a grid view or a data table to a file.
 */
using System.Data;
using System.Windows.Forms;

namespace Zenlelix.IdupeFinder.Application.Domain
{
    public interface IDataGridViewProvider
    {
        void ExportToFile(Form parent, DataGridView grid);
        void ExportToFile(Form parent, DataTable table);
    }
}
