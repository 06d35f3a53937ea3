namespace iMerge
{
    partial class iMergeForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iMergeForm));
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.batchMergeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.duplicateFinderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.storedProceduresToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reportErrorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pictureBoxMerging = new System.Windows.Forms.PictureBox();
            this.labelDuplicateId = new System.Windows.Forms.Label();
            this.textBoxDuplicateId = new System.Windows.Forms.TextBox();
            this.labelMergeToId = new System.Windows.Forms.Label();
            this.textBoxMergeToId = new System.Windows.Forms.TextBox();
            this.buttonMerge = new System.Windows.Forms.Button();
            this.checkBoxFlowdown = new System.Windows.Forms.CheckBox();
            this.checkBoxMarkForDeletion = new System.Windows.Forms.CheckBox();
            this.checkBoxDeleteNameInformation = new System.Windows.Forms.CheckBox();
            this.checkBoxMergeESeries = new System.Windows.Forms.CheckBox();
            this.checkBoxAdditionalTables = new System.Windows.Forms.CheckBox();
            this.labelStoredProcedures = new System.Windows.Forms.Label();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMerging)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {this.fileToolStripMenuItem, this.toolsToolStripMenuItem, this.optionsToolStripMenuItem, this.helpToolStripMenuItem});
            this.menuStrip.Name = "menuStrip";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {this.batchMergeToolStripMenuItem, this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // batchMergeToolStripMenuItem
            // 
            this.batchMergeToolStripMenuItem.Name = "batchMergeToolStripMenuItem";
            this.batchMergeToolStripMenuItem.Text = "&Batch Merge from File...";
            this.batchMergeToolStripMenuItem.Click += new System.EventHandler(this.batchMergeToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {this.duplicateFinderToolStripMenuItem, this.storedProceduresToolStripMenuItem, this.changeLogToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Text = "&Tools";
            // 
            // duplicateFinderToolStripMenuItem
            // 
            this.duplicateFinderToolStripMenuItem.Name = "duplicateFinderToolStripMenuItem";
            this.duplicateFinderToolStripMenuItem.Text = "&Duplicate Finder...";
            this.duplicateFinderToolStripMenuItem.Click += new System.EventHandler(this.duplicateFinderToolStripMenuItem_Click);
            // 
            // storedProceduresToolStripMenuItem
            // 
            this.storedProceduresToolStripMenuItem.Name = "storedProceduresToolStripMenuItem";
            this.storedProceduresToolStripMenuItem.Text = "&Stored Procedures...";
            this.storedProceduresToolStripMenuItem.Click += new System.EventHandler(this.storedProceduresToolStripMenuItem_Click);
            // 
            // changeLogToolStripMenuItem
            // 
            this.changeLogToolStripMenuItem.Name = "changeLogToolStripMenuItem";
            this.changeLogToolStripMenuItem.Text = "Update &Change Log Entries...";
            this.changeLogToolStripMenuItem.Click += new System.EventHandler(this.changeLogToolStripMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {this.reportErrorsToolStripMenuItem});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Text = "&Options";
            // 
            // reportErrorsToolStripMenuItem
            // 
            this.reportErrorsToolStripMenuItem.Name = "reportErrorsToolStripMenuItem";
            this.reportErrorsToolStripMenuItem.Text = "&Report Errors";
            this.reportErrorsToolStripMenuItem.CheckOnClick = true;
            this.reportErrorsToolStripMenuItem.Click += new System.EventHandler(this.reportErrorsToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Text = "&About iMerge";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // pictureBoxMerging
            // 
            this.pictureBoxMerging.Image = global::iMerge.Properties.Resources.merging;
            this.pictureBoxMerging.Location = new System.Drawing.Point(12, 36);
            this.pictureBoxMerging.Name = "pictureBoxMerging";
            this.pictureBoxMerging.Size = new System.Drawing.Size(64, 64);
            this.pictureBoxMerging.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // labelDuplicateId
            // 
            this.labelDuplicateId.AutoSize = true;
            this.labelDuplicateId.Location = new System.Drawing.Point(90, 43);
            this.labelDuplicateId.Name = "labelDuplicateId";
            this.labelDuplicateId.Text = "Duplicate ID:";
            // 
            // textBoxDuplicateId
            // 
            this.textBoxDuplicateId.Location = new System.Drawing.Point(180, 40);
            this.textBoxDuplicateId.Name = "textBoxDuplicateId";
            this.textBoxDuplicateId.Size = new System.Drawing.Size(120, 20);
            // 
            // labelMergeToId
            // 
            this.labelMergeToId.AutoSize = true;
            this.labelMergeToId.Location = new System.Drawing.Point(90, 71);
            this.labelMergeToId.Name = "labelMergeToId";
            this.labelMergeToId.Text = "Merge To ID:";
            // 
            // textBoxMergeToId
            // 
            this.textBoxMergeToId.Location = new System.Drawing.Point(180, 68);
            this.textBoxMergeToId.Name = "textBoxMergeToId";
            this.textBoxMergeToId.Size = new System.Drawing.Size(120, 20);
            // 
            // buttonMerge
            // 
            this.buttonMerge.Location = new System.Drawing.Point(310, 40);
            this.buttonMerge.Name = "buttonMerge";
            this.buttonMerge.Size = new System.Drawing.Size(75, 48);
            this.buttonMerge.Text = "Merge";
            this.buttonMerge.Click += new System.EventHandler(this.buttonMerge_Click);
            // 
            // checkBoxFlowdown
            // 
            this.checkBoxFlowdown.AutoSize = true;
            this.checkBoxFlowdown.Location = new System.Drawing.Point(90, 104);
            this.checkBoxFlowdown.Name = "checkBoxFlowdown";
            this.checkBoxFlowdown.Text = "Flow down company name and address";
            // 
            // checkBoxMarkForDeletion
            // 
            this.checkBoxMarkForDeletion.AutoSize = true;
            this.checkBoxMarkForDeletion.Location = new System.Drawing.Point(90, 127);
            this.checkBoxMarkForDeletion.Name = "checkBoxMarkForDeletion";
            this.checkBoxMarkForDeletion.Text = "Mark duplicate for deletion";
            // 
            // checkBoxDeleteNameInformation
            // 
            this.checkBoxDeleteNameInformation.AutoSize = true;
            this.checkBoxDeleteNameInformation.Location = new System.Drawing.Point(90, 150);
            this.checkBoxDeleteNameInformation.Name = "checkBoxDeleteNameInformation";
            this.checkBoxDeleteNameInformation.Text = "Delete old name information";
            // 
            // checkBoxMergeESeries
            // 
            this.checkBoxMergeESeries.AutoSize = true;
            this.checkBoxMergeESeries.Location = new System.Drawing.Point(90, 173);
            this.checkBoxMergeESeries.Name = "checkBoxMergeESeries";
            this.checkBoxMergeESeries.Text = "Merge e-Series tables";
            // 
            // checkBoxAdditionalTables
            // 
            this.checkBoxAdditionalTables.AutoSize = true;
            this.checkBoxAdditionalTables.Location = new System.Drawing.Point(90, 196);
            this.checkBoxAdditionalTables.Name = "checkBoxAdditionalTables";
            this.checkBoxAdditionalTables.Text = "Merge additional tables";
            this.checkBoxAdditionalTables.Checked = true;
            this.checkBoxAdditionalTables.CheckState = System.Windows.Forms.CheckState.Checked;
            // 
            // labelStoredProcedures
            // 
            this.labelStoredProcedures.Location = new System.Drawing.Point(12, 223);
            this.labelStoredProcedures.Name = "labelStoredProcedures";
            this.labelStoredProcedures.Size = new System.Drawing.Size(380, 48);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {this.toolStripStatusLabel});
            this.statusStrip.Name = "statusStrip";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            // 
            // iMergeForm
            // 
            this.AcceptButton = this.buttonMerge;
            this.ClientSize = new System.Drawing.Size(404, 299);
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.pictureBoxMerging);
            this.Controls.Add(this.labelDuplicateId);
            this.Controls.Add(this.textBoxDuplicateId);
            this.Controls.Add(this.labelMergeToId);
            this.Controls.Add(this.textBoxMergeToId);
            this.Controls.Add(this.buttonMerge);
            this.Controls.Add(this.checkBoxFlowdown);
            this.Controls.Add(this.checkBoxMarkForDeletion);
            this.Controls.Add(this.checkBoxDeleteNameInformation);
            this.Controls.Add(this.checkBoxMergeESeries);
            this.Controls.Add(this.checkBoxAdditionalTables);
            this.Controls.Add(this.labelStoredProcedures);
            this.Controls.Add(this.statusStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.MaximizeBox = false;
            this.Name = "iMergeForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "iMerge";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMerging)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem batchMergeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem duplicateFinderToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem storedProceduresToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem changeLogToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem reportErrorsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.PictureBox pictureBoxMerging;
        private System.Windows.Forms.Label labelDuplicateId;
        private System.Windows.Forms.TextBox textBoxDuplicateId;
        private System.Windows.Forms.Label labelMergeToId;
        private System.Windows.Forms.TextBox textBoxMergeToId;
        private System.Windows.Forms.Button buttonMerge;
        private System.Windows.Forms.CheckBox checkBoxFlowdown;
        private System.Windows.Forms.CheckBox checkBoxMarkForDeletion;
        private System.Windows.Forms.CheckBox checkBoxDeleteNameInformation;
        private System.Windows.Forms.CheckBox checkBoxMergeESeries;
        private System.Windows.Forms.CheckBox checkBoxAdditionalTables;
        private System.Windows.Forms.Label labelStoredProcedures;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
    }
}
