/*
 * Shows the queued pairs in a four-column table that is rebuilt from the shared list after every
 * change, with names looked up through the record info provider. While open it listens to the main
 * form's AddToBatchListEvent, so pairs queued there appear at once, and it stops listening when
 * closed. The static IsOpened flag is set in the constructor and cleared only in FormClosed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Zenlelix.IdupeFinder.Application.Events;
using Zenlelix.IdupeFinder.Domain;
using Zenlelix.IdupeFinder.Domain.Validations;

namespace Zenlelix.IdupeFinder.Application.Forms
{
	/// <summary>
	/// The batch list: the pairs the user queued in the main window, merged together through
	/// MergeHandler.MergeMultipleDuplicateEvent. The list is the main window's own, so what is
	/// removed or merged here leaves it there too.
	/// </summary>
	public partial class BatchMergeForm : Form
	{
		#region Constructors

		public BatchMergeForm(List<IDuplicatePair> duplicatePairs, MainForm mainForm, IRecordInfoProvider recordInfoProvider)
		{
			InitializeComponent();
			this._duplicatePairs = duplicatePairs;
			this._mainForm = mainForm;
			this._recordInfoProvider = recordInfoProvider;

			IsOpened = true;
			// The subscription is made before the first rebind so no later addition is missed.
			this._mainForm.AddToBatchListEvent += this.MainForm_AddToBatchListEvent;
			this.Rebind_DataGridViewBatch();
		}

		#endregion

		#region Properties

		public static bool IsOpened { get; private set; }

		#endregion

		#region Event Handlers

		private void MainForm_AddToBatchListEvent(object sender, EventArgs e)
		{
			this.Rebind_DataGridViewBatch();
		}

		private void BatchMergeForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Without unsubscribing, the main form would keep a reference to this closed form and
			// keep calling its rebind.
			this._mainForm.AddToBatchListEvent -= this.MainForm_AddToBatchListEvent;
			IsOpened = false;
		}

		private void buttonRemove_Click(object sender, EventArgs e)
		{
			// Indexes are removed highest first so each removal leaves the lower ones in place;
			// selected rows 1 and 3 remove 3, then 1. Grid rows match list positions because the
			// table is built from the list in order.
			foreach (var index in this.dataGridViewBatch.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderByDescending(i => i))
				this._duplicatePairs.RemoveAt(index);
			this.Rebind_DataGridViewBatch();
		}

		private void buttonClear_Click(object sender, EventArgs e)
		{
			this._duplicatePairs.Clear();
			this.Rebind_DataGridViewBatch();
		}

		/// <summary>
		/// The handler merges the pairs and takes the merged ones out of the list it is given.
		/// </summary>
		private void buttonMerge_Click(object sender, EventArgs e)
		{
			// The delegate is read into a local before the null check; with no subscriber or an
			// empty list the click does nothing.
			var handler = MergeHandler.MergeMultipleDuplicateEvent;
			if (handler == null || !this._duplicatePairs.Any()) return;

			// Both windows are hidden during the merge and shown again in finally even if the
			// handler throws; the list is rebound only when the handler returns normally.
			this._mainForm.Hide();
			this.Hide();
			try
			{
				handler(this, this._duplicatePairs);
			}
			finally
			{
				this._mainForm.Show();
				this.Show();
			}
			this.Rebind_DataGridViewBatch();
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		#endregion

		#region Helper Methods

		private void Rebind_DataGridViewBatch()
		{
			var dataTable = new DataTable();
			dataTable.Columns.Add("Duplicate ID");
			dataTable.Columns.Add("Duplicate Name");
			dataTable.Columns.Add("Merge To ID");
			dataTable.Columns.Add("Merge To Name");
			foreach (var duplicatePair in this._duplicatePairs)
				dataTable.Rows.Add(duplicatePair.ContactId, this.GetName(duplicatePair.ContactId),
								   duplicatePair.ReciprocalContactId, this.GetName(duplicatePair.ReciprocalContactId));
			this.dataGridViewBatch.DataSource = dataTable;

			// The three buttons are enabled only while the list holds at least one pair.
			this.buttonMerge.Enabled = this.buttonRemove.Enabled = this.buttonClear.Enabled = this._duplicatePairs.Any();
		}

		private string GetName(string contactId)
		{
			var recordInfo = this._recordInfoProvider.GetItem(contactId);
			// A contact the provider does not find shows an empty name instead of failing.
			return recordInfo == null ? string.Empty : recordInfo.LastFirst;
		}

		#endregion

		#region Constants & Fields

		private readonly List<IDuplicatePair> _duplicatePairs;
		private readonly MainForm _mainForm;
		private readonly IRecordInfoProvider _recordInfoProvider;

		#endregion
	}
}
