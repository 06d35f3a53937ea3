using System.Windows.Forms;

namespace Zenlelix.IdupeFinder.Application.Forms {
    partial class PriorityForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.CheckBox checkBoxPriority;
        private System.Windows.Forms.GroupBox groupBoxPriority;
        private System.Windows.Forms.DateTimePicker dateTimePickerPriority;
        private System.Windows.Forms.TextBox textBoxDays;
        private System.Windows.Forms.Label labelDate;
        private System.Windows.Forms.Label labelDays;
        private System.Windows.Forms.RadioButton radioButtonFixedDays;
        private System.Windows.Forms.RadioButton radioButtonFixedDate;
        private System.Windows.Forms.GroupBox groupBoxLegend;
        private System.Windows.Forms.Label labelLegend3;
        private System.Windows.Forms.Label labelLegend2;
        private System.Windows.Forms.Label labelLegend1;
        private System.Windows.Forms.GroupBox groupBoxGrouping;
        private System.Windows.Forms.Label labelFixedDays;
        private System.Windows.Forms.Label labelFixedDate;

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
            buttonCancel = new System.Windows.Forms.Button();
            buttonSave = new System.Windows.Forms.Button();
            checkBoxPriority = new System.Windows.Forms.CheckBox();
            groupBoxPriority = new System.Windows.Forms.GroupBox();
            dateTimePickerPriority = new System.Windows.Forms.DateTimePicker();
            textBoxDays = new System.Windows.Forms.TextBox();
            labelDate = new System.Windows.Forms.Label();
            labelDays = new System.Windows.Forms.Label();
            radioButtonFixedDays = new System.Windows.Forms.RadioButton();
            radioButtonFixedDate = new System.Windows.Forms.RadioButton();
            groupBoxLegend = new System.Windows.Forms.GroupBox();
            labelLegend3 = new System.Windows.Forms.Label();
            labelLegend2 = new System.Windows.Forms.Label();
            labelLegend1 = new System.Windows.Forms.Label();
            groupBoxGrouping = new System.Windows.Forms.GroupBox();
            labelFixedDays = new System.Windows.Forms.Label();
            labelFixedDate = new System.Windows.Forms.Label();
            groupBoxPriority.SuspendLayout();
            groupBoxLegend.SuspendLayout();
            groupBoxGrouping.SuspendLayout();
            SuspendLayout();
            // 
            // buttonCancel
            // 
            buttonCancel.BackColor = System.Drawing.Color.DimGray;
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            buttonCancel.ForeColor = System.Drawing.Color.WhiteSmoke;
            buttonCancel.Location = new System.Drawing.Point(497, 314);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.TabIndex = 5;
            buttonCancel.Text = "&Cancel";
            buttonCancel.UseVisualStyleBackColor = false;
            buttonCancel.Click += new System.EventHandler(buttonCancel_Click);
            // 
            // buttonSave
            // 
            buttonSave.BackColor = System.Drawing.Color.RoyalBlue;
            buttonSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            buttonSave.ForeColor = System.Drawing.Color.WhiteSmoke;
            buttonSave.Location = new System.Drawing.Point(416, 314);
            buttonSave.Name = "buttonSave";
            buttonSave.Size = new System.Drawing.Size(75, 23);
            buttonSave.TabIndex = 4;
            buttonSave.Text = "&Save";
            buttonSave.UseVisualStyleBackColor = false;
            buttonSave.Click += new System.EventHandler(buttonSave_Click);
            // 
            // checkBoxPriority
            // 
            checkBoxPriority.AutoSize = true;
            checkBoxPriority.Location = new System.Drawing.Point(12, 12);
            checkBoxPriority.Name = "checkBoxPriority";
            checkBoxPriority.Size = new System.Drawing.Size(93, 17);
            checkBoxPriority.TabIndex = 0;
            checkBoxPriority.Text = "Enable Priority";
            checkBoxPriority.UseVisualStyleBackColor = true;
            checkBoxPriority.Click += new System.EventHandler(checkBoxPriority_Click);
            // 
            // groupBoxPriority
            // 
            groupBoxPriority.Controls.Add(dateTimePickerPriority);
            groupBoxPriority.Controls.Add(textBoxDays);
            groupBoxPriority.Controls.Add(labelDate);
            groupBoxPriority.Controls.Add(labelDays);
            groupBoxPriority.Location = new System.Drawing.Point(12, 119);
            groupBoxPriority.Name = "groupBoxPriority";
            groupBoxPriority.Size = new System.Drawing.Size(560, 75);
            groupBoxPriority.TabIndex = 2;
            groupBoxPriority.TabStop = false;
            groupBoxPriority.Text = "Priority timeframe";
            // 
            // dateTimePickerPriority
            // 
            dateTimePickerPriority.CustomFormat = "";
            dateTimePickerPriority.Location = new System.Drawing.Point(63, 19);
            dateTimePickerPriority.Name = "dateTimePickerPriority";
            dateTimePickerPriority.Size = new System.Drawing.Size(200, 20);
            dateTimePickerPriority.TabIndex = 1;
            dateTimePickerPriority.ValueChanged += new System.EventHandler(dateTimePickerPriority_ValueChanged);
            // 
            // textBoxDays
            // 
            textBoxDays.Location = new System.Drawing.Point(63, 45);
            textBoxDays.Name = "textBoxDays";
            textBoxDays.Size = new System.Drawing.Size(100, 20);
            textBoxDays.TabIndex = 3;
            textBoxDays.TextChanged += new System.EventHandler(textBoxDays_TextChanged);
            // 
            // labelDate
            // 
            labelDate.AutoSize = true;
            labelDate.Location = new System.Drawing.Point(9, 25);
            labelDate.Name = "labelDate";
            labelDate.Size = new System.Drawing.Size(48, 13);
            labelDate.TabIndex = 0;
            labelDate.Text = "By Date:";
            // 
            // labelDays
            // 
            labelDays.AutoSize = true;
            labelDays.Location = new System.Drawing.Point(11, 48);
            labelDays.Name = "labelDays";
            labelDays.Size = new System.Drawing.Size(46, 13);
            labelDays.TabIndex = 2;
            labelDays.Text = "In Days:";
            // 
            // radioButtonFixedDays
            // 
            radioButtonFixedDays.AutoSize = true;
            radioButtonFixedDays.Location = new System.Drawing.Point(12, 23);
            radioButtonFixedDays.Name = "radioButtonFixedDays";
            radioButtonFixedDays.Size = new System.Drawing.Size(77, 17);
            radioButtonFixedDays.TabIndex = 0;
            radioButtonFixedDays.Text = "Fixed Days";
            radioButtonFixedDays.UseVisualStyleBackColor = true;
            radioButtonFixedDays.Click += new System.EventHandler(radioButtonFixedDays_Click);
            // 
            // radioButtonFixedDate
            // 
            radioButtonFixedDate.AutoSize = true;
            radioButtonFixedDate.Location = new System.Drawing.Point(12, 46);
            radioButtonFixedDate.Name = "radioButtonFixedDate";
            radioButtonFixedDate.Size = new System.Drawing.Size(76, 17);
            radioButtonFixedDate.TabIndex = 2;
            radioButtonFixedDate.Text = "Fixed Date";
            radioButtonFixedDate.UseVisualStyleBackColor = true;
            radioButtonFixedDate.Click += new System.EventHandler(radioButtonFixedDate_Click);
            // 
            // groupBoxLegend
            // 
            groupBoxLegend.Controls.Add(labelLegend3);
            groupBoxLegend.Controls.Add(labelLegend2);
            groupBoxLegend.Controls.Add(labelLegend1);
            groupBoxLegend.Location = new System.Drawing.Point(13, 200);
            groupBoxLegend.Name = "groupBoxLegend";
            groupBoxLegend.Size = new System.Drawing.Size(559, 100);
            groupBoxLegend.TabIndex = 3;
            groupBoxLegend.TabStop = false;
            groupBoxLegend.Text = "Priority legend";
            // 
            // labelLegend3
            // 
            labelLegend3.AutoSize = true;
            labelLegend3.Location = new System.Drawing.Point(10, 70);
            labelLegend3.Name = "labelLegend3";
            labelLegend3.Size = new System.Drawing.Size(50, 13);
            labelLegend3.TabIndex = 2;
            labelLegend3.Text = "Priority 3:";
            // 
            // labelLegend2
            // 
            labelLegend2.AutoSize = true;
            labelLegend2.Location = new System.Drawing.Point(10, 47);
            labelLegend2.Name = "labelLegend2";
            labelLegend2.Size = new System.Drawing.Size(50, 13);
            labelLegend2.TabIndex = 1;
            labelLegend2.Text = "Priority 2:";
            // 
            // labelLegend1
            // 
            labelLegend1.AutoSize = true;
            labelLegend1.Location = new System.Drawing.Point(10, 25);
            labelLegend1.Name = "labelLegend1";
            labelLegend1.Size = new System.Drawing.Size(367, 13);
            labelLegend1.TabIndex = 0;
            labelLegend1.Text = "Priority 1: Records added since {0} that match other records added since {0}";
            // 
            // groupBoxGrouping
            // 
            groupBoxGrouping.Controls.Add(labelFixedDays);
            groupBoxGrouping.Controls.Add(labelFixedDate);
            groupBoxGrouping.Controls.Add(radioButtonFixedDate);
            groupBoxGrouping.Controls.Add(radioButtonFixedDays);
            groupBoxGrouping.Location = new System.Drawing.Point(12, 35);
            groupBoxGrouping.Name = "groupBoxGrouping";
            groupBoxGrouping.Size = new System.Drawing.Size(560, 75);
            groupBoxGrouping.TabIndex = 1;
            groupBoxGrouping.TabStop = false;
            groupBoxGrouping.Text = "Priority grouping";
            // 
            // labelFixedDays
            // 
            labelFixedDays.AutoSize = true;
            labelFixedDays.Location = new System.Drawing.Point(99, 25);
            labelFixedDays.Name = "labelFixedDays";
            labelFixedDays.Size = new System.Drawing.Size(242, 13);
            labelFixedDays.TabIndex = 1;
            labelFixedDays.Text = "(Construct priority groups by looking \"n\" days ago)";
            // 
            // labelFixedDate
            // 
            labelFixedDate.AutoSize = true;
            labelFixedDate.Location = new System.Drawing.Point(99, 48);
            labelFixedDate.Name = "labelFixedDate";
            labelFixedDate.Size = new System.Drawing.Size(354, 13);
            labelFixedDate.TabIndex = 3;
            labelFixedDate.Text = "(Construct priority groups based on a specific date,  e.g.  January 1, 2014)";
            // 
            // PriorityForm
            // 
            AcceptButton = buttonSave;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(584, 345);
            Controls.Add(groupBoxGrouping);
            Controls.Add(groupBoxLegend);
            Controls.Add(groupBoxPriority);
            Controls.Add(checkBoxPriority);
            Controls.Add(buttonCancel);
            Controls.Add(buttonSave);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PriorityForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Priority";
            groupBoxPriority.ResumeLayout(false);
            groupBoxPriority.PerformLayout();
            groupBoxLegend.ResumeLayout(false);
            groupBoxLegend.PerformLayout();
            groupBoxGrouping.ResumeLayout(false);
            groupBoxGrouping.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
