using System;
using System.Windows.Forms;

namespace Zenlelix.IdupeFinder.Application.Forms.Dialogs
{
	/// <summary>
	/// Asks for the command timeout in seconds. The value changes only when the user clicks OK.
	/// </summary>
	public partial class ConnectionTimeoutForm : Form
	{
		public ConnectionTimeoutForm()
		{
			InitializeComponent();
		}

		public int ConnectionTimeout { get; set; }

		private void ConnectionTimeoutForm_Load(object sender, EventArgs e)
		{
			this.numericUpDownTimeout.Value = Math.Max(this.numericUpDownTimeout.Minimum, Math.Min(this.numericUpDownTimeout.Maximum, this.ConnectionTimeout));
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			this.ConnectionTimeout = (int) this.numericUpDownTimeout.Value;
		}
	}
}
