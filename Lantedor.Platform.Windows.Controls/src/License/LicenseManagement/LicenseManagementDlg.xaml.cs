using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.License.LicenseManagement
{
    /// <summary>
    /// Interaction logic for the license registration dialog
    /// </summary>
    public partial class LicenseManagementDlg
    {
        /// <summary>
        /// Holds the server key exactly as passed in; it is copied, saved and forwarded to web
        /// activation without checks.
        /// </summary>
        private readonly string m_validationKey;
        /// <summary>
        /// Stays null unless a child activation dialog returns true, so ShowDialogAndGetLicense
        /// returns null on cancel.
        /// </summary>
        private string m_validatedLicense;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="validationKey">The validation key of the server</param>
        public LicenseManagementDlg(string validationKey)
        {
            InitializeComponent();
            m_validationKey = validationKey;
        }

        /// <summary>
        /// Copy the validation key to the clipboard.
        /// </summary>
        private void OnCopyValidationKeyToClipboardClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // A COMException here is swallowed, so a failed copy leaves the clipboard
                // unchanged and shows no message.
                System.Windows.Clipboard.SetText(m_validationKey);
            }
            catch (COMException)
            {
            }
        }

        /// <summary>
        /// Open the manual activation window
        /// </summary>
        private void OnManualActivationClick(object sender, RoutedEventArgs e)
        {            
            var manualActivationDlg = new ManualActivationDlg();
            manualActivationDlg.Initialize(Workspace);

            var res = manualActivationDlg.ShowDialog();
            if (res == true)
            {
                //Save the validated license
                m_validatedLicense = manualActivationDlg.LicenseDescriptor;
                // Setting DialogResult on a window shown with ShowDialog closes it and makes
                // ShowDialog return true.
                DialogResult = true;
                Close();
            }
            
            
        }

        /// <summary>
        /// Displays a save dialog box that lets the user store the validation key to a file
        /// </summary>
        private void OnSaveValidationKeyToFileClick(object sender, RoutedEventArgs e)
        {
            using (var dlg = new SaveFileDialog())
            {
                dlg.DefaultExt = ".vk";
                dlg.Filter = @"Validation Key|*.vk";

                var result = dlg.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        // Convert the key to a byte array
                        var byteKey = new UnicodeEncoding().GetBytes(m_validationKey);

                        // Write the byte array
                        using (var s = dlg.OpenFile())
                        {
                            s.Write(byteKey, 0, byteKey.Length);
                            s.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure opening or writing the file is shown to the user, and the
                        // dialog stays open.
                        EmoMessageBox.ShowException(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Activate web license
        /// </summary>
        private void OnWebActivationClick(object sender, RoutedEventArgs e)
        {
            WebActivationDlg webActivationDlg = new WebActivationDlg(m_validationKey);
            webActivationDlg.Initialize(Workspace);

            var result = webActivationDlg.ShowDialog();
            if (result == true)
            {
                //Save the validated license
                m_validatedLicense = webActivationDlg.LicenseDescriptor;
                DialogResult = true;
                Close();
            }
        }

        /// <summary>
        /// Shows the dialog of the license registration and returns a valid license.
        /// Returns null if there is no validated license available.
        /// </summary>
        /// <returns></returns>
        public string ShowDialogAndGetLicense()
        {
            if (ShowDialog() == true)
            {
                // Only set by a successful web or manual activation before DialogResult becomes
                // true.
                return m_validatedLicense;
            }
            return null;
        }
    }
}
