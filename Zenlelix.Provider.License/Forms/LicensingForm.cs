using System.Windows.Forms;
using Zenlelix.Domain.License;

namespace Zenlelix.Provider.Forms
{
    /// <summary>
    /// Asks for the licence key of the product that ILicensing names; OK, available while a key is
    /// typed, gives DialogResult.OK, Cancel or closing gives DialogResult.Cancel.
    /// </summary>
    public partial class LicensingForm : Form
    {
        public LicensingForm(ILicensing licensing)
        {
            InitializeComponent();
            Text = Resources.LicensingForm_FormTitle;
            labelTitle.Text = Resources.LicensingForm_TitleLabelText;
            labelProduct.Text = licensing.ProductName;
            labelContactName.Text = Resources.LicensingForm_ContactNameLabelText + " " + licensing.ContactName;
            labelContactPhone.Text = Resources.LicensingForm_ContactPhoneLabelText + " " + licensing.ContactPhone;
            labelMiscellaneous.Text = Resources.LicensingForm_MiscellaneousLabelText;
            buttonOk.Text = Resources.LicensingForm_OkButtonText;
            buttonOk.Enabled = false;
            textBoxLicenseKey.TextChanged += (sender, e) => buttonOk.Enabled = LicenseKey.Length > 0;
        }

        public string LicenseKey
        {
            get { return textBoxLicenseKey.Text.Trim(); }
            set { textBoxLicenseKey.Text = value; }
        }
    }
}
