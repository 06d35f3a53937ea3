namespace Zenlelix.IdupeFinder.Application.Forms
{
    partial class ExcludeDuplicatePurgeForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelActions = new System.Windows.Forms.Panel();
            this.buttonPurge = new System.Windows.Forms.Button();
            this.panelActionsRight = new System.Windows.Forms.Panel();
            this.buttonClose = new System.Windows.Forms.Button();
            this.panelDuplicatePair = new System.Windows.Forms.Panel();
            this.dataGridViewDuplicatePair = new System.Windows.Forms.DataGridView();
            this.groupBoxOption = new System.Windows.Forms.GroupBox();
            this.checkBoxIncludeStatusD = new System.Windows.Forms.CheckBox();
            this.groupBoxDescription = new System.Windows.Forms.GroupBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.panelActions.SuspendLayout();
            this.panelActionsRight.SuspendLayout();
            this.panelDuplicatePair.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDuplicatePair)).BeginInit();
            this.groupBoxOption.SuspendLayout();
            this.groupBoxDescription.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelActions
            // 
            this.panelActions.Controls.Add(this.buttonPurge);
            this.panelActions.Controls.Add(this.panelActionsRight);
            this.panelActions.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelActions.Location = new System.Drawing.Point(0, 512);
            this.panelActions.Name = "panelActions";
            this.panelActions.Size = new System.Drawing.Size(707, 35);
            this.panelActions.TabIndex = 1;
            // 
            // buttonPurge
            // 
            this.buttonPurge.BackColor = System.Drawing.Color.Firebrick;
            this.buttonPurge.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonPurge.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonPurge.Location = new System.Drawing.Point(5, 3);
            this.buttonPurge.Name = "buttonPurge";
            this.buttonPurge.Size = new System.Drawing.Size(75, 23);
            this.buttonPurge.TabIndex = 1;
            this.buttonPurge.Text = "&Purge";
            this.buttonPurge.UseVisualStyleBackColor = false;
            this.buttonPurge.Click += new System.EventHandler(this.buttonPurge_Click);
            // 
            // panelActionsRight
            // 
            this.panelActionsRight.Controls.Add(this.buttonClose);
            this.panelActionsRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelActionsRight.Location = new System.Drawing.Point(625, 0);
            this.panelActionsRight.Name = "panelActionsRight";
            this.panelActionsRight.Size = new System.Drawing.Size(82, 35);
            this.panelActionsRight.TabIndex = 0;
            // 
            // buttonClose
            // 
            this.buttonClose.BackColor = System.Drawing.Color.DimGray;
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonClose.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonClose.Location = new System.Drawing.Point(3, 3);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "&Close";
            this.buttonClose.UseVisualStyleBackColor = false;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // panelDuplicatePair
            // 
            this.panelDuplicatePair.Controls.Add(this.dataGridViewDuplicatePair);
            this.panelDuplicatePair.Controls.Add(this.groupBoxOption);
            this.panelDuplicatePair.Controls.Add(this.groupBoxDescription);
            this.panelDuplicatePair.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDuplicatePair.Location = new System.Drawing.Point(0, 0);
            this.panelDuplicatePair.Name = "panelDuplicatePair";
            this.panelDuplicatePair.Padding = new System.Windows.Forms.Padding(5);
            this.panelDuplicatePair.Size = new System.Drawing.Size(707, 512);
            this.panelDuplicatePair.TabIndex = 0;
            // 
            // dataGridViewDuplicatePair
            // 
            this.dataGridViewDuplicatePair.AllowUserToAddRows = false;
            this.dataGridViewDuplicatePair.AllowUserToDeleteRows = false;
            this.dataGridViewDuplicatePair.AllowUserToOrderColumns = true;
            this.dataGridViewDuplicatePair.AllowUserToResizeRows = false;
            this.dataGridViewDuplicatePair.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewDuplicatePair.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewDuplicatePair.Location = new System.Drawing.Point(5, 125);
            this.dataGridViewDuplicatePair.Name = "dataGridViewDuplicatePair";
            this.dataGridViewDuplicatePair.ReadOnly = true;
            this.dataGridViewDuplicatePair.RowHeadersVisible = false;
            this.dataGridViewDuplicatePair.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewDuplicatePair.Size = new System.Drawing.Size(697, 382);
            this.dataGridViewDuplicatePair.TabIndex = 2;
            // 
            // groupBoxOption
            // 
            this.groupBoxOption.Controls.Add(this.checkBoxIncludeStatusD);
            this.groupBoxOption.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxOption.Location = new System.Drawing.Point(5, 65);
            this.groupBoxOption.Name = "groupBoxOption";
            this.groupBoxOption.Padding = new System.Windows.Forms.Padding(6);
            this.groupBoxOption.Size = new System.Drawing.Size(697, 60);
            this.groupBoxOption.TabIndex = 1;
            this.groupBoxOption.TabStop = false;
            this.groupBoxOption.Text = "Option";
            // 
            // checkBoxIncludeStatusD
            // 
            this.checkBoxIncludeStatusD.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.checkBoxIncludeStatusD.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBoxIncludeStatusD.Location = new System.Drawing.Point(6, 19);
            this.checkBoxIncludeStatusD.Name = "checkBoxIncludeStatusD";
            this.checkBoxIncludeStatusD.Size = new System.Drawing.Size(685, 35);
            this.checkBoxIncludeStatusD.TabIndex = 0;
            this.checkBoxIncludeStatusD.Text = "Include record(s) with status codes beginning with 'D'";
            this.checkBoxIncludeStatusD.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.checkBoxIncludeStatusD.UseVisualStyleBackColor = true;
            this.checkBoxIncludeStatusD.Click += new System.EventHandler(this.checkBoxIncludeStatusD_Click);
            // 
            // groupBoxDescription
            // 
            this.groupBoxDescription.Controls.Add(this.labelDescription);
            this.groupBoxDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxDescription.Location = new System.Drawing.Point(5, 5);
            this.groupBoxDescription.Name = "groupBoxDescription";
            this.groupBoxDescription.Padding = new System.Windows.Forms.Padding(6);
            this.groupBoxDescription.Size = new System.Drawing.Size(697, 60);
            this.groupBoxDescription.TabIndex = 0;
            this.groupBoxDescription.TabStop = false;
            this.groupBoxDescription.Text = "Description";
            // 
            // labelDescription
            // 
            this.labelDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelDescription.Location = new System.Drawing.Point(6, 19);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(685, 35);
            this.labelDescription.TabIndex = 0;
            this.labelDescription.Text = "Purges known non-duplicate(s) for record(s) whose IDs no longer exist in iMIS.\r\n";
            // 
            // ExcludeDuplicatePurgeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(707, 547);
            this.Controls.Add(this.panelDuplicatePair);
            this.Controls.Add(this.panelActions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExcludeDuplicatePurgeForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Purge Orphans";
            this.panelActions.ResumeLayout(false);
            this.panelActionsRight.ResumeLayout(false);
            this.panelDuplicatePair.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDuplicatePair)).EndInit();
            this.groupBoxOption.ResumeLayout(false);
            this.groupBoxDescription.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelActions;
        private System.Windows.Forms.Panel panelActionsRight;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Panel panelDuplicatePair;
        private System.Windows.Forms.DataGridView dataGridViewDuplicatePair;
        private System.Windows.Forms.GroupBox groupBoxOption;
        private System.Windows.Forms.CheckBox checkBoxIncludeStatusD;
        private System.Windows.Forms.GroupBox groupBoxDescription;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Button buttonPurge;
    }
}
