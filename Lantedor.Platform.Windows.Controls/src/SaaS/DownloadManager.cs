/*
 * Downloads an MSI installer for a required version into a local folder and installs it.
 * DownloadAndUpdateAsync picks the folder (the configured DownloadFolder, else a Downloads folder
 * next to the application's base directory), creates it if needed and names the file after the
 * version. It then hands the URL and path to DownloadAsync, which fetches the file through a
 * progress dialog. Only a reported download success followed by a passing MSI check leads to the
 * install call, whose result is returned; every other path returns false.
 */
using Lantedor.Configuration;
using Lantedor.Platform.Interfaces.Security;
using Lantedor.Platform.Windows.Controls.Dialogs;
using Lantedor.Platform.Windows.Data.Updates;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Configuration.Settings.Sections;
using Lantedor.Synergis.Configuration.Sections;
using Lantedor.Windows.Controls;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.SaaS
{
    using Directory = System.IO.Directory;
    public static class DownloadManager
    {
        /// <summary>
        /// Folder name resolved against the parent of the application's base directory, so a base
        /// directory ending in "bin" gives a sibling "Downloads" folder.
        /// </summary>
        private const string Downloads = "Downloads";

        /// <summary>
        /// Downloads and updates the SaaS client.
        /// </summary>
        /// <param name="downloadUrl">The URL to download from.</param>
        /// <param name="requiredVersion">The required version of the SaaS client.</param>
        /// <param name="directory">The installation directory.</param>
        /// <param name="credentials">The login credentials.</param>
        /// <param name="isModal">Indicates if the operation is modal.</param>
        /// <returns>Indicates whether the operation was successful.</returns>
        public static async Task<bool> DownloadAndUpdateAsync(string downloadUrl, Version requiredVersion, string directory, ILoginCredential credentials, bool isModal)
        {
            bool success = false;
            string downloadDir = null;
            var section = GlobalConfigurationManager.GetConfigurationSection<SaasSection>("GeneralSettings");
            if (section != null)
            {
                downloadDir = section.DownloadFolder;
            }

            string destinationFilePath = null;
            // If building the path throws, the exception is shown and destinationFilePath stays
            // null, so DownloadAsync skips the download and the method returns false.
            try
            {
                string baseDirectory = AppContext.BaseDirectory;
                string destinationDirectory = Path.GetFullPath(Path.Combine(baseDirectory, "..", Downloads));
                // A non-empty configured folder replaces the default path.
                if (!string.IsNullOrEmpty(downloadDir))
                {
                    destinationDirectory = downloadDir;
                }

                if (!Directory.Exists(destinationDirectory))
                {
                    Directory.CreateDirectory(destinationDirectory);
                }

                // The version is part of the name, so each required version gets its own file.
                var fileName = $"Security Center SaaS {requiredVersion}.msi";
                destinationFilePath = Path.Combine(destinationDirectory, fileName);
            }
            catch (Exception ex)
            {
                EmoMessageBox.ShowException(ex);
            }

            if (await DownloadAsync(downloadUrl, destinationFilePath, requiredVersion, isModal))
            {
                // The downloaded file is checked before any install is tried; a failed check shows
                // a warning and leaves success false.
                var isValid = UpdatesManager.IsValidMsiFile(destinationFilePath);
                if (isValid)
                {
                    success = UpdatesManager.Install(destinationFilePath, requiredVersion, directory, credentials, false, false);
                }
                else
                {
                    var caption = TLanguage.GetString(18591);
                    var message = TLanguage.GetString(18592);
                    EmoMessageBox.Show(caption, message, TLanguage.GetString(18), EmoMessageBoxImage.Warning);
                }
            }

            return success;
        }

        private static async Task<bool> DownloadAsync(string downloadUrl, string destinationFilePath, Version requiredVersion, bool isModal)
        {
            bool success = false;
            // An empty URL or a null path returns false without showing the dialog.
            if (!string.IsNullOrEmpty(downloadUrl) && !string.IsNullOrEmpty(destinationFilePath))
            {
                Window owner = null;
                // Only a modal download gets the main window as owner; otherwise owner stays null.
                if (isModal)
                {
                    owner = Application.Current.MainWindow;
                }

                // The using declaration disposes the dialog when the method ends, after Close has
                // run.
                using var dlg = new DownloadProgressDlg();
                dlg.ActionText = string.Format(TLanguage.GetString(18590), requiredVersion);
                dlg.Logo = Sentinel.Resources.ImageProvider.GetImageSource(Sentinel.Common.Enumerations.Images.SplashScreenImage.GenLauncher);
                success = await dlg.ShowDownloadAsync(downloadUrl, destinationFilePath, isModal, owner);
                dlg.Close();
            }

            return success;
        }
    }
}
