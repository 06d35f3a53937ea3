/*
 * Runs the main duplicate-finder window: the user picks or edits a search profile, starts a
 * search, reviews the matches and acts on each pair of IDs. A search runs in two background
 * stages, FindDuplicates and then ParseDuplicates, each behind a modal WaitForm; the worker and
 * the UI thread hand over results through the volatile fields _dataTable,
 * _findDuplicatesException, _findDuplicatesThread and _waitForm. The parsed result becomes a tree
 * of match keys, optionally placed under three priority nodes, plus a filtered grid, and selecting
 * a key fills the Duplicate ID and Merge To ID combos used by Merge, batch list and known
 * non-duplicate actions. Whether a profile edit is pending is read from the Enabled state of the
 * Save and Cancel buttons. Window layout and options are written to application settings on close
 * and restored on Load.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Xml.Serialization;
using Zenlelix.IdupeFinder.Application.Domain;
using Zenlelix.IdupeFinder.Application.Events;
using Zenlelix.IdupeFinder.Application.Forms.Dialogs;
using Zenlelix.IdupeFinder.Domain;
using Zenlelix.IdupeFinder.Domain.Application;
using Zenlelix.IdupeFinder.Domain.Data;
using Zenlelix.IdupeFinder.Domain.MemberControl;
using Zenlelix.IdupeFinder.Domain.Settings;
using Zenlelix.IdupeFinder.Domain.Validations;
using Application = System.Windows.Forms.Application;

#pragma warning restore 1591

namespace Zenlelix.IdupeFinder.Application.Forms
{
	/// <summary>
	///   The sole UI 'Application' class for this project and its namespace.
	/// </summary>
	public partial class MainForm : Form, IMainForm
	{
		#region Fields

		/// <summary>
		/// Fetched once in the constructor through _connectionInfoProvider.
		/// </summary>
		private readonly IConnectionInfo _connectionInfo;
		private readonly IConnectionInfoProvider _connectionInfoProvider;
		private readonly IDataGridViewProvider _dataGridViewProvider;
		/// <summary>
		/// Besides running the search, this provider names the match-key and priority-date columns
		/// used to filter, group and hide grid data, and the converter function name that Default
		/// strips from formulas.
		/// </summary>
		private readonly IDuplicateProvider _duplicateProvider;
		private readonly IDuplicateRecordCheckFormulaProvider _duplicateRecordCheckFormulaProvider;
		private readonly IExcludeDuplicatePairProvider _excludeDuplicatePairProvider;
		private readonly IFindListFieldsProvider _findListFieldsProvider;
		private readonly IFindListMaximumProvider _findListMaximumProvider;
		private readonly IFormulaInfoProvider _formulaInfoProvider;
		/// <summary>
		/// Its IsEnabled flag sets the tree depth used throughout: match-key nodes sit at level 1
		/// directly under the root, or at level 2 under one of three priority nodes.
		/// </summary>
		private readonly IPriorityPreferenceProvider _priorityPreferenceProvider;
		private readonly IProfileProvider _profileProvider;
		private readonly IProgramProvider _programProvider;
		private readonly IRecordInfoProvider _recordInfoProvider;
		private readonly IUserPreferenceProvider _userPreferenceProvider;

		/// <summary>
		/// The profile whose values were last loaded into the detail fields. It is used to restore
		/// the combo when the user keeps unsaved edits, as the fallback for Cancel after New, and
		/// is persisted on close.
		/// </summary>
		private IProfile _selectedProfile;
		/// <summary>
		/// Created empty in InitializeForm and handed to BatchMergeForm. The add handler skips a
		/// pair already present in either direction.
		/// </summary>
		private List<IDuplicatePair> _batchMergeDuplicatePairs;

		/// <summary>
		/// The link label's text doubles as the collapse state: IsPanelProfileDetailsCollapsed
		/// compares it with this constant, so it must match the designer's initial label text,
		/// which starts the panel as collapsed.
		/// </summary>
		private const string CollapsedText = "[+] (Show details)";
		private const string ExpandedText = "[-] (Hide details)";

		/// <summary>
		/// Set while save, delete and cancel rebind the profile combo, so the SelectedIndexChanged
		/// raised by that rebind does not ask about unsaved changes.
		/// </summary>
		private bool _doNotShowUnsavedDialog;
		/// <summary>
		/// Guards comboBoxProfile_SelectedIndexChanged while it puts the previous profile back, so
		/// the reverting assignment does not prompt a second time.
		/// </summary>
		private bool _comboBoxProfileSelectedIndexChangedLock;
		/// <summary>
		/// Records that New or Edit expanded the details panel for the user; Cancel collapses it
		/// again and clears the flag.
		/// </summary>
		private bool _collapsedPanelProfileDetails;

		/// <summary>
		/// These fields are written on a worker thread and read on the UI thread after the modal
		/// WaitForm returns. The thread and exception fields are shared by both the search stage
		/// and the parse stage, which never run at the same time.
		/// </summary>
		private volatile DataTable _dataTable;
		private volatile Exception _findDuplicatesException;
		private volatile Thread _findDuplicatesThread;
		private volatile WaitForm _waitForm;
		/// <summary>
		/// Progress text set by ParseDuplicates at each stage; the WaitForm reads it through
		/// ParseDuplicates_GetLabelMessageCallback.
		/// </summary>
		private volatile string _waitFormLabelMessageHandler;

		/// <summary>
		/// True only while MainForm_Load restores the auto-sizing menu items; both auto-sizing
		/// Click handlers return at once while it is set.
		/// </summary>
		private bool _disableEvents;

		#endregion

		#region Constructors

		/// <summary>
		///   Initializes a new instance of the <see cref="MainForm" /> class.
		/// </summary>
		/// <param name="programProvider">Contains information about this program.</param>
		/// <param name="profileProvider">Used to get the list of duplicate profiles from a data source.</param>
		/// <param name="findListMaximumProvider">Provides the default Find List Maximum.</param>
		/// <param name="findListFieldsProvider">Provides the default Find List Fields.</param>
		/// <param name="duplicateRecordCheckFormulaProvider">Provides the default Duplicate Record Check Formula</param>
		/// <param name="duplicateProvider">Provides the functionality to search for duplicates.</param>
		/// <param name="excludeDuplicatePairProvider">
		///   Used to add a duplicate pair to the list of known
		///   non-duplicates.
		/// </param>
		/// <param name="recordInfoProvider">
		///   Used to flag records as duplicates or to undo the current
		///   flag.
		/// </param>
		/// <param name="formulaInfoProvider">Used to validate formulas.</param>
		/// <param name="userPreferenceProvider">Used to get the connection timeout setting.</param>
		/// <param name="dataGridViewProvider">Used to export data.</param>
		/// <param name="priorityPreferenceProvider">Contains the Priority Preferences</param>
		public MainForm(IProgramProvider programProvider, IProfileProvider profileProvider, IFindListMaximumProvider findListMaximumProvider,
						IFindListFieldsProvider findListFieldsProvider, IDuplicateRecordCheckFormulaProvider duplicateRecordCheckFormulaProvider,
						IDuplicateProvider duplicateProvider, IExcludeDuplicatePairProvider excludeDuplicatePairProvider,
						IRecordInfoProvider recordInfoProvider, IFormulaInfoProvider formulaInfoProvider,
						IUserPreferenceProvider userPreferenceProvider, IConnectionInfoProvider connectionInfoProvider,
						IDataGridViewProvider dataGridViewProvider, IPriorityPreferenceProvider priorityPreferenceProvider)
		{
			// Controls must exist before InitializeForm at the end of the constructor rebinds
			// them.
			InitializeComponent();
			this._programProvider = programProvider;
			this._profileProvider = profileProvider;

			this._findListMaximumProvider = findListMaximumProvider;
			this._findListFieldsProvider = findListFieldsProvider;
			this._duplicateRecordCheckFormulaProvider = duplicateRecordCheckFormulaProvider;

			this._duplicateProvider = duplicateProvider;
			this._excludeDuplicatePairProvider = excludeDuplicatePairProvider;

			this._recordInfoProvider = recordInfoProvider;
			this._formulaInfoProvider = formulaInfoProvider;

			this._userPreferenceProvider = userPreferenceProvider;

			this._connectionInfoProvider = connectionInfoProvider;
			this._dataGridViewProvider = dataGridViewProvider;

			this._priorityPreferenceProvider = priorityPreferenceProvider;

			// The connection info is read once, after the provider has been stored.
			this._connectionInfo = this._connectionInfoProvider.GetItem();

			// Runs last because it reads through the providers assigned above.
			this.InitializeForm();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Also read by profile export, which stores this text as ConnectionStatus.
		/// </summary>
		public string StatusLabelText
		{
			get => this.toolStripStatusLabel1.Text;
			set => this.toolStripStatusLabel1.Text = value;
		}

		/// <summary>
		/// True means a change to the foreign-characters check box comes from the user and may show
		/// the slowness warning. Profile loading clears it around its own assignment, and
		/// InitializeForm sets it true at the end of setup.
		/// </summary>
		public bool ManualCheckboxClick { get; set; }

		#endregion

		#region Methods

		#region Event Handlers

		/// <summary>
		/// Stretches the three multiline boxes to the details panel's right edge less a 10 pixel
		/// margin; with a panel 778 wide and a box at X 176 the width becomes 778 - 176 - 10 = 592.
		/// </summary>
		private void MainForm_Resize(object sender, EventArgs e)
		{
			this.textBoxFindListFields.Width = this.panelProfileDetails.Width - this.textBoxFindListFields.Location.X - 10;
			this.textBoxDuplicateRecordCheckFormula.Width = this.panelProfileDetails.Width - this.textBoxDuplicateRecordCheckFormula.Location.X - 10;
			this.textBoxDuplicateRecordFilterFormula.Width = this.panelProfileDetails.Width - this.textBoxDuplicateRecordFilterFormula.Location.X - 10;
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Collapses the current match-key node and greys its text, so groups already handled stand
		/// out in the tree.
		/// </summary>
		private void DisableCurrentDuplicateMatchKey()
		{
			var level = 1;
			if (this._priorityPreferenceProvider.GetItem().IsEnabled)
				level = 2;

			var selectedNode = this.treeViewResults.SelectedNode;
			// An ID leaf sits one level below its match key, so its Parent is the key node.
			var matchKeyNode = (selectedNode.Level == level) ? selectedNode : selectedNode.Parent;

			// Parent is null when the root node is selected, and then nothing is changed.
			if (matchKeyNode == null) return;

			matchKeyNode.Collapse();
			matchKeyNode.ForeColor = SystemColors.GrayText;
		}

		/// <summary>
		/// Closing goes through MainForm_FormClosing, which may prompt and cancel.
		/// </summary>
		private void exitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// The known non-duplicates list is shown modally and shares this form's providers.
		/// </summary>
		private void knownNonDuplicatesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (ExcludeDuplicateForm excludeDuplicateForm =
				new ExcludeDuplicateForm(this._excludeDuplicatePairProvider, this._recordInfoProvider, this._dataGridViewProvider))
				excludeDuplicateForm.ShowDialog(this);
		}

		/// <summary>
		/// BatchMergeForm.IsOpened keeps to one modeless batch window; it receives the batch list
		/// and this form.
		/// </summary>
		private void batchListToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (BatchMergeForm.IsOpened) return;

			var batchMergeForm = new BatchMergeForm(this._batchMergeDuplicatePairs, this, this._recordInfoProvider);
			batchMergeForm.Show(this);
		}

		#endregion

		#region Files

		/// <summary>
		/// Shows the About dialog with the program title and version from the program provider.
		/// </summary>
		private void aboutIDupeFinderToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var about = new ZENLELIX.Core.Windows.Dialogs.About();
			var program = this._programProvider.GetItem();
			// WindowInteropHelper takes a WPF window, so the About dialog is a WPF window; setting
			// Owner to this form's handle makes the WinForms window its owner. The helper is not
			// kept because only the assignment matters.
			new WindowInteropHelper(about) { Owner = Handle };
			about.ApplicationName = program.Title;
			about.ApplicationVersion = program.Version;
			about.ShowDialog();
		}

		#endregion

		#region Profile

		/// <summary>
		/// The text is switched first because Rebind_PanelProfileDetails reads the new collapse
		/// state from it to decide whether to add or remove the panel height.
		/// </summary>
		private void linkLabelProfile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			this.linkLabelProfile.Text = this.IsPanelProfileDetailsCollapsed ? ExpandedText : CollapsedText;
			this.Rebind_PanelProfileDetails();
		}

		/// <summary>
		/// Starts a new profile. It is also reached from Save as and Import, which keep the current
		/// field values instead of blanking them.
		/// </summary>
		private void newToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (!this.CancelDialogUnsavedChanges()) return;

			if (this.IsPanelProfileDetailsCollapsed)
			{
				// EventArgs.Empty cast with as gives null here, which is harmless because the link
				// handler ignores its arguments.
				this.linkLabelProfile_LinkClicked(sender, EventArgs.Empty as LinkLabelLinkClickedEventArgs);
				// Cancel uses this flag to collapse the panel again.
				this._collapsedPanelProfileDetails = true;
			}

			// Clearing the items leaves the typed name with no SelectedItem, which is what makes
			// buttonProfileSave_Click take its Add branch.
			this.comboBoxProfile.Items.Clear();
			// The Simple style lets the user type a new profile name. textBoxesProfile_TextChanged
			// ignores combo changes only while the style is DropDownList.
			this.comboBoxProfile.DropDownStyle = ComboBoxStyle.Simple;
			this.comboBoxProfile.Enabled = true;
			this.comboBoxProfile.Text = string.Empty;
			this.comboBoxProfile.Focus();
			// A ToolStripItem's ToString returns its Text, so only the New menu item blanks the
			// fields; Save as passes a button and Import passes its own menu item, so their values
			// stay.
			if (sender.ToString() == "&New")
			{
				this.textBoxFindListMaximum.Text = "0";
				this.textBoxFindListFields.Text = string.Empty;
				this.textBoxDuplicateRecordCheckFormula.Text = string.Empty;
				this.textBoxDuplicateRecordFilterFormula.Text = string.Empty;
				this.checkBoxCheckForForeignCharacters.Checked = false;
			}

			// The assignments above raise TextChanged, which enables Save, so Save is turned off
			// again here; it comes back once the user changes a field or types a name.
			this.buttonProfileSave.Enabled = false;
			this.buttonProfileCancel.Enabled = true;

			this.linkLabelProfile.Enabled = false;
			this.newToolStripMenuItem.Enabled = false;
			this.editToolStripMenuItem.Enabled = false;
			this.deleteToolStripMenuItem.Enabled = false;

			// After the profile menu items are disabled, the link label and all detail inputs are
			// enabled again, because Rebind_PanelProfile disables them when no profiles exist,
			// which is the case when the first profile is being created.
			this.linkLabelProfile.Enabled = true;
			this.buttonFind.Enabled = true;
			this.textBoxFindListMaximum.Enabled = true;
			this.textBoxFindListFields.Enabled = true;
			this.textBoxDuplicateRecordCheckFormula.Enabled = true;
			this.checkBoxCheckForForeignCharacters.Enabled = true;
			this.textBoxDuplicateRecordFilterFormula.Enabled = true;
			this.buttonProfileDefault.Enabled = true;
		}

		/// <summary>
		/// Edit needs a selected profile. The combo is locked so neither the name nor the selection
		/// can change during the edit, and Save and Cancel are enabled at once.
		/// </summary>
		private void editToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (this.comboBoxProfile.SelectedIndex < 0)
			{
				MessageBox.Show("Please select a profile to edit first!", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			if (this.IsPanelProfileDetailsCollapsed)
			{
				this.linkLabelProfile_LinkClicked(sender, EventArgs.Empty as LinkLabelLinkClickedEventArgs);
				this._collapsedPanelProfileDetails = true;
			}

			this.comboBoxProfile.Enabled = false;

			this.buttonProfileSave.Enabled = true;
			this.buttonProfileCancel.Enabled = true;

			this.linkLabelProfile.Enabled = false;
			this.newToolStripMenuItem.Enabled = false;
			this.editToolStripMenuItem.Enabled = false;
			this.deleteToolStripMenuItem.Enabled = false;
		}

		/// <summary>
		/// Deletes the selected profile after a Yes/No confirmation; No leaves everything
		/// unchanged.
		/// </summary>
		private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var selectedProfile = this.comboBoxProfile.SelectedItem as IProfile;
			if (selectedProfile == null)
			{
				MessageBox.Show("Please select a profile to delete first!", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			if (MessageBox.Show($"Are you sure you want to delete this profile \"{this.comboBoxProfile.Text}\"?", "Delete profile", MessageBoxButtons.YesNo,
								MessageBoxIcon.Question) == DialogResult.No) return;

			// Rebind_PanelProfile is called without a profile, and after it clears the items the
			// old selection is gone, so it falls back to the first remaining profile.
			this._doNotShowUnsavedDialog = true;
			this._profileProvider.Delete(selectedProfile);
			this.Rebind_PanelProfile();
			this._doNotShowUnsavedDialog = false;
		}

		/// <summary>
		/// Saves the detail fields either as an update to the selected profile or as a new one,
		/// then rebinds the combo to that profile.
		/// </summary>
		private void buttonProfileSave_Click(object sender, EventArgs e)
		{
			if (!this.Validate_DuplicateProfileFields()) return;

			this._doNotShowUnsavedDialog = true;

			// int.Parse cannot fail here because Validate_DuplicateProfileFields has already
			// checked the text with int.TryParse.
			var findListMaximum = int.Parse(this.textBoxFindListMaximum.Text);
			var findListFields = this.textBoxFindListFields.Text;

			var duplicateRecordCheckFormula = this.textBoxDuplicateRecordCheckFormula.Text;
			var duplicateRecordFilterFormula = this.textBoxDuplicateRecordFilterFormula.Text;
			// The foreign-characters option is stored as the string "Y" or "N", and loading
			// compares it with "Y" without regard to case.
			var checkForForeignCharacters = this.checkBoxCheckForForeignCharacters.Checked ? "Y" : "N";
			var profile = new Zenlelix.IdupeFinder.Domain.Settings.CProfile
							   {
								   Name = this.comboBoxProfile.Text,
								   Settings = new CSettings
											  {
												  FindListMaximum = findListMaximum,
												  FindListFields = findListFields,
												  DuplicateRecordCheckFormula = duplicateRecordCheckFormula,
												  DuplicateRecordFilterFormula = duplicateRecordFilterFormula,
												  CheckForForeignCharacters = checkForForeignCharacters
											  }
							   };

			// A selected item exists only when editing, since New clears the combo's items; the
			// update keeps the existing SequenceNumber.
			if (this.comboBoxProfile.SelectedItem is IProfile selectedProfile)
			{
				profile.SequenceNumber = selectedProfile.SequenceNumber;
				this._profileProvider.Update(profile);
			}
			else
			{
				// Add returns the new sequence number, which is put on a local copy so
				// Rebind_PanelProfile can find and select the stored profile by number.
				var sequenceNumber = this._profileProvider.Add(profile);

				selectedProfile = new Zenlelix.IdupeFinder.Domain.Settings.CProfile
								  {
									  SequenceNumber = sequenceNumber,
									  Name = this.comboBoxProfile.Text,
									  Settings = new CSettings
												 {
													 FindListMaximum = findListMaximum,
													 FindListFields = findListFields,
													 DuplicateRecordCheckFormula = duplicateRecordCheckFormula,
													 DuplicateRecordFilterFormula = duplicateRecordFilterFormula,
													 CheckForForeignCharacters = checkForForeignCharacters
												 }
								  };
			}

			// Rebinding reselects the profile, and the selection handler reloads the fields and
			// disables Save and Cancel.
			this.Rebind_PanelProfile(selectedProfile);
			this._doNotShowUnsavedDialog = false;

			// Restores Save as, which turns itself off when pressed.
			this.buttonProfileSaveAs.Enabled = true;
		}

		/// <summary>
		/// Save as is New with the current values kept: this button is the sender, so its ToString
		/// is not "&amp;New" and the fields are not blanked.
		/// </summary>
		private void buttonProfileSaveAs_Click(object sender, EventArgs e)
		{
			this.buttonProfileSaveAs.Enabled = false;
			this.newToolStripMenuItem_Click(sender, e);
		}

		/// <summary>
		/// Fills the fields with the provider defaults, with the filter formula emptied and the
		/// foreign-characters option off.
		/// </summary>
		private void buttonProfileDefault_Click(object sender, EventArgs e)
		{
			var maximum = this._findListMaximumProvider.GetItem();
			var fields = this._findListFieldsProvider.GetItem();
			var formula = this._duplicateRecordCheckFormulaProvider.GetItem();
			// Strips the converter function name from the default formula. The "dbo." form is
			// checked first so the longer match wins.
			if (formula.ToUpper().Contains(("dbo." + this._duplicateProvider.ForeignCharacterConverterFunctionName).ToUpper()))
			{
				// The first match of the function name, found case-insensitively, is removed from
				// the original text and any arguments stay; for a function named F, "dbo.F(x)"
				// becomes "(x)".
				var index = formula.ToUpper().IndexOf(("dbo." + this._duplicateProvider.ForeignCharacterConverterFunctionName).ToUpper(), StringComparison.Ordinal);
				formula = formula.Substring(0, index) + formula.Substring(index + ("dbo." + this._duplicateProvider.ForeignCharacterConverterFunctionName).Length);
			}
			else if (formula.ToUpper().Contains(this._duplicateProvider.ForeignCharacterConverterFunctionName.ToUpper()))
			{
				var index = formula.ToUpper().IndexOf(this._duplicateProvider.ForeignCharacterConverterFunctionName.ToUpper(), StringComparison.Ordinal);
				formula = formula.Substring(0, index) + formula.Substring(index + this._duplicateProvider.ForeignCharacterConverterFunctionName.Length);
			}

			this.textBoxFindListMaximum.Text = maximum.ToString(CultureInfo.InvariantCulture);
			this.textBoxFindListFields.Text = fields;
			this.textBoxDuplicateRecordCheckFormula.Text = formula;
			// Clearing the check box raises CheckedChanged, which enables Save and Cancel even
			// when the text values match what was already there.
			this.textBoxDuplicateRecordFilterFormula.Text = string.Empty;
			this.checkBoxCheckForForeignCharacters.Checked = false;
		}

		#endregion

		#region Merge

		/// <summary>
		/// Records the selected pair as a known non-duplicate, then moves the grid selection and
		/// possibly the tree selection forward.
		/// </summary>
		private void buttonAddToExcludeList_Click(object sender, EventArgs e)
		{
			// The current cursor is kept so the finally block can restore it, also on the early
			// return below.
			var cursor = Cursors.Default;
			try
			{
				cursor = Cursor.Current;
				Cursor = Cursors.WaitCursor;

				var contactId = (string) this.comboBoxDuplicateId.SelectedValue;
				var reciprocalContactId = (string) this.comboBoxMergeToId.SelectedValue;
				if (string.IsNullOrEmpty(contactId) || string.IsNullOrEmpty(reciprocalContactId))
				{
					MessageBox.Show(this, "Please select a duplicate first.", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				IDuplicatePair parameter = new CDuplicatePair
										   {
											   ContactId = contactId,
											   ReciprocalContactId = reciprocalContactId
										   };
				this._excludeDuplicatePairProvider.Add(parameter);
				MessageBox.Show(this, $"Known Non-Duplicates updated with:\nContact Id: {contactId}\nReciprocal Contact Id: {reciprocalContactId}", "",
								MessageBoxButtons.OK, MessageBoxIcon.Information);

				var comboBoxDuplicateIdItemCount = this.comboBoxDuplicateId.Items.Count;
				// With a group of two rows, both are deselected, so
				// GoToNextMatchOrDuplicateMatchKey finds no selected row and moves on to the next
				// match key.
				if ((comboBoxDuplicateIdItemCount == 2) && (this.dataGridViewResults.Rows.Count == 2))
				{
					this.dataGridViewResults.Rows[0].Selected = false;
					this.dataGridViewResults.Rows[1].Selected = false;
				}
				else if (comboBoxDuplicateIdItemCount == this.dataGridViewResults.Rows.Count)
				{
					for (var i = 0; i < this.dataGridViewResults.Rows.Count; i++)
						this.dataGridViewResults.Rows[i].Selected = false;
					this.dataGridViewResults.Rows[this.comboBoxDuplicateId.SelectedIndex].Selected = true;
					if (this.comboBoxDuplicateId.Items.Count > this.comboBoxDuplicateId.SelectedIndex + 1)
						this.comboBoxDuplicateId.SelectedIndex++;
				}

				// Moves one grid row down, or to the next match key when the last row is selected.
				this.GoToNextMatchOrDuplicateMatchKey();
			}
			finally
			{
				Cursor = cursor;
			}
		}

		/// <summary>
		/// Exports _dataTable, the complete search result, rather than the filtered grid view.
		/// </summary>
		private void buttonExport_Click(object sender, EventArgs e)
		{
			_dataGridViewProvider.ExportToFile(this, this._dataTable);
		}

		/// <summary>
		/// Runs a search for the current detail fields, then builds the tree and grid from the
		/// result.
		/// </summary>
		private void buttonFind_Click(object sender, EventArgs e)
		{
			if (!this.Validate_DuplicateProfileFields()) return;

			try
			{
				Cursor.Current = Cursors.WaitCursor;

				// Unbinding both ID combos before Rebind_MergeActions disables the exclude and
				// batch buttons while a new search runs.
				this.comboBoxDuplicateId.DataSource = null;
				this.comboBoxMergeToId.DataSource = null;
				this.Rebind_MergeActions();

				var connectionTimeout = this._userPreferenceProvider.GetItem().ConnectionTimeout;
				// Timeouts below 15 seconds are raised to 15, the same floor as the Options menu.
				if (connectionTimeout < 15)
					connectionTimeout = 15;

				// The WaitForm is stored in the shared field so the worker's finally block can set
				// CancelWait on it.
				using (this._waitForm = new WaitForm
										{
											ConnectionTimeout = connectionTimeout
										})
				{
					this._findDuplicatesException = null;
					// A background thread does not keep the process alive if the window closes
					// while a search runs.
					this._findDuplicatesThread = new Thread(this.FindDuplicates)
												 {
													 IsBackground = true
												 };
					this._findDuplicatesThread.Start();
					// Blocks here until the WaitForm closes.
					this._waitForm.ShowDialog(this);
					// When CancelWait is true after the dialog returns, the thread is aborted and
					// the reference dropped.
					if (this._findDuplicatesThread != null && this._waitForm.CancelWait)
					{
						this._findDuplicatesThread.Abort();
						this._findDuplicatesThread = null;
					}

					this._waitForm = null;
				}

				// A SqlException whose message holds either timeout phrase gets a definite timeout
				// message; any other failure gets the more tentative "may have occurred" text.
				if (this._findDuplicatesException != null)
				{
					var message = string.Empty;
					if (this._findDuplicatesException is System.Data.SqlClient.SqlException)
						if (this._findDuplicatesException.Message.ToLower().Contains("Timeout expired".ToLower()) ||
							this._findDuplicatesException.Message.ToLower().Contains(("The timeout period elapsed prior to completion of the operation or " +
																					  "the server is not responding").ToLower()))
							message = "A timeout error has occurred. " +
									  "Try changing the Duplicate Profile setting to optimize the search performance.";
					if (string.IsNullOrEmpty(message))
						message = "A timeout error may have occurred. " +
								  "Try changing the Duplicate Profile setting to optimize the search performance.";
					using (ExceptionForm exceptionForm = new ExceptionForm(this._findDuplicatesException, message))
						exceptionForm.ShowDialog(this);
					this._findDuplicatesException = null;
				}

				// Parsing runs even after a failure; FindDuplicates clears _dataTable first, so
				// ParseDuplicates then skips building the tree.
				this.ParseDuplicates_Thread();
			}
			finally
			{
				// The shared fields are reset even if showing the error throws.
				this._findDuplicatesException = null;
				this._findDuplicatesThread = null;
				this._waitForm = null;
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Loads the IDs of the selected match key into the grid filter and both ID combos.
		/// </summary>
		private void treeViewResults_AfterSelect(object sender, TreeViewEventArgs e)
		{
			this.comboBoxDuplicateId.DataSource = null;
			this.comboBoxMergeToId.DataSource = null;

			var level = 1;
			if (this._priorityPreferenceProvider.GetItem().IsEnabled)
				level = 2;

			var selectedNode = e.Node;
			// The root, and the priority nodes when grouping is on, have no match key, so they
			// only leave the combos empty.
			if (selectedNode.Level < level) return;

			// The grid's source is a DataView only after a parse; before the first search this
			// returns.
			var dataView = this.dataGridViewResults.DataSource as DataView;
			if (dataView == null) return;

			var dataTable = dataView.Table;

			var matchKeyNode = (selectedNode.Level == level) ? selectedNode : selectedNode.Parent;
			var dupMatchKey = (string) matchKeyNode.Tag;
			// Single quotes are doubled for the filter expression, so a key O'Neil becomes
			// 'O''Neil'.
			dataView.RowFilter = $"{this._duplicateProvider.DupMatchKey} = '{dupMatchKey.Replace("'", "''")}'";

			// IDs come from the whole table in row order, compared ignoring case as in
			// ParseDuplicates.
			var ids = dataTable.Rows.Cast<DataRow>()
							   .Where(r => ((string) r[this._duplicateProvider.DupMatchKey]).Equals(dupMatchKey, StringComparison.CurrentCultureIgnoreCase))
							   .Select(r => (string) r["ID"]).ToList();
			// A separate list is needed because two combos bound to one list share its currency
			// manager and would always show the same item.
			var mergeIds = ids.ToList();

			this.comboBoxDuplicateId.DataSource = ids;
			this.comboBoxMergeToId.DataSource = mergeIds;
			// With at least two IDs, the second becomes the duplicate and the first the merge
			// target; IDs [A, B, C] give duplicate B and merge to A.
			if (ids.Count > 0 && mergeIds.Count > 1)
			{
				this.comboBoxDuplicateId.SelectedIndex = 1;
				this.comboBoxMergeToId.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Keeps the two IDs distinct: when both combos show the same ID, the merge combo moves to
		/// its first other ID.
		/// </summary>
		private void comboBoxDuplicateId_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.Rebind_MergeActions();

			var duplicateId = this.comboBoxDuplicateId.SelectedValue as string;
			if (string.IsNullOrEmpty(duplicateId)) return;

			var mergeId = this.comboBoxMergeToId.SelectedValue as string;
			if (string.IsNullOrEmpty(mergeId)) return;

			if (!duplicateId.Equals(mergeId, StringComparison.CurrentCultureIgnoreCase)) return;

			foreach (var item in this.comboBoxMergeToId.Items)
			{
				if (!(item is string itemId) || string.IsNullOrEmpty(itemId)) continue;
				if (itemId.Equals(mergeId, StringComparison.CurrentCultureIgnoreCase)) continue;

				this.comboBoxMergeToId.SelectedItem = item;
				break;
			}
		}

		/// <summary>
		/// Mirror of the duplicate combo handler: a clash moves the duplicate combo to its first ID
		/// that differs from the merge target.
		/// </summary>
		private void comboBoxMergeToId_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.Rebind_MergeActions();

			var duplicateId = this.comboBoxDuplicateId.SelectedValue as string;
			if (string.IsNullOrEmpty(duplicateId)) return;

			var mergeId = this.comboBoxMergeToId.SelectedValue as string;
			if (string.IsNullOrEmpty(mergeId)) return;

			if (!duplicateId.Equals(mergeId, StringComparison.CurrentCultureIgnoreCase)) return;

			foreach (var item in this.comboBoxDuplicateId.Items)
			{
				if (!(item is string itemId) || string.IsNullOrEmpty(itemId)) continue;
				if (itemId.Equals(mergeId, StringComparison.CurrentCultureIgnoreCase)) continue;

				this.comboBoxDuplicateId.SelectedItem = item;
				break;
			}
		}

		/// <summary>
		/// Swaps the two IDs by selecting each one in the other combo.
		/// </summary>
		private void buttonSwapId_Click(object sender, EventArgs e)
		{
			var duplicateId = this.comboBoxDuplicateId.SelectedValue as string;
			if (string.IsNullOrEmpty(duplicateId)) return;

			var mergeId = this.comboBoxMergeToId.SelectedValue as string;
			if (string.IsNullOrEmpty(mergeId)) return;

			// Setting the merge combo first makes its handler see a clash and briefly move the
			// duplicate combo; the second loop then sets the final value. From duplicate B and
			// merge A, the result is duplicate A and merge B.
			foreach (var item in this.comboBoxMergeToId.Items)
			{
				if (!(item is string itemId) || !itemId.Equals(duplicateId, StringComparison.CurrentCultureIgnoreCase)) continue;

				this.comboBoxMergeToId.SelectedItem = item;
				break;
			}

			foreach (var item in this.comboBoxDuplicateId.Items)
			{
				if (!(item is string itemId) || !itemId.Equals(mergeId, StringComparison.CurrentCultureIgnoreCase)) continue;

				this.comboBoxDuplicateId.SelectedItem = item;
				break;
			}
		}

		/// <summary>
		/// Enables the exclude and batch buttons only when both combos hold a non-empty ID;
		/// buttonMerge is not covered here, and its handler returns when either ID is empty.
		/// </summary>
		private void Rebind_MergeActions()
		{
			var isEnabled = true;

			var duplicateId = (string) this.comboBoxDuplicateId.SelectedValue;
			var mergeId = (string) this.comboBoxMergeToId.SelectedValue;
			if (string.IsNullOrEmpty(duplicateId) || string.IsNullOrEmpty(mergeId))
				isEnabled = false;

			this.buttonAddToExcludeList.Enabled = isEnabled;
			this.buttonAddToBatchList.Enabled = isEnabled;
		}

		/// <summary>
		/// Hands the selected pair to the MergeSingleDuplicateEvent handler, if one is subscribed,
		/// with this window hidden, then moves on to the next match key.
		/// </summary>
		private void buttonMerge_Click(object sender, EventArgs e)
		{
			var duplicateId = (string) this.comboBoxDuplicateId.SelectedValue;
			var reciprocalContactId = (string) this.comboBoxMergeToId.SelectedValue;
			if (string.IsNullOrEmpty(duplicateId) || string.IsNullOrEmpty(reciprocalContactId)) return;

			IDuplicatePair duplicatePair = new CDuplicatePair
										   {
											   ContactId = duplicateId,
											   ReciprocalContactId = reciprocalContactId
										   };

			this.Hide();
			MergeHandler.MergeSingleDuplicateEvent?.Invoke(this, duplicatePair);
			this.Show();

			this.GoToNextDuplicateMatchKey();
		}

		#endregion

		#region Menu

		#region Menu - File

		#endregion

		#region Menu - Profile

		/// <summary>
		/// Loads an XML profile file into the details as a new unsaved profile, named from the
		/// file's Name value.
		/// </summary>
		private void importToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (var dialog = new OpenFileDialog
								 {
									 Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*",
									 FilterIndex = 0,
									 RestoreDirectory = true
								 })
			{
				if (dialog.ShowDialog() != DialogResult.OK) return;

				using (Stream stream = dialog.OpenFile())
				{
					var xmlSerializer = new XmlSerializer(typeof(Zenlelix.IdupeFinder.Domain.Settings.CProfile));
					// Any file that does not deserialize into an IProfile leaves the form
					// unchanged.
					if (xmlSerializer.Deserialize(stream) is IProfile profile)
					{
						// Passing this menu item as sender puts the form into new-profile mode
						// without blanking the fields; setting the name afterwards raises
						// TextChanged in the Simple combo, which enables Save.
						this.newToolStripMenuItem_Click(sender, e);
						this.comboBoxProfile.Text = profile.Name;

						this.textBoxFindListMaximum.Text = profile.Settings.FindListMaximum.ToString(CultureInfo.InvariantCulture);
						this.textBoxFindListFields.Text = profile.Settings.FindListFields;
						this.textBoxDuplicateRecordCheckFormula.Text = profile.Settings.DuplicateRecordCheckFormula;
						this.textBoxDuplicateRecordFilterFormula.Text = profile.Settings.DuplicateRecordFilterFormula;
						this.checkBoxCheckForForeignCharacters.Checked = profile.Settings.CheckForForeignCharacters.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
					}

					stream.Close();
				}
			}
		}

		#endregion

		#region Menu - Options

		/// <summary>
		/// Shows the connection timeout dialog starting from the stored value, raised to 15 seconds
		/// if lower.
		/// </summary>
		private void connectionTimeoutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var userPreference = this._userPreferenceProvider.GetItem();

			var connectionTimeout = userPreference.ConnectionTimeout;
			if (connectionTimeout < 15)
				connectionTimeout = 15;

			using (ConnectionTimeoutForm connectionTimeoutForm =
				new ConnectionTimeoutForm {ConnectionTimeout = connectionTimeout})
			{
				connectionTimeoutForm.ShowDialog(this);
				// Values below 15 seconds are not stored.
				if (connectionTimeoutForm.ConnectionTimeout >= 15)
				{
					userPreference.ConnectionTimeout = connectionTimeoutForm.ConnectionTimeout;
					this._userPreferenceProvider.Update(userPreference);

					this.Rebind_OptionsMenu();
				}
			}
		}

		/// <summary>
		/// Edits the priority preferences and refreshes the menu check mark.
		/// </summary>
		private void priorityGroupingToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (PriorityForm priorityForm = new PriorityForm(this._priorityPreferenceProvider))
			{
				priorityForm.ShowDialog(this);
				this.Rebind_OptionsMenu();
				// A change regroups the existing _dataTable into the tree again without running a
				// new search.
				if (priorityForm.HasChanges) this.ParseDuplicates_Thread();
			}
		}

		#endregion

		#region Menu - View

		#endregion

		#region Menu - Help

		#endregion

		#endregion

		#region Dialogs

		/// <summary>
		/// Returns true when the caller may go on. With Save and Cancel both disabled no edit is
		/// pending and it returns true without asking; otherwise Yes means discard and continue.
		/// </summary>
		private bool CancelDialogUnsavedChanges()
		{
			if (!this.buttonProfileSave.Enabled && !this.buttonProfileCancel.Enabled) return true;

			return MessageBox.Show($"The profile \"{this.comboBoxProfile.Text}\" has not been saved." +
								   "\nDo you want to continue?" +
								   "\n(Select \"Yes\" to ignore and continue)", "Update profile", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
				   DialogResult.Yes;
		}

		/// <summary>
		/// Returns true when the batch list is empty, or when the user agrees to continue; the
		/// count is worded "1 record" or "3 records".
		/// </summary>
		private bool CancelDialogUnsavedBatches()
		{
			if (this._batchMergeDuplicatePairs == null || !this._batchMergeDuplicatePairs.Any()) return true;

			return MessageBox.Show($"The Batch List is not empty ({this._batchMergeDuplicatePairs.Count} record" +
								   (this._batchMergeDuplicatePairs.Count > 1 ? "s" : "") + ").\nDo you want to continue?" +
								   "\n(Select \"Yes\" to ignore and continue)", "Update Batch List", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
				   DialogResult.Yes;
		}

		#endregion

		#region Control Settings

		/// <summary>
		/// Runs once from the constructor. The detail panel rebind runs first: the label starts at
		/// CollapsedText, so the panel shrinks from 251 to 251 - 215 = 36 pixels.
		/// </summary>
		private void InitializeForm()
		{
			this._batchMergeDuplicatePairs = new List<IDuplicatePair>();

			var program = this._programProvider.GetItem();
			this.Text = program.Title;
			this.aboutIDupeFinderToolStripMenuItem.Text = $"&About {program.Title}";

			this.Rebind_PanelProfileDetails();
			this.Rebind_PanelProfile();

			// Both ID combos are empty at this point, so the exclude and batch buttons start
			// disabled.
			this.Rebind_MergeActions();

			this.Rebind_OptionsMenu();

			this.Rebind_StatusLabelText();

			this.ManualCheckboxClick = true;
			// Export stays off until a parse leaves rows in the grid.
			buttonExport.Enabled = false;
		}

		/// <summary>
		/// Builds a line such as "System  (version: V, server: S.D, user name: U)  -  Title version
		/// X" from fresh provider reads.
		/// </summary>
		private void Rebind_StatusLabelText()
		{
			var connection = this._connectionInfoProvider.GetItem();
			var program = this._programProvider.GetItem();
			var userPreference = this._userPreferenceProvider.GetItem();

			this.StatusLabelText = $"{connection.SystemName}  (version: {connection.SystemVersion}" +
								  $", server: {connection.ServerName}.{connection.DatabaseName}" +
								  $", user name: {userPreference.UserName})" +
								  $"  -  {program.Title} version {program.Version}";
		}

		/// <summary>
		/// Shows the timeout with the same 15 second floor and mirrors the priority grouping flag
		/// as a check mark.
		/// </summary>
		private void Rebind_OptionsMenu()
		{
			var connectionTimeout = this._userPreferenceProvider.GetItem().ConnectionTimeout;
			if (connectionTimeout < 15)
				connectionTimeout = 15;

			this.connectionTimeoutToolStripMenuItem.Text = $"Connection Timeout: {connectionTimeout} seconds";

			var priorityPreference = this._priorityPreferenceProvider.GetItem();
			this.priorityGroupingToolStripMenuItem.Checked = priorityPreference.IsEnabled;
		}

		/// <summary>
		/// Greys out the current match key and selects its next sibling, whose AfterSelect reloads
		/// the grid and combos; on the last sibling the selection stays.
		/// </summary>
		private void GoToNextDuplicateMatchKey()
		{
			this.DisableCurrentDuplicateMatchKey();

			var level = 1;
			if (this._priorityPreferenceProvider.GetItem().IsEnabled)
				level = 2;

			var selectedNode = this.treeViewResults.SelectedNode;
			var matchKeyNode = (selectedNode.Level == level) ? selectedNode : selectedNode.Parent;
			var goToNode = matchKeyNode.NextNode;

			if (goToNode == null) return;

			this.treeViewResults.SelectedNode = goToNode;
			this.treeViewResults.Focus();
		}

		/// <summary>
		/// Moves the grid selection one row down inside the current group; with no selected row, or
		/// once the last row is selected, it selects the next match key without greying the current
		/// one. With 3 rows and row 2 selected, i is 3, not below 3, so the tree moves on.
		/// </summary>
		private void GoToNextMatchOrDuplicateMatchKey()
		{
			var lastSelectedRow = this.dataGridViewResults.SelectedRows.Cast<DataGridViewRow>().LastOrDefault();
			if (lastSelectedRow != null)
			{
				var n = this.dataGridViewResults.Rows.Count;
				var i = lastSelectedRow.Index + 1;
				if (i < n)
				{
					this.dataGridViewResults.Rows[i - 1].Selected = false;
					this.dataGridViewResults.Rows[i].Selected = true;
					return;
				}
			}

			var level = 1;
			if (this._priorityPreferenceProvider.GetItem().IsEnabled)
				level = 2;

			var selectedNode = this.treeViewResults.SelectedNode;
			var matchKeyNode = (selectedNode.Level == level) ? selectedNode : selectedNode.Parent;
			var goToNode = matchKeyNode.NextNode;

			if (goToNode == null) return;

			this.treeViewResults.SelectedNode = goToNode;
			this.treeViewResults.Focus();
		}

		/// <summary>
		/// The link label's text is the collapse state.
		/// </summary>
		private bool IsPanelProfileDetailsCollapsed => this.linkLabelProfile.Text.Equals(CollapsedText);

		/// <summary>
		/// Adds the details panel's height when expanding or subtracts it when collapsing, toggles
		/// visibility and stretches the text boxes; collapsed 36 becomes 36 + 215 = 251.
		/// </summary>
		private void Rebind_PanelProfileDetails()
		{
			this.panelProfile.Height += this.panelProfileDetails.Height * (this.IsPanelProfileDetailsCollapsed ? -1 : 1);
			this.panelProfileDetails.Visible = !this.IsPanelProfileDetailsCollapsed;

			this.MainForm_Resize(this, EventArgs.Empty);
		}

		/// <summary>
		/// Discards edits by rebinding the combo to the stored profile, which reloads its values
		/// into the fields.
		/// </summary>
		private void buttonProfileCancel_Click(object sender, EventArgs e)
		{
			this._doNotShowUnsavedDialog = true;

			// After New the combo has no items, so the last loaded profile in _selectedProfile is
			// used.
			var profile = (this.comboBoxProfile.SelectedItem as IProfile) ?? this._selectedProfile;
			this.Rebind_PanelProfile(profile);

			// Collapses the panel again only if New or Edit expanded it.
			if (this._collapsedPanelProfileDetails)
			{
				if (!this.IsPanelProfileDetailsCollapsed)
					this.linkLabelProfile_LinkClicked(sender, EventArgs.Empty as LinkLabelLinkClickedEventArgs);

				this._collapsedPanelProfileDetails = false;
			}

			this._doNotShowUnsavedDialog = false;

			// Restores Save as, which turns itself off when pressed.
			this.buttonProfileSaveAs.Enabled = true;
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised only when a pair is actually added to the batch list.
		/// </summary>
		public event AddToBatchListEventHandler AddToBatchListEvent;

		#region Event Subscriptions

		/// <summary>
		/// Stores the selected profile, window bounds and splitter position, then asks about
		/// pending profile edits and batch pairs.
		/// </summary>
		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (this._selectedProfile != null)
				Properties.Settings.Default.SelectedProfileSequenceNumber = this._selectedProfile.SequenceNumber;

			// Settings are saved before the prompts, so they are written even when closing is then
			// cancelled. MainForm_Load restores them only once RuntimeCount is non-zero.
			Properties.Settings.Default.RuntimeCount += 1;
			Properties.Settings.Default.SplitContainerResultsSplitDistance = this.splitContainerResults.SplitterDistance;
			if (this.FormBorderStyle != FormBorderStyle.SizableToolWindow)
			{
				// RestoreBounds supplies the normal bounds while the window is maximized or
				// minimized.
				Properties.Settings.Default.WindowLocation = (this.WindowState == FormWindowState.Normal) ? this.Location : this.RestoreBounds.Location;
				Properties.Settings.Default.WindowSize = (this.WindowState == FormWindowState.Normal) ? this.Size : this.RestoreBounds.Size;
			}
			else
			{
				Properties.Settings.Default.SizableToolWindowLocation = (this.WindowState == FormWindowState.Normal) ? this.Location : this.RestoreBounds.Location;
				Properties.Settings.Default.SizableToolWindowSize = (this.WindowState == FormWindowState.Normal) ? this.Size : this.RestoreBounds.Size;
			}

			Properties.Settings.Default.Save();

			e.Cancel = !this.CancelDialogUnsavedChanges();
			if (e.Cancel) return;

			// Declining to drop the batch list keeps the window open and shows the batch list
			// window, unless it is already open.
			e.Cancel = !this.CancelDialogUnsavedBatches();
			if (e.Cancel) this.batchListToolStripMenuItem_Click(sender, EventArgs.Empty);
		}

		public delegate void AddToBatchListEventHandler(object sender, EventArgs e);

		/// <summary>
		/// Adds the selected pair to the batch list, then moves on to the next match key whether or
		/// not the pair was new.
		/// </summary>
		private void buttonAddToBatchList_Click(object sender, EventArgs e)
		{
			var contactId = (string) this.comboBoxDuplicateId.SelectedValue;
			var reciprocalContactId = (string) this.comboBoxMergeToId.SelectedValue;
			if (string.IsNullOrEmpty(contactId) || string.IsNullOrEmpty(reciprocalContactId)) return;
			var item = new CDuplicatePair {ContactId = contactId, ReciprocalContactId = reciprocalContactId};
			// A pair is skipped when it already exists in either direction, so with (A, B)
			// present, adding (B, A) does nothing; IDs are compared here with ==, which is
			// case-sensitive.
			var duplicatePairWithSameContactAndReciprocalContact =
				this._batchMergeDuplicatePairs.Any(d => d.ContactId == contactId && d.ReciprocalContactId == reciprocalContactId);
			var duplicatePairWithSameReciprocalContactAndContact =
				this._batchMergeDuplicatePairs.Any(d => d.ContactId == reciprocalContactId && d.ReciprocalContactId == contactId);
			if (!duplicatePairWithSameContactAndReciprocalContact && !duplicatePairWithSameReciprocalContactAndContact)
			{
				this._batchMergeDuplicatePairs.Add(item);

				this.AddToBatchListEvent?.Invoke(this, EventArgs.Empty);
			}

			this.GoToNextDuplicateMatchKey();
		}

		/// <summary>
		/// Loads the newly selected profile into the detail fields, or puts the previous selection
		/// back when the user keeps unsaved edits.
		/// </summary>
		private void comboBoxProfile_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this._comboBoxProfileSelectedIndexChangedLock) return;

			if (!this._doNotShowUnsavedDialog && this._selectedProfile != null && !this.CancelDialogUnsavedChanges())
			{
				this._comboBoxProfileSelectedIndexChangedLock = true;
				this.comboBoxProfile.SelectedItem = this._selectedProfile;
				this._comboBoxProfileSelectedIndexChangedLock = false;
				return;
			}

			var profile = this.comboBoxProfile.SelectedItem as IProfile;
			// No selection, as in an empty list, leaves blank fields with a maximum of 0.
			if (profile == null)
			{
				this.textBoxFindListMaximum.Text = "0";
				this.textBoxFindListFields.Text = string.Empty;
				this.textBoxDuplicateRecordCheckFormula.Text = string.Empty;
				this.textBoxDuplicateRecordFilterFormula.Text = string.Empty;
				this.checkBoxCheckForForeignCharacters.Checked = false;
				return;
			}

			this.textBoxFindListMaximum.Text = profile.Settings.FindListMaximum.ToString(CultureInfo.InvariantCulture);
			this.textBoxFindListFields.Text = profile.Settings.FindListFields;
			this.textBoxDuplicateRecordCheckFormula.Text = profile.Settings.DuplicateRecordCheckFormula;
			this.textBoxDuplicateRecordFilterFormula.Text = profile.Settings.DuplicateRecordFilterFormula;
			// Cleared so that loading a stored "Y" does not show the slowness warning meant for
			// the user's own click.
			this.ManualCheckboxClick = false;
			this.checkBoxCheckForForeignCharacters.Checked = profile.Settings.CheckForForeignCharacters.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
			this.ManualCheckboxClick = true;

			// Each assignment above raised TextChanged or CheckedChanged and enabled Save and
			// Cancel, so both are turned off after loading.
			this.buttonProfileSave.Enabled = false;
			this.buttonProfileCancel.Enabled = false;

			this._selectedProfile = this.comboBoxProfile.SelectedItem as IProfile;
		}

		/// <summary>
		/// Passes a null sender, which the link handler does not read.
		/// </summary>
		private void MakePanelProfileDetailsExpanded()
		{
			if (this.IsPanelProfileDetailsCollapsed) this.linkLabelProfile_LinkClicked(null, EventArgs.Empty as LinkLabelLinkClickedEventArgs);
		}

		/// <summary>
		/// Checks the detail fields in screen order; the first failure shows a warning, expands the
		/// panel and focuses the field.
		/// </summary>
		private bool Validate_DuplicateProfileFields()
		{
			var errorMessage = string.Empty;
			// Any text int.TryParse accepts passes, including negative values.
			if (string.IsNullOrEmpty(this.textBoxFindListMaximum.Text) || !int.TryParse(this.textBoxFindListMaximum.Text, out var _))
			{
				errorMessage = "Find List Maximum is not a valid number.";
				MessageBox.Show(this, errorMessage, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				this.MakePanelProfileDetailsExpanded();
				this.textBoxFindListMaximum.Focus();
				this.textBoxFindListMaximum.SelectAll();
				return false;
			}

			if (string.IsNullOrEmpty(this.textBoxFindListFields.Text))
			{
				errorMessage = "Find List Fields cannot be blank.";
				MessageBox.Show(this, errorMessage, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				this.MakePanelProfileDetailsExpanded();
				this.textBoxFindListFields.Focus();
				return false;
			}

			// The formula provider fills errorMessage through ref when it rejects the text.
			if (!this._formulaInfoProvider.IsValidFindListFields(this.textBoxFindListFields.Text, ref errorMessage))
			{
				MessageBox.Show(this, errorMessage, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				this.MakePanelProfileDetailsExpanded();
				this.textBoxFindListFields.Focus();
				this.textBoxFindListFields.SelectAll();
				return false;
			}

			if (string.IsNullOrEmpty(this.textBoxDuplicateRecordCheckFormula.Text))
			{
				errorMessage = "Duplicate Record Check Formula cannot be blank.";
				MessageBox.Show(this, errorMessage, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				this.MakePanelProfileDetailsExpanded();
				this.textBoxDuplicateRecordCheckFormula.Focus();
				return false;
			}

			if (!this._formulaInfoProvider.IsValidDuplicateRecordCheckFormula(this.textBoxDuplicateRecordCheckFormula.Text, ref errorMessage))
			{
				MessageBox.Show(this, errorMessage, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				this.MakePanelProfileDetailsExpanded();
				this.textBoxDuplicateRecordCheckFormula.Focus();
				this.textBoxDuplicateRecordCheckFormula.SelectAll();
				return false;
			}

			// The filter formula has no blank check of its own; only the provider decides whether
			// empty text is valid.
			if (!this._formulaInfoProvider.IsValidDuplicateRecordFilterFormula(this.textBoxDuplicateRecordFilterFormula.Text, ref errorMessage))
			{
				MessageBox.Show(this, errorMessage, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				this.MakePanelProfileDetailsExpanded();
				this.textBoxDuplicateRecordFilterFormula.Focus();
				this.textBoxDuplicateRecordFilterFormula.SelectAll();
				return false;
			}

			return true;
		}

		/// <summary>
		/// Shared by the detail text boxes and the profile combo. Combo text changes from selecting
		/// in DropDownList style are ignored, but typing a name in the Simple style used by New
		/// counts as an edit.
		/// </summary>
		private void textBoxesProfile_TextChanged(object sender, EventArgs e)
		{
			if ((ReferenceEquals(this.comboBoxProfile, sender)) && (this.comboBoxProfile.DropDownStyle == ComboBoxStyle.DropDownList)) return;

			this.buttonProfileSave.Enabled = true;
			this.buttonProfileCancel.Enabled = true;
		}

		/// <summary>
		/// Makes Ctrl+A select all text, which multiline WinForms text boxes do not do on their
		/// own.
		/// </summary>
		private void textBoxesProfile_KeyDown(object sender, KeyEventArgs e)
		{
			if (!(sender is TextBox textBox)) return;
			if (e.Modifiers != Keys.Control || e.KeyCode != Keys.A) return;

			e.Handled = true;
			textBox.SelectAll();
		}

		/// <summary>
		/// Warns only when the user checks the box, and marks the profile as edited on every
		/// change.
		/// </summary>
		private void checkBoxCheckForForeignCharacters_CheckedChanged(object sender, EventArgs e)
		{
			if (this.checkBoxCheckForForeignCharacters.Checked && this.ManualCheckboxClick)
			{
				MessageBox.Show("This selection may cause searching for duplicates to take an\n" +
								"unusually long time. You may want to consider changing the timeout setting.\n\n" +
								"Please refer to the User Guide.", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			this.buttonProfileSave.Enabled = true;
			this.buttonProfileCancel.Enabled = true;
		}

		#endregion

		#endregion

		#region Other Events

		/// <summary>
		/// Rebuilds the profile combo from the provider in DropDownList style and selects a profile
		/// by sequence number.
		/// </summary>
		private void Rebind_PanelProfile(IProfile selectedProfile = null)
		{
			this.comboBoxProfile.Items.Clear();
			this.comboBoxProfile.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxProfile.Enabled = true;
			this.comboBoxProfile.DisplayMember = "Name";
			this.comboBoxProfile.ValueMember = "SequenceNumber";

			var profiles = this._profileProvider.GetList();

			foreach (var profile in profiles)
				this.comboBoxProfile.Items.Add(profile);

			this.linkLabelProfile.Enabled = true;
			this.newToolStripMenuItem.Enabled = true;
			this.editToolStripMenuItem.Enabled = true;
			this.deleteToolStripMenuItem.Enabled = true;

			// Items.Clear above left SelectedItem null, so without an argument no match is found
			// and the first profile is selected below.
			var selectedProfileInstance = selectedProfile ?? this.comboBoxProfile.SelectedItem as IProfile;
			if (selectedProfileInstance != null)
			{
				foreach (var profile in this.comboBoxProfile.Items)
				{
					var item = profile as IProfile;
					// The loop stops at the first item that is not an IProfile.
					if (item == null) break;

					if (item.SequenceNumber != selectedProfileInstance.SequenceNumber) continue;

					this.comboBoxProfile.SelectedItem = item;
					break;
				}
			}

			if ((this.comboBoxProfile.SelectedIndex < 0) && (this.comboBoxProfile.Items.Count > 0))
				this.comboBoxProfile.SelectedIndex = 0;

			// Turned off after the selection handler has reloaded the fields.
			this.buttonProfileSave.Enabled = false;
			this.buttonProfileCancel.Enabled = false;

			// With no profiles, every profile control except New is disabled.
			var enabled = this.comboBoxProfile.Items.Count > 0;
			this.editToolStripMenuItem.Enabled = enabled;
			this.deleteToolStripMenuItem.Enabled = enabled;
			this.comboBoxProfile.Enabled = enabled;
			this.linkLabelProfile.Enabled = enabled;
			this.buttonFind.Enabled = enabled;
			this.textBoxFindListMaximum.Enabled = enabled;
			this.textBoxFindListFields.Enabled = enabled;
			this.textBoxDuplicateRecordCheckFormula.Enabled = enabled;
			this.checkBoxCheckForForeignCharacters.Enabled = enabled;
			this.textBoxDuplicateRecordFilterFormula.Enabled = enabled;
			this.buttonProfileDefault.Enabled = enabled;
		}

		#region Thread

		/// <summary>
		/// Runs on a worker thread, so it reads the profile text boxes through Invoke on the UI
		/// thread. Any failure is stored in _findDuplicatesException instead of thrown, and the
		/// finally block always sets CancelWait so the modal WaitForm closes even when Find throws.
		/// </summary>
		private void FindDuplicates()
		{
			try
			{
				// Cleared first so a failed search leaves nothing for ParseDuplicates to parse.
				this._dataTable = null;
				// The worker cannot touch controls directly, so the fields are read on the UI
				// thread through Invoke.
				var profileSettings = (CSettings)this.Invoke(new Func<CSettings>(() => new CSettings
									  {
										  FindListMaximum = int.Parse(this.textBoxFindListMaximum.Text),
										  FindListFields = this.textBoxFindListFields.Text,
										  DuplicateRecordCheckFormula = this.textBoxDuplicateRecordCheckFormula.Text,
										  DuplicateRecordFilterFormula = this.textBoxDuplicateRecordFilterFormula.Text,
										  CheckForForeignCharacters = this.checkBoxCheckForForeignCharacters.Checked ? "Y" : "N"
									  }));

				var dataSet = this._duplicateProvider.Find(profileSettings);

				// Only the first table of the returned DataSet is used.
				this._dataTable = dataSet.Tables[0];
			}
			catch (Exception e)
			{
				this._findDuplicatesException = e;
			}
			finally
			{
				if (this._waitForm != null)
					this._waitForm.CancelWait = true;
			}
		}

		/// <summary>
		/// Returns the latest progress text; ParseDuplicates_Thread hands this method to the
		/// WaitForm as GetLabelMessageHandler.
		/// </summary>
		private string ParseDuplicates_GetLabelMessageCallback()
		{
			return this._waitFormLabelMessageHandler;
		}

		/// <summary>
		/// Delegate types used to run control updates on the UI thread through Invoke.
		/// </summary>
		private delegate void CallbackParseDuplicates();

		private delegate TreeNode CallbackParseDuplicatesAddTreeNode(string text, TreeNode parent);

		private void ParseDuplicates_ClearTreeNode()
		{
			this.treeViewResults.Nodes.Clear();
		}

		/// <summary>
		/// A null parent adds a top-level node.
		/// </summary>
		private TreeNode ParseDuplicates_AddTreeNode(string text, TreeNode parent)
		{
			if (parent != null)
				return parent.Nodes.Add(text);
			return this.treeViewResults.Nodes.Add(text);
		}

		/// <summary>
		/// Binds a new DataView over the full table and hides the match-key and priority-date
		/// columns. The filter keeps only rows with an empty ID until treeViewResults_AfterSelect
		/// replaces it with a match key.
		/// </summary>
		private void ParseDuplicates_RefreshGridView()
		{
			var dataView = new DataView(this._dataTable);
			this.dataGridViewResults.DataSource = dataView;
			foreach (DataGridViewColumn column in this.dataGridViewResults.Columns)
			{
				if (column.Name.Equals(this._duplicateProvider.DupMatchKey, StringComparison.CurrentCultureIgnoreCase) ||
					column.Name.Equals(this._duplicateProvider.DupPriorityDate, StringComparison.CurrentCultureIgnoreCase))
					column.Visible = false;
			}
			dataView.RowFilter = "ID = ''";
		}

		/// <summary>
		/// Expands the first non-empty collapsed group and selects its first child, whose
		/// AfterSelect fills the grid and combos.
		/// </summary>
		private void RefreshTreeView()
		{
			TreeNode expandNode = null;

			if (this.treeViewResults.Nodes.Count > 0)
			{
				if (this._priorityPreferenceProvider.GetItem().IsEnabled)
				{
					var gotSelectedNode = false;

					// With grouping on, the root's first three children are the Priority 1, 2 and
					// 3 nodes created in ParseDuplicates, checked in that order; only the first
					// expanded one provides the selection.
					var preferenceNode = this.treeViewResults.Nodes[0].Nodes[0];
					if (preferenceNode.Nodes.Count > 0 && !preferenceNode.IsExpanded)
					{
						preferenceNode.Expand();
						this.treeViewResults.SelectedNode = preferenceNode.FirstNode;
						this.treeViewResults.Focus();
						gotSelectedNode = true;
						expandNode = this.treeViewResults.SelectedNode;
					}

					preferenceNode = this.treeViewResults.Nodes[0].Nodes[1];
					if (preferenceNode.Nodes.Count > 0 && !preferenceNode.IsExpanded)
					{
						preferenceNode.Expand();
						if (!gotSelectedNode)
						{
							this.treeViewResults.SelectedNode = preferenceNode.FirstNode;
							this.treeViewResults.Focus();
							gotSelectedNode = true;
							expandNode = this.treeViewResults.SelectedNode;
						}
					}

					preferenceNode = this.treeViewResults.Nodes[0].Nodes[2];
					if (preferenceNode.Nodes.Count > 0 && !preferenceNode.IsExpanded)
					{
						preferenceNode.Expand();
						if (!gotSelectedNode)
						{
							this.treeViewResults.SelectedNode = preferenceNode.FirstNode;
							this.treeViewResults.Focus();
							expandNode = this.treeViewResults.SelectedNode;
						}
					}
				}
				else
				{
					var nonPreferenceNode = this.treeViewResults.Nodes[0];
					if (nonPreferenceNode.Nodes.Count > 0 && !nonPreferenceNode.IsExpanded)
					{
						nonPreferenceNode.Expand();
						this.treeViewResults.SelectedNode = nonPreferenceNode.FirstNode;
						this.treeViewResults.Focus();
						expandNode = this.treeViewResults.SelectedNode;
					}
				}
			}

			// Scrolls the selected node and each ancestor into view.
			while (expandNode != null)
			{
				expandNode.EnsureVisible();
				expandNode = expandNode.Parent;
			}
		}

		/// <summary>
		/// Runs after RefreshTreeView because the grid shows no rows under its initial filter until
		/// a match key has been selected.
		/// </summary>
		private void ParseDuplicates_RefreshExportButton()
		{
			this.buttonExport.Enabled = this.dataGridViewResults.Rows.Count > 0;
		}

		/// <summary>
		/// Runs on a worker thread and changes controls only through Invoke, posting stage messages
		/// with a 150 ms pause after most of them.
		/// </summary>
		private void ParseDuplicates()
		{
			try
			{
				this._waitFormLabelMessageHandler = "Parsing...";
				Thread.Sleep(150);

				var dataTable = this._dataTable;
				if (dataTable != null)
				{
					this.treeViewResults.Invoke(new CallbackParseDuplicates(this.ParseDuplicates_ClearTreeNode));

					// Distinct compares as the rows are later grouped, without case, so keys that
					// differ only in case share one node.
					var allMatches = dataTable.Rows.Cast<DataRow>().Select(r => (string) r[this._duplicateProvider.DupMatchKey]).Distinct(StringComparer.CurrentCultureIgnoreCase).ToList();

					this._waitFormLabelMessageHandler = $"Matching... {allMatches.Count} duplicate(s).";
					Thread.Sleep(150);

					var matchSequence = 0;
					var text = $"{allMatches.Count} duplicate(s) found.";
					// The root node reads, for example, "3 duplicate(s) found." and becomes the
					// parent of every match key when grouping is off.
					var rootTreeNode = (TreeNode) this.treeViewResults.Invoke(new CallbackParseDuplicatesAddTreeNode(this.ParseDuplicates_AddTreeNode), text, null);

					TreeNode priority1TreeNode = null;
					TreeNode priority2TreeNode = null;
					TreeNode priority3TreeNode = null;

					// Today is only a default; it is replaced whenever priority grouping is on.
					var priorityDate = DateTime.Today;
					var priorityPreference = this._priorityPreferenceProvider.GetItem();
					if (priorityPreference.IsEnabled)
					{
						// The reference is either the stored date or, for FixedDays, today minus
						// Days, so Days 30 gives today minus 30 days.
						priorityDate = priorityPreference.Date;
						if (priorityPreference.DateReference == EPriorityDateReference.FixedDays)
							priorityDate = DateTime.Today.AddDays(priorityPreference.Days * -1);

						// The date is written in the custom format MM/d/yyyy, month with two
						// digits and day without padding.
						var priorDate = priorityDate.ToString("MM/d/yyyy");
						var priority1Text = $"Priority 1: Records added since {priorDate} that match other records added since {priorDate}";
						var priority2Text = $"Priority 2: Records added since {priorDate} that match other records added before {priorDate}";
						var priority3Text = $"Priority 3: Records added before {priorDate} that match other records added before {priorDate}";

						priority1TreeNode = (TreeNode) this.treeViewResults.Invoke(new CallbackParseDuplicatesAddTreeNode(this.ParseDuplicates_AddTreeNode), priority1Text,
																				  rootTreeNode);
						priority2TreeNode = (TreeNode) this.treeViewResults.Invoke(new CallbackParseDuplicatesAddTreeNode(this.ParseDuplicates_AddTreeNode),
																					priority2Text, rootTreeNode);
						priority3TreeNode = (TreeNode) this.treeViewResults.Invoke(new CallbackParseDuplicatesAddTreeNode(this.ParseDuplicates_AddTreeNode),
																				   priority3Text, rootTreeNode);
					}

					// Each key scans the whole table again for its rows.
					foreach (var dupMatchKey in allMatches)
					{
						var rowsWithSameDupMatchKey = dataTable.Rows.Cast<DataRow>()
															   .Where(r =>
																		  ((string) r[this._duplicateProvider.DupMatchKey])
																		  .Equals(dupMatchKey, StringComparison.CurrentCultureIgnoreCase)).ToList();

						var activeIds = rowsWithSameDupMatchKey.Select(r => (string) r["ID"]).ToList();

						TreeNode parentTreeNode;
						// All rows on or after the priority date give Priority 1, all before it
						// give Priority 3, and a mix gives Priority 2; a group of two recent rows
						// and one older row lands in Priority 2.
						if (priorityPreference.IsEnabled)
							if (rowsWithSameDupMatchKey.Count(r => this.ParseDateTime(r[this._duplicateProvider.DupPriorityDate]) >= priorityDate) ==
								activeIds.Count)
								parentTreeNode = priority1TreeNode;
							else if (rowsWithSameDupMatchKey.Count(r => this.ParseDateTime(r[this._duplicateProvider.DupPriorityDate]) < priorityDate) ==
									 activeIds.Count)
								parentTreeNode = priority3TreeNode;
							else
								parentTreeNode = priority2TreeNode;
						else
							parentTreeNode = rootTreeNode;

						// The node text shows the key and its row count, such as "key (3)".
						text = $"{dupMatchKey} ({activeIds.Count})";
						var dupMatchKeyTreeNode = (TreeNode) this.treeViewResults.Invoke(new CallbackParseDuplicatesAddTreeNode(this.ParseDuplicates_AddTreeNode),
																						  text, parentTreeNode);
						// The raw key in Tag is what treeViewResults_AfterSelect filters the grid
						// by.
						dupMatchKeyTreeNode.Tag = dupMatchKey;
						// One leaf per ID under the match-key node.
						foreach (var activeId in activeIds)
							this.treeViewResults.Invoke(new CallbackParseDuplicatesAddTreeNode(this.ParseDuplicates_AddTreeNode), activeId, dupMatchKeyTreeNode);

						// Progress reads, for example, "Matching... 5/12".
						this._waitFormLabelMessageHandler = $"Matching... {++matchSequence}/{allMatches.Count}";
					}

					this._waitFormLabelMessageHandler = "Refreshing...";
					Thread.Sleep(150);

					this.dataGridViewResults.Invoke(new CallbackParseDuplicates(this.ParseDuplicates_RefreshGridView));

					this._waitFormLabelMessageHandler = "Expanding...";
					Thread.Sleep(150);

					this.treeViewResults.Invoke(new CallbackParseDuplicates(this.RefreshTreeView));

					this._waitFormLabelMessageHandler = "Preparing...";
					Thread.Sleep(150);

					this.buttonExport.Invoke(new CallbackParseDuplicates(this.ParseDuplicates_RefreshExportButton));
				}

				// Also reached when there is no table, so the wait dialog always gets a final
				// message.
				this._waitFormLabelMessageHandler = "Completing...";
			}
			catch (Exception e)
			{
				// Errors are kept for ParseDuplicates_Thread to show after the dialog closes.
				this._findDuplicatesException = e;
			}
			finally
			{
				if (this._waitForm != null)
					this._waitForm.CancelWait = true;
			}
		}

		/// <summary>
		/// Runs ParseDuplicates behind a WaitForm that has no cancel button, a fixed 60 second
		/// timeout and progress text from the callback, reusing the same shared thread and
		/// exception fields as the search.
		/// </summary>
		private void ParseDuplicates_Thread()
		{
			using (this._waitForm = new WaitForm
									{
										ConnectionTimeout = 60,
										HideEllipsisLabel = true,
										HideCancelButton = true,
										GetLabelMessageHandler = this.ParseDuplicates_GetLabelMessageCallback
									})
			{
				this._findDuplicatesException = null;
				this._findDuplicatesThread = new Thread(this.ParseDuplicates)
											 {
												 IsBackground = true
											 };
				this._findDuplicatesThread.Start();
				this._waitForm.ShowDialog(this);
				if (this._findDuplicatesThread != null && this._waitForm.CancelWait)
				{
					this._findDuplicatesThread.Abort();
					this._findDuplicatesThread = null;
				}

				this._waitForm = null;
			}

			if (this._findDuplicatesException != null)
			{
				// The parse stage shows the exception without a custom message.
				using (ExceptionForm exceptionForm = new ExceptionForm(this._findDuplicatesException))
					exceptionForm.ShowDialog(this);
				this._findDuplicatesException = null;
			}

			// Leaves focus on the tree so the selected match key can be moved with the keyboard.
			this.treeViewResults.Focus();
		}

		/// <summary>
		/// Anything that is not a DateTime, such as a DBNull from the database, becomes
		/// DateTime.MinValue and so counts as earlier than any priority date.
		/// </summary>
		private DateTime ParseDateTime(object value)
		{
			return value is DateTime ? (DateTime) value : DateTime.MinValue;
		}

		#endregion

		#region Export

		/// <summary>
		/// Writes the current detail fields, user preferences, priority preferences and option
		/// settings to an XML file.
		/// </summary>
		private void exportToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The maximum is checked before any file is chosen, so a bad value leaves no file.
			if (!int.TryParse(this.textBoxFindListMaximum.Text, out var findListMaximum))
			{
				MessageBox.Show(this, "Find List Maximum is not a valid number.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// With an empty combo text the suggested file name is profile.xml.
			var profileName = "profile";
			if (!string.IsNullOrEmpty(this.comboBoxProfile.Text))
				profileName = this.comboBoxProfile.Text;

			using (var dialog = new SaveFileDialog
								 {
									 FileName = $"{profileName}.xml",
									 Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*",
									 FilterIndex = 0,
									 RestoreDirectory = true
								 })
			{
				if (dialog.ShowDialog() != DialogResult.OK) return;

				using (Stream stream = dialog.OpenFile())
				{
					var findListFields = this.textBoxFindListFields.Text;
					var duplicateRecordCheckFormula = this.textBoxDuplicateRecordCheckFormula.Text;
					var duplicateRecordFilterFormula = this.textBoxDuplicateRecordFilterFormula.Text;
					var checkForForeignCharacters = this.checkBoxCheckForForeignCharacters.Checked ? "Y" : "N";

					var userPreference = this._userPreferenceProvider.GetItem();
					var priorityPreference = this._priorityPreferenceProvider.GetItem();

					CExportPreferences cExportPreferences = new CExportPreferences
															{
																ConnectionStatus = this.StatusLabelText,
																AllowColumnsAutoSizing = this.allowColumnsAutoSizingToolStripMenuItem.Checked,
																AllowRowsAutoSizing = this.allowRowsAutoSizingToolStripMenuItem.Checked,
																PriorityGrouping = this.priorityGroupingToolStripMenuItem.Checked,
																RuntimeCount = Properties.Settings.Default.RuntimeCount
															};

					// This is the CProfile nested in this form, not the Domain.Settings one that
					// Import reads. Its Name comes from the chosen file, so saving Test.xml stores
					// the name Test.
					var profile = new CProfile
								  {
									  Name = Path.GetFileNameWithoutExtension(dialog.FileName),
									  Settings = new CSettings
												 {
													 FindListMaximum = findListMaximum,
													 FindListFields = findListFields,
													 DuplicateRecordCheckFormula = duplicateRecordCheckFormula,
													 DuplicateRecordFilterFormula = duplicateRecordFilterFormula,
													 CheckForForeignCharacters = checkForForeignCharacters
												 },
									  SystemPreferences = cExportPreferences,
									  UserPreferences = new CUserPreference
														{
															ConnectionTimeout = userPreference.ConnectionTimeout,
															DSN = userPreference.DSN,
															Url = userPreference.Url,
															UserName = userPreference.UserName
														},
									  PriorityPreferences = new CPriorityPreference
															{
																IsEnabled = priorityPreference.IsEnabled,
																DateReference = priorityPreference.DateReference,
																Date = priorityPreference.Date,
																Days = priorityPreference.Days
															},
								  };
					// The serializer is built for the runtime type of the nested CProfile.
					var xmlSerializer = new XmlSerializer(profile.GetType());
					xmlSerializer.Serialize(stream, profile);
					stream.Close();
				}
			}
		}

		#endregion

		#region Options

		/// <summary>
		/// A snapshot of status text and menu options written only into exported profiles.
		/// </summary>
		public class CExportPreferences
		{
			public string ConnectionStatus { get; set; }

			public bool AllowColumnsAutoSizing { get; set; }

			public bool AllowRowsAutoSizing { get; set; }

			public bool PriorityGrouping { get; set; }

			public long RuntimeCount { get; set; }
		}

		/// <summary>
		/// The shape of an exported profile file: the detail settings plus user, priority and
		/// option preferences.
		/// </summary>
		public class CProfile
		{
			public string Name { get; set; }

			public CSettings Settings { get; set; }

			public CUserPreference UserPreferences { get; set; }

			public CPriorityPreference PriorityPreferences { get; set; }

			public CExportPreferences SystemPreferences { get; set; }
		}

		/// <summary>
		/// Turning an option off needs no confirmation; turning it on asks first. The regex takes
		/// the text between allow and AutoSizingToolStripMenuItem in the item's name, so
		/// allowColumnsAutoSizingToolStripMenuItem gives Columns.
		/// </summary>
		private bool ContinueWithAutoSizing(ToolStripMenuItem item)
		{
			if (item.Checked) return true;

			var regex = new Regex("(allow)(?<option>.*)(AutoSizingToolStripMenuItem)");
			var match = regex.Match(item.Name);
			var option = match.Groups["option"].Value;
			return MessageBox.Show($"Enabling {option} Auto Sizing may drastically slow down the search performance.\nDo you want to continue?",
								   "Allow Auto Sizing", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
		}

		/// <summary>
		/// Toggles column auto sizing, saves it to the settings and applies it to the grid.
		/// </summary>
		private void allowColumnsAutoSizingToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (this._disableEvents) return;
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				if (!this.ContinueWithAutoSizing(this.allowColumnsAutoSizingToolStripMenuItem)) return;

				// Checked is flipped here because the designer does not set CheckOnClick on these
				// items.
				this.allowColumnsAutoSizingToolStripMenuItem.Checked = !this.allowColumnsAutoSizingToolStripMenuItem.Checked;
				Properties.Settings.Default.AllowColumnsAutoSizing = this.allowColumnsAutoSizingToolStripMenuItem.Checked;
				Properties.Settings.Default.Save();
				this.dataGridViewResults.AutoSizeColumnsMode = (this.allowColumnsAutoSizingToolStripMenuItem.Checked)
																   ? DataGridViewAutoSizeColumnsMode.AllCells
																   : DataGridViewAutoSizeColumnsMode.None;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Toggles row auto sizing, saves it to the settings and applies it to the grid.
		/// </summary>
		private void allowRowsAutoSizingToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (this._disableEvents) return;
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				if (!this.ContinueWithAutoSizing(this.allowRowsAutoSizingToolStripMenuItem)) return;

				this.allowRowsAutoSizingToolStripMenuItem.Checked = !this.allowRowsAutoSizingToolStripMenuItem.Checked;
				Properties.Settings.Default.AllowRowsAutoSizing = this.allowRowsAutoSizingToolStripMenuItem.Checked;
				Properties.Settings.Default.Save();
				this.dataGridViewResults.AutoSizeRowsMode = (this.allowRowsAutoSizingToolStripMenuItem.Checked)
																? DataGridViewAutoSizeRowsMode.AllCells
																: DataGridViewAutoSizeRowsMode.None;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Restores the saved profile selection, window bounds, splitter and auto-sizing options;
		/// on the first run, with RuntimeCount still 0, the designer layout is kept.
		/// </summary>
		private void MainForm_Load(object sender, EventArgs e)
		{
			if (Properties.Settings.Default.RuntimeCount == 0) return;

			var selectedProfileSequenceNumber = Properties.Settings.Default.SelectedProfileSequenceNumber;
			// Selecting the stored profile runs the combo handler; no edit is pending yet, so it
			// loads the fields without prompting.
			if (selectedProfileSequenceNumber >= 0)
				foreach (var profile in this.comboBoxProfile.Items)
				{
					var item = profile as IProfile;
					if (item == null) continue;
					if (item.SequenceNumber != selectedProfileSequenceNumber) continue;

					this.comboBoxProfile.SelectedItem = profile;
					break;
				}

			if (this.FormBorderStyle != FormBorderStyle.SizableToolWindow)
			{
				this.Location = Properties.Settings.Default.WindowLocation;
				this.Size = Properties.Settings.Default.WindowSize;
			}
			else
			{
				// The static flag skips restoring tool-window bounds on the first Load in the
				// process; later instances restore them.
				if (_skipOnceSizableToolWindow)
				{
					_skipOnceSizableToolWindow = false;
				}
				else
				{
					// A zero X or Y coordinate, or a zero width or height, is treated as never
					// saved and leaves the current value.
					if (Properties.Settings.Default.SizableToolWindowLocation.X != 0)
						if (Properties.Settings.Default.SizableToolWindowLocation.Y != 0)
							this.Location = Properties.Settings.Default.SizableToolWindowLocation;

					if (Properties.Settings.Default.SizableToolWindowSize.Width != 0)
						if (Properties.Settings.Default.SizableToolWindowSize.Height != 0)
							this.Size = Properties.Settings.Default.SizableToolWindowSize;
				}
			}

			this.splitContainerResults.SplitterDistance = Properties.Settings.Default.SplitContainerResultsSplitDistance;

			// Set around these assignments so the auto-sizing Click handlers, which check it,
			// return at once.
			this._disableEvents = true;
			this.allowColumnsAutoSizingToolStripMenuItem.Checked = Properties.Settings.Default.AllowColumnsAutoSizing;
			this.allowRowsAutoSizingToolStripMenuItem.Checked = Properties.Settings.Default.AllowRowsAutoSizing;
			this.dataGridViewResults.AutoSizeColumnsMode = (this.allowColumnsAutoSizingToolStripMenuItem.Checked)
															   ? DataGridViewAutoSizeColumnsMode.AllCells
															   : DataGridViewAutoSizeColumnsMode.None;
			this.dataGridViewResults.AutoSizeRowsMode = (this.allowRowsAutoSizingToolStripMenuItem.Checked)
															? DataGridViewAutoSizeRowsMode.AllCells
															: DataGridViewAutoSizeRowsMode.None;
			this._disableEvents = false;

			// If the container can hold both the grid and the bottom panel, the splitter is placed
			// so the panel gets its full height; a height of 274 with a 110 panel gives a distance
			// of 164.
			if (this.splitContainerDuplicates.Height >= (this.dataGridViewResults.Height + this.panelResultsBottom.Height))
				this.splitContainerDuplicates.SplitterDistance = this.splitContainerDuplicates.Height - this.panelResultsBottom.Height;
		}

		/// <summary>
		/// Static, so it is shared by all MainForm instances in the process.
		/// </summary>
		private static bool _skipOnceSizableToolWindow = true;

		#endregion

		/// <summary>
		///   Shows the <see cref="IMainForm" /> as a modal dialog.
		/// </summary>
		DialogResult IMainForm.ShowDialog()
		{
			// The explicit interface method forwards to Form.ShowDialog, which shows this form
			// modally.
			return this.ShowDialog();
		}

		#endregion

		#endregion
	}
}
