/*
 * Supplies one shared banner model showing the loaded SDK build, the SDK installs found on the
 * machine, and the current server, user and connection state from App.LantedorService. SDK info
 * and installs are read once when the instance is created. Connection fields are re-read by
 * Refresh, which runs at construction, on Reattach, and on each logon status event, marshalled to
 * the UI thread. Service access is wrapped in empty catch blocks so the banner does not throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Lantedor.Sdk;
using APIBridge.Metro.Services;

namespace APIBridge.Metro.ViewModels
{
    /// <summary>
    /// Banner: which SDK build is loaded, list of
    /// SDK installs on this machine, and the live SDK connection status.
    /// </summary>
    public class SdkStatusBannerViewModel : ViewModelBase
    {
        private static SdkStatusBannerViewModel _instance;
        /// <summary>
        /// Created lazily on first access; the private constructor means callers share this
        /// instance and its event subscription.
        /// </summary>
        public static SdkStatusBannerViewModel Instance => _instance ?? (_instance = new SdkStatusBannerViewModel());

        public SdkInfo Sdk { get; }
        /// <summary>
        /// Scanned once while the instance is built and not rescanned afterwards.
        /// </summary>
        public List<InstalledSdk> InstalledSdks { get; } = SdkInstallScanner.Scan();

        public string InstalledSummary
        {
            get
            {
                if (InstalledSdks == null || InstalledSdks.Count == 0) return "no SDK install detected (using bundled DLLs)";
                // The star is appended before Distinct, so a loaded and a non-loaded install of
                // the same MajorMinor both appear. MajorMinor values X (loaded), Y, Y give
                // "Installed: X*, Y", while X (loaded) and X give "Installed: X*, X".
                var distinct = InstalledSdks.Select(s => s.MajorMinor + (s.IsLoadedByApp ? "*" : "")).Distinct();
                return "Installed: " + string.Join(", ", distinct);
            }
        }

        public bool HasInstalledSdk => InstalledSdks != null && InstalledSdks.Count > 0;
        public bool MissingInstall => !HasInstalledSdk;

        /// <summary>
        /// With an empty BuildSymbol this is just "SDK " followed by the assembly version.
        /// </summary>
        public string SdkSummary => "SDK " + Sdk.AssemblyVersion +
                                    (string.IsNullOrEmpty(Sdk.BuildSymbol) ? "" : "  (" + Sdk.BuildSymbol + ")");

        private string _connectionSummary = "Not connected";
        public string ConnectionSummary
        {
            get => _connectionSummary;
            set => SetProperty(ref _connectionSummary, value);
        }

        private string _serverDisplay = "(no server)";
        public string ServerDisplay
        {
            get => _serverDisplay;
            set => SetProperty(ref _serverDisplay, value);
        }

        private string _userDisplay = "(no user)";
        public string UserDisplay
        {
            get => _userDisplay;
            set => SetProperty(ref _userDisplay, value);
        }

        private bool _isConnected;
        public bool IsConnected
        {
            get => _isConnected;
            // StatusColor and StatusLabel are computed from IsConnected and have no setters, so
            // their notifications are raised here when SetProperty returns true.
            set { if (SetProperty(ref _isConnected, value)) { OnPropertyChanged(nameof(StatusColor)); OnPropertyChanged(nameof(StatusLabel)); } }
        }

        public string StatusLabel => IsConnected ? "Connected" : "Not connected";
        public Brush StatusColor => IsConnected ? Brushes.LimeGreen : Brushes.IndianRed;

        private string _lastActionResult = "";
        public string LastActionResult
        {
            get => _lastActionResult;
            set => SetProperty(ref _lastActionResult, value);
        }

        private SdkStatusBannerViewModel()
        {
            Sdk = SdkInfoService.GetLoaded();
            // Subscribe to LantedorService.LogonStatusChanged so the banner
            // refreshes itself whenever the SDK fires a logon transition.
            try
            {
                // If App.LantedorService is unavailable the subscription throws and is ignored;
                // Refresh still runs and leaves the not-connected placeholders.
                App.LantedorService.LogonStatusChanged += OnLogonStatusChanged;
            }
            catch { }
            Refresh();
        }

        public void Refresh()
        {
            try
            {
                var svc = App.LantedorService;
                // Null-conditional access turns a missing service into false and the placeholder
                // texts; ConnectionSummary is set last because it reads the display properties
                // just assigned.
                IsConnected = svc?.IsConnected == true;
                ServerDisplay = string.IsNullOrEmpty(svc?.CurrentServer) ? "(no server)" : svc.CurrentServer;
                UserDisplay = string.IsNullOrEmpty(svc?.CurrentUsername) ? "(no user)" : svc.CurrentUsername;
                ConnectionSummary = IsConnected
                    ? "Connected to " + ServerDisplay + " as " + UserDisplay
                    : "Not connected";
            }
            catch { /* never throw in banner refresh */ }
        }

        /// <summary>
        /// Re-attach the LogonStatusChanged handler to whichever LantedorService
        /// is current, then refresh the banner.
        /// </summary>
        public void Reattach()
        {
            try
            {
                // Removing before adding keeps the handler from being attached twice to the same
                // service when Reattach is called repeatedly.
                App.LantedorService.LogonStatusChanged -= OnLogonStatusChanged;
                App.LantedorService.LogonStatusChanged += OnLogonStatusChanged;
            }
            catch { }
            Refresh();
        }

        /// <summary>
        /// Only queues Refresh with BeginInvoke instead of running it, so the SDK thread is not
        /// held; with no current Application nothing is queued.
        /// </summary>
        private void OnLogonStatusChanged(object sender, LogonStatusChangedEventArgs e)
        {
            try
            {
                // Dispatch onto UI thread; handler may arrive on SDK thread.
                System.Windows.Application.Current?.Dispatcher?.BeginInvoke(new Action(Refresh));
            }
            catch { }
        }
    }
}
