namespace iMerge
{
    public partial class BatchSuppressionLog
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox LogText;
        private System.Windows.Forms.Button CloseButton;
        private System.Windows.Forms.Button ClipboardCopyButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.LogText = new System.Windows.Forms.TextBox();
            this.CloseButton = new System.Windows.Forms.Button();
            this.ClipboardCopyButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // LogText
            // 
            this.LogText.AcceptsReturn = true;
            this.LogText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LogText.BackColor = System.Drawing.Color.White;
            this.LogText.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LogText.Location = new System.Drawing.Point(13, 13);
            this.LogText.Multiline = true;
            this.LogText.Name = "LogText";
            this.LogText.ReadOnly = true;
            this.LogText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.LogText.Size = new System.Drawing.Size(580, 250);
            this.LogText.TabIndex = 0;
            // 
            // CloseButton
            // 
            this.CloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CloseButton.BackColor = System.Drawing.Color.DimGray;
            this.CloseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CloseButton.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.CloseButton.Location = new System.Drawing.Point(505, 269);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(88, 26);
            this.CloseButton.TabIndex = 1;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = false;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // ClipboardCopyButton
            // 
            this.ClipboardCopyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ClipboardCopyButton.BackColor = System.Drawing.Color.RoyalBlue;
            this.ClipboardCopyButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ClipboardCopyButton.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.ClipboardCopyButton.Location = new System.Drawing.Point(380, 269);
            this.ClipboardCopyButton.Name = "ClipboardCopyButton";
            this.ClipboardCopyButton.Size = new System.Drawing.Size(119, 26);
            this.ClipboardCopyButton.TabIndex = 2;
            this.ClipboardCopyButton.Text = "Copy to Clipboard";
            this.ClipboardCopyButton.UseVisualStyleBackColor = false;
            this.ClipboardCopyButton.Click += new System.EventHandler(this.ClipboardCopyButton_Click);
            // 
            // BatchSuppressionLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(605, 307);
            this.Controls.Add(this.ClipboardCopyButton);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.LogText);
            this.Name = "BatchSuppressionLog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Batch Suppression Log";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
