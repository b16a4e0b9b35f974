using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using Lantedor.Platform.Interfaces.Role.DirectoryFailover;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.License;
using Lantedor.Windows.Controls;
using Microsoft.Win32;

namespace Lantedor.Platform.Windows.Controls.License.LicenseManagement
{
    /// <summary>
    /// Activation of a licence obtained outside the application: the user pastes the licence
    /// text, or loads it from a file, and the Directory validates it before it is kept.
    /// </summary>
    public partial class ManualActivationDlg
    {
        public ManualActivationDlg()
        {
            InitializeComponent();
            m_licenseTextBox.Focus();
        }

        /// <summary>
        /// Gets the licence the Directory accepted; null until then.
        /// </summary>
        public string LicenseDescriptor { get; private set; }

        /// <summary>
        /// Loads the licence text from a file the user picks.
        /// </summary>
        private void OnBrowseButtonClick(object sender, RoutedEventArgs e)
        {
            var dlg = new OpenFileDialog { CheckFileExists = true };
            if (dlg.ShowDialog(this) == true)
            {
                m_licenseTextBox.Text = File.ReadAllText(dlg.FileName);
            }
        }

        /// <summary>
        /// Sends the licence to the Directory for validation; the dialog closes with true only
        /// when the Directory accepts it, any refusal or failure is shown and the dialog stays.
        /// </summary>
        private async void OnActivateButtonClick(object sender, RoutedEventArgs e)
        {
            string license = m_licenseTextBox.Text?.Trim();
            if (string.IsNullOrEmpty(license))
            {
                return;
            }

            m_activateButton.IsEnabled = false;
            try
            {
                await ValidateLicenseAsync(license).ConfigureAwait(true);
                LicenseDescriptor = license;
                DialogResult = true;
            }
            catch (Exception exception)
            {
                EmoMessageBox.Show(TLanguage.GetString(5932), exception.Message, TLanguage.GetString(25), EmoMessageBoxImage.Error);
            }
            finally
            {
                m_activateButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Asks the Directory to validate the licence; throws when it is refused.
        /// </summary>
        private async Task ValidateLicenseAsync(string license)
        {
            var response = await Proxy.RequestManager.SendRequestAsync<ValidateLicenseResponse>(
                Proxy.EntityManager.SystemConfiguration.FailOverDirectory,
                new ValidateLicenseRequest
                {
                    License = license
                }).ConfigureAwait(true);

            switch (response.Result)
            {
                case LicenseValidationEnum.Success:
                    return;
                case LicenseValidationEnum.UnsupportedVersion:
                    throw new InvalidOperationException(TLanguage.GetString(9144));
                default:
                    throw new InvalidOperationException(TLanguage.GetString(1120));
            }
        }
    }
}
