/*
 * Checks a product's stored license and, when that fails, keeps prompting with a dialog until a
 * key is saved or the user cancels.
 */
using System.Windows.Forms;
using Zenlelix.Domain.License;
using Zenlelix.Provider.Forms;

namespace Zenlelix.Provider.License
{
    public class LicensingProvider : ILicensingProvider
    {
        private readonly ILicenseProvider _licenseProvider;

        public LicensingProvider(ILicenseProvider licenseProvider)
        {
            _licenseProvider = licenseProvider;
        }

        public bool IsValid(ILicensing licensing)
        {
            // A stored valid key needs no user interaction.
            if (_licenseProvider.GetItem(licensing.ParameterName, licensing.ProductKey, licensing.ProductName) != null)
                return true;

            var licenseKey = string.Empty;
            while (true)
            {
                // A new form is created on each pass and disposed by the using block; it is
                // prefilled with the last rejected key so the user can correct it.
                var form = new LicensingForm(licensing) {LicenseKey = licenseKey};
                using (form)
                {
                    var result = form.ShowDialog();
                    // Any result other than Cancel is treated as a submitted key.
                    if (result == DialogResult.Cancel)
                        return false;

                    licenseKey = form.LicenseKey;
                    if (_licenseProvider.Update(licensing.ParameterName, licensing.ProductKey, licenseKey))
                        return true;

                    // A rejected key shows a message, and the loop goes back to the dialog.
                    MessageBox.Show(
                        null,
                        Resources.LicensingProvider_IsValid_InvalidMessage,
                        licensing.ProductName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
            }
        }
    }
}
