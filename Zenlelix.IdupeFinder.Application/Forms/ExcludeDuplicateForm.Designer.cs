namespace Zenlelix.IdupeFinder.Application.Forms
{
    partial class ExcludeDuplicateForm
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
            this.buttonPurgeOrphans = new System.Windows.Forms.Button();
            this.buttonExport = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.panelActionsRight = new System.Windows.Forms.Panel();
            this.buttonClose = new System.Windows.Forms.Button();
            this.panelDuplicatePair = new System.Windows.Forms.Panel();
            this.dataGridViewDuplicatePair = new System.Windows.Forms.DataGridView();
            this.panelActions.SuspendLayout();
            this.panelActionsRight.SuspendLayout();
            this.panelDuplicatePair.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDuplicatePair)).BeginInit();
            this.SuspendLayout();
            // 
            // panelActions
            // 
            this.panelActions.Controls.Add(this.buttonPurgeOrphans);
            this.panelActions.Controls.Add(this.buttonExport);
            this.panelActions.Controls.Add(this.buttonRemove);
            this.panelActions.Controls.Add(this.buttonAdd);
            this.panelActions.Controls.Add(this.panelActionsRight);
            this.panelActions.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelActions.Location = new System.Drawing.Point(0, 306);
            this.panelActions.Name = "panelActions";
            this.panelActions.Size = new System.Drawing.Size(334, 60);
            this.panelActions.TabIndex = 1;
            // 
            // buttonPurgeOrphans
            // 
            this.buttonPurgeOrphans.BackColor = System.Drawing.Color.Goldenrod;
            this.buttonPurgeOrphans.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonPurgeOrphans.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonPurgeOrphans.Location = new System.Drawing.Point(5, 32);
            this.buttonPurgeOrphans.Name = "buttonPurgeOrphans";
            this.buttonPurgeOrphans.Size = new System.Drawing.Size(156, 23);
            this.buttonPurgeOrphans.TabIndex = 3;
            this.buttonPurgeOrphans.Text = "&Purge\u2004Orphans";
            this.buttonPurgeOrphans.UseVisualStyleBackColor = false;
            this.buttonPurgeOrphans.Click += new System.EventHandler(this.buttonPurgeOrphans_Click);
            // 
            // buttonExport
            // 
            this.buttonExport.BackColor = System.Drawing.Color.DodgerBlue;
            this.buttonExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonExport.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonExport.Location = new System.Drawing.Point(167, 3);
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new System.Drawing.Size(75, 23);
            this.buttonExport.TabIndex = 2;
            this.buttonExport.Text = "&Export";
            this.buttonExport.UseVisualStyleBackColor = false;
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.BackColor = System.Drawing.Color.Firebrick;
            this.buttonRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonRemove.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonRemove.Location = new System.Drawing.Point(86, 3);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(75, 23);
            this.buttonRemove.TabIndex = 1;
            this.buttonRemove.Text = "&Remove";
            this.buttonRemove.UseVisualStyleBackColor = false;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.BackColor = System.Drawing.Color.RoyalBlue;
            this.buttonAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonAdd.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonAdd.Location = new System.Drawing.Point(5, 3);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonAdd.TabIndex = 0;
            this.buttonAdd.Text = "&Add";
            this.buttonAdd.UseVisualStyleBackColor = false;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // panelActionsRight
            // 
            this.panelActionsRight.Controls.Add(this.buttonClose);
            this.panelActionsRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelActionsRight.Location = new System.Drawing.Point(252, 0);
            this.panelActionsRight.Name = "panelActionsRight";
            this.panelActionsRight.Size = new System.Drawing.Size(82, 60);
            this.panelActionsRight.TabIndex = 2;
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
            this.panelDuplicatePair.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDuplicatePair.Location = new System.Drawing.Point(0, 0);
            this.panelDuplicatePair.Name = "panelDuplicatePair";
            this.panelDuplicatePair.Padding = new System.Windows.Forms.Padding(5);
            this.panelDuplicatePair.Size = new System.Drawing.Size(334, 306);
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
            this.dataGridViewDuplicatePair.Location = new System.Drawing.Point(5, 5);
            this.dataGridViewDuplicatePair.Name = "dataGridViewDuplicatePair";
            this.dataGridViewDuplicatePair.ReadOnly = true;
            this.dataGridViewDuplicatePair.RowHeadersVisible = false;
            this.dataGridViewDuplicatePair.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewDuplicatePair.Size = new System.Drawing.Size(324, 296);
            this.dataGridViewDuplicatePair.TabIndex = 0;
            this.dataGridViewDuplicatePair.SelectionChanged += new System.EventHandler(this.dataGridViewDuplicatePair_SelectionChanged);
            // 
            // ExcludeDuplicateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(334, 366);
            this.Controls.Add(this.panelDuplicatePair);
            this.Controls.Add(this.panelActions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(350, 400);
            this.Name = "ExcludeDuplicateForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Known Non-Duplicates";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExcludeDuplicateForm_FormClosing);
            this.Load += new System.EventHandler(this.ExcludeDuplicateForm_Load);
            this.panelActions.ResumeLayout(false);
            this.panelActionsRight.ResumeLayout(false);
            this.panelDuplicatePair.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDuplicatePair)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelActions;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Panel panelActionsRight;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Panel panelDuplicatePair;
        private System.Windows.Forms.DataGridView dataGridViewDuplicatePair;
        private System.Windows.Forms.Button buttonExport;
        private System.Windows.Forms.Button buttonPurgeOrphans;
    }
}
