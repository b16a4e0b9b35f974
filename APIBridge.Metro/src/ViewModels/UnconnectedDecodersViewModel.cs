/*
 * Discovers decoder units from one analog monitor list fetched through App.LantedorService, then
 * shows the monitors on a chosen unit that have no connected camera, and can export that list to
 * CSV. DiscoverUnitsAsync fetches and caches every monitor, records the server it came from and
 * groups the monitors into AvailableUnits. RefreshUnconnectedDecodersAsync only filters that cache
 * for SelectedUnit and never fetches again, so discovery must succeed before a refresh can run.
 * _lastAction, _cachedMonitors and _discoveredServer are shared by the discover, refresh and retry
 * paths and by the logon-status handler, which clears them when the session moves to a different
 * server.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using APIBridge.Metro.Commands;
using APIBridge.Metro.Models;

namespace APIBridge.Metro.ViewModels
{
    public class UnconnectedDecodersViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Records which operation RetryAsync repeats. Each operation sets it inside its try block
        /// before the work that can fail, so a failed discover or refresh can still be retried; it
        /// returns to None only when a different server clears the cache.
        /// </summary>
        private enum LastAction { None, Discover, Refresh }
        private LastAction _lastAction = LastAction.None;
        /// <summary>
        /// Server name captured when discovery starts. It is compared case-insensitively with
        /// CurrentServer, and null or empty means no server is known.
        /// </summary>
        private string _discoveredServer;
        /// <summary>
        /// Set by Logging or Timeout statuses and cleared by Licensing or Success, so it only picks
        /// the "Reconnected" banner on the first success after a loss.
        /// </summary>
        private bool _wasConnectionLost;
        private string _connectionBanner = string.Empty;
        /// <summary>
        /// Makes subscription happen at most once. It stays false while the service is null, so a
        /// later call can still subscribe.
        /// </summary>
        private bool _subscribedToConnectionEvent;

        private ObservableCollection<AnalogMonitor> _unconnectedDecoders;
        private ObservableCollection<DecoderUnitChoice> _availableUnits;
        /// <summary>
        /// The full monitor list from the last successful discovery. It is null before that, after
        /// a failed fetch and after a server change, and RefreshUnconnectedDecodersAsync refuses to
        /// run while it is null.
        /// </summary>
        private List<AnalogMonitor> _cachedMonitors;
        private DecoderUnitChoice _selectedUnit;
        private bool _isLoading;
        private bool _isDiscovering;
        private int _totalDecoderCount;
        private int _unconnectedCount;
        private string _lastRefreshTime;

        public ObservableCollection<AnalogMonitor> UnconnectedDecoders
        {
            get => _unconnectedDecoders;
            set
            {
                _unconnectedDecoders = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// IsBusy, CanRefresh and CanRetry are computed from this flag and have no setters, so they
        /// are raised here; otherwise bound controls would keep stale values.
        /// </summary>
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsBusy));
                OnPropertyChanged(nameof(CanRefresh));
                OnPropertyChanged(nameof(CanRetry));
            }
        }

        /// <summary>
        /// Raises the same derived properties as IsLoading, for the same reason.
        /// </summary>
        public bool IsDiscovering
        {
            get => _isDiscovering;
            set
            {
                _isDiscovering = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsBusy));
                OnPropertyChanged(nameof(CanRefresh));
                OnPropertyChanged(nameof(CanRetry));
            }
        }

        public bool IsBusy => _isLoading || _isDiscovering;

        /// <summary>
        /// For example, with a unit selected but discovery still running, IsBusy is true and this
        /// returns false.
        /// </summary>
        public bool CanRefresh => SelectedUnit != null && !IsBusy;

        /// <summary>
        /// True only when nothing is in flight, there is a previous action to retry, and we
        /// are connected to Security Center.
        /// </summary>
        public bool CanRetry => !IsBusy
                                && _lastAction != LastAction.None
                                && (App.LantedorService?.IsConnected ?? false);

        public string ConnectionBanner
        {
            get => _connectionBanner;
            set
            {
                _connectionBanner = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<DecoderUnitChoice> AvailableUnits
        {
            get => _availableUnits;
            set
            {
                _availableUnits = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// CanRefresh depends on the selection, so it is raised along with SelectedUnit.
        /// </summary>
        public DecoderUnitChoice SelectedUnit
        {
            get => _selectedUnit;
            set
            {
                _selectedUnit = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(CanRefresh));
            }
        }

        public int TotalDecoderCount
        {
            get => _totalDecoderCount;
            set
            {
                _totalDecoderCount = value;
                OnPropertyChanged();
            }
        }

        public int UnconnectedCount
        {
            get => _unconnectedCount;
            set
            {
                _unconnectedCount = value;
                OnPropertyChanged();
            }
        }

        public string LastRefreshTime
        {
            get => _lastRefreshTime;
            set
            {
                _lastRefreshTime = value;
                OnPropertyChanged();
            }
        }

        public ICommand RefreshCommand { get; }
        public ICommand ExportCommand { get; }
        public ICommand DiscoverUnitsCommand { get; }
        public ICommand RetryCommand { get; }

        /// <summary>
        /// Each command only starts one of the private async methods. Those methods do their own
        /// checks and show their own messages.
        /// </summary>
        public UnconnectedDecodersViewModel()
        {
            UnconnectedDecoders = new ObservableCollection<AnalogMonitor>();
            AvailableUnits = new ObservableCollection<DecoderUnitChoice>();
            RefreshCommand = new RelayCommand(async () => await RefreshUnconnectedDecodersAsync());
            ExportCommand = new RelayCommand(async () => await ExportUnconnectedDecodersAsync());
            DiscoverUnitsCommand = new RelayCommand(async () => await DiscoverUnitsAsync());
            RetryCommand = new RelayCommand(async () => await RetryAsync());

            // Does nothing if App.LantedorService is still null. DiscoverUnitsAsync tries again,
            // and the flag stops a second subscription.
            SubscribeToConnectionEvent();

            // If Lantedor service is already connected from a previous page, auto-discover.
            if (App.LantedorService?.IsConnected == true)
            {
                // Runs only when the service is already connected. Otherwise the user has to start
                // discovery.
                // Started on the constructing (UI) thread, so the bound collections are filled there.
                _ = DiscoverUnitsAsync();
            }
        }

        /// <summary>
        /// Subscribe once per VM lifetime so logon-state transitions update the banner
        /// and the Retry availability.
        /// </summary>
        private void SubscribeToConnectionEvent()
        {
            // The flag check comes first, so the handler is never added twice to the same service.
            if (_subscribedToConnectionEvent) return;
            var svc = App.LantedorService;
            // Returning before the flag is set lets a later call from DiscoverUnitsAsync subscribe
            // once the service exists.
            if (svc == null) return;

            svc.LogonStatusChanged += OnLogonStatusChanged;
            _subscribedToConnectionEvent = true;
        }

        /// <summary>
        /// Turns logon status changes into banner text and cache state. Statuses not listed in the
        /// switch change nothing, but CanRetry is still raised.
        /// </summary>
        private void OnLogonStatusChanged(object sender, Lantedor.Sdk.LogonStatusChangedEventArgs e)
        {
            // Bounce to the UI thread before raising properties.
            var dispatcher = System.Windows.Application.Current?.Dispatcher;
            System.Action handler = () =>
            {
                switch (e.Status)
                {
                    // Logging and Timeout both count as a lost connection. The cache, selection
                    // and _lastAction are kept so Retry can resume once the session is back.
                    case Lantedor.Sdk.ConnectionStateCode.Logging:
                    case Lantedor.Sdk.ConnectionStateCode.Timeout:
                        _wasConnectionLost = true;
                        ConnectionBanner = "Connection lost - cache preserved. Reconnect via Step 1, then click Retry.";
                        break;

                    case Lantedor.Sdk.ConnectionStateCode.Licensing:
                    case Lantedor.Sdk.ConnectionStateCode.Success:
                        // If the user logged into a different server, clear the cache
                        // and instruct them to re-discover.
                        var currentServer = App.LantedorService?.CurrentServer;
                        // The cache is cleared only when both names are known and differ ignoring
                        // case: "SRV1" then "srv1" keeps it, and an empty name on either side also
                        // keeps it.
                        if (!string.IsNullOrEmpty(_discoveredServer)
                            && !string.IsNullOrEmpty(currentServer)
                            && !string.Equals(_discoveredServer, currentServer, StringComparison.OrdinalIgnoreCase))
                        {
                            // Drops every result tied to the old server. With _lastAction at None,
                            // CanRetry stays false until a new discovery runs.
                            _cachedMonitors = null;
                            AvailableUnits.Clear();
                            SelectedUnit = null;
                            UnconnectedDecoders.Clear();
                            _lastAction = LastAction.None;
                            _discoveredServer = null;
                            ConnectionBanner = $"Reconnected to a different server ({currentServer}) - cache cleared. Click Discover Units.";
                        }
                        else if (_wasConnectionLost)
                        {
                            ConnectionBanner = "Reconnected. Click Retry to resume.";
                        }
                        else
                        {
                            ConnectionBanner = string.Empty;
                        }
                        // Reset after every success branch, so a later reconnect without a loss
                        // clears the banner.
                        _wasConnectionLost = false;
                        break;
                }
                // Raised for every status because CanRetry reads IsConnected, which no setter here
                // tracks.
                OnPropertyChanged(nameof(CanRetry));
            };

            // CheckAccess is false when the event arrives on a thread other than the dispatcher's.
            // BeginInvoke then queues the handler without waiting; with no dispatcher, or already
            // on its thread, the handler runs inline.
            if (dispatcher != null && !dispatcher.CheckAccess())
                dispatcher.BeginInvoke(handler);
            else
                handler();
        }

        /// <summary>
        /// Repeats the recorded operation with the current state. With None, nothing runs.
        /// </summary>
        private async Task RetryAsync()
        {
            // Resume the last action using the same VM state we already have.
            switch (_lastAction)
            {
                case LastAction.Discover:
                    await DiscoverUnitsAsync();
                    break;
                case LastAction.Refresh:
                    await RefreshUnconnectedDecodersAsync();
                    break;
            }
        }

        /// <summary>
        /// Only a known mismatch makes the cache invalid. For example, discovered "A" and current
        /// null gives true, while discovered "A" and current "B" gives false.
        /// </summary>
        private bool IsCacheValidForCurrentServer()
        {
            if (string.IsNullOrEmpty(_discoveredServer)) return true;
            var current = App.LantedorService?.CurrentServer;
            if (string.IsNullOrEmpty(current)) return true;
            return string.Equals(_discoveredServer, current, StringComparison.OrdinalIgnoreCase);
        }

        private async Task DiscoverUnitsAsync()
        {
            // Returns before the try block, so _lastAction and the cached data stay as they were.
            if (App.LantedorService == null || !App.LantedorService.IsConnected)
            {
                MessageBox.Show("Please connect to Security Center first.", "Not Connected",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            try
            {
                // Recorded before the fetch, so a failed fetch still leaves Discover available to
                // Retry.
                _lastAction = LastAction.Discover;
                // Catches the case where the service did not exist yet when the constructor ran.
                SubscribeToConnectionEvent();

                IsDiscovering = true;
                // Old results are cleared before fetching, so a failed discovery leaves an empty
                // list rather than units from an earlier run.
                AvailableUnits.Clear();
                SelectedUnit = null;
                UnconnectedDecoders.Clear();
                _cachedMonitors = null;
                _discoveredServer = App.LantedorService.CurrentServer;

                App.LoggingService.LogInfo("[UNCONNECTED] Discovering decoder units...");

                var monitorsResult = await App.LantedorService.GetAnalogMonitorsAsync();
                // An early return here still runs the finally block. _cachedMonitors stays null,
                // so refresh will refuse until a discovery succeeds.
                if (!monitorsResult.Success || monitorsResult.Data == null)
                {
                    App.LoggingService.LogError("[UNCONNECTED] Discover failed: " + monitorsResult.Message);
                    MessageBox.Show($"Failed to load monitors: {monitorsResult.Message}",
                        "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                _cachedMonitors = monitorsResult.Data;
                TotalDecoderCount = _cachedMonitors.Count;

                // Group by the analog monitor's own VideoUnit (Guid + Ip + Name).
                var units = _cachedMonitors
                    .GroupBy(m => new
                    {
                        Guid = m.VideoUnitGuid,
                        Ip = m.VideoUnitIpAddress ?? string.Empty,
                        Name = m.VideoUnitName ?? string.Empty
                    })
                    .Select(g => new DecoderUnitChoice
                    {
                        VideoUnitGuid = g.Key.Guid,
                        IpAddress = g.Key.Ip,
                        VideoUnitName = g.Key.Name,
                        MonitorCount = g.Count(),
                        WithCameraCount = g.Count(x => x.ConnectedEntityGuid != null
                                                       && x.ConnectedEntityGuid != Guid.Empty)
                    })
                    .OrderBy(u => u.IpAddress)
                    .ThenBy(u => u.VideoUnitName);

                // Items are added to the existing collection instead of assigning a new one, so
                // bindings to AvailableUnits keep the same instance.
                foreach (var u in units) AvailableUnits.Add(u);

                LastRefreshTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                App.LoggingService.LogInfo(
                    $"[UNCONNECTED] Discovered {AvailableUnits.Count} unit(s) hosting {TotalDecoderCount} monitor(s).");
            }
            catch (Exception ex)
            {
                App.LoggingService.LogError($"[UNCONNECTED] Discover error: {ex.Message}");
                MessageBox.Show($"Error discovering units: {ex.Message}", "Error",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                IsDiscovering = false;
            }
        }

        private async Task RefreshUnconnectedDecodersAsync()
        {
            if (App.LantedorService == null || !App.LantedorService.IsConnected)
            {
                MessageBox.Show("Please connect to Security Center first.", "Not Connected",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Both are needed: the selection says which unit to filter, and the cache holds the
            // monitors.
            if (SelectedUnit == null || _cachedMonitors == null)
            {
                MessageBox.Show("Discover units first, then pick one.", "No Unit Selected",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // On a mismatch, only the banner changes. The cache and _lastAction are kept, and the
            // user has to start discovery again.
            if (!IsCacheValidForCurrentServer())
            {
                ConnectionBanner = "Cache is for a different server - click Discover Units.";
                return;
            }

            try
            {
                _lastAction = LastAction.Refresh;
                IsLoading = true;
                UnconnectedDecoders.Clear();

                var unit = SelectedUnit;
                App.LoggingService.LogInfo(
                    $"[UNCONNECTED] Filtering cached monitors for unit {unit.IpAddress} {unit.VideoUnitName}...");

                // Filter on the analog monitor's own VideoUnit (Guid + Ip + Name) - matches the unit
                // we picked from the group, which was keyed the same way.
                var monitorsOnUnit = _cachedMonitors
                    .Where(m =>
                        m.VideoUnitGuid == unit.VideoUnitGuid &&
                        string.Equals(m.VideoUnitIpAddress ?? string.Empty, unit.IpAddress ?? string.Empty,
                            StringComparison.OrdinalIgnoreCase) &&
                        string.Equals(m.VideoUnitName ?? string.Empty, unit.VideoUnitName ?? string.Empty,
                            StringComparison.OrdinalIgnoreCase))
                    .ToList();

                // A monitor counts as unconnected if it has no entity GUID or no camera name. One
                // with a GUID but an empty ConnectedCameraName appears here even though discovery
                // counted it in WithCameraCount.
                var unconnected = monitorsOnUnit
                    .Where(m => m.ConnectedEntityGuid == null
                                || m.ConnectedEntityGuid == Guid.Empty
                                || string.IsNullOrEmpty(m.ConnectedCameraName))
                    .ToList();

                // The count is set from the unsorted list, and the displayed items are then added
                // in Name order.
                UnconnectedCount = unconnected.Count;
                foreach (var m in unconnected.OrderBy(d => d.Name))
                    UnconnectedDecoders.Add(m);

                LastRefreshTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                App.LoggingService.LogInfo(
                    $"[UNCONNECTED] Unit {unit.IpAddress}: {UnconnectedCount} unconnected of {monitorsOnUnit.Count} monitors on this unit");
            }
            catch (Exception ex)
            {
                App.LoggingService.LogError($"[UNCONNECTED] Error: {ex.Message}");
                MessageBox.Show($"Error loading unconnected decoders: {ex.Message}", "Error",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Exports exactly what the list currently shows. Text fields are wrapped in double quotes,
        /// while UdpPort, IsOnline and Guid are written unquoted as their string forms.
        /// </summary>
        private async Task ExportUnconnectedDecodersAsync()
        {
            if (UnconnectedDecoders == null || UnconnectedDecoders.Count == 0)
            {
                MessageBox.Show("No unconnected decoders to export.", "Nothing to Export",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            try
            {
                var saveDialog = new SaveFileDialog
                {
                    Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*",
                    FileName = $"UnconnectedDecoders_{DateTime.Now:yyyyMMdd_HHmmss}.csv",
                    DefaultExt = "csv"
                };

                // ShowDialog returns a nullable bool, and only true proceeds. Cancelling writes
                // nothing and shows no message.
                if (saveDialog.ShowDialog() == true)
                {
                    // The using block closes and flushes the file before the success message. A
                    // failure to open or write the file goes to the catch block.
                    using (var writer = new StreamWriter(saveDialog.FileName))
                    {
                        await writer.WriteLineAsync("Name,Description,UDP Port,Video Unit Name,IP Address,MAC Address,Is Online,GUID");
                        foreach (var monitor in UnconnectedDecoders)
                        {
                            var line = $"\"{monitor.Name ?? ""}\",\"{monitor.Description ?? ""}\",{monitor.UdpPort}," +
                                       $"\"{monitor.VideoUnitName ?? ""}\",\"{monitor.VideoUnitIpAddress ?? ""}\"," +
                                       $"\"{monitor.VideoUnitMacAddress ?? ""}\",{monitor.IsOnline},{monitor.Guid}";
                            await writer.WriteLineAsync(line);
                        }
                    }

                    App.LoggingService.LogInfo(
                        $"[UNCONNECTED] Exported {UnconnectedDecoders.Count} unconnected decoders to {saveDialog.FileName}");
                    MessageBox.Show($"Successfully exported {UnconnectedDecoders.Count} unconnected decoders.",
                        "Export Complete", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                App.LoggingService.LogError($"[UNCONNECTED] Export error: {ex.Message}");
                MessageBox.Show($"Error exporting data: {ex.Message}", "Export Error",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters call this without
        /// arguments, and derived properties are named with nameof.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
