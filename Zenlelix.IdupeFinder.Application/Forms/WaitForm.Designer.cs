using System.Windows.Forms;

namespace Zenlelix.IdupeFinder.Application.Forms
{
    partial class WaitForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelSearching;
        private System.Windows.Forms.Label labelSearchingEllipsis;
        private System.Windows.Forms.ProgressBar progressBarTimeout;
        private System.Windows.Forms.Label labelTimeElapsed;
        private System.Windows.Forms.TextBox textBoxTimeElapsed;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Timer timerTimeElapsed;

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
            components = new System.ComponentModel.Container();
            labelSearching = new System.Windows.Forms.Label();
            labelSearchingEllipsis = new System.Windows.Forms.Label();
            progressBarTimeout = new System.Windows.Forms.ProgressBar();
            labelTimeElapsed = new System.Windows.Forms.Label();
            textBoxTimeElapsed = new System.Windows.Forms.TextBox();
            buttonCancel = new System.Windows.Forms.Button();
            timerTimeElapsed = new System.Windows.Forms.Timer(components);
            SuspendLayout();
            // 
            // labelSearching
            // 
            labelSearching.AutoSize = true;
            labelSearching.Location = new System.Drawing.Point(12, 9);
            labelSearching.Name = "labelSearching";
            labelSearching.Size = new System.Drawing.Size(55, 13);
            labelSearching.TabIndex = 0;
            labelSearching.Text = "Searching";
            // 
            // labelSearchingEllipsis
            // 
            labelSearchingEllipsis.AutoSize = true;
            labelSearchingEllipsis.Location = new System.Drawing.Point(73, 9);
            labelSearchingEllipsis.Name = "labelSearchingEllipsis";
            labelSearchingEllipsis.Size = new System.Drawing.Size(184, 13);
            labelSearchingEllipsis.TabIndex = 1;
            labelSearchingEllipsis.Text = "...........................................................";
            // 
            // progressBarTimeout
            // 
            progressBarTimeout.Location = new System.Drawing.Point(15, 25);
            progressBarTimeout.Name = "progressBarTimeout";
            progressBarTimeout.Size = new System.Drawing.Size(242, 23);
            progressBarTimeout.TabIndex = 2;
            // 
            // labelTimeElapsed
            // 
            labelTimeElapsed.AutoSize = true;
            labelTimeElapsed.Location = new System.Drawing.Point(12, 57);
            labelTimeElapsed.Name = "labelTimeElapsed";
            labelTimeElapsed.Size = new System.Drawing.Size(123, 13);
            labelTimeElapsed.TabIndex = 3;
            labelTimeElapsed.Text = "Time Elapsed (seconds):";
            // 
            // textBoxTimeElapsed
            // 
            textBoxTimeElapsed.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBoxTimeElapsed.Cursor = System.Windows.Forms.Cursors.Arrow;
            textBoxTimeElapsed.Location = new System.Drawing.Point(141, 57);
            textBoxTimeElapsed.Name = "textBoxTimeElapsed";
            textBoxTimeElapsed.ReadOnly = true;
            textBoxTimeElapsed.Size = new System.Drawing.Size(100, 13);
            textBoxTimeElapsed.TabIndex = 4;
            textBoxTimeElapsed.TabStop = false;
            textBoxTimeElapsed.Text = "0";
            // 
            // buttonCancel
            // 
            buttonCancel.BackColor = System.Drawing.Color.DimGray;
            buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            buttonCancel.ForeColor = System.Drawing.Color.WhiteSmoke;
            buttonCancel.Location = new System.Drawing.Point(182, 88);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.TabIndex = 5;
            buttonCancel.Text = "&Cancel";
            buttonCancel.UseVisualStyleBackColor = false;
            buttonCancel.Click += new System.EventHandler(buttonCancel_Click);
            // 
            // timerTimeElapsed
            // 
            timerTimeElapsed.Tick += new System.EventHandler(timerTimeElapsed_Tick);
            // 
            // WaitForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            ClientSize = new System.Drawing.Size(275, 120);
            Controls.Add(buttonCancel);
            Controls.Add(textBoxTimeElapsed);
            Controls.Add(labelTimeElapsed);
            Controls.Add(progressBarTimeout);
            Controls.Add(labelSearchingEllipsis);
            Controls.Add(labelSearching);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Name = "WaitForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Searching for duplicates";
            Load += new System.EventHandler(WaitForm_Load);
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
    }
}
