/*
 * Edits the priority preference. On construction it reads the stored preference from the provider
 * and fills the checkbox, the two grouping radio buttons, the date picker and the day count. The
 * picker and the day box mirror each other as days before today, and each change rewrites the
 * three legend labels with the picker's date. Save stays disabled until a control changes. Saving
 * parses the day count, writes a new preference through the provider, sets HasChanges and closes
 * the form.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

using Zenlelix.IdupeFinder.Domain.Application;

namespace Zenlelix.IdupeFinder.Application.Forms
{
    public partial class PriorityForm : Form
    {
        readonly IPriorityPreferenceProvider _priorityPreferenceProvider;

        /// <summary>
        /// Controls must exist before InitializeForm fills them, so InitializeComponent runs first,
        /// and the provider is stored before InitializeForm reads it.
        /// </summary>
        public PriorityForm(IPriorityPreferenceProvider priorityPreferenceProvider)
        {
            InitializeComponent();

            _priorityPreferenceProvider = priorityPreferenceProvider;
            InitializeForm();
        }

        /// <summary>
        /// True only after a successful save, so a caller can tell a save from a cancel or a close.
        /// </summary>
        public bool HasChanges { get; private set; }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            double days;
            // Uses the invariant culture, as the fields are filled with invariant text.
            if (double.TryParse(textBoxDays.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out days) == false)
            {
                // A day count that does not parse stops the save with the text selected for
                // retyping; nothing is written and the form stays open.
                MessageBox.Show(this, "Invalid value for Days.\nPlease enter a valid positive number.", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxDays.Focus();
                textBoxDays.SelectAll();
                return;
            }

            // The date and the day count are both saved whichever radio button is on;
            // DateReference records the chosen button.
            var priorityPreference = new CPriorityPreference
            {
                Date = dateTimePickerPriority.Value,
                Days = days,
                DateReference = (radioButtonFixedDate.Checked) ? EPriorityDateReference.FixedDate : EPriorityDateReference.FixedDays,
                IsEnabled = checkBoxPriority.Checked
            };

            _priorityPreferenceProvider.Update(priorityPreference);
            MessageBox.Show(this, "Preferences Saved.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);

            // Set only after Update returns, so a provider that throws leaves it false.
            HasChanges = true;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void checkBoxPriority_Click(object sender, EventArgs e)
        {
            buttonSave.Enabled = true;
        }

        private void radioButtonFixedDate_Click(object sender, EventArgs e)
        {
            // Parsed as (stored reference is FixedDate) == Checked; with FixedDate stored and the
            // button now checked this gives true == true, so Save and the legends are left alone.
            bool isUnchanged = _priorityPreferenceProvider.GetItem().DateReference == EPriorityDateReference.FixedDate == radioButtonFixedDate.Checked;
            if (isUnchanged)
                return;

            buttonSave.Enabled = true;
            RebindLegends();
        }

        private void radioButtonFixedDays_Click(object sender, EventArgs e)
        {
            bool isUnchanged = _priorityPreferenceProvider.GetItem().DateReference == EPriorityDateReference.FixedDays == radioButtonFixedDays.Checked;
            if (isUnchanged)
                return;

            buttonSave.Enabled = true;
            RebindLegends();
        }

        private void dateTimePickerPriority_ValueChanged(object sender, EventArgs e)
        {
            buttonSave.Enabled = true;

            // Time of day is dropped so the count is whole days; a picker set to three days ago in
            // the afternoon still gives 3.
            DateTime value = new DateTime(dateTimePickerPriority.Value.Year, dateTimePickerPriority.Value.Month,
                                    dateTimePickerPriority.Value.Day);
            TimeSpan days = DateTime.Today - value;
            // Setting the text raises textBoxDays_TextChanged, which writes the picker back from
            // the day count. That keeps both fields in step. While the user types the count, the
            // typed text stays as it is.
            if (!textBoxDays.Focused)
                textBoxDays.Text = days.Days.ToString(CultureInfo.InvariantCulture);

            RebindLegends();
        }

        private void textBoxDays_TextChanged(object sender, EventArgs e)
        {
            double days;
            if (double.TryParse(textBoxDays.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out days) == false)
                return;

            buttonSave.Enabled = true;

            // The count may be fractional and is subtracted from midnight today: 7 gives a week
            // ago at midnight, 1.5 gives noon two days ago, and a negative count gives a future
            // date.
            DateTime value = DateTime.Today.AddDays(days * -1);
            dateTimePickerPriority.Value = value;

            RebindLegends();
        }

        private void InitializeForm()
        {
            IPriorityPreference priorityPreference = _priorityPreferenceProvider.GetItem();
            checkBoxPriority.Checked = priorityPreference.IsEnabled;
            radioButtonFixedDate.Checked = priorityPreference.DateReference == EPriorityDateReference.FixedDate;
            radioButtonFixedDays.Checked = priorityPreference.DateReference == EPriorityDateReference.FixedDays;

            // In FixedDate mode the stored date rules and the day count is derived from it;
            // otherwise the stored count rules and the date is derived from it.
            if (radioButtonFixedDate.Checked)
            {
                dateTimePickerPriority.Value = priorityPreference.Date;

                DateTime value = new DateTime(dateTimePickerPriority.Value.Year, dateTimePickerPriority.Value.Month, dateTimePickerPriority.Value.Day);
                TimeSpan days = DateTime.Today - value;
                textBoxDays.Text = days.Days.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                textBoxDays.Text = priorityPreference.Days.ToString(CultureInfo.InvariantCulture);
                // The count is reparsed from its own invariant text, the same parse that Save
                // applies.
                double days = double.Parse(textBoxDays.Text, CultureInfo.InvariantCulture);
                dateTimePickerPriority.Value = DateTime.Today.AddDays(days * -1);
            }

            // Filling the controls above raises their change handlers, which enable Save, so the
            // flag and the button are reset only at the end.
            HasChanges = false;
            buttonSave.Enabled = false;
            RebindLegends();
        }

        private void RebindLegends()
        {
            // In this custom format the slash is the current culture's date separator, and the
            // month is padded to two digits while the day is not.
            string displayDate = dateTimePickerPriority.Value.ToString("MM/d/yyyy");
            labelLegend1.Text = string.Format("Priority 1: Records added since {0} that match other records added since {0}", displayDate);
            labelLegend2.Text = string.Format("Priority 2: Records added since {0} that match other records added before {0}", displayDate);
            labelLegend3.Text = string.Format("Priority 3: Records added before {0} that match other records added before {0}", displayDate);
        }
    }
}
