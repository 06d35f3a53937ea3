namespace Zenlelix.IdupeFinder.Application.Forms {
    partial class MainForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.profileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.batchListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.knownNonDuplicatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectionTimeoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.allowColumnsAutoSizingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.allowRowsAutoSizingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priorityGroupingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutIDupeFinderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.panelProfile = new System.Windows.Forms.Panel();
            this.panelProfileDetails = new System.Windows.Forms.Panel();
            this.buttonProfileSaveAs = new System.Windows.Forms.Button();
            this.checkBoxCheckForForeignCharacters = new System.Windows.Forms.CheckBox();
            this.labelCheckForForeignCharacters = new System.Windows.Forms.Label();
            this.buttonProfileCancel = new System.Windows.Forms.Button();
            this.buttonProfileSave = new System.Windows.Forms.Button();
            this.buttonProfileDefault = new System.Windows.Forms.Button();
            this.textBoxDuplicateRecordFilterFormula = new System.Windows.Forms.TextBox();
            this.labelDuplicateRecordFilterFormula = new System.Windows.Forms.Label();
            this.textBoxDuplicateRecordCheckFormula = new System.Windows.Forms.TextBox();
            this.labelDuplicateRecordCheckFormula = new System.Windows.Forms.Label();
            this.textBoxFindListFields = new System.Windows.Forms.TextBox();
            this.labelFindListFields = new System.Windows.Forms.Label();
            this.textBoxFindListMaximum = new System.Windows.Forms.TextBox();
            this.labelFindListMaximum = new System.Windows.Forms.Label();
            this.linkLabelProfile = new System.Windows.Forms.LinkLabel();
            this.buttonFind = new System.Windows.Forms.Button();
            this.comboBoxProfile = new System.Windows.Forms.ComboBox();
            this.labelProfile = new System.Windows.Forms.Label();
            this.panelCenter = new System.Windows.Forms.Panel();
            this.splitContainerResults = new System.Windows.Forms.SplitContainer();
            this.treeViewResults = new System.Windows.Forms.TreeView();
            this.panelResultsBottomExport = new System.Windows.Forms.Panel();
            this.buttonExport = new System.Windows.Forms.Button();
            this.splitContainerDuplicates = new System.Windows.Forms.SplitContainer();
            this.dataGridViewResults = new System.Windows.Forms.DataGridView();
            this.panelResultsBottom = new System.Windows.Forms.Panel();
            this.groupBoxMerge = new System.Windows.Forms.GroupBox();
            this.buttonSwapId = new System.Windows.Forms.Button();
            this.buttonAddToBatchList = new System.Windows.Forms.Button();
            this.buttonAddToExcludeList = new System.Windows.Forms.Button();
            this.buttonMerge = new System.Windows.Forms.Button();
            this.comboBoxMergeToId = new System.Windows.Forms.ComboBox();
            this.labelMergeToId = new System.Windows.Forms.Label();
            this.comboBoxDuplicateId = new System.Windows.Forms.ComboBox();
            this.labelDuplicateId = new System.Windows.Forms.Label();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panelProfile.SuspendLayout();
            this.panelProfileDetails.SuspendLayout();
            this.panelCenter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerResults)).BeginInit();
            this.splitContainerResults.Panel1.SuspendLayout();
            this.splitContainerResults.Panel2.SuspendLayout();
            this.splitContainerResults.SuspendLayout();
            this.panelResultsBottomExport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerDuplicates)).BeginInit();
            this.splitContainerDuplicates.Panel1.SuspendLayout();
            this.splitContainerDuplicates.Panel2.SuspendLayout();
            this.splitContainerDuplicates.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewResults)).BeginInit();
            this.panelResultsBottom.SuspendLayout();
            this.groupBoxMerge.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.profileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(784, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(92, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // profileToolStripMenuItem
            // 
            this.profileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.editToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.toolStripMenuItem1,
            this.importToolStripMenuItem,
            this.exportToolStripMenuItem});
            this.profileToolStripMenuItem.Name = "profileToolStripMenuItem";
            this.profileToolStripMenuItem.Size = new System.Drawing.Size(53, 20);
            this.profileToolStripMenuItem.Text = "&Profile";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(110, 22);
            this.newToolStripMenuItem.Text = "&New";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(110, 22);
            this.editToolStripMenuItem.Text = "&Edit";
            this.editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(110, 22);
            this.deleteToolStripMenuItem.Text = "&Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(107, 6);
            // 
            // importToolStripMenuItem
            // 
            this.importToolStripMenuItem.Name = "importToolStripMenuItem";
            this.importToolStripMenuItem.Size = new System.Drawing.Size(110, 22);
            this.importToolStripMenuItem.Text = "&Import";
            this.importToolStripMenuItem.Click += new System.EventHandler(this.importToolStripMenuItem_Click);
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Size = new System.Drawing.Size(110, 22);
            this.exportToolStripMenuItem.Text = "E&xport";
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.batchListToolStripMenuItem,
            this.knownNonDuplicatesToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.viewToolStripMenuItem.Text = "&View";
            // 
            // batchListToolStripMenuItem
            // 
            this.batchListToolStripMenuItem.Name = "batchListToolStripMenuItem";
            this.batchListToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.batchListToolStripMenuItem.Text = "&Batch List";
            this.batchListToolStripMenuItem.Click += new System.EventHandler(this.batchListToolStripMenuItem_Click);
            // 
            // knownNonDuplicatesToolStripMenuItem
            // 
            this.knownNonDuplicatesToolStripMenuItem.Name = "knownNonDuplicatesToolStripMenuItem";
            this.knownNonDuplicatesToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.knownNonDuplicatesToolStripMenuItem.Text = "&Known Non-Duplicates";
            this.knownNonDuplicatesToolStripMenuItem.Click += new System.EventHandler(this.knownNonDuplicatesToolStripMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectionTimeoutToolStripMenuItem,
            this.allowColumnsAutoSizingToolStripMenuItem,
            this.allowRowsAutoSizingToolStripMenuItem,
            this.priorityGroupingToolStripMenuItem});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.optionsToolStripMenuItem.Text = "&Options";
            // 
            // connectionTimeoutToolStripMenuItem
            // 
            this.connectionTimeoutToolStripMenuItem.Name = "connectionTimeoutToolStripMenuItem";
            this.connectionTimeoutToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.connectionTimeoutToolStripMenuItem.Text = "Connection &Timeout";
            this.connectionTimeoutToolStripMenuItem.Click += new System.EventHandler(this.connectionTimeoutToolStripMenuItem_Click);
            // 
            // allowColumnsAutoSizingToolStripMenuItem
            // 
            this.allowColumnsAutoSizingToolStripMenuItem.Name = "allowColumnsAutoSizingToolStripMenuItem";
            this.allowColumnsAutoSizingToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.allowColumnsAutoSizingToolStripMenuItem.Text = "Allow &Columns AutoSizing";
            this.allowColumnsAutoSizingToolStripMenuItem.Click += new System.EventHandler(this.allowColumnsAutoSizingToolStripMenuItem_Click);
            // 
            // allowRowsAutoSizingToolStripMenuItem
            // 
            this.allowRowsAutoSizingToolStripMenuItem.Name = "allowRowsAutoSizingToolStripMenuItem";
            this.allowRowsAutoSizingToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.allowRowsAutoSizingToolStripMenuItem.Text = "Allow &Rows AutoSizing";
            this.allowRowsAutoSizingToolStripMenuItem.Click += new System.EventHandler(this.allowRowsAutoSizingToolStripMenuItem_Click);
            // 
            // priorityGroupingToolStripMenuItem
            // 
            this.priorityGroupingToolStripMenuItem.Name = "priorityGroupingToolStripMenuItem";
            this.priorityGroupingToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.priorityGroupingToolStripMenuItem.Text = "Priority &Grouping";
            this.priorityGroupingToolStripMenuItem.Click += new System.EventHandler(this.priorityGroupingToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutIDupeFinderToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // aboutIDupeFinderToolStripMenuItem
            // 
            this.aboutIDupeFinderToolStripMenuItem.Name = "aboutIDupeFinderToolStripMenuItem";
            this.aboutIDupeFinderToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.aboutIDupeFinderToolStripMenuItem.Text = "&About Duplicate Finder";
            this.aboutIDupeFinderToolStripMenuItem.Click += new System.EventHandler(this.aboutIDupeFinderToolStripMenuItem_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 561);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(784, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(118, 17);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            // 
            // panelProfile
            // 
            this.panelProfile.Controls.Add(this.panelProfileDetails);
            this.panelProfile.Controls.Add(this.linkLabelProfile);
            this.panelProfile.Controls.Add(this.buttonFind);
            this.panelProfile.Controls.Add(this.comboBoxProfile);
            this.panelProfile.Controls.Add(this.labelProfile);
            this.panelProfile.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelProfile.Location = new System.Drawing.Point(0, 24);
            this.panelProfile.Name = "panelProfile";
            this.panelProfile.Padding = new System.Windows.Forms.Padding(3);
            this.panelProfile.Size = new System.Drawing.Size(784, 251);
            this.panelProfile.TabIndex = 1;
            // 
            // panelProfileDetails
            // 
            this.panelProfileDetails.Controls.Add(this.buttonProfileSaveAs);
            this.panelProfileDetails.Controls.Add(this.checkBoxCheckForForeignCharacters);
            this.panelProfileDetails.Controls.Add(this.labelCheckForForeignCharacters);
            this.panelProfileDetails.Controls.Add(this.buttonProfileCancel);
            this.panelProfileDetails.Controls.Add(this.buttonProfileSave);
            this.panelProfileDetails.Controls.Add(this.buttonProfileDefault);
            this.panelProfileDetails.Controls.Add(this.textBoxDuplicateRecordFilterFormula);
            this.panelProfileDetails.Controls.Add(this.labelDuplicateRecordFilterFormula);
            this.panelProfileDetails.Controls.Add(this.textBoxDuplicateRecordCheckFormula);
            this.panelProfileDetails.Controls.Add(this.labelDuplicateRecordCheckFormula);
            this.panelProfileDetails.Controls.Add(this.textBoxFindListFields);
            this.panelProfileDetails.Controls.Add(this.labelFindListFields);
            this.panelProfileDetails.Controls.Add(this.textBoxFindListMaximum);
            this.panelProfileDetails.Controls.Add(this.labelFindListMaximum);
            this.panelProfileDetails.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelProfileDetails.Location = new System.Drawing.Point(3, 33);
            this.panelProfileDetails.Name = "panelProfileDetails";
            this.panelProfileDetails.Size = new System.Drawing.Size(778, 215);
            this.panelProfileDetails.TabIndex = 4;
            // 
            // buttonProfileSaveAs
            // 
            this.buttonProfileSaveAs.BackColor = System.Drawing.Color.DodgerBlue;
            this.buttonProfileSaveAs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonProfileSaveAs.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonProfileSaveAs.Location = new System.Drawing.Point(257, 186);
            this.buttonProfileSaveAs.Name = "buttonProfileSaveAs";
            this.buttonProfileSaveAs.Size = new System.Drawing.Size(75, 23);
            this.buttonProfileSaveAs.TabIndex = 13;
            this.buttonProfileSaveAs.Text = "Save as";
            this.buttonProfileSaveAs.UseVisualStyleBackColor = false;
            this.buttonProfileSaveAs.Click += new System.EventHandler(this.buttonProfileSaveAs_Click);
            // 
            // checkBoxCheckForForeignCharacters
            // 
            this.checkBoxCheckForForeignCharacters.AutoSize = true;
            this.checkBoxCheckForForeignCharacters.Location = new System.Drawing.Point(176, 121);
            this.checkBoxCheckForForeignCharacters.Name = "checkBoxCheckForForeignCharacters";
            this.checkBoxCheckForForeignCharacters.Size = new System.Drawing.Size(15, 14);
            this.checkBoxCheckForForeignCharacters.TabIndex = 7;
            this.checkBoxCheckForForeignCharacters.UseVisualStyleBackColor = true;
            this.checkBoxCheckForForeignCharacters.CheckedChanged += new System.EventHandler(this.checkBoxCheckForForeignCharacters_CheckedChanged);
            // 
            // labelCheckForForeignCharacters
            // 
            this.labelCheckForForeignCharacters.AutoSize = true;
            this.labelCheckForForeignCharacters.Location = new System.Drawing.Point(19, 121);
            this.labelCheckForForeignCharacters.Name = "labelCheckForForeignCharacters";
            this.labelCheckForForeignCharacters.Size = new System.Drawing.Size(151, 13);
            this.labelCheckForForeignCharacters.TabIndex = 6;
            this.labelCheckForForeignCharacters.Text = "Check For Foreign Characters:";
            // 
            // buttonProfileCancel
            // 
            this.buttonProfileCancel.BackColor = System.Drawing.Color.DimGray;
            this.buttonProfileCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonProfileCancel.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonProfileCancel.Location = new System.Drawing.Point(338, 186);
            this.buttonProfileCancel.Name = "buttonProfileCancel";
            this.buttonProfileCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonProfileCancel.TabIndex = 11;
            this.buttonProfileCancel.Text = "Cancel";
            this.buttonProfileCancel.UseVisualStyleBackColor = false;
            this.buttonProfileCancel.Click += new System.EventHandler(this.buttonProfileCancel_Click);
            // 
            // buttonProfileSave
            // 
            this.buttonProfileSave.BackColor = System.Drawing.Color.RoyalBlue;
            this.buttonProfileSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonProfileSave.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonProfileSave.Location = new System.Drawing.Point(176, 186);
            this.buttonProfileSave.Name = "buttonProfileSave";
            this.buttonProfileSave.Size = new System.Drawing.Size(75, 23);
            this.buttonProfileSave.TabIndex = 10;
            this.buttonProfileSave.Text = "Save";
            this.buttonProfileSave.UseVisualStyleBackColor = false;
            this.buttonProfileSave.Click += new System.EventHandler(this.buttonProfileSave_Click);
            // 
            // buttonProfileDefault
            // 
            this.buttonProfileDefault.BackColor = System.Drawing.Color.LightSlateGray;
            this.buttonProfileDefault.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonProfileDefault.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonProfileDefault.Location = new System.Drawing.Point(419, 186);
            this.buttonProfileDefault.Name = "buttonProfileDefault";
            this.buttonProfileDefault.Size = new System.Drawing.Size(75, 23);
            this.buttonProfileDefault.TabIndex = 12;
            this.buttonProfileDefault.Text = "Default";
            this.buttonProfileDefault.UseVisualStyleBackColor = false;
            this.buttonProfileDefault.Click += new System.EventHandler(this.buttonProfileDefault_Click);
            // 
            // textBoxDuplicateRecordFilterFormula
            // 
            this.textBoxDuplicateRecordFilterFormula.Location = new System.Drawing.Point(176, 140);
            this.textBoxDuplicateRecordFilterFormula.MaxLength = 4000;
            this.textBoxDuplicateRecordFilterFormula.Multiline = true;
            this.textBoxDuplicateRecordFilterFormula.Name = "textBoxDuplicateRecordFilterFormula";
            this.textBoxDuplicateRecordFilterFormula.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxDuplicateRecordFilterFormula.Size = new System.Drawing.Size(593, 40);
            this.textBoxDuplicateRecordFilterFormula.TabIndex = 9;
            this.textBoxDuplicateRecordFilterFormula.TextChanged += new System.EventHandler(this.textBoxesProfile_TextChanged);
            this.textBoxDuplicateRecordFilterFormula.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxesProfile_KeyDown);
            // 
            // labelDuplicateRecordFilterFormula
            // 
            this.labelDuplicateRecordFilterFormula.AutoSize = true;
            this.labelDuplicateRecordFilterFormula.Location = new System.Drawing.Point(12, 143);
            this.labelDuplicateRecordFilterFormula.Name = "labelDuplicateRecordFilterFormula";
            this.labelDuplicateRecordFilterFormula.Size = new System.Drawing.Size(158, 13);
            this.labelDuplicateRecordFilterFormula.TabIndex = 8;
            this.labelDuplicateRecordFilterFormula.Text = "Duplicate Record Filter Formula:";
            // 
            // textBoxDuplicateRecordCheckFormula
            // 
            this.textBoxDuplicateRecordCheckFormula.Location = new System.Drawing.Point(176, 75);
            this.textBoxDuplicateRecordCheckFormula.MaxLength = 4000;
            this.textBoxDuplicateRecordCheckFormula.Multiline = true;
            this.textBoxDuplicateRecordCheckFormula.Name = "textBoxDuplicateRecordCheckFormula";
            this.textBoxDuplicateRecordCheckFormula.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxDuplicateRecordCheckFormula.Size = new System.Drawing.Size(593, 40);
            this.textBoxDuplicateRecordCheckFormula.TabIndex = 5;
            this.textBoxDuplicateRecordCheckFormula.TextChanged += new System.EventHandler(this.textBoxesProfile_TextChanged);
            this.textBoxDuplicateRecordCheckFormula.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxesProfile_KeyDown);
            // 
            // labelDuplicateRecordCheckFormula
            // 
            this.labelDuplicateRecordCheckFormula.AutoSize = true;
            this.labelDuplicateRecordCheckFormula.Location = new System.Drawing.Point(3, 78);
            this.labelDuplicateRecordCheckFormula.Name = "labelDuplicateRecordCheckFormula";
            this.labelDuplicateRecordCheckFormula.Size = new System.Drawing.Size(167, 13);
            this.labelDuplicateRecordCheckFormula.TabIndex = 4;
            this.labelDuplicateRecordCheckFormula.Text = "Duplicate Record Check Formula:";
            // 
            // textBoxFindListFields
            // 
            this.textBoxFindListFields.Location = new System.Drawing.Point(176, 29);
            this.textBoxFindListFields.MaxLength = 4000;
            this.textBoxFindListFields.Multiline = true;
            this.textBoxFindListFields.Name = "textBoxFindListFields";
            this.textBoxFindListFields.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxFindListFields.Size = new System.Drawing.Size(593, 40);
            this.textBoxFindListFields.TabIndex = 3;
            this.textBoxFindListFields.TextChanged += new System.EventHandler(this.textBoxesProfile_TextChanged);
            this.textBoxFindListFields.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxesProfile_KeyDown);
            // 
            // labelFindListFields
            // 
            this.labelFindListFields.AutoSize = true;
            this.labelFindListFields.Location = new System.Drawing.Point(91, 32);
            this.labelFindListFields.Name = "labelFindListFields";
            this.labelFindListFields.Size = new System.Drawing.Size(79, 13);
            this.labelFindListFields.TabIndex = 2;
            this.labelFindListFields.Text = "Find List Fields:";
            // 
            // textBoxFindListMaximum
            // 
            this.textBoxFindListMaximum.Location = new System.Drawing.Point(176, 3);
            this.textBoxFindListMaximum.MaxLength = 16;
            this.textBoxFindListMaximum.Name = "textBoxFindListMaximum";
            this.textBoxFindListMaximum.Size = new System.Drawing.Size(242, 20);
            this.textBoxFindListMaximum.TabIndex = 1;
            this.textBoxFindListMaximum.TextChanged += new System.EventHandler(this.textBoxesProfile_TextChanged);
            this.textBoxFindListMaximum.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxesProfile_KeyDown);
            // 
            // labelFindListMaximum
            // 
            this.labelFindListMaximum.AutoSize = true;
            this.labelFindListMaximum.Location = new System.Drawing.Point(74, 6);
            this.labelFindListMaximum.Name = "labelFindListMaximum";
            this.labelFindListMaximum.Size = new System.Drawing.Size(96, 13);
            this.labelFindListMaximum.TabIndex = 0;
            this.labelFindListMaximum.Text = "Find List Maximum:";
            // 
            // linkLabelProfile
            // 
            this.linkLabelProfile.AutoSize = true;
            this.linkLabelProfile.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelProfile.Location = new System.Drawing.Point(427, 11);
            this.linkLabelProfile.Name = "linkLabelProfile";
            this.linkLabelProfile.Size = new System.Drawing.Size(133, 14);
            this.linkLabelProfile.TabIndex = 2;
            this.linkLabelProfile.TabStop = true;
            this.linkLabelProfile.Text = "[+] (Show details)";
            this.linkLabelProfile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelProfile_LinkClicked);
            // 
            // buttonFind
            // 
            this.buttonFind.AutoSize = true;
            this.buttonFind.BackColor = System.Drawing.Color.ForestGreen;
            this.buttonFind.Location = new System.Drawing.Point(681, 6);
            this.buttonFind.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonFind.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonFind.Name = "buttonFind";
            this.buttonFind.Size = new System.Drawing.Size(90, 25);
            this.buttonFind.TabIndex = 3;
            this.buttonFind.Text = "Fin&d duplicates";
            this.buttonFind.UseVisualStyleBackColor = false;
            this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
            // 
            // comboBoxProfile
            // 
            this.comboBoxProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProfile.FormattingEnabled = true;
            this.comboBoxProfile.Location = new System.Drawing.Point(179, 8);
            this.comboBoxProfile.Name = "comboBoxProfile";
            this.comboBoxProfile.Size = new System.Drawing.Size(242, 21);
            this.comboBoxProfile.TabIndex = 1;
            this.comboBoxProfile.SelectedIndexChanged += new System.EventHandler(this.comboBoxProfile_SelectedIndexChanged);
            this.comboBoxProfile.TextChanged += new System.EventHandler(this.textBoxesProfile_TextChanged);
            // 
            // labelProfile
            // 
            this.labelProfile.AutoSize = true;
            this.labelProfile.Location = new System.Drawing.Point(86, 11);
            this.labelProfile.Name = "labelProfile";
            this.labelProfile.Size = new System.Drawing.Size(87, 13);
            this.labelProfile.TabIndex = 0;
            this.labelProfile.Text = "Duplicate Profile:";
            // 
            // panelCenter
            // 
            this.panelCenter.Controls.Add(this.splitContainerResults);
            this.panelCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCenter.Location = new System.Drawing.Point(0, 275);
            this.panelCenter.Name = "panelCenter";
            this.panelCenter.Padding = new System.Windows.Forms.Padding(3);
            this.panelCenter.Size = new System.Drawing.Size(784, 286);
            this.panelCenter.TabIndex = 2;
            // 
            // splitContainerResults
            // 
            this.splitContainerResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerResults.Location = new System.Drawing.Point(3, 3);
            this.splitContainerResults.Name = "splitContainerResults";
            // 
            // splitContainerResults.Panel1
            // 
            this.splitContainerResults.Panel1.Controls.Add(this.treeViewResults);
            this.splitContainerResults.Panel1.Controls.Add(this.panelResultsBottomExport);
            this.splitContainerResults.Panel1.Padding = new System.Windows.Forms.Padding(3);
            this.splitContainerResults.Panel1MinSize = 88;
            // 
            // splitContainerResults.Panel2
            // 
            this.splitContainerResults.Panel2.Controls.Add(this.splitContainerDuplicates);
            this.splitContainerResults.Panel2.Padding = new System.Windows.Forms.Padding(3);
            this.splitContainerResults.Panel2MinSize = 500;
            this.splitContainerResults.Size = new System.Drawing.Size(778, 280);
            this.splitContainerResults.SplitterDistance = 160;
            this.splitContainerResults.TabIndex = 0;
            // 
            // treeViewResults
            // 
            this.treeViewResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewResults.HideSelection = false;
            this.treeViewResults.Location = new System.Drawing.Point(3, 3);
            this.treeViewResults.Name = "treeViewResults";
            this.treeViewResults.Size = new System.Drawing.Size(154, 243);
            this.treeViewResults.TabIndex = 2;
            this.treeViewResults.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewResults_AfterSelect);
            // 
            // panelResultsBottomExport
            // 
            this.panelResultsBottomExport.Controls.Add(this.buttonExport);
            this.panelResultsBottomExport.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelResultsBottomExport.Location = new System.Drawing.Point(3, 246);
            this.panelResultsBottomExport.Name = "panelResultsBottomExport";
            this.panelResultsBottomExport.Size = new System.Drawing.Size(154, 31);
            this.panelResultsBottomExport.TabIndex = 1;
            // 
            // buttonExport
            // 
            this.buttonExport.BackColor = System.Drawing.Color.DodgerBlue;
            this.buttonExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonExport.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonExport.Location = new System.Drawing.Point(3, 5);
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new System.Drawing.Size(75, 23);
            this.buttonExport.TabIndex = 0;
            this.buttonExport.Text = "&Export";
            this.buttonExport.UseVisualStyleBackColor = false;
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            // 
            // splitContainerDuplicates
            // 
            this.splitContainerDuplicates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerDuplicates.Location = new System.Drawing.Point(3, 3);
            this.splitContainerDuplicates.Name = "splitContainerDuplicates";
            this.splitContainerDuplicates.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerDuplicates.Panel1
            // 
            this.splitContainerDuplicates.Panel1.Controls.Add(this.dataGridViewResults);
            this.splitContainerDuplicates.Panel1MinSize = 160;
            // 
            // splitContainerDuplicates.Panel2
            // 
            this.splitContainerDuplicates.Panel2.Controls.Add(this.panelResultsBottom);
            this.splitContainerDuplicates.Panel2MinSize = 110;
            this.splitContainerDuplicates.Size = new System.Drawing.Size(608, 274);
            this.splitContainerDuplicates.SplitterDistance = 160;
            this.splitContainerDuplicates.TabIndex = 0;
            // 
            // dataGridViewResults
            // 
            this.dataGridViewResults.AllowUserToAddRows = false;
            this.dataGridViewResults.AllowUserToDeleteRows = false;
            this.dataGridViewResults.AllowUserToResizeRows = false;
            this.dataGridViewResults.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewResults.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewResults.MultiSelect = false;
            this.dataGridViewResults.Name = "dataGridViewResults";
            this.dataGridViewResults.ReadOnly = true;
            this.dataGridViewResults.RowHeadersVisible = false;
            this.dataGridViewResults.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewResults.Size = new System.Drawing.Size(608, 160);
            this.dataGridViewResults.TabIndex = 1;
            // 
            // panelResultsBottom
            // 
            this.panelResultsBottom.Controls.Add(this.groupBoxMerge);
            this.panelResultsBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelResultsBottom.Location = new System.Drawing.Point(0, 0);
            this.panelResultsBottom.MaximumSize = new System.Drawing.Size(0, 110);
            this.panelResultsBottom.Name = "panelResultsBottom";
            this.panelResultsBottom.Padding = new System.Windows.Forms.Padding(3);
            this.panelResultsBottom.Size = new System.Drawing.Size(608, 110);
            this.panelResultsBottom.TabIndex = 0;
            // 
            // groupBoxMerge
            // 
            this.groupBoxMerge.Controls.Add(this.buttonSwapId);
            this.groupBoxMerge.Controls.Add(this.buttonAddToBatchList);
            this.groupBoxMerge.Controls.Add(this.buttonAddToExcludeList);
            this.groupBoxMerge.Controls.Add(this.buttonMerge);
            this.groupBoxMerge.Controls.Add(this.comboBoxMergeToId);
            this.groupBoxMerge.Controls.Add(this.labelMergeToId);
            this.groupBoxMerge.Controls.Add(this.comboBoxDuplicateId);
            this.groupBoxMerge.Controls.Add(this.labelDuplicateId);
            this.groupBoxMerge.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBoxMerge.Location = new System.Drawing.Point(3, 7);
            this.groupBoxMerge.Name = "groupBoxMerge";
            this.groupBoxMerge.Size = new System.Drawing.Size(602, 100);
            this.groupBoxMerge.TabIndex = 0;
            this.groupBoxMerge.TabStop = false;
            this.groupBoxMerge.Text = "Merge";
            // 
            // buttonSwapId
            // 
            this.buttonSwapId.BackColor = System.Drawing.Color.RoyalBlue;
            this.buttonSwapId.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSwapId.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonSwapId.Location = new System.Drawing.Point(143, 41);
            this.buttonSwapId.Name = "buttonSwapId";
            this.buttonSwapId.Size = new System.Drawing.Size(93, 23);
            this.buttonSwapId.TabIndex = 2;
            this.buttonSwapId.Text = "< Swap ID >";
            this.buttonSwapId.UseVisualStyleBackColor = false;
            this.buttonSwapId.Click += new System.EventHandler(this.buttonSwapId_Click);
            // 
            // buttonAddToBatchList
            // 
            this.buttonAddToBatchList.BackColor = System.Drawing.Color.DodgerBlue;
            this.buttonAddToBatchList.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonAddToBatchList.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonAddToBatchList.Location = new System.Drawing.Point(410, 40);
            this.buttonAddToBatchList.Name = "buttonAddToBatchList";
            this.buttonAddToBatchList.Size = new System.Drawing.Size(179, 23);
            this.buttonAddToBatchList.TabIndex = 6;
            this.buttonAddToBatchList.Text = "Add To &Batch Merge";
            this.buttonAddToBatchList.UseVisualStyleBackColor = false;
            this.buttonAddToBatchList.Click += new System.EventHandler(this.buttonAddToBatchList_Click);
            // 
            // buttonAddToExcludeList
            // 
            this.buttonAddToExcludeList.BackColor = System.Drawing.Color.DeepSkyBlue;
            this.buttonAddToExcludeList.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonAddToExcludeList.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonAddToExcludeList.Location = new System.Drawing.Point(410, 69);
            this.buttonAddToExcludeList.Name = "buttonAddToExcludeList";
            this.buttonAddToExcludeList.Size = new System.Drawing.Size(179, 23);
            this.buttonAddToExcludeList.TabIndex = 7;
            this.buttonAddToExcludeList.Text = "Add to Known &Non-Duplicates";
            this.buttonAddToExcludeList.UseVisualStyleBackColor = false;
            this.buttonAddToExcludeList.Click += new System.EventHandler(this.buttonAddToExcludeList_Click);
            // 
            // buttonMerge
            // 
            this.buttonMerge.BackColor = System.Drawing.Color.RoyalBlue;
            this.buttonMerge.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonMerge.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonMerge.Location = new System.Drawing.Point(410, 11);
            this.buttonMerge.Name = "buttonMerge";
            this.buttonMerge.Size = new System.Drawing.Size(179, 23);
            this.buttonMerge.TabIndex = 5;
            this.buttonMerge.Text = "&Merge";
            this.buttonMerge.UseVisualStyleBackColor = false;
            this.buttonMerge.Click += new System.EventHandler(this.buttonMerge_Click);
            // 
            // comboBoxMergeToId
            // 
            this.comboBoxMergeToId.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMergeToId.FormattingEnabled = true;
            this.comboBoxMergeToId.Location = new System.Drawing.Point(242, 42);
            this.comboBoxMergeToId.Name = "comboBoxMergeToId";
            this.comboBoxMergeToId.Size = new System.Drawing.Size(121, 21);
            this.comboBoxMergeToId.TabIndex = 4;
            this.comboBoxMergeToId.SelectedIndexChanged += new System.EventHandler(this.comboBoxMergeToId_SelectedIndexChanged);
            // 
            // labelMergeToId
            // 
            this.labelMergeToId.AutoSize = true;
            this.labelMergeToId.Location = new System.Drawing.Point(242, 26);
            this.labelMergeToId.Name = "labelMergeToId";
            this.labelMergeToId.Size = new System.Drawing.Size(67, 13);
            this.labelMergeToId.TabIndex = 3;
            this.labelMergeToId.Text = "Merge To ID";
            // 
            // comboBoxDuplicateId
            // 
            this.comboBoxDuplicateId.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDuplicateId.FormattingEnabled = true;
            this.comboBoxDuplicateId.Location = new System.Drawing.Point(16, 42);
            this.comboBoxDuplicateId.Name = "comboBoxDuplicateId";
            this.comboBoxDuplicateId.Size = new System.Drawing.Size(121, 21);
            this.comboBoxDuplicateId.TabIndex = 1;
            this.comboBoxDuplicateId.SelectedIndexChanged += new System.EventHandler(this.comboBoxDuplicateId_SelectedIndexChanged);
            // 
            // labelDuplicateId
            // 
            this.labelDuplicateId.AutoSize = true;
            this.labelDuplicateId.Location = new System.Drawing.Point(13, 26);
            this.labelDuplicateId.Name = "labelDuplicateId";
            this.labelDuplicateId.Size = new System.Drawing.Size(66, 13);
            this.labelDuplicateId.TabIndex = 0;
            this.labelDuplicateId.Text = "Duplicate ID";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(784, 583);
            this.Controls.Add(this.panelCenter);
            this.Controls.Add(this.panelProfile);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(800, 622);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Duplicate Finder";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panelProfile.ResumeLayout(false);
            this.panelProfile.PerformLayout();
            this.panelProfileDetails.ResumeLayout(false);
            this.panelProfileDetails.PerformLayout();
            this.panelCenter.ResumeLayout(false);
            this.splitContainerResults.Panel1.ResumeLayout(false);
            this.splitContainerResults.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerResults)).EndInit();
            this.splitContainerResults.ResumeLayout(false);
            this.panelResultsBottomExport.ResumeLayout(false);
            this.splitContainerDuplicates.Panel1.ResumeLayout(false);
            this.splitContainerDuplicates.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerDuplicates)).EndInit();
            this.splitContainerDuplicates.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewResults)).EndInit();
            this.panelResultsBottom.ResumeLayout(false);
            this.groupBoxMerge.ResumeLayout(false);
            this.groupBoxMerge.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutIDupeFinderToolStripMenuItem;
        private System.Windows.Forms.Panel panelProfile;
        private System.Windows.Forms.Panel panelCenter;
        private System.Windows.Forms.Button buttonFind;
        private System.Windows.Forms.ComboBox comboBoxProfile;
        private System.Windows.Forms.Label labelProfile;
        private System.Windows.Forms.ToolStripMenuItem profileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.Panel panelProfileDetails;
        private System.Windows.Forms.LinkLabel linkLabelProfile;
        private System.Windows.Forms.TextBox textBoxFindListMaximum;
        private System.Windows.Forms.Label labelFindListMaximum;
        private System.Windows.Forms.TextBox textBoxFindListFields;
        private System.Windows.Forms.Label labelFindListFields;
        private System.Windows.Forms.TextBox textBoxDuplicateRecordFilterFormula;
        private System.Windows.Forms.Label labelDuplicateRecordFilterFormula;
        private System.Windows.Forms.TextBox textBoxDuplicateRecordCheckFormula;
        private System.Windows.Forms.Label labelDuplicateRecordCheckFormula;
        private System.Windows.Forms.Button buttonProfileCancel;
        private System.Windows.Forms.Button buttonProfileSave;
        private System.Windows.Forms.Button buttonProfileDefault;
        private System.Windows.Forms.SplitContainer splitContainerResults;
        private System.Windows.Forms.SplitContainer splitContainerDuplicates;
        private System.Windows.Forms.Panel panelResultsBottom;
        private System.Windows.Forms.GroupBox groupBoxMerge;
        private System.Windows.Forms.Button buttonMerge;
        private System.Windows.Forms.ComboBox comboBoxMergeToId;
        private System.Windows.Forms.Label labelMergeToId;
        private System.Windows.Forms.ComboBox comboBoxDuplicateId;
        private System.Windows.Forms.Label labelDuplicateId;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem knownNonDuplicatesToolStripMenuItem;
        private System.Windows.Forms.Button buttonAddToBatchList;
        private System.Windows.Forms.Button buttonAddToExcludeList;
        private System.Windows.Forms.ToolStripMenuItem batchListToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem connectionTimeoutToolStripMenuItem;
        private System.Windows.Forms.CheckBox checkBoxCheckForForeignCharacters;
        private System.Windows.Forms.Label labelCheckForForeignCharacters;
        private System.Windows.Forms.Button buttonSwapId;
        private System.Windows.Forms.TreeView treeViewResults;
        private System.Windows.Forms.Panel panelResultsBottomExport;
        private System.Windows.Forms.Button buttonExport;
        private System.Windows.Forms.ToolStripMenuItem allowColumnsAutoSizingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem allowRowsAutoSizingToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem importToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.DataGridView dataGridViewResults;
        private System.Windows.Forms.Button buttonProfileSaveAs;
        private System.Windows.Forms.ToolStripMenuItem priorityGroupingToolStripMenuItem;
    }
}
