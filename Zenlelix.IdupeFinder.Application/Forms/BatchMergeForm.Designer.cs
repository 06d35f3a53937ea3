namespace Zenlelix.IdupeFinder.Application.Forms
{
	partial class BatchMergeForm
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
			this.dataGridViewBatch = new System.Windows.Forms.DataGridView();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.buttonClear = new System.Windows.Forms.Button();
			this.buttonMerge = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewBatch)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGridViewBatch
			// 
			this.dataGridViewBatch.AllowUserToAddRows = false;
			this.dataGridViewBatch.AllowUserToDeleteRows = false;
			this.dataGridViewBatch.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dataGridViewBatch.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridViewBatch.Location = new System.Drawing.Point(12, 12);
			this.dataGridViewBatch.Name = "dataGridViewBatch";
			this.dataGridViewBatch.ReadOnly = true;
			this.dataGridViewBatch.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewBatch.Size = new System.Drawing.Size(560, 300);
			this.dataGridViewBatch.TabIndex = 0;
			// 
			// buttonRemove
			// 
			this.buttonRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonRemove.Location = new System.Drawing.Point(12, 326);
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Size = new System.Drawing.Size(75, 23);
			this.buttonRemove.TabIndex = 1;
			this.buttonRemove.Text = "Remove";
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// buttonClear
			// 
			this.buttonClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonClear.Location = new System.Drawing.Point(93, 326);
			this.buttonClear.Name = "buttonClear";
			this.buttonClear.Size = new System.Drawing.Size(75, 23);
			this.buttonClear.TabIndex = 2;
			this.buttonClear.Text = "Clear";
			this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
			// 
			// buttonMerge
			// 
			this.buttonMerge.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonMerge.Location = new System.Drawing.Point(416, 326);
			this.buttonMerge.Name = "buttonMerge";
			this.buttonMerge.Size = new System.Drawing.Size(75, 23);
			this.buttonMerge.TabIndex = 3;
			this.buttonMerge.Text = "Merge";
			this.buttonMerge.Click += new System.EventHandler(this.buttonMerge_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClose.Location = new System.Drawing.Point(497, 326);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.TabIndex = 4;
			this.buttonClose.Text = "Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// BatchMergeForm
			// 
			this.ClientSize = new System.Drawing.Size(584, 361);
			this.Controls.Add(this.dataGridViewBatch);
			this.Controls.Add(this.buttonRemove);
			this.Controls.Add(this.buttonClear);
			this.Controls.Add(this.buttonMerge);
			this.Controls.Add(this.buttonClose);
			this.Name = "BatchMergeForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Batch List";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BatchMergeForm_FormClosed);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewBatch)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.DataGridView dataGridViewBatch;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.Button buttonClear;
		private System.Windows.Forms.Button buttonMerge;
		private System.Windows.Forms.Button buttonClose;
	}
}
