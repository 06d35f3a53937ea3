using ZENLELIX.Core.Licensing;
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows;
using System.Windows.Controls;

namespace ZENLELIX.Core.Windows.Licensing
{
    /// <summary>
    /// Interaction logic for LicenseDialog.xaml
    /// </summary>
    public partial class LicenseDialog : Window
    {
        #region Dependency Properties
        // Using a DependencyProperty as the backing store for ProductName.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ProductNameProperty =
            DependencyProperty.Register("ProductName", typeof(string), typeof(LicenseDialog),
                new PropertyMetadata(null));

        public string ProductName
        {
            get { return ((string)(GetValue(ProductNameProperty))); }
            set { SetValue(ProductNameProperty, value); }
        }


        // Using a DependencyProperty as the backing store for LicenseKey.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty LicenseKeyProperty =
            DependencyProperty.Register("LicenseKey", typeof(string), typeof(LicenseDialog),
                new PropertyMetadata(null, LicenseKeyChanged));

        public string LicenseKey
        {
            get { return ((string)(GetValue(LicenseKeyProperty))); }
            set { SetValue(LicenseKeyProperty, value); }
        }


        // Using a DependencyProperty as the backing store for ExpirationDate.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ExpirationDateProperty =
            DependencyProperty.Register("ExpirationDate", typeof(DateTime), typeof(LicenseDialog),
                new PropertyMetadata(new DateTime()));
        public DateTime ExpirationDate
        {
            get { return ((DateTime)(GetValue(ExpirationDateProperty))); }
            set { SetValue(ExpirationDateProperty, value); }
        }


        // Using a DependencyProperty as the backing store for IsExpired.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsExpiredProperty =
            DependencyProperty.Register("IsExpired", typeof(Visibility), typeof(LicenseDialog),
                new PropertyMetadata(Visibility.Visible));

        public Visibility IsExpired
        {
            get { return ((Visibility)(GetValue(IsExpiredProperty))); }
            set { SetValue(IsExpiredProperty, value); }
        }


        // Using a DependencyProperty as the backing store for IsSubsequentRun.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsSubsequentRunProperty =
            DependencyProperty.Register("IsSubsequentRun", typeof(Visibility), typeof(LicenseDialog),
                new PropertyMetadata(Visibility.Visible));

        public Visibility IsSubsequentRun
        {
            get { return ((Visibility)(GetValue(IsSubsequentRunProperty))); }
            set { SetValue(IsSubsequentRunProperty, value); }
        }


        // Using a DependencyProperty as the backing store for IsValid.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsValidProperty =
            DependencyProperty.Register("IsValid", typeof(bool), typeof(LicenseDialog),
                new PropertyMetadata(false));

        public bool IsValid
        {
            get { return ((bool)(GetValue(IsValidProperty))); }
            set { SetValue(IsValidProperty, value); }
        }


        // Using a DependencyProperty as the backing store for IsTrialModeSelected.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsTrialModeSelectedProperty =
            DependencyProperty.Register("IsTrialModeSelected", typeof(bool), typeof(LicenseDialog),
                new PropertyMetadata(false));

        public bool IsTrialModeSelected
        {
            get { return ((bool)(GetValue(IsTrialModeSelectedProperty))); }
            set { SetValue(IsTrialModeSelectedProperty, value); }
        }


        // Using a DependencyProperty as the backing store for IsTrialModeEnabled.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsTrialModeEnabledProperty =
            DependencyProperty.Register("IsTrialModeEnabled", typeof(bool), typeof(LicenseDialog),
                new PropertyMetadata(false));

        public bool IsTrialModeEnabled
        {
            get { return ((bool)(GetValue(IsTrialModeEnabledProperty))); }
            set { SetValue(IsTrialModeEnabledProperty, value); }
        }
        #endregion

        /// <summary>
        /// Shows the license prompt. The DependencyProperty defaults for IsExpired and
        /// IsSubsequentRun are Visible, so the constructor must set both explicitly.
        /// </summary>
        public LicenseDialog(string productName, bool isSubsequentRun, bool isTrialModeEnabled, DateTime? expiration = null)
        {
            InitializeComponent();
            // Checking this raises KeyRadio_Checked, which runs RecalculateIsValid. LicenseKey is
            // still null here, so OK starts disabled and key entry is the default mode.
            KeyRadio.IsChecked = true;

            ProductName = productName;
            // The XAML binds these properties straight to Visibility, so they hold Visibility
            // values rather than bools.
            IsSubsequentRun = isSubsequentRun ? Visibility.Visible : Visibility.Collapsed;
            IsTrialModeEnabled = isTrialModeEnabled;
            if (!IsTrialModeEnabled)
            {
                IsTrialModeSelected = false;
            }
            if (expiration != null)
            {
                ExpirationDate = expiration.Value;
                // An expiration date still in the future hides the "expired on" message.
                IsExpired = ExpirationDate < DateTime.Now ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                IsExpired = Visibility.Collapsed;
            }
        }


        #region Private Methods

        /// <summary>
        /// A key is valid when, after upper-casing and trimming, it is non-empty and holds only hex
        /// digits. For example, " ab12 " passes, but "AB-12" fails, and so does a key with a line
        /// break inside it.
        /// </summary>
        private void RecalculateIsValid()
        {
            if (LicenseKey == null)
            {
                IsValid = false;    
                return;
            }

            string licenseKey = LicenseKey.ToUpper().Trim();

            IsValid = !string.IsNullOrWhiteSpace(licenseKey) &&     // Is not null or empty
                !Regex.IsMatch(licenseKey, @"[^0-9A-F]");           // Key contains only characters 0-9 and A-F
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The TextBox binding uses UpdateSourceTrigger=PropertyChanged, so this runs on every
        /// keystroke and keeps OK enabled or disabled as the user types.
        /// </summary>
        private static void LicenseKeyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            LicenseDialog dlg = (LicenseDialog)source;
            dlg.RecalculateIsValid();
        }


        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Stores the key in the same normalized form that was validated. Setting DialogResult
            // closes the window.
            LicenseKey = LicenseTextarea.Text.ToUpper().Trim();
            DialogResult = true;
        }

        private void TrialRadio_Checked(object sender, RoutedEventArgs e)
        {
            LicenseTextarea.IsEnabled = false;
            // Trial mode enables OK without any key. The disabled TextBox keeps its text.
            IsValid = true;
        }

        private void KeyRadio_Checked(object sender, RoutedEventArgs e)
        {
            LicenseTextarea.IsEnabled = true;
            // Trial mode forced IsValid to true, so switching back to key entry must validate the
            // typed key again.
            RecalculateIsValid();
        }

        private void SupportLink_Click(object sender, RoutedEventArgs e)
        {
            // ProductName is percent-encoded (a space as %20, not +) so characters in it do not
            // break the mailto subject.
            Process.Start(String.Format("mailto:support@vendor.example?subject=Licenseing%20question%20for%20product%20{0}",
                Uri.EscapeDataString(ProductName ?? string.Empty)));
        }

        #endregion
    }
}
