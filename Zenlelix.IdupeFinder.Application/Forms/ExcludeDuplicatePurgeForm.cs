/*
 * Previews the pairs the provider returns from GetListToPurge and deletes them through its Purge
 * method, both driven by the same checkbox value. Clicking the checkbox rebinds the grid, so the
 * preview always matches the flag a later Purge click will pass. After a purge the grid is rebuilt
 * from the provider again.
 */
using System;
using Zenlelix.IdupeFinder.Application.Properties;
using System.Data;
using Zenlelix.IdupeFinder.Domain;
using System.Windows.Forms;
using Zenlelix.IdupeFinder.Domain.Validations;
using System.Collections.Generic;

namespace Zenlelix.IdupeFinder.Application.Forms
{
    public partial class ExcludeDuplicatePurgeForm : Form
    {
        private readonly IExcludeDuplicatePairProvider _excludeDuplicatePairProvider;

        public ExcludeDuplicatePurgeForm(IExcludeDuplicatePairProvider excludeDuplicatePairProvider)
        {
            InitializeComponent();

            // Assigned before the first rebind, which queries the provider with the checkbox's
            // initial unchecked state.
            _excludeDuplicatePairProvider = excludeDuplicatePairProvider;

            InitializeExcludeDuplicatePurgeForm();
        }

        #region Private Methods

        private void InitializeExcludeDuplicatePurgeForm()
        {
            Rebind_DataGridViewDuplicatePair();
        }

        private void Rebind_DataGridViewDuplicatePair()
        {
            // The checkbox flag is passed straight through. The header texts below reuse
            // ExcludeDuplicateForm's resource strings, so both grids show the same column titles.
            List<IDuplicatePair> duplicatePairList = _excludeDuplicatePairProvider.GetListToPurge(checkBoxIncludeStatusD.Checked);

            var dataTable = new DataTable();
            dataTable.Columns.Add("ContactId");
            dataTable.Columns.Add("ReciprocalContactId");
            foreach (IDuplicatePair duplicatePair in duplicatePairList)
            {
                DataRow row = dataTable.NewRow();
                row["ContactId"] = duplicatePair.ContactId;
                row["ReciprocalContactId"] = duplicatePair.ReciprocalContactId;
                dataTable.Rows.Add(row);
            }

            dataGridViewDuplicatePair.DataSource = dataTable;
            dataGridViewDuplicatePair.Columns["ContactId"].HeaderText =
                Resources.ExcludeDuplicateForm_Rebind_DataGridViewDuplicatePair_Contact_Id;
            dataGridViewDuplicatePair.Columns["ReciprocalContactId"].HeaderText =
                Resources.ExcludeDuplicateForm_Rebind_DataGridViewDuplicatePair_Reciprocal_Contact_Id;
            dataGridViewDuplicatePair.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
            foreach (DataGridViewRow row in dataGridViewDuplicatePair.Rows)
            {
                dataGridViewDuplicatePair.AutoResizeRow(row.Index, DataGridViewAutoSizeRowMode.AllCells);
            }

            foreach (DataGridViewColumn column in dataGridViewDuplicatePair.Columns)
            {
                dataGridViewDuplicatePair.Columns[column.Index].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            }
        }

        #endregion Private Methods

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonPurge_Click(object sender, EventArgs e)
        {
            try
            {
                // The wait cursor is reset in finally even if Purge throws; the exception itself
                // is not caught here. The completion message is modal, so the grid refreshes only
                // after the user dismisses it.
                Cursor.Current = Cursors.WaitCursor;
                _excludeDuplicatePairProvider.Purge(checkBoxIncludeStatusD.Checked);

                MessageBox.Show("Purge Completed.", "Purge Known Non-Duplicates", MessageBoxButtons.OK, MessageBoxIcon.Information);

                Rebind_DataGridViewDuplicatePair();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void checkBoxIncludeStatusD_Click(object sender, EventArgs e)
        {
            // Click is handled rather than CheckedChanged; by the time Click is raised, Checked
            // already holds the new value that the rebind reads.
            Rebind_DataGridViewDuplicatePair();
        }
    }
}
