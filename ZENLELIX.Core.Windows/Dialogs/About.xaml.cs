/*
 * Write-only properties copy their value straight into the dialog's text controls; nothing is
 * stored besides the shown text.
 */
using System.Windows;

namespace ZENLELIX.Core.Windows.Dialogs
{
    /// <summary>
    /// Shows a program's name and version.
    /// </summary>
    public partial class About : Window
    {
        public About()
        {
            InitializeComponent();
        }

        public string ApplicationName
        {
            set { NameText.Text = value; }
        }

        public string ApplicationVersion
        {
            // For example, "2.1.0" is shown as "Version 2.1.0".
            set { VersionText.Text = "Version " + value; }
        }
    }
}
