/*
 * Loads the service settings once on construction and saves them through SecureSettingsService,
 * reporting each outcome in StatusMessage. Installing checks for administrator rights first:
 * without them it starts the same executable again with --install-service through the runas verb
 * and shuts this instance down. With rights, it only sets UseWindowsService and saves the
 * settings.
 */
using System;
using System.Diagnostics;
using System.Security.Principal;
using APIBridge.Metro.Commands;
using APIBridge.Metro.Services;

namespace APIBridge.Metro.ViewModels
{
    /// <summary>
    /// The Windows Service step: the delivery settings of the background service (kept by
    /// SecureSettingsService, secrets protected with DPAPI) and their installation. Installing needs
    /// administrator rights: without them the program restarts elevated with --install-service, and
    /// the main view model then runs the install again.
    /// </summary>
    public class WindowsServiceViewModel : ViewModelBase
    {
        private readonly SecureSettingsService _settingsService = new SecureSettingsService();
        private WindowsServiceSettings _settings;
        private string _statusMessage = string.Empty;

        public WindowsServiceViewModel()
        {
            // Settings are read once here; later changes on disk are not seen until a new view
            // model is made.
            _settings = _settingsService.LoadWindowsServiceSettings();
            SaveSettingsCommand = new RelayCommand(SaveSettings);
            InstallServiceCommand = new RelayCommand(InstallService);
        }

        public WindowsServiceSettings Settings
        {
            get => _settings;
            set => SetProperty(ref _settings, value);
        }

        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value);
        }

        public RelayCommand SaveSettingsCommand { get; }
        public RelayCommand InstallServiceCommand { get; }

        private void SaveSettings()
        {
            try
            {
                // Any exception from the save is caught and shown, so a failed save never escapes
                // this method.
                _settingsService.SaveWindowsServiceSettings(Settings);
                StatusMessage = "Settings saved.";
            }
            catch (Exception ex)
            {
                StatusMessage = "Could not save the settings: " + ex.Message;
            }
        }

        private void InstallService()
        {
            if (!IsAdministrator())
            {
                try
                {
                    // UseShellExecute must be true for the runas verb to raise the elevation
                    // prompt; if the user declines, Process.Start throws and the catch reports it
                    // without shutting down.
                    Process.Start(new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, "--install-service")
                    {
                        UseShellExecute = true,
                        Verb = "runas"
                    });
                    // Shutdown runs only after the elevated process has started; Current can be
                    // null outside a running WPF application.
                    System.Windows.Application.Current?.Shutdown();
                }
                catch (Exception ex)
                {
                    StatusMessage = "Administrator rights are needed to install the service: " + ex.Message;
                }
                // Returns whether or not elevation started; this instance saves nothing on that
                // path.
                return;
            }

            Settings.UseWindowsService = true;
            // SaveSettings writes its own status, and the next line replaces it, so only the
            // message below stays shown.
            SaveSettings();
            StatusMessage = "Service settings saved with administrator rights; the service uses them from its next start.";
            LoggingService.Instance.LogInfo("Windows Service enabled in the settings");
        }

        private static bool IsAdministrator()
        {
            try
            {
                // Checks the current process identity's role; any failure in the check counts as
                // not administrator, which sends the install down the elevation path.
                return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
