/*
 * Lets the user choose, for each of three merge stages, a stored procedure from the connected
 * database and the value for each of its parameters, and records the choice both in the shared
 * StoredProcedureSeries and as a row in System_Params. ShowStoredProcedureForm caches the
 * connection string and series in static fields, then shows the form modally. Load fills the
 * procedure list, and Shown picks the first stage that already has a procedure. Choosing a
 * procedure rebuilds the parameter grid from the system catalogs. Switching the stage radio
 * buttons saves the grid under the stage being left and loads the stage entered, and Save stores
 * the current stage and closes.
 */
using Zenlelix.IdupeFinder.Common;
using Zenlelix.IdupeFinder.Domain;
using Zenlelix.IdupeFinder.Scripts;

using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace iMerge
{
    public partial class SelectStoredProcForm : Form
    {
        #region Constructor and Member Variables
        /// <summary>
        /// The open dialog, reached by the static Shown handler and by GenerateProcedure; each call
        /// to ShowStoredProcedureForm replaces it.
        /// </summary>
        static SelectStoredProcForm _mainForm;
        /// <summary>
        /// Holds one procedure slot per stage; Save, Remove and the Shown handler read and write
        /// these slots directly.
        /// </summary>
        static StoredProcedureSeries _storedProcedureSeries;

        /// <summary>
        /// Used when a procedure is tested and when settings are written or removed; the catalog
        /// queries in onLoad and in the grid rebuild do not pass it.
        /// </summary>
        static string _connectionString;
        /// <summary>
        /// Backs the grid's Parameter and Type columns and is replaced whenever the selected
        /// procedure changes, so row indexes in the grid and in this table stay in step.
        /// </summary>
        static DataTable _dt;

        /// <summary>
        /// The stage that the Save button writes to; each radio handler updates it when its button
        /// becomes checked.
        /// </summary>
        static StoredProcedure.WHEN _when;

        /// <summary>
        /// Only DeleteNameInformation is read, to decide whether the duplicate ID warning may show.
        /// </summary>
        MergeProperties properties;

        private static readonly NLog.Logger _nlogger = NLog.LogManager.GetCurrentClassLogger();

        public SelectStoredProcForm(MergeProperties properties)
        {
            this.properties = properties;
            InitializeComponent();
        }

        #endregion

        #region General Form Handling

        /// <summary>
        /// The static fields are set before the form is built, because onLoad and the Shown handler
        /// read them; the form is disposed once ShowDialog returns.
        /// </summary>
        public static void ShowStoredProcedureForm(MergeProperties properties, StoredProcedure.WHEN when)
        {
            _connectionString = properties.ConnectionString;
            _storedProcedureSeries = properties.StoredProcedureSeries;

            _mainForm = new SelectStoredProcForm(properties);
            _mainForm.Shown += mainForm_Shown;
            _mainForm.ShowDialog();
            _mainForm.Dispose();
        }
        
        /// <summary>
        /// Runs after onLoad has filled the procedure list, which PopulateProcedure needs in order
        /// to find a stored name. Stages are tried in the order pre-merge, beginning, end, and the
        /// first that holds a procedure is opened; when none does, pre-merge opens with an empty
        /// grid.
        /// </summary>
        private static void mainForm_Shown(object sender, EventArgs e)
        {
            if (_storedProcedureSeries.SPPre != null)
            {
                _mainForm.PopulateProcedure(_storedProcedureSeries.SPPre);
                // Checking the button raises its CheckedChanged handler, which also sets _when and
                // loads the same procedure.
                _mainForm.rblPreMerge.Checked = true;
                _when = StoredProcedure.WHEN.PREMERGE;
            }
            else if (_storedProcedureSeries.SPBeginning != null)
            {
                _mainForm.PopulateProcedure(_storedProcedureSeries.SPBeginning);
                _mainForm.rblBeginning.Checked = true;
                _when = StoredProcedure.WHEN.BEGINNING;
            }
            else if (_storedProcedureSeries.SPEnd != null)
            {
                _mainForm.PopulateProcedure(_storedProcedureSeries.SPEnd);
                _mainForm.rblEnd.Checked = true;
                _when = StoredProcedure.WHEN.END;
            }
            else
            { 
                _mainForm.rblPreMerge.Checked = true;
                _when = StoredProcedure.WHEN.PREMERGE;
            }
        }

        #endregion
        #region Event Handling

        /// <summary>
        /// The list always starts with "None". The query keeps only procedures whose names do not
        /// begin with DT_ and that have at least two syscolumns entries with xtype 167.
        /// </summary>
        public void onLoad(object sender, EventArgs e)
        {
            comboBox1.Items.Add("None");
            // Load list of Procedures in our comboBox1
            string qryString = "SELECT so.name from (sysobjects so inner join syscolumns sc on sc.id=so.id) where so.xtype='P' and sc.xtype = 167 and substring(so.name, 1, 3) <> 'DT_' group by so.name having count(so.name) >= 2 order by so.name";

            DataTable dt = SQL.SQLQuery(qryString, null);

            foreach (DataRow row in dt.Rows)
            {
                comboBox1.Items.Add(row[0]);
            }

            // Selecting index 0 raises SelectedValueChanged, which leaves the grid empty for
            // "None".
            comboBox1.SelectedIndex = 0;
        }

        /// <summary>
        /// Rebuilds the grid for the chosen procedure: two bound columns, Parameter (index 0) and
        /// Type (index 1), come from _dt, and an unbound Value column is added after them at index
        /// 2, which every other handler addresses by that index.
        /// </summary>
        private void comboBox1_SelectedValueChanged(object sender, EventArgs e)
        {
            // Pull the parameters for that procedure into our grid view.
            string name = (string)comboBox1.SelectedItem;
            // Unbinding and clearing the old columns first stops the previous procedure's rows and
            // its Value column from surviving into the new layout.
            _dt = new DataTable();
            dataGridView1.DataSource = _dt;
            dataGridView1.Columns.Clear();
            if (name == "None")
            {
                return;
            }

            // prep grid view
            _dt = new DataTable();
            // Parameter and Type together form the primary key, so a second catalog row with the
            // same name and type would make Rows.Add throw.
            DataColumn[] keyCol = new DataColumn[2];

            DataColumn column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "Parameter";
            _dt.Columns.Add(column);
            keyCol[0] = column;

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "Type";
            _dt.Columns.Add(column);
            keyCol[1] = column;


            DataGridViewComboBoxColumn comboBox = new DataGridViewComboBoxColumn();
            comboBox.Name = "Value";

            _dt.PrimaryKey = keyCol;

            dataGridView1.DataSource = _dt;

            comboBox.Items.Add("{Merge To ID}");
            comboBox.Items.Add("{Duplicate ID}");

            dataGridView1.Columns.Add(comboBox);
            dataGridView1.Update();

            SqlParameter[] parameters = {
                                            new SqlParameter("@name", name) { SqlDbType = SqlDbType.VarChar, Size=128 },
                                        };

            // Lists the name and type name of every column that syscolumns records for the named
            // procedure, which here are read as its parameters.
            string query = "SELECT sc.name as ParamName, st.name as ParamType from (sysobjects so inner join syscolumns sc on sc.id=so.id) inner join systypes st on st.xusertype=sc.xusertype where so.xtype='P' and so.name=@name";

            DataTable dt = SQL.SQLQuery(query, parameters);

            foreach (DataRow row in dt.Rows)
            {
                _dt.Rows.Add(new object[] { row[0], row[1] });
                // Each row added to the bound _dt appears as the last grid row, so index Count - 1
                // finds it; this holds because AllowUserToAddRows is false and no placeholder row
                // follows. A varchar parameter gets a drop-down offering the two ID placeholders,
                // and any other type gets a plain text cell.
                if ((row[1].ToString() == "varchar"))
                {
                    DataGridViewRow comboBoxRow = dataGridView1.Rows[_dt.Rows.Count - 1];
                    DataGridViewComboBoxCell comboBoxCell = new DataGridViewComboBoxCell();
                    comboBoxCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
                    comboBoxCell.Items.Add("{Duplicate ID}");
                    comboBoxCell.Items.Add("{Merge To ID}");
                    comboBoxRow.Cells[2] = comboBoxCell;
                }
                else
                {
                    DataGridViewRow comboBoxRow = dataGridView1.Rows[_dt.Rows.Count - 1];
                    DataGridViewTextBoxCell comboBoxCell = new DataGridViewTextBoxCell();
                    comboBoxRow.Cells[2] = comboBoxCell;
                }
            }

            dataGridView1.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
            dataGridView1.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
            // Value takes the width left over after the Parameter and Type columns are sized to
            // their contents.
            dataGridView1.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridView1.AutoResizeColumns();
        }
        /// <summary>
        /// Switches the Value drop-down to an editable style, so a varchar parameter can take typed
        /// text as well as the two placeholders.
        /// </summary>
        private void DataGridView1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (dataGridView1.CurrentCell.ColumnIndex == 2)
            {
                DataGridViewComboBoxEditingControl cb = e.Control as DataGridViewComboBoxEditingControl;
                if (cb != null)
                {
                    if (cb.DropDownStyle != ComboBoxStyle.DropDown)
                    {
                        cb.DropDownStyle = ComboBoxStyle.DropDown;
                    }
                }
            }
        }

        /// <summary>
        /// A combo cell only accepts values in its Items, so typed text is added at position 0 and
        /// then chosen, before the grid checks it. For example, typing "ABC" into a cell holding
        /// the two placeholders inserts "ABC" first and sets the cell to it. Empty text is left as
        /// is.
        /// </summary>
        private void DataGridView1_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex == 2 &&
                dataGridView1.CurrentCell is DataGridViewComboBoxCell)
            {
                try
                {
                    DataGridViewComboBoxCell cb = (DataGridViewComboBoxCell)dataGridView1.CurrentCell;
                    if (cb != null)
                    {
                        if (!cb.Items.Contains(e.FormattedValue) &&
                            !((string)e.FormattedValue == ""))
                        {
                            cb.Items.Insert(0, e.FormattedValue);
                            // A pending edit is committed before the value is set, so the edit and
                            // the assignment do not fight over the cell.
                            if (dataGridView1.IsCurrentCellDirty)
                            {
                                dataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
                            }
                            cb.Value = cb.Items[0];
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (!(ex is SqlException))
                    {
                        // SQL Exceptions are already being logged.
                        _nlogger.Error(ex.Message);
                    }
                    // Non-SQL errors are logged here, and every error is then thrown on to the
                    // grid.
                    throw ex;
                }
            }
        }

        private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            ValidateDuplicateIDUsage();
        }

        /// <summary>
        /// The warning shows only when DeleteNameInformation is set, the end stage is checked and
        /// at least one combo cell holds exactly "{Duplicate ID}"; text cells are never counted. It
        /// is checked again on each cell value change, including those made by PopulateProcedure.
        /// </summary>
        private void ValidateDuplicateIDUsage()
        {
            bool showWarning = false;
            if (properties.DeleteNameInformation && rblEnd.Checked)
            {
                foreach (DataGridViewRow row in dataGridView1.Rows)
                {
                    DataGridViewComboBoxCell dupeIDCell = row.Cells[2] as DataGridViewComboBoxCell;
                    if ((dupeIDCell != null) && (dupeIDCell.Value != null) && (dupeIDCell.Value.ToString() == "{Duplicate ID}"))   // this is a hard setting for dupe ID message
                    {
                        showWarning = true;
                    }
                }
            }
            DupeWarningPanel.Visible = showWarning;
        }

        /// <summary>
        /// Only closes; stages already written by switching radio buttons stay written.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Stores the grid under the current stage. On success the series refreshes its status and
        /// the dialog is closed by disposing it; on failure the dialog stays open so the user can
        /// correct values.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            if (SaveStoredProcedure(_when))
            {
                _storedProcedureSeries.SetStatus();
                _mainForm.Dispose();
            }
        }

        #endregion

        /// <summary>
        /// Leaving the whole grid read-only whenever a cell outside column 2 is entered keeps
        /// Parameter and Type fixed while Value stays editable.
        /// </summary>
        private void dataGridView1_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // only allow the third column (value) to be editable
            dataGridView1.ReadOnly = (e.ColumnIndex != 2);
        }

        /// <summary>
        /// The checked button loads its stage's stored procedure into the grid. The button that
        /// loses the check saves the grid under its own stage, and that result is ignored, so a
        /// failed save shows its message but does not stop the switch.
        /// </summary>
        private void rblPreMerge_CheckedChanged(object sender, EventArgs e)
        {
            // NOTE: this method will get called twice each time user switches menu items. 
            // Oncewhen we switch to the new tab and again when we switch off of the old tab.
            if (rblPreMerge.Checked)
            { 
                _when = StoredProcedure.WHEN.PREMERGE;
                PopulateProcedure(_storedProcedureSeries.SPPre);
            }
            else SaveStoredProcedure(StoredProcedure.WHEN.PREMERGE);
        }

        private void rblBeginning_CheckedChanged(object sender, EventArgs e)
        {
            // NOTE: this method will get called twice each time user switches menu items. 
            // Oncewhen we switch to the new tab and again when we switch off of the old tab.
            if (rblBeginning.Checked)
            {
                _when = StoredProcedure.WHEN.BEGINNING;
                PopulateProcedure(_storedProcedureSeries.SPBeginning);
            }
            else SaveStoredProcedure(StoredProcedure.WHEN.BEGINNING);
        }

        private void rblEnd_CheckedChanged(object sender, EventArgs e)
        {
            // NOTE: this method will get called twice each time user switches menu items. 
            // Once when we switch to the new tab and again when we switch off of the old tab.
            if (rblEnd.Checked)
            {
                _when = StoredProcedure.WHEN.END;
                PopulateProcedure(_storedProcedureSeries.SPEnd);
            }
            else SaveStoredProcedure(StoredProcedure.WHEN.END);
        }

        #region Populate Form.
        /// <summary>
        /// A null procedure clears the grid. Otherwise the stored name is selected, which rebuilds
        /// the grid from the database, and each stored parameter value is copied into the row whose
        /// Parameter matches its name; stored parameters with no matching row are skipped.
        /// </summary>
        private void PopulateProcedure(StoredProcedure procedure)
        {
            if (procedure == null)
            {
                // SelectedValueChanged does not fire when "None" is already selected, so the
                // handler is called directly to be sure the grid is emptied.
                comboBox1.SelectedIndex = 0;
                comboBox1_SelectedValueChanged(null, null);
                return;
            }
            if (!ValidateProcedure(procedure))
            {
                return;
            }
            foreach (Parameter item in procedure.Parameters)
            {
                foreach (DataGridViewRow row in dataGridView1.Rows)
                {// load up the params that were precoded into the table. As long as they exist.
                    string t = row.Cells[0].Value.ToString();
                    if (row.Cells[0].Value.ToString() == item.name)
                    {
                        // A null stored value leaves an empty cell, which GenerateProcedure later
                        // refuses on save.
                        if (item.value == null)
                        {
                            row.Cells[2].Value = "";
                            continue;
                        }
                        // Single quotes are stripped from the stored value, and the parameter
                        // object in the series is changed too, so "'ABC'" becomes "ABC".
                        item.value = item.value.Replace("'", "");
                        if (row.Cells[2] is DataGridViewComboBoxCell)
                        {
                            DataGridViewComboBoxCell cb = (DataGridViewComboBoxCell)row.Cells[2];
                            // The value must be in the cell's Items before it can be assigned, the
                            // same rule the validating handler follows.
                            if (!cb.Items.Contains(item.value))
                            {
                                cb.Items.Insert(0, item.value);

                            }
                            cb.Value = item.value;
                        }
                        else if (row.Cells[2] is DataGridViewTextBoxCell)
                        {
                            DataGridViewTextBoxCell txtb = (DataGridViewTextBoxCell)row.Cells[2];
                            txtb.Value = item.value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selecting the stored name here is what rebuilds the grid for it. A procedure with null
        /// Parameters is still selected, so its grid appears, but false keeps PopulateProcedure
        /// from filling values.
        /// </summary>
        private bool ValidateProcedure(StoredProcedure procedure)
        {
            if (string.IsNullOrEmpty(procedure.ProcedureName))
            {
                return false;
            }
            if (!comboBox1.Items.Contains(procedure.ProcedureName))
            {
                return false;
            }
            int index = comboBox1.Items.IndexOf(procedure.ProcedureName);
            comboBox1.SelectedIndex = index;
            if (procedure.Parameters == null)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region Handling Saves
        /// <summary>
        /// Clears the stage's slot in the series and deletes its System_Params row in one
        /// transaction. If the transaction does not complete or anything throws, the series is put
        /// back from the copy taken at the start and false is returned.
        /// </summary>
        private bool RemoveStoredProcedure(StoredProcedure.WHEN when, string connectionString)
        {
            // Copies of all three slots are taken before one of them is cleared, so a failed
            // delete can restore them.
            var series = new[] { _storedProcedureSeries.SPPre, _storedProcedureSeries.SPBeginning, _storedProcedureSeries.SPEnd };
            try
            {
                string removeStr = "";
                switch (when)
                {
                    case StoredProcedure.WHEN.PREMERGE:
                        _storedProcedureSeries.SPPre = null;
                        removeStr = string.Format("Delete from System_Params where ParameterName = '{0}'", "zenlelixActivityMergeModule.StoredProcedure_PreMerge");
                        break;
                    case StoredProcedure.WHEN.BEGINNING:
                        _storedProcedureSeries.SPBeginning = null;
                        removeStr = string.Format("Delete from System_Params where ParameterName = '{0}'", "zenlelixActivityMergeModule.StoredProcedure_Beginning");
                        break;
                    case StoredProcedure.WHEN.END:
                        _storedProcedureSeries.SPEnd = null;
                        removeStr = string.Format("Delete from System_Params where ParameterName = '{0}'", "zenlelixActivityMergeModule.StoredProcedure_End");
                        break;
                    default:
                        break;
                }
                SQL.BeginTransaction(connectionString);
                SQL.SQLNonQuery(removeStr);
                if (SQL.CompleteTransaction())
                    return true;
            }
            catch (Exception ex)
            {
                if (!(ex is SqlException))
                {
                    // SQL Exceptions are already being logged.
                    _nlogger.Error(ex.Message);
                }
                Log.AddError(ex.StackTrace);
                Console.WriteLine(ex.StackTrace);
                SQL.RollbackTransaction();
                MessageBox.Show("The stored procedure setting could not be removed.\n\n" + ex.Message, "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The setting is still stored, so the series keeps it too.
            _storedProcedureSeries.SPPre = series[0];
            _storedProcedureSeries.SPBeginning = series[1];
            _storedProcedureSeries.SPEnd = series[2];
            return false;
        }
        /// <summary>
        /// Doubles each single quote so the text fits inside a quoted SQL literal: O'Brien becomes
        /// O''Brien. Null stays null, and string.Format writes it as an empty literal.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// Replaces the stage's System_Params row by deleting it and inserting the procedure name
        /// as ShortValue and ProcedureSQL as LongValue; both statements run in one transaction, so
        /// a failure rolls back the delete as well. The stage key is picked from the procedure's
        /// own When.
        /// </summary>
        private bool SaveStoredProcedure(StoredProcedure sp, string connectionString)
        {
            try
            {
                string removeStr = "";
                string writeStr = "";
                string procedureName = EscapeSqlLiteral(sp.ProcedureName);
                string procedureSql = EscapeSqlLiteral(sp.ProcedureSQL);
                switch (sp.When)
                {
                    case StoredProcedure.WHEN.PREMERGE:
                        removeStr = string.Format("Delete from System_Params where ParameterName = '{0}'", "zenlelixActivityMergeModule.StoredProcedure_PreMerge");
                        writeStr = string.Format("Insert into System_Params (ParameterName, ShortValue, LongValue) Values ('{0}', '{1}', '{2}')", "zenlelixActivityMergeModule.StoredProcedure_PreMerge", procedureName, procedureSql);
                        break;
                    case StoredProcedure.WHEN.BEGINNING:
                        removeStr = string.Format("Delete from System_Params where ParameterName = '{0}'", "zenlelixActivityMergeModule.StoredProcedure_Beginning");
                        writeStr = string.Format("Insert into System_Params (ParameterName, ShortValue, LongValue) Values ('{0}', '{1}', '{2}')", "zenlelixActivityMergeModule.StoredProcedure_Beginning", procedureName, procedureSql);
                        break;
                    case StoredProcedure.WHEN.END:
                        removeStr = string.Format("Delete from System_Params where ParameterName = '{0}'", "zenlelixActivityMergeModule.StoredProcedure_End");
                        writeStr = string.Format("Insert into System_Params (ParameterName, ShortValue, LongValue) Values ('{0}', '{1}', '{2}')", "zenlelixActivityMergeModule.StoredProcedure_End", procedureName, procedureSql);
                        break;
                    default:
                        break;
                }
                // A stage outside the three known values writes nothing and counts as success.
                if (string.IsNullOrEmpty(removeStr) || string.IsNullOrEmpty(writeStr))
                {
                    return true;
                }
                SQL.BeginTransaction(connectionString);
                SQL.SQLNonQuery(removeStr);
                SQL.SQLNonQuery(writeStr);
                return SQL.CompleteTransaction();
            }
            catch (Exception ex)
            {
                if (!(ex is SqlException))
                {
                    // SQL Exceptions are already being logged.
                    _nlogger.Error(ex.Message);
                }
                Log.AddError(ex.StackTrace);
                Console.WriteLine(ex.StackTrace);
                SQL.RollbackTransaction();
                MessageBox.Show("The stored procedure could not be saved.\n\n" + ex.Message, "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// Returns false when the grid values fail the checks or the database refuses the change. A
        /// procedure that fails Test still returns true but is neither stored in the series nor
        /// written.
        /// </summary>
        private bool SaveStoredProcedure(StoredProcedure.WHEN when)
        {
            // GenerateProcedure has already shown its message when it returns null, so nothing
            // more is reported here.
            StoredProcedure sp = GenerateProcedure(when);
            if (sp == null)
            {
                return false;
            }

            // "None" is also what GenerateProcedure returns for a blank selection; it clears the
            // stage in both the series and the table.
            if (sp.ProcedureName == "None")
            {
                if (!RemoveStoredProcedure(when, _connectionString))
                    return false;
            }
            else if (sp.Test(_connectionString))
            {
                // The series takes the procedure only once the database holds it.
                if (!SaveStoredProcedure(sp, _connectionString))
                    return false;
                switch (when)
                {
                    case StoredProcedure.WHEN.PREMERGE:
                        _storedProcedureSeries.SPPre = sp;
                        break;
                    case StoredProcedure.WHEN.BEGINNING:
                        _storedProcedureSeries.SPBeginning = sp;
                        break;
                    case StoredProcedure.WHEN.END:
                        _storedProcedureSeries.SPEnd = sp;
                        break;
                    default:
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds a procedure from the current selection and grid rows for the given stage, or
        /// returns null after telling the user why. The "None" result carries no stage and no
        /// parameters.
        /// </summary>
        private StoredProcedure GenerateProcedure(StoredProcedure.WHEN when)
        {
            StoredProcedure sp = new StoredProcedure();

            // Read through _mainForm, the same instance as this form while the dialog is open.
            object o = _mainForm.comboBox1.SelectedItem;
            if (o == null || o.ToString() == "" || o.ToString().ToLower() == "none")
            {
                StoredProcedure spNone = new StoredProcedure();
                spNone.ProcedureName = "None";
                return spNone;
            }
            else
            {
                sp.ProcedureName = o.ToString();
            }
            // Status gets a sentence naming the procedure and its stage; for example selecting
            // usp_X at the end stage gives "Calling usp_X at the end of the merge.".
            sp.When = when;
            switch (sp.When)
            {
                case StoredProcedure.WHEN.PREMERGE:
                    sp.Status = "Calling " + sp.ProcedureName + " before the merge.";
                    break;
                case StoredProcedure.WHEN.BEGINNING:
                    sp.Status = "Calling " + sp.ProcedureName + " at the beginning of the merge.";
                    break;
                case StoredProcedure.WHEN.END:
                    sp.Status = "Calling " + sp.ProcedureName + " at the end of the merge.";
                    break;
                default:
                    break;
            }
            // Every grid row becomes one parameter in row order; one empty or mistyped value
            // rejects the whole procedure.
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                Parameter param = new Parameter();
                param.name = row.Cells[0].Value.ToString();
                param.type = row.Cells[1].Value.ToString();

                if (row.Cells[2].Value == null || row.Cells[2].Value.ToString() == "")
                {
                    MessageBox.Show(
                        "Sorry, iMerge currently does not allow empty values. Please enter a value for all fields and try again.",
                        "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
                param.value = row.Cells[2].Value.ToString();
                // Values are checked against the type name the catalog reported, for example "7"
                // against "int".
                if (!ParameterValidated(param.type, param.value))
                {
                    MessageBox.Show("Sorry, the parameter '" + param.value + "' is not compatible with type '" + param.type
                        + "'. \nPlease enter a valid value for field '" + param.name + "' and try again.",
                        "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
                param.value = row.Cells[2].Value.ToString();
                sp.Parameters.Add(param);
            }
            return sp;
        }

        /// <summary>
        /// Every listed numeric type, decimal and float included, must parse with int.TryParse:
        /// "12" passes, "1.5" and "abc" fail. A bit must also be 0 or 1, so "2" fails. A char must
        /// be exactly one character long, and all other type names accept any text.
        /// </summary>
        private bool ParameterValidated(string type, string value)
        {
            string[] numbersList = { "bigint", "int", "smallint", "tinyint", "bit", "decimal", "numeric", "money", "smallmoney", "float", "real" };

            if (numbersList.Contains(type))
            {
                int x;
                bool isNum = int.TryParse(value, out x);
                if (isNum && type == "bit")
                {
                    return (x == 0 || x == 1);
                }
                return isNum;
            }
            if (type == "char")
            {
                return (value.Length == 1);
            }
            return true; // everything else is actually possible for text type only.
        }

        #endregion

    }
}
