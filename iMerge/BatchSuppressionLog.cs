/*
 * Read-only window showing text passed to SetText, with buttons to copy it to the clipboard or
 * close.
 */
using System;
using System.Windows.Forms;

namespace iMerge
{
    public partial class BatchSuppressionLog : Form
    {
        public BatchSuppressionLog()
        {
            InitializeComponent();
        }
        private void ClipboardCopyButton_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(LogText.Text);
            MessageBox.Show("Copied!", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void SetText(string message)
        {
            // Turns each \n into \r\n so the multiline TextBox breaks lines there.
            message = message.Replace("\n", "\r\n");
            LogText.Text = message;
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
