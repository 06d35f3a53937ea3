/*
 * Lists the excluded contact-ID pairs held by the pair provider. The user can add a pair through
 * AddExcludeDuplicateForm, delete the selected rows, export the grid, or open
 * ExcludeDuplicatePurgeForm. No action edits the grid directly: each change goes to the provider,
 * then Rebind_DataGridViewDuplicatePair rebuilds the grid from GetList. Window position and size
 * are saved to Settings on close and restored on load unless the saved location is (-1, -1).
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Zenlelix.IdupeFinder.Application.Domain;
using Zenlelix.IdupeFinder.Application.Properties;
using Zenlelix.IdupeFinder.Domain;
using Zenlelix.IdupeFinder.Domain.Validations;

namespace Zenlelix.IdupeFinder.Application.Forms
{
    public partial class ExcludeDuplicateForm : Form
    {
        private readonly IDataGridViewProvider _dataGridViewProvider;
        private readonly IExcludeDuplicatePairProvider _excludeDuplicatePairProvider;
        private readonly IRecordInfoProvider _recordInfoProvider;

        /// <summary>
        /// The providers must be assigned before InitializeExcludeDuplicateForm runs, because its
        /// first rebind already calls GetList on the pair provider.
        /// </summary>
        public ExcludeDuplicateForm(IExcludeDuplicatePairProvider excludeDuplicatePairProvider,
                                    IRecordInfoProvider recordInfoProvider,
                                    IDataGridViewProvider dataGridViewProvider)
        {
            InitializeComponent();

            _excludeDuplicatePairProvider = excludeDuplicatePairProvider;
            _recordInfoProvider = recordInfoProvider;
            _dataGridViewProvider = dataGridViewProvider;

            InitializeExcludeDuplicateForm();
        }

        #region Events Handler

        /// <summary>
        /// The dialog's DialogResult is not checked. A pair is added only if both IDs the dialog
        /// exposes afterwards are non-empty, so closing it without filling both adds nothing and
        /// skips the rebind.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            using (var addExcludeDuplicateForm = new AddExcludeDuplicateForm(_recordInfoProvider))
            {
                addExcludeDuplicateForm.ShowDialog(this);

                string contactId = addExcludeDuplicateForm.ContactId;
                string reciprocalContactId = addExcludeDuplicateForm.ReciprocalContactId;
                if ((string.IsNullOrEmpty(contactId)) || (string.IsNullOrEmpty(reciprocalContactId)))
                {
                    return;
                }

                var duplicatePair = new CDuplicatePair {ContactId = contactId, ReciprocalContactId = reciprocalContactId};
                _excludeDuplicatePairProvider.Add(duplicatePair);

                Rebind_DataGridViewDuplicatePair();
            }
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            // All selected pairs are deleted first and the grid is rebound once afterwards.
            // Rebinding inside the loop would replace the DataSource while its SelectedRows were
            // still being enumerated.
            foreach (var dataGridViewRow in dataGridViewDuplicatePair.SelectedRows.Cast<DataGridViewRow>())
            {
                // The IDs are read back by the column names that Rebind_DataGridViewDuplicatePair
                // gives its DataTable. Delete receives a new pair built from them, not an object
                // returned by GetList.
                DataRow row = ((DataRowView) dataGridViewRow.DataBoundItem).Row;
                var contactId = (string) row["ContactId"];
                var reciprocalContactId = (string) row["ReciprocalContactId"];

                var duplicatePair = new CDuplicatePair {ContactId = contactId, ReciprocalContactId = reciprocalContactId};
                _excludeDuplicatePairProvider.Delete(duplicatePair);
            }

            Rebind_DataGridViewDuplicatePair();
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            _dataGridViewProvider.ExportToFile(this, dataGridViewDuplicatePair);
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void dataGridViewDuplicatePair_SelectionChanged(object sender, EventArgs e)
        {
            DataGridViewSelectedRowCollection dataGridViewRows = dataGridViewDuplicatePair.SelectedRows;
            // Keeps Remove enabled only while at least one row is selected.
            buttonRemove.Enabled = dataGridViewRows.Cast<DataGridViewRow>().Any();
        }

        #endregion Events Handler

        #region Private Methods

        private void InitializeExcludeDuplicateForm()
        {
            buttonRemove.Enabled = false;
            Rebind_DataGridViewDuplicatePair();
        }

        private void Rebind_DataGridViewDuplicatePair()
        {
            // Builds a fresh two-column DataTable on every call and assigns it as DataSource,
            // replacing the previous table. An empty list still gives both columns, so the header
            // lookups below find them. The column names must match those read in
            // buttonRemove_Click.
            System.Collections.Generic.List<IDuplicatePair> duplicatePairList = _excludeDuplicatePairProvider.GetList();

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
            // Row heights are fitted to their content once here; each column is then set to size
            // itself to all its cells.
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

        private void ExcludeDuplicateForm_Load(object sender, EventArgs e)
        {
            // (-1, -1) is the value treated as "no saved position": the form keeps its designer
            // placement only when both X and Y are -1. If just one is -1, e.g. (-1, 120), the
            // saved location and size are still applied.
            if (Settings.Default.ExcludeDuplicateFormWindowLocation.X == -1)
            {
                if (Settings.Default.ExcludeDuplicateFormWindowLocation.Y == -1)
                {
                    return;
                }
            }

            Location = Settings.Default.ExcludeDuplicateFormWindowLocation;
            Size = Settings.Default.ExcludeDuplicateFormWindowSize;
        }

        private void ExcludeDuplicateForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Settings.Default.ExcludeDuplicateFormWindowLocation = (WindowState == FormWindowState.Normal ? Location : RestoreBounds.Location);
            // When the window is maximized or minimized, the place and size from RestoreBounds are
            // saved, so the stored ones are those of the normal window.
            Settings.Default.ExcludeDuplicateFormWindowSize =
                (WindowState == FormWindowState.Normal ? Size : RestoreBounds.Size);
            // Save persists both values so the next Load of this form finds them.
            Settings.Default.Save();
        }

        private void buttonPurgeOrphans_Click(object sender, System.EventArgs e)
        {
            // The grid is rebound after the purge dialog closes whether or not a purge was run,
            // since that dialog deletes through the same provider.
            using (var excludeDuplicatePurgeForm = new ExcludeDuplicatePurgeForm(_excludeDuplicatePairProvider))
            {
                excludeDuplicatePurgeForm.ShowDialog(this);
            }

            Rebind_DataGridViewDuplicatePair();
        }
    }
}
