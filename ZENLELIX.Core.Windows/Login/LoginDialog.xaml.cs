/*
 * Collects server, database, user and password, and treats the sign-in as good only if a
 * SqlConnection built from them opens. The header and the prefilled server and user boxes are
 * filled on Loaded, so a caller can set the Legacy and application properties after construction
 * but before showing. A failed open shows the error inside the dialog and leaves it open for
 * another try.
 */
using System;
using System.Data.SqlClient;
using System.Reflection;
using System.Windows;
using ZENLELIX.Core.Tokens;

namespace ZENLELIX.Core.Windows.Login
{
    /// <summary>
    /// Signs the user in to an iMIS database on SQL Server. OK proves the sign-in by opening a
    /// connection and sets CurrentToken; Cancel gives false.
    /// </summary>
    public partial class LoginDialog : Window
    {
        public LoginDialog()
        {
            InitializeComponent();
            // GetEntryAssembly can return null, for example when called from unmanaged code; the
            // ?. then leaves name and version null instead of throwing.
            ApplicationName = Assembly.GetEntryAssembly()?.GetName().Name;
            ApplicationVersion = Assembly.GetEntryAssembly()?.GetName().Version.ToString();
            Loaded += (sender, e) =>
            {
                ApplicationText.Text = ApplicationName + " " + ApplicationVersion;
                ServerText.Text = LegacyDsn ?? string.Empty;
                UsernameText.Text = LegacyUsername ?? string.Empty;
            };
        }

        public string LegacyUrl { get; set; }
        public string LegacyDsn { get; set; }
        public string LegacyUsername { get; set; }
        public string ApplicationName { get; set; }
        public string ApplicationVersion { get; set; }

        /// <summary>
        /// Null until OK succeeds; it is set only after the connection opened.
        /// </summary>
        public Token CurrentToken { get; private set; }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            var databaseInfo = new DatabaseInfo
            {
                DataSource = ServerText.Text.Trim(),
                Database = DatabaseText.Text.Trim(),
                UserName = UsernameText.Text.Trim(),
                Password = PasswordText.Password
            };
            try
            {
                // The connection is closed again at once; opening it only proves that the values
                // work.
                using (var connection = new SqlConnection(databaseInfo.GetConnectionString()))
                {
                    connection.Open();
                }
            }
            catch (Exception ex) when (ex is SqlException || ex is ArgumentException || ex is InvalidOperationException)
            {
                // A malformed value, a refused login or an unreachable server ends here;
                // exceptions of other types are not caught and leave the click handler.
                ErrorText.Text = "Sign-in failed: " + ex.Message;
                ErrorText.Visibility = Visibility.Visible;
                // Returning without setting DialogResult keeps the dialog open.
                return;
            }
            CurrentToken = new Token
            {
                DatabaseInfo = databaseInfo,
                iMISInfo = new iMISInfo { Username = databaseInfo.UserName }
            };
            // Setting DialogResult closes a dialog shown with ShowDialog and makes that call
            // return true.
            DialogResult = true;
        }
    }
}
