using System;
using System.Windows.Forms;

namespace Zenlelix.IdupeFinder.Application.Forms.Dialogs
{
	/// <summary>
	/// Tells the user what went wrong, with the exception's details below the message.
	/// </summary>
	public partial class ExceptionForm : Form
	{
		public ExceptionForm(Exception exception)
			: this(exception, exception.Message)
		{
		}

		public ExceptionForm(Exception exception, string message)
		{
			InitializeComponent();
			this.labelMessage.Text = message;
			this.textBoxDetails.Text = exception.ToString();
		}
	}
}
