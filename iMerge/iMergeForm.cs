/*
 * Prepares and runs iMerge's merges in the window's constructor. It points SQL at the given
 * connection string, caches product and server details in static properties and runs StartUp,
 * which must pass before the merge options and the static MergeHandler delegates are set. Merges
 * start from the merge button, a batch file or the Duplicate Finder. Each builds a Batch from
 * GetProperties, which copies the checkbox states into the one shared MergeProperties object, and
 * then goes through RunBatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Interop;
using iMerge.Actions;
using iMerge.Scripts;
using iMerge.Validations;
using Zenlelix.IdupeFinder.Application.Domain;
using Zenlelix.IdupeFinder.Application.Events;
using Zenlelix.IdupeFinder.Common;
using Zenlelix.IdupeFinder.Domain;

namespace iMerge
{
    /// <summary>
    /// iMerge's main window. Creating it checks the user and the database and prepares the
    /// database; a refusal tells the user why and disposes the window.
    /// </summary>
    public partial class iMergeForm : Form
    {
        #region Statics

        /// <summary>
        /// Static, so it outlives the window: the constructor shows it as the menu check, and the
        /// menu click writes it back.
        /// </summary>
        public static bool ShouldReportError { get; set; }
        public static string ZENLELIXProductName { get; private set; }
        public static string ZENLELIXProductVersion { get; private set; }
        public static string IMISVersion { get; private set; }
        public static string SqlServerVersion { get; private set; }
        public static string User { get; private set; }
        public static string UserCompany { get; private set; }
        public static string SqlServerName { get; private set; }
        public static string DatabaseName { get; private set; }
        public static string SqlServerLoginUser { get; private set; }

        #endregion

        /// <summary>
        /// One instance is shared by every Batch, MergeInstance and the stored procedure dialog;
        /// GetProperties changes it in place. It stays null when StartUp refuses.
        /// </summary>
        private readonly MergeProperties _properties;

        public iMergeForm(string connectionString, string oleDbConnectionString, string userName, bool isDebugMode)
        {
            InitializeComponent();
            // Must come first, because the iMergeInitialize queries below go through
            // SQL.SQLScalarQuery.
            SQL.ConnectionString = connectionString;

            ZENLELIXProductName = Application.ProductName;
            ZENLELIXProductVersion = Application.ProductVersion;
            User = userName;
            // Set before StartUp, which reads IMISVersion for the version major and for the
            // permission step.
            IMISVersion = iMergeInitialize.GetIMISVersion();
            SqlServerVersion = iMergeInitialize.GetSqlServerVersion();
            UserCompany = iMergeInitialize.GetUserCompany();
            SqlServerName = iMergeInitialize.GetSqlServerName();
            DatabaseName = iMergeInitialize.GetDatabaseName();
            SqlServerLoginUser = iMergeInitialize.GetSqlServerLoginUser();

            // On refusal the constructor stops after Dispose, so _properties, the MergeHandler
            // delegates and the labels are never set.
            if (!StartUp(connectionString, userName))
            {
                Dispose();
                return;
            }

            _properties = new MergeProperties
            {
                ConnectionString = connectionString,
                UserLogin = userName,
                DebugMode = isDebugMode,
                StoredProcedureSeries = new StoredProcedureSeries()
            };
            // Arguments run left to right, so GetProperties copies the checkbox states before
            // MergeInstance receives the same _properties object.
            MergeHandler.MergeSingleDuplicateEvent = (sender, pair) =>
                RunBatch(new Batch(GetProperties(), new MergeInstance(pair.ContactId, pair.ReciprocalContactId, _properties)));
            MergeHandler.MergeMultipleDuplicateEvent = MergeDuplicatePairs;

            reportErrorsToolStripMenuItem.Checked = ShouldReportError;
            labelStoredProcedures.Text = _properties.StoredProcedureSeries.Status;
            // With IMISVersion "20.1", DatabaseName "iMIS", SqlServerName "SRV1" and user
            // "MANAGER", this reads "iMIS 20.1 | iMIS on SRV1 | MANAGER".
            toolStripStatusLabel.Text = string.Format("iMIS {0} | {1} on {2} | {3}", IMISVersion, DatabaseName, SqlServerName, userName);
        }

        #region Start-up

        /// <summary>
        /// The checks and preparations a database needs before iMerge may merge in it.
        /// </summary>
        private static bool StartUp(string connectionString, string userName)
        {
            // The checks run in order. The first failure shows its reason and returns false, and
            // no later step runs.
            if (!iMergeInitialize.UserHasPermissions(userName))
            {
                MessageBox.Show(string.Format("The user {0} does not have the permissions iMerge needs. A user with a membership level of 4 or more is required.", userName),
                    "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Both values are filled by the call and used only in the refusal message.
            string imergeVersion = null, databaseVersion = null;
            if (!DbVersionQueries.IsThisVersionAllowedToRun(ref imergeVersion, ref databaseVersion))
            {
                MessageBox.Show(string.Format("This database was upgraded by iMerge {0}. Please install iMerge {0} or later; this is iMerge {1}.", databaseVersion, imergeVersion),
                    "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Keeps the part before the first dot: "20.1.3" gives "20". A null version gives "",
            // and splitting that yields one empty string.
            var versionMajor = (IMISVersion ?? string.Empty).Split('.')[0];
            // The || short-circuits, so permissions are not processed when the tables step fails.
            // An sa login made by the tables step is stored in
            // iMergeInitialize._superConnectionString and reused by the permissions step.
            if (!iMergeInitialize.ProcessRequiredTables(connectionString)
                || !iMergeInitialize.ProcessRequiredPermissions(connectionString, IMISVersion, userName))
            {
                MessageBox.Show("iMerge cannot run without its tables and permissions.", "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Only when CheckSp returns false is an sa connection ensured (reused if one exists)
            // and the scripts run with that elevated string.
            if (!new CheckStoredProcs().CheckSp(connectionString, userName, versionMajor))
            {
                if (!iMergeInitialize.InitializeSuperConnection(connectionString, userName))
                {
                    MessageBox.Show("iMerge cannot run without its stored procedures.", "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                DbScriptsQueries.Initialize(iMergeInitialize._superConnectionString, userName, versionMajor);
            }

            // Runs only after every check has passed.
            DbVersionQueries.Initialize(connectionString, userName, Application.ProductVersion, IMISVersion);
            return true;
        }

        #endregion

        #region Merging

        /// <summary>
        /// The merge options as the window shows them.
        /// </summary>
        private MergeProperties GetProperties()
        {
            // Writes into the shared object, so every batch or instance already holding
            // _properties sees these options too.
            _properties.FlowdownCompanyNameAddress = checkBoxFlowdown.Checked;
            _properties.MarkForDeletion = checkBoxMarkForDeletion.Checked;
            _properties.DeleteNameInformation = checkBoxDeleteNameInformation.Checked;
            _properties.MergeESeries = checkBoxMergeESeries.Checked;
            _properties.DoAdditionalTables = checkBoxAdditionalTables.Checked;
            return _properties;
        }

        private bool RunBatch(Batch batch)
        {
            batch.RunBatch();
            if (_properties.DebugMode)
            {
                Log.PrintMessages();
            }
            // Success needs both a completed run and no error.
            return batch.RunBatchCompleted && !batch.HasError;
        }

        /// <summary>
        /// Merges the Duplicate Finder's batch list; the pairs merged leave the list.
        /// </summary>
        private bool MergeDuplicatePairs(object sender, List<IDuplicatePair> duplicatePairs)
        {
            // The pairs come from the Duplicate Finder's list instead of the file dialog.
            var batch = new Batch(GetProperties()) { HasBatchFile = true };
            batch.ReadBatchData(duplicatePairs);
            var result = RunBatch(batch);
            // A pair leaves the list only when a completed merge has the same IDs in the same
            // direction. For example, completed merge DuplicateID "101", MergeToID "202" removes
            // pair (101, 202) but not (202, 101). The result is returned even if only some pairs
            // merged.
            duplicatePairs.RemoveAll(pair => batch.MergeQueueCompleted.Any(merge => merge.DuplicateID == pair.ContactId && merge.MergeToID == pair.ReciprocalContactId));
            return result;
        }

        private void buttonMerge_Click(object sender, EventArgs e)
        {
            // The IDs are trimmed but not checked here; empty boxes pass empty strings to
            // MergeInstance.
            RunBatch(new Batch(GetProperties(), new MergeInstance(textBoxDuplicateId.Text.Trim(), textBoxMergeToId.Text.Trim(), _properties)));
        }

        private void batchMergeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var batch = new Batch(GetProperties()) { HasBatchFile = true };
            // Runs only when the dialog reports a chosen batch.
            if (batch.ShowBatchFileDialog())
            {
                RunBatch(batch);
            }
        }

        #endregion

        #region Tools

        private void storedProceduresToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // GetProperties runs first, so the options are current before RunStoredProcedureAt is
            // read from the same object.
            SelectStoredProcForm.ShowStoredProcedureForm(GetProperties(), _properties.RunStoredProcedureAt);
            // The dialog disposes itself when it saves; Mono then leaves this window disabled.
            Enabled = true;
            // Refreshed because the dialog may have changed the stored procedure series.
            labelStoredProcedures.Text = _properties.StoredProcedureSeries.Status;
        }

        private void duplicateFinderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The using block disposes the Duplicate Finder form once its modal dialog closes.
            using (var duplicateFinder = CServiceLocator.GetInstance<IMainForm>())
            {
                duplicateFinder.ShowDialog();
            }
        }

        private void changeLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EditChangeLog.Run();
        }

        private void reportErrorsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShouldReportError = reportErrorsToolStripMenuItem.Checked;
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var about = new ZENLELIX.Core.Windows.Dialogs.About();
            // Makes this WinForms window the owner of the WPF About window, so the modal dialog
            // stays above it; the helper itself need not be kept.
            new WindowInteropHelper(about) { Owner = Handle };
            about.ApplicationName = ZENLELIXProductName;
            about.ApplicationVersion = ZENLELIXProductVersion;
            about.ShowDialog();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion
    }
}
