/*
 * Shows a borderless wait dialog whose timer, started in the constructor, ticks on the UI thread.
 * Each tick refreshes the caption through the optional callback, closes the form once CancelWait
 * is set, and otherwise grows the dot trail and updates the elapsed seconds and the progress bar.
 * The Cancel button sets CancelWait itself, so code polling the flag sees the cancellation. The
 * hide flags are applied on Load, so they must be set before the form is shown.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

namespace Zenlelix.IdupeFinder.Application.Forms
{
    public partial class WaitForm : Form
    {
        /// <summary>
        /// Volatile so that a value set from another thread is seen by the next tick.
        /// </summary>
        public volatile bool CancelWait;

        public bool HideCancelButton { get; set; }

        public bool HideEllipsisLabel { get; set; }

        public int ConnectionTimeout
        {
            get { return progressBarTimeout.Maximum; }
            set { progressBarTimeout.Maximum = value; }
        }

        public delegate string GetLabelMessageCallback();

        public GetLabelMessageCallback GetLabelMessageHandler { get; set; }

        public WaitForm()
        {
            InitializeComponent();
            InitializeWaitForm();
        }

        private void InitializeWaitForm()
        {
            CancelWait = false;
            labelSearchingEllipsis.Text = string.Empty;
            progressBarTimeout.Value = 0;
            timerTimeElapsed.Start();
            _startDateTime = DateTime.Now;
            buttonCancel.Focus();
        }

        DateTime _startDateTime;

        private void timerTimeElapsed_Tick(object sender, EventArgs e)
        {
            if (GetLabelMessageHandler != null)
            {
                labelSearching.Text = GetLabelMessageHandler();
            }

            if (CancelWait)
            {
                Close();
                return;
            }

            TimeSpan timeSpan = DateTime.Now - _startDateTime;
            int secondsElapsed = Convert.ToInt32(timeSpan.TotalSeconds);
            // Grows by one dot per tick and, after 59 dots, wraps back to none.
            labelSearchingEllipsis.Text = new string('.', (labelSearchingEllipsis.Text.Length + 1) % 60);
            // Wraps every Maximum seconds: with a maximum of 30, 45 seconds shows 15.
            progressBarTimeout.Value = secondsElapsed % progressBarTimeout.Maximum;
            textBoxTimeElapsed.Text = secondsElapsed.ToString(CultureInfo.InvariantCulture);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            CancelWait = true;
            Close();
        }

        private void WaitForm_Load(object sender, EventArgs e)
        {
            if (GetLabelMessageHandler != null)
            {
                labelSearching.Text = GetLabelMessageHandler();
            }

            labelSearchingEllipsis.Visible = HideEllipsisLabel == false;
            buttonCancel.Visible = HideCancelButton == false;
        }
    }
}
