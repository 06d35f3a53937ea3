/*
 * A dialog for entering a pair of IDs, a contact and its reciprocal. Each ID box has one shared
 * handler that looks the ID up through the injected provider on every text change and fills the
 * read-only name, company and member-type boxes on the same side. Save checks that both IDs are
 * non-empty and found by the provider, copies them into ContactId and ReciprocalContactId, then
 * closes. Cancel closes without copying, so both properties stay empty.
 */
using Zenlelix.IdupeFinder.Domain.Validations;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Zenlelix.IdupeFinder.Application.Forms
{
    public class AddExcludeDuplicateForm : Form
    {
        /// <summary>
        /// Queried on every keystroke in either ID box and again for both IDs when Save is pressed.
        /// </summary>
        private readonly IRecordInfoProvider _recordInfoProvider;

        private IContainer components;
        private Label labelContactId;
        private TextBox textBoxContactId;
        private TextBox textBoxReciprocalContactId;
        private Label labelReciprocalContactId;
        private Button buttonSave;
        private Button buttonCancel;
        private GroupBox groupBoxContactId;
        private GroupBox groupBoxReciprocalContactId;
        private GroupBox groupBoxContactIdLastFirst;
        private GroupBox groupBoxReciprocalContactIdLastFirst;
        private TextBox textBoxContactIdLastFirst;
        private GroupBox groupBoxContactIdCompany;
        private TextBox textBoxReciprocalContactIdLastFirst;
        private TextBox textBoxContactIdCompany;
        private GroupBox groupBoxReciprocalContactIdCompany;
        private TextBox textBoxReciprocalContactIdCompany;
        private GroupBox groupBoxContactIdMemberType;
        private TextBox textBoxContactIdMemberType;
        private GroupBox groupBoxReciprocalContactIdMemberType;
        private TextBox textBoxReciprocalContactIdMemberType;
        /// <summary>
        /// Shows the record's CustomerType as a hover hint on the member-type box, while the box
        /// itself shows the code.
        /// </summary>
        private ToolTip toolTip1;

        /// <summary>
        /// InitializeComponent must run first, because InitializeAddExcludeDuplicateForm writes to
        /// the controls it creates.
        /// </summary>
        public AddExcludeDuplicateForm(IRecordInfoProvider recordInfoProvider)
        {
            InitializeComponent();

            _recordInfoProvider = recordInfoProvider;

            InitializeAddExcludeDuplicateForm();
        }

        /// <summary>
        /// Wraps the group box caption. The constructor sets it to "Contact Id:", so a value set
        /// after construction wins.
        /// </summary>
        public string ContactIdLabelText
        {
            get
            {
                return groupBoxContactId.Text;
            }
            set
            {
                groupBoxContactId.Text = value;
            }
        }

        public string ReciprocalContactIdLabelText
        {
            get
            {
                return groupBoxReciprocalContactId.Text;
            }
            set
            {
                groupBoxReciprocalContactId.Text = value;
            }
        }

        /// <summary>
        /// Empty until Save passes validation, so an empty value means the pair was not accepted.
        /// </summary>
        public string ContactId { get; protected set; }

        public string ReciprocalContactId { get; protected set; }

        /// <summary>
        /// Finds its sibling boxes by appending a suffix to the sender's name, for example
        /// "textBoxContactId" becomes "textBoxContactIdLastFirst". The search includes children
        /// because those boxes sit inside nested group boxes. If a control is renamed, the handler
        /// quietly returns early.
        /// </summary>
        private void textBoxContact_TextChanged(object sender, EventArgs e)
        {
            TextBox textBoxContact = sender as TextBox;
            if (textBoxContact == null)
            {
                return;
            }

            TextBox textBoxContactLastFirst = this.Controls.Find(string.Format("{0}LastFirst", textBoxContact.Name), true).FirstOrDefault() as TextBox;
            if (textBoxContactLastFirst == null)
            {
                return;
            }

            TextBox textBoxContactCompany = this.Controls.Find(string.Format("{0}Company", textBoxContact.Name), true).FirstOrDefault() as TextBox;
            if (textBoxContactCompany == null)
            {
                return;
            }

            TextBox textBoxContactMemberType = this.Controls.Find(string.Format("{0}MemberType", textBoxContact.Name), true).FirstOrDefault() as TextBox;
            if (textBoxContactMemberType == null)
            {
                return;
            }

            // Clearing first means an empty or unknown ID leaves no details from the previous ID
            // on screen.
            textBoxContactLastFirst.Text = string.Empty;
            textBoxContactCompany.Text = string.Empty;
            textBoxContactMemberType.Text = string.Empty;
            toolTip1.SetToolTip(textBoxContactMemberType, string.Empty);

            string textBoxContactText = textBoxContact.Text;
            if (string.IsNullOrEmpty(textBoxContactText))
            {
                return;
            }

            // A null result leaves the detail boxes blank rather than showing an error, so partial
            // input while typing stays quiet.
            IRecordInfo recordInfo = _recordInfoProvider.GetItem(textBoxContactText);
            if (recordInfo == null)
            {
                return;
            }

            textBoxContactLastFirst.Text = recordInfo.LastFirst;
            textBoxContactCompany.Text = recordInfo.InstituteName;
            textBoxContactMemberType.Text = recordInfo.CustomerTypeCode;
            toolTip1.SetToolTip(textBoxContactMemberType, recordInfo.CustomerType);
        }

        /// <summary>
        /// On failed validation the form stays open with both properties unchanged.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (!ValidateDuplicatePair())
            {
                return;
            }

            ContactId = textBoxContactId.Text;
            ReciprocalContactId = textBoxReciprocalContactId.Text;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeAddExcludeDuplicateForm()
        {
            groupBoxContactId.Text = "Contact Id:";
            groupBoxReciprocalContactId.Text = "Reciprocal Contact Id:";

            ContactId = textBoxContactId.Text = string.Empty;
            ReciprocalContactId = textBoxReciprocalContactId.Text = string.Empty;
        }

        /// <summary>
        /// Checks run in a fixed order, contact then reciprocal, and only the first failure is
        /// reported. An empty box fails silently. An unknown ID shows a message, then focuses and
        /// selects the faulty box so the user can retype it.
        /// </summary>
        private bool ValidateDuplicatePair()
        {
            if (string.IsNullOrEmpty(textBoxContactId.Text))
            {
                return false;
            }

            if (_recordInfoProvider.GetItem(textBoxContactId.Text) == null)
            {
                string caption = string.Empty;
                string message = string.Format("Member Id \"{0}\" could not be found.", textBoxContactId.Text);
                MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                textBoxContactId.Focus();
                textBoxContactId.SelectAll();
                return false;
            }

            if (string.IsNullOrEmpty(textBoxReciprocalContactId.Text))
            {
                return false;
            }

            if (_recordInfoProvider.GetItem(textBoxReciprocalContactId.Text) == null)
            {
                string caption = string.Empty;
                string message = string.Format("Member Id \"{0}\" could not be found.", textBoxReciprocalContactId.Text);
                MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                textBoxReciprocalContactId.Focus();
                textBoxReciprocalContactId.SelectAll();
                return false;
            }

            return true;
        }

        /// <summary>
        /// components owns the ToolTip, so disposing it releases the tooltip too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Caps each ID at 10 characters and wires both ID boxes to the same TextChanged handler.
        /// Setting CancelButton makes Escape act like Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            labelContactId = new Label();
            textBoxContactId = new TextBox();
            textBoxReciprocalContactId = new TextBox();
            labelReciprocalContactId = new Label();
            buttonSave = new Button();
            buttonCancel = new Button();
            groupBoxContactId = new GroupBox();
            groupBoxContactIdMemberType = new GroupBox();
            textBoxContactIdMemberType = new TextBox();
            groupBoxContactIdCompany = new GroupBox();
            textBoxContactIdCompany = new TextBox();
            groupBoxContactIdLastFirst = new GroupBox();
            textBoxContactIdLastFirst = new TextBox();
            groupBoxReciprocalContactId = new GroupBox();
            groupBoxReciprocalContactIdMemberType = new GroupBox();
            textBoxReciprocalContactIdMemberType = new TextBox();
            groupBoxReciprocalContactIdCompany = new GroupBox();
            textBoxReciprocalContactIdCompany = new TextBox();
            groupBoxReciprocalContactIdLastFirst = new GroupBox();
            textBoxReciprocalContactIdLastFirst = new TextBox();
            toolTip1 = new ToolTip(components);
            groupBoxContactId.SuspendLayout();
            groupBoxContactIdMemberType.SuspendLayout();
            groupBoxContactIdCompany.SuspendLayout();
            groupBoxContactIdLastFirst.SuspendLayout();
            groupBoxReciprocalContactId.SuspendLayout();
            groupBoxReciprocalContactIdMemberType.SuspendLayout();
            groupBoxReciprocalContactIdCompany.SuspendLayout();
            groupBoxReciprocalContactIdLastFirst.SuspendLayout();
            SuspendLayout();

            // labelContactId
            labelContactId.Location = new Point(12, 22);
            labelContactId.Name = "labelContactId";
            labelContactId.Size = new Size(113, 13);
            labelContactId.TabIndex = 0;
            labelContactId.Text = "Enter an iMIS ID:";
            labelContactId.TextAlign = ContentAlignment.TopRight;

            // textBoxContactId
            textBoxContactId.Location = new Point(131, 19);
            textBoxContactId.MaxLength = 10;
            textBoxContactId.Name = "textBoxContactId";
            textBoxContactId.Size = new Size(75, 20);
            textBoxContactId.TabIndex = 1;
            textBoxContactId.Tag = "";
            textBoxContactId.TextChanged += new EventHandler(textBoxContact_TextChanged);

            // textBoxReciprocalContactId
            textBoxReciprocalContactId.Location = new Point(131, 19);
            textBoxReciprocalContactId.MaxLength = 10;
            textBoxReciprocalContactId.Name = "textBoxReciprocalContactId";
            textBoxReciprocalContactId.Size = new Size(75, 20);
            textBoxReciprocalContactId.TabIndex = 1;
            textBoxReciprocalContactId.Tag = "";
            textBoxReciprocalContactId.TextChanged += new EventHandler(textBoxContact_TextChanged);

            // labelReciprocalContactId
            labelReciprocalContactId.Location = new Point(12, 22);
            labelReciprocalContactId.Name = "labelReciprocalContactId";
            labelReciprocalContactId.Size = new Size(113, 13);
            labelReciprocalContactId.TabIndex = 0;
            labelReciprocalContactId.Text = "Enter an iMIS ID:";
            labelReciprocalContactId.TextAlign = ContentAlignment.TopRight;

            // buttonSave
            buttonSave.BackColor = Color.RoyalBlue;
            buttonSave.FlatStyle = FlatStyle.Flat;
            buttonSave.ForeColor = Color.WhiteSmoke;
            buttonSave.Location = new Point(462, 244);
            buttonSave.Name = "buttonSave";
            buttonSave.Size = new Size(75, 23);
            buttonSave.TabIndex = 2;
            buttonSave.Text = "&Save";
            buttonSave.UseVisualStyleBackColor = false;
            buttonSave.Click += new EventHandler(buttonSave_Click);

            // buttonCancel
            buttonCancel.BackColor = Color.DimGray;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.FlatStyle = FlatStyle.Flat;
            buttonCancel.ForeColor = Color.WhiteSmoke;
            buttonCancel.Location = new Point(543, 244);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 3;
            buttonCancel.Text = "&Cancel";
            buttonCancel.UseVisualStyleBackColor = false;
            buttonCancel.Click += new EventHandler(buttonCancel_Click);

            // groupBoxContactId
            groupBoxContactId.Controls.Add(groupBoxContactIdMemberType);
            groupBoxContactId.Controls.Add(groupBoxContactIdCompany);
            groupBoxContactId.Controls.Add(groupBoxContactIdLastFirst);
            groupBoxContactId.Controls.Add(textBoxContactId);
            groupBoxContactId.Controls.Add(labelContactId);
            groupBoxContactId.Location = new Point(12, 12);
            groupBoxContactId.Name = "groupBoxContactId";
            groupBoxContactId.Size = new Size(300, 226);
            groupBoxContactId.TabIndex = 0;
            groupBoxContactId.TabStop = false;
            groupBoxContactId.Text = "Contact Id";

            // groupBoxContactIdMemberType
            groupBoxContactIdMemberType.Controls.Add(textBoxContactIdMemberType);
            groupBoxContactIdMemberType.Location = new Point(6, 175);
            groupBoxContactIdMemberType.Name = "groupBoxContactIdMemberType";
            groupBoxContactIdMemberType.Size = new Size(288, 45);
            groupBoxContactIdMemberType.TabIndex = 4;
            groupBoxContactIdMemberType.TabStop = false;
            groupBoxContactIdMemberType.Text = "Member Type";

            // textBoxContactIdMemberType
            textBoxContactIdMemberType.Location = new Point(6, 19);
            textBoxContactIdMemberType.Name = "textBoxContactIdMemberType";
            textBoxContactIdMemberType.ReadOnly = true;
            textBoxContactIdMemberType.Size = new Size(276, 20);
            textBoxContactIdMemberType.TabIndex = 0;
            textBoxContactIdMemberType.TabStop = false;

            // groupBoxContactIdCompany
            groupBoxContactIdCompany.Controls.Add(textBoxContactIdCompany);
            groupBoxContactIdCompany.Location = new Point(6, 96);
            groupBoxContactIdCompany.Name = "groupBoxContactIdCompany";
            groupBoxContactIdCompany.Size = new Size(288, 73);
            groupBoxContactIdCompany.TabIndex = 3;
            groupBoxContactIdCompany.TabStop = false;
            groupBoxContactIdCompany.Text = "Company";

            // textBoxContactIdCompany
            textBoxContactIdCompany.Location = new Point(6, 19);
            textBoxContactIdCompany.Multiline = true;
            textBoxContactIdCompany.Name = "textBoxContactIdCompany";
            textBoxContactIdCompany.ReadOnly = true;
            textBoxContactIdCompany.Size = new Size(276, 48);
            textBoxContactIdCompany.TabIndex = 0;
            textBoxContactIdCompany.TabStop = false;

            // groupBoxContactIdLastFirst
            groupBoxContactIdLastFirst.Controls.Add(textBoxContactIdLastFirst);
            groupBoxContactIdLastFirst.Location = new Point(6, 45);
            groupBoxContactIdLastFirst.Name = "groupBoxContactIdLastFirst";
            groupBoxContactIdLastFirst.Size = new Size(288, 45);
            groupBoxContactIdLastFirst.TabIndex = 2;
            groupBoxContactIdLastFirst.TabStop = false;
            groupBoxContactIdLastFirst.Text = "Last, First";

            // textBoxContactIdLastFirst
            textBoxContactIdLastFirst.Location = new Point(6, 19);
            textBoxContactIdLastFirst.Name = "textBoxContactIdLastFirst";
            textBoxContactIdLastFirst.ReadOnly = true;
            textBoxContactIdLastFirst.Size = new Size(276, 20);
            textBoxContactIdLastFirst.TabIndex = 0;
            textBoxContactIdLastFirst.TabStop = false;

            // groupBoxReciprocalContactId
            groupBoxReciprocalContactId.Controls.Add(groupBoxReciprocalContactIdMemberType);
            groupBoxReciprocalContactId.Controls.Add(groupBoxReciprocalContactIdCompany);
            groupBoxReciprocalContactId.Controls.Add(groupBoxReciprocalContactIdLastFirst);
            groupBoxReciprocalContactId.Controls.Add(textBoxReciprocalContactId);
            groupBoxReciprocalContactId.Controls.Add(labelReciprocalContactId);
            groupBoxReciprocalContactId.Location = new Point(318, 12);
            groupBoxReciprocalContactId.Name = "groupBoxReciprocalContactId";
            groupBoxReciprocalContactId.Size = new Size(300, 226);
            groupBoxReciprocalContactId.TabIndex = 1;
            groupBoxReciprocalContactId.TabStop = false;
            groupBoxReciprocalContactId.Text = "Reciprocal Contact Id";

            // groupBoxReciprocalContactIdMemberType
            groupBoxReciprocalContactIdMemberType.Controls.Add(textBoxReciprocalContactIdMemberType);
            groupBoxReciprocalContactIdMemberType.Location = new Point(6, 175);
            groupBoxReciprocalContactIdMemberType.Name = "groupBoxReciprocalContactIdMemberType";
            groupBoxReciprocalContactIdMemberType.Size = new Size(288, 45);
            groupBoxReciprocalContactIdMemberType.TabIndex = 4;
            groupBoxReciprocalContactIdMemberType.TabStop = false;
            groupBoxReciprocalContactIdMemberType.Text = "Member Type";

            // textBoxReciprocalContactIdMemberType
            textBoxReciprocalContactIdMemberType.Location = new Point(6, 19);
            textBoxReciprocalContactIdMemberType.Name = "textBoxReciprocalContactIdMemberType";
            textBoxReciprocalContactIdMemberType.ReadOnly = true;
            textBoxReciprocalContactIdMemberType.Size = new Size(276, 20);
            textBoxReciprocalContactIdMemberType.TabIndex = 0;
            textBoxReciprocalContactIdMemberType.TabStop = false;

            // groupBoxReciprocalContactIdCompany
            groupBoxReciprocalContactIdCompany.Controls.Add(textBoxReciprocalContactIdCompany);
            groupBoxReciprocalContactIdCompany.Location = new Point(6, 96);
            groupBoxReciprocalContactIdCompany.Name = "groupBoxReciprocalContactIdCompany";
            groupBoxReciprocalContactIdCompany.Size = new Size(288, 73);
            groupBoxReciprocalContactIdCompany.TabIndex = 3;
            groupBoxReciprocalContactIdCompany.TabStop = false;
            groupBoxReciprocalContactIdCompany.Text = "Company";

            // textBoxReciprocalContactIdCompany
            textBoxReciprocalContactIdCompany.Location = new Point(6, 19);
            textBoxReciprocalContactIdCompany.Multiline = true;
            textBoxReciprocalContactIdCompany.Name = "textBoxReciprocalContactIdCompany";
            textBoxReciprocalContactIdCompany.ReadOnly = true;
            textBoxReciprocalContactIdCompany.Size = new Size(276, 48);
            textBoxReciprocalContactIdCompany.TabIndex = 0;
            textBoxReciprocalContactIdCompany.TabStop = false;

            // groupBoxReciprocalContactIdLastFirst
            groupBoxReciprocalContactIdLastFirst.Controls.Add(textBoxReciprocalContactIdLastFirst);
            groupBoxReciprocalContactIdLastFirst.Location = new Point(6, 45);
            groupBoxReciprocalContactIdLastFirst.Name = "groupBoxReciprocalContactIdLastFirst";
            groupBoxReciprocalContactIdLastFirst.Size = new Size(288, 45);
            groupBoxReciprocalContactIdLastFirst.TabIndex = 2;
            groupBoxReciprocalContactIdLastFirst.TabStop = false;
            groupBoxReciprocalContactIdLastFirst.Text = "Last, First";

            // textBoxReciprocalContactIdLastFirst
            textBoxReciprocalContactIdLastFirst.Location = new Point(6, 19);
            textBoxReciprocalContactIdLastFirst.Name = "textBoxReciprocalContactIdLastFirst";
            textBoxReciprocalContactIdLastFirst.ReadOnly = true;
            textBoxReciprocalContactIdLastFirst.Size = new Size(276, 20);
            textBoxReciprocalContactIdLastFirst.TabIndex = 0;
            textBoxReciprocalContactIdLastFirst.TabStop = false;

            // AddExcludeDuplicateForm
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            CancelButton = buttonCancel;
            ClientSize = new Size(629, 276);
            Controls.Add(groupBoxReciprocalContactId);
            Controls.Add(groupBoxContactId);
            Controls.Add(buttonCancel);
            Controls.Add(buttonSave);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AddExcludeDuplicateForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Add";
            groupBoxContactId.ResumeLayout(false);
            groupBoxContactId.PerformLayout();
            groupBoxContactIdMemberType.ResumeLayout(false);
            groupBoxContactIdMemberType.PerformLayout();
            groupBoxContactIdCompany.ResumeLayout(false);
            groupBoxContactIdCompany.PerformLayout();
            groupBoxContactIdLastFirst.ResumeLayout(false);
            groupBoxContactIdLastFirst.PerformLayout();
            groupBoxReciprocalContactId.ResumeLayout(false);
            groupBoxReciprocalContactId.PerformLayout();
            groupBoxReciprocalContactIdMemberType.ResumeLayout(false);
            groupBoxReciprocalContactIdMemberType.PerformLayout();
            groupBoxReciprocalContactIdCompany.ResumeLayout(false);
            groupBoxReciprocalContactIdCompany.PerformLayout();
            groupBoxReciprocalContactIdLastFirst.ResumeLayout(false);
            groupBoxReciprocalContactIdLastFirst.PerformLayout();
            ResumeLayout(false);
        }
    }
}
