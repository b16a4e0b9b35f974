/*
 * Finds monitors whose connected camera's name looks unlike the monitor's own name, in two steps.
 * Discovery fetches every analog monitor from the service once, keeps them in a cache and groups
 * them into decoder-unit choices. Analysis filters that cache to the selected unit, cleans both
 * names with the user's ignore lists, scores them with a Levenshtein-based percentage and lists
 * those below the threshold, lowest score first. The cache, the server it was built against and
 * the last action run are shared state: the logon status handler updates them, and reconnecting to
 * a different server wipes them. Discover must succeed before Analyze or Export has anything to
 * work on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using APIBridge.Metro.Commands;
using APIBridge.Metro.Models;
using APIBridge.Metro.Services;
using System.Text.RegularExpressions;

namespace APIBridge.Metro.ViewModels
{
    /// <summary>
    /// Bindable state and commands for the mismatch screen. IsBusy, CanAnalyze and CanRetry have no
    /// setters, so each setter of one of their inputs raises their change notifications itself.
    /// </summary>
    public class MismatchedConnectionsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// May be null; every operation then stops at its connection check and only sets
        /// StatusMessage.
        /// </summary>
        private readonly LantedorService _lantedorService;
        /// <summary>
        /// May be null; every log call goes through ?. so logging is optional.
        /// </summary>
        private readonly LoggingService _loggingService;

        // Which operation ran last, so Retry can replay it.
        private enum LastAction { None, Discover, Analyze }
        /// <summary>
        /// Set at the start of Discover and Analyze, before any work, so a run that fails midway
        /// can still be replayed. Reset to None only when a reconnect lands on a different server,
        /// which disables Retry.
        /// </summary>
        private LastAction _lastAction = LastAction.None;

        /// <summary>
        /// An empty string means no banner. Only the logon status handler changes it.
        /// </summary>
        private string _connectionBanner = string.Empty;

        // The server name discovery ran against, if any. Used by the logon status
        // handler to tell a plain reconnect apart from being switched to a different server.
        private string _discoveredServer;

        // Remembers whether the link dropped while this screen was displayed, so a
        // reconnect event does not require a second Retry click to clear the banner.
        private bool _wasConnectionLost;

        private bool _subscribedToConnectionEvent;

        private ObservableCollection<MismatchedConnection> _mismatchedConnections;
        private ObservableCollection<DecoderUnitChoice> _availableUnits;
        /// <summary>
        /// Null until a discovery succeeds. It is cleared again at the start of each discovery and
        /// on a server switch, and Analyze refuses to run while it is null.
        /// </summary>
        private List<AnalogMonitor> _cachedMonitors;
        private DecoderUnitChoice _selectedUnit;
        /// <summary>
        /// Percent value. A connected monitor is reported only when its score is strictly below
        /// this. The setter keeps it within 0 to 100.
        /// </summary>
        private int _similarityThreshold = 80; // Default 80% similarity
        /// <summary>
        /// Each ignore field is a list separated by commas, semicolons or pipes. CleanName
        /// re-parses it on every call, so edits take effect on the next Analyze without
        /// rediscovering.
        /// </summary>
        private string _ignorePrefixText = "VD"; // User-custom separators to clean before fuzzy match
        private string _ignoreSuffixText = "";
        private string _ignoreGeneralText = "";
        private bool _isLoading;
        private bool _isDiscovering;
        private string _statusMessage;
        private bool _isConnected;
        private int _totalMonitors;
        private int _connectedMonitors;
        private int _mismatchedCount;

        /// <summary>
        /// The setter runs only in the constructor. All other code clears and refills this same
        /// instance.
        /// </summary>
        public ObservableCollection<MismatchedConnection> MismatchedConnections
        {
            get => _mismatchedConnections;
            set
            {
                _mismatchedConnections = value;
                OnPropertyChanged(nameof(MismatchedConnections));
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
                OnPropertyChanged(nameof(IsBusy));
                OnPropertyChanged(nameof(CanAnalyze));
                OnPropertyChanged(nameof(CanRetry));
            }
        }

        /// <summary>True while the one-click Discover pipeline runs</summary>
        public bool IsDiscovering
        {
            get => _isDiscovering;
            set
            {
                _isDiscovering = value;
                OnPropertyChanged(nameof(IsDiscovering));
                OnPropertyChanged(nameof(IsBusy));
                OnPropertyChanged(nameof(CanAnalyze));
                OnPropertyChanged(nameof(CanRetry));
            }
        }

        /// <summary>
        /// Discovery, analysis and export each raise one of these two flags, so both feed this
        /// flag.
        /// </summary>
        public bool IsBusy => _isLoading || _isDiscovering;

        /// <summary>
        /// Depends on four inputs: SelectedUnit, IsLoading, IsDiscovering and IsConnected. Each of
        /// their setters raises CanAnalyze.
        /// </summary>
        public bool CanAnalyze => SelectedUnit != null && !IsBusy && IsConnected;

        /// <summary>
        /// _lastAction is a plain field, so code that changes it without touching a property raises
        /// CanRetry directly, as the logon handler does.
        /// </summary>
        public bool CanRetry => !IsBusy && _lastAction != LastAction.None && IsConnected;

        /// <summary>Shown when the live link dropped mid-run - cache preserved, Retry resumes</summary>
        public string ConnectionBanner
        {
            get => _connectionBanner;
            set
            {
                _connectionBanner = value;
                OnPropertyChanged(nameof(ConnectionBanner));
            }
        }

        /// <summary>Picker content: one entry per video unit hosting monitors</summary>
        public ObservableCollection<DecoderUnitChoice> AvailableUnits
        {
            get => _availableUnits;
            set
            {
                _availableUnits = value;
                OnPropertyChanged(nameof(AvailableUnits));
            }
        }

        public DecoderUnitChoice SelectedUnit
        {
            get => _selectedUnit;
            set
            {
                _selectedUnit = value;
                OnPropertyChanged(nameof(SelectedUnit));
                OnPropertyChanged(nameof(CanAnalyze));
            }
        }

        public string StatusMessage
        {
            get => _statusMessage;
            set
            {
                _statusMessage = value;
                OnPropertyChanged(nameof(StatusMessage));
            }
        }

        public int SimilarityThreshold
        {
            get => _similarityThreshold;
            set
            {
                // Values outside 0 to 100 are dropped: the field keeps its old value and no
                // notification is raised.
                if (value >= 0 && value <= 100)
                {
                    _similarityThreshold = value;
                    OnPropertyChanged(nameof(SimilarityThreshold));
                }
            }
        }

        public string IgnorePrefixText
        {
            get => _ignorePrefixText;
            set { _ignorePrefixText = value; OnPropertyChanged(nameof(IgnorePrefixText)); }
        }

        public string IgnoreSuffixText
        {
            get => _ignoreSuffixText;
            set { _ignoreSuffixText = value; OnPropertyChanged(nameof(IgnoreSuffixText)); }
        }

        public string IgnoreGeneralText
        {
            get => _ignoreGeneralText;
            set { _ignoreGeneralText = value; OnPropertyChanged(nameof(IgnoreGeneralText)); }
        }

        public bool IsConnected
        {
            get => _isConnected;
            set
            {
                // A cached view of the link, set by the constructor, the logon handler and
                // Discover. Discover and Analyze still ask the service directly before doing work.
                _isConnected = value;
                OnPropertyChanged(nameof(IsConnected));
                OnPropertyChanged(nameof(CanAnalyze));
                OnPropertyChanged(nameof(CanRetry));
            }
        }

        public int TotalMonitors
        {
            get => _totalMonitors;
            set
            {
                _totalMonitors = value;
                OnPropertyChanged(nameof(TotalMonitors));
            }
        }

        public int ConnectedMonitors
        {
            get => _connectedMonitors;
            set
            {
                _connectedMonitors = value;
                OnPropertyChanged(nameof(ConnectedMonitors));
            }
        }

        public int MismatchedCount
        {
            get => _mismatchedCount;
            set
            {
                _mismatchedCount = value;
                OnPropertyChanged(nameof(MismatchedCount));
            }
        }

        public ICommand AnalyzeCommand { get; }
        public ICommand ExportCommand { get; }
        public ICommand RefreshCommand { get; }
        public ICommand DiscoverUnitsCommand { get; }

        /// <summary>Re-runs the last Discover/Analyze step once the connection is restored</summary>
        public ICommand RetryCommand { get; }

        /// <summary>
        /// With a null service, IsConnected stays false and no logon events are received.
        /// </summary>
        public MismatchedConnectionsViewModel(LantedorService lantedorService, LoggingService loggingService)
        {
            _lantedorService = lantedorService;
            _loggingService = loggingService;
            MismatchedConnections = new ObservableCollection<MismatchedConnection>();
            AvailableUnits = new ObservableCollection<DecoderUnitChoice>();

            // Each command wraps an async method in an async lambda. Every method catches its own
            // exceptions and reports them through StatusMessage.
            AnalyzeCommand = new RelayCommand(async () => await AnalyzeConnectionsAsync());
            ExportCommand = new RelayCommand(async () => await ExportMismatchesAsync());
            RefreshCommand = new RelayCommand(async () => await RefreshAsync());
            DiscoverUnitsCommand = new RelayCommand(async () => await DiscoverUnitsAsync());
            RetryCommand = new RelayCommand(async () => await RetryAsync());

            if (_lantedorService != null)
            {
                IsConnected = _lantedorService.IsConnected;
                // Keeps IsConnected and the banner in step with the live link after construction.
                _lantedorService.LogonStatusChanged += OnLogonStatusChanged;
                _subscribedToConnectionEvent = true;
            }
        }

        /// <summary>
        /// Login and ConnectionError count as a lost link; Success and Redirect count as restored.
        /// Any other status only re-raises CanRetry. Work is marshalled to the UI dispatcher,
        /// because bound properties and collections are changed here.
        /// </summary>
        private void OnLogonStatusChanged(object sender, Lantedor.Sdk.LogonStatusChangedEventArgs e)
        {
            // If there is no current WPF application, the dispatcher is null and the update runs
            // inline on the raising thread.
            var dispatcher = System.Windows.Application.Current?.Dispatcher;

            Action update = () =>
            {
                switch (e.Status)
                {
                    case Lantedor.Sdk.ConnectionStateCode.Login:
                    case Lantedor.Sdk.ConnectionStateCode.ConnectionError:
                        // Cache and any completed results deliberately kept - Retry can
                        // resume once the link comes back instead of forcing a full redo.
                        _wasConnectionLost = true;
                        IsConnected = false;
                        ConnectionBanner = "Connection lost - cache preserved. Reconnect via Step 1, then click Retry.";
                        break;
                    case Lantedor.Sdk.ConnectionStateCode.Success:
                    case Lantedor.Sdk.ConnectionStateCode.Redirect:
                        // Re-reads the service instead of assuming true, because a Redirect status
                        // may not leave the service connected.
                        IsConnected = _lantedorService?.IsConnected ?? false;

                        string currentServer = _lantedorService?.CurrentServer;
                        // The cache is dropped only when both server names are known and differ,
                        // ignoring case. For example, discovered "srvA" against current "SRVA"
                        // counts as the same server. If either name is empty, the cache is kept.
                        if (!string.IsNullOrEmpty(_discoveredServer) &&
                            !string.IsNullOrEmpty(currentServer) &&
                            !string.Equals(_discoveredServer, currentServer, StringComparison.OrdinalIgnoreCase))
                        {
                            // Reconnected to a different server than the one the cache was
                            // built against - wipe it rather than let Analyze run against
                            // stale monitor data.
                            _cachedMonitors = null;
                            AvailableUnits.Clear();
                            SelectedUnit = null;
                            MismatchedConnections.Clear();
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
                        // Cleared after every reconnect, so a later reconnect with no drop in
                        // between clears the banner instead of asking for Retry.
                        _wasConnectionLost = false;
                        break;
                }
                OnPropertyChanged(nameof(CanRetry));
            };

            // BeginInvoke only queues the update, so the handler returns before the state changes
            // when it is called off the UI thread.
            if (dispatcher != null && !dispatcher.CheckAccess())
                dispatcher.BeginInvoke(update);
            else
                update();
        }

        /// <summary>
        /// With _lastAction at None this does nothing; CanRetry is false in that state anyway.
        /// </summary>
        private async Task RetryAsync()
        {
            switch (_lastAction)
            {
                case LastAction.Discover:
                    await DiscoverUnitsAsync();
                    break;
                case LastAction.Analyze:
                    await AnalyzeConnectionsAsync();
                    break;
            }
        }

        /// <summary>
        /// Guards against leaking a previous server's cached monitors into a new one.
        /// Discovery is only considered valid while the server it was built against
        /// is still the one in use.
        /// </summary>
        private bool IsCacheValidForCurrentServer()
        {
            // An empty recorded server means no discovery, or one wiped by a server switch. It is
            // treated as valid here because Analyze's null-cache check already blocks that case.
            if (string.IsNullOrEmpty(_discoveredServer))
                return true;

            string current = _lantedorService?.CurrentServer;
            if (string.IsNullOrEmpty(current))
                return true;

            return string.Equals(_discoveredServer, current, StringComparison.OrdinalIgnoreCase);
        }

        #region Step 1 - Discover

        /// <summary>
        /// Pulls the live monitor list once and lets the user pick which video unit
        /// (decoder) they want to work with. Grouping by unit keeps the workflow scoped
        /// to a single physical decoder at a time. Does NOT do any fuzzy matching.
        /// </summary>
        private async Task DiscoverUnitsAsync()
        {
            // Returning here leaves any earlier cache and results untouched.
            if (_lantedorService == null || !_lantedorService.IsConnected)
            {
                StatusMessage = "Please connect to Security Center first";
                IsConnected = false;
                return;
            }

            try
            {
                // Recorded before the fetch, so Retry replays discovery even when this run fails.
                _lastAction = LastAction.Discover;
                IsDiscovering = true;
                IsConnected = true;
                StatusMessage = "Discovering decoder units...";

                // Everything is cleared before the fetch. A failed fetch therefore leaves an empty
                // picker and a null cache rather than mixing old and new data.
                AvailableUnits.Clear();
                SelectedUnit = null;
                MismatchedConnections.Clear();
                _cachedMonitors = null;
                // Captured before the await. A failed fetch leaves this set while the cache stays
                // null.
                _discoveredServer = _lantedorService.CurrentServer;

                var result = await _lantedorService.GetAnalogMonitorsAsync();

                if (!result.Success || result.Data == null)
                {
                    StatusMessage = $"Failed to load monitors: {result.Message}";
                    _loggingService?.LogError($"[MISMATCH ANALYSIS] Discover failed: {result.Message}");
                    return;
                }

                _cachedMonitors = result.Data;
                TotalMonitors = _cachedMonitors.Count;
                // Counts monitors by camera name. WithCameraCount below counts by a non-empty
                // ConnectedEntityGuid, so the two totals can differ.
                ConnectedMonitors = _cachedMonitors.Count(m => !string.IsNullOrEmpty(m.ConnectedCameraName));

                // The key is an anonymous type, so two monitors share a group only if GUID, IP and
                // name all match (string parts are case-sensitive). Nulls become empty strings, so
                // a null IP and an empty IP fall into the same group. Choices are sorted by IP,
                // then by name.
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
                        WithCameraCount = g.Count(x => x.ConnectedEntityGuid.HasValue &&
                                                       x.ConnectedEntityGuid != Guid.Empty)
                    })
                    .OrderBy(u => u.IpAddress)
                    .ThenBy(u => u.VideoUnitName)
                    .ToList();

                // Added to the existing collection rather than replacing it, so the bound instance
                // stays the same.
                foreach (var unit in units)
                    AvailableUnits.Add(unit);

                StatusMessage = $"Discovered {AvailableUnits.Count} unit(s) hosting {TotalMonitors} monitor(s). Pick a unit and click Analyze.";
                _loggingService?.LogInfo($"[MISMATCH ANALYSIS] {StatusMessage}");
            }
            catch (Exception ex)
            {
                StatusMessage = $"Discover failed: {ex.Message}";
                _loggingService?.LogError($"[MISMATCH ANALYSIS] Discover error: {ex.Message}");
            }
            finally
            {
                IsDiscovering = false;
            }
        }

        /// <summary>
        /// Does not rediscover: it reruns Analyze on the existing cache. Analyze checks the live
        /// connection again.
        /// </summary>
        private async Task RefreshAsync()
        {
            if (!IsConnected)
            {
                StatusMessage = "Not connected to Security Center";
                return;
            }

            await AnalyzeConnectionsAsync();
        }

        #endregion

        #region Step 2 - Analyze one unit

        /// <summary>
        /// Fuzzy-matches ONLY the currently selected unit's monitors against their own
        /// connected cameras, so results never mix monitors from unrelated decoders.
        /// </summary>
        private async Task AnalyzeConnectionsAsync()
        {
            // Checks the live service rather than the cached IsConnected flag.
            if (_lantedorService == null || !_lantedorService.IsConnected)
            {
                StatusMessage = "Please connect to Security Center first";
                return;
            }

            if (SelectedUnit == null || _cachedMonitors == null)
            {
                StatusMessage = "Discover units first, then pick one.";
                return;
            }

            // Catches a server change that the logon handler kept, for example when one of the two
            // names was empty when the event arrived.
            if (!IsCacheValidForCurrentServer())
            {
                StatusMessage = "Cache is for a different server - click Discover Units.";
                return;
            }

            // The body contains no await, so the whole analysis runs synchronously on the caller's
            // thread before the returned task completes.
            try
            {
                _lastAction = LastAction.Analyze;
                IsLoading = true;
                var unit = SelectedUnit;
                StatusMessage = $"Analyzing unit {(string.IsNullOrEmpty(unit.IpAddress) ? unit.VideoUnitName : unit.IpAddress)}...";
                
                MismatchedConnections.Clear();
                _loggingService?.LogInfo($"[MISMATCH ANALYSIS] Starting per-unit analysis");
                _loggingService?.LogInfo($"[MISMATCH ANALYSIS] Unit: {unit.IpAddress} - {unit.VideoUnitName}");

                _loggingService?.LogInfo($"[MISMATCH ANALYSIS] Similarity threshold: {SimilarityThreshold}%");
                _loggingService?.LogInfo($"[MISMATCH ANALYSIS] Ignore prefix: '{IgnorePrefixText}'");
                _loggingService?.LogInfo($"[MISMATCH ANALYSIS] Ignore suffix: '{IgnoreSuffixText}'");
                _loggingService?.LogInfo($"[MISMATCH ANALYSIS] Ignore general: '{IgnoreGeneralText}'");

                // Uses the same three-part key as the discovery grouping, but compares strings
                // ignoring case. Monitors from choices whose names differ only by case are
                // therefore analysed together.
                var unitMonitors = _cachedMonitors.Where(m =>
                        m.VideoUnitGuid == unit.VideoUnitGuid &&
                        string.Equals(m.VideoUnitIpAddress ?? string.Empty,
                                      unit.IpAddress ?? string.Empty, StringComparison.OrdinalIgnoreCase) &&
                        string.Equals(m.VideoUnitName ?? string.Empty,
                                      unit.VideoUnitName ?? string.Empty, StringComparison.OrdinalIgnoreCase))
                    .ToList();

                // Happens when the selected choice no longer matches anything in the cache.
                if (unitMonitors.Count == 0)
                {
                    StatusMessage = "No monitors found on the selected unit (cache may be stale - try Discover Units again)";
                    return;
                }

                var allMonitors = unitMonitors;
                // Monitors with no camera name are skipped entirely and can never be reported.
                var monitorsWithConnections = allMonitors.Where(m => 
                    !string.IsNullOrEmpty(m.ConnectedCameraName)).ToList();

                _loggingService?.LogInfo($"[MISMATCH ANALYSIS] Unit {unit.IpAddress}: {allMonitors.Count} monitors, {monitorsWithConnections.Count} with connections");

                var mismatches = new List<MismatchedConnection>();

                foreach (var monitor in monitorsWithConnections)
                {
                    var cleanedMonitorName = CleanName(monitor.Name);
                    var cleanedCameraName = CleanName(monitor.ConnectedCameraName);
                    
                    // Example with prefix "VD": monitor "VD Lobby 1" cleans to "Lobby 1". Against
                    // camera "Lobby 2" the distance is 1 and the longer length is 7, giving 86,
                    // which is not reported at threshold 80.
                    var similarity = CalculateSimilarity(cleanedMonitorName, cleanedCameraName);

                    // Strictly less than, so a score of exactly 80 at threshold 80 is kept out. A
                    // name that cleans to empty scores 0 and is reported at any threshold above 0.
                    if (similarity < SimilarityThreshold)
                    {
                        var mismatch = new MismatchedConnection
                        {
                            MonitorGuid = monitor.Guid,
                            MonitorName = monitor.Name,
                            CleanedMonitorName = cleanedMonitorName,
                            CameraName = monitor.ConnectedCameraName,
                            CleanedCameraName = cleanedCameraName,
                            SimilarityPercentage = similarity,
                            VideoUnitName = monitor.VideoUnitName,
                            UdpPort = monitor.UdpPort,
                            IsOnline = monitor.IsOnline
                        };
                        mismatches.Add(mismatch);
                        _loggingService?.LogInfo($"[MISMATCH ANALYSIS] Potential mismatch: Monitor '{monitor.Name}' -> Camera '{monitor.ConnectedCameraName}' (Similarity: {similarity}%)");
                    }
                }

                // Sort by similarity (lowest similarity = most likely mismatch first)
                mismatches = mismatches.OrderBy(m => m.SimilarityPercentage).ToList();

                // OrderBy is a stable sort, so mismatches with equal scores keep the monitor order
                // of the loop.
                foreach (var mismatch in mismatches)
                {
                    MismatchedConnections.Add(mismatch);
                }

                MismatchedCount = mismatches.Count;

                // Same label rule as the start message: the IP if there is one, otherwise the unit
                // name.
                var unitLabel = string.IsNullOrEmpty(SelectedUnit?.IpAddress)
                    ? SelectedUnit?.VideoUnitName
                    : SelectedUnit.IpAddress;

                StatusMessage = $"Unit {unitLabel}: {MismatchedCount} potential mismatches out of {monitorsWithConnections.Count} connected monitors on this unit";
                _loggingService?.LogInfo($"[MISMATCH ANALYSIS] Analysis complete: {MismatchedCount} potential mismatches");
            }
            catch (Exception ex)
            {
                StatusMessage = $"Error analyzing connections: {ex.Message}";
                _loggingService?.LogError($"[MISMATCH ANALYSIS] Error: {ex.Message}");
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Steps run in a fixed order: prefixes, suffixes, general removals, the ID pattern,
        /// separator trimming, then space collapsing. Prefix parts are applied in list order to the
        /// already-shortened text. With "VD,CAM", "VD-CAM_Lobby" becomes "CAM_Lobby" and then
        /// "Lobby".
        /// </summary>
        private string CleanName(string name)
        {
            // An empty result scores 0 in CalculateSimilarity.
            if (string.IsNullOrWhiteSpace(name))
                return "";

            var result = name;

            // Dynamic ignore text from UI: Ignore Prefix
            if (!string.IsNullOrWhiteSpace(IgnorePrefixText))
            {
                var parts = IgnorePrefixText.Split(new[] { ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var part in parts)
                {
                    var trimmed = part.Trim();
                    if (result.StartsWith(trimmed, StringComparison.OrdinalIgnoreCase))
                    {
                        result = result.Substring(trimmed.Length).TrimStart(' ', '-', '_');
                    }
                }
            }

            // Dynamic ignore text from UI: Ignore Suffix
            if (!string.IsNullOrWhiteSpace(IgnoreSuffixText))
            {
                var parts = IgnoreSuffixText.Split(new[] { ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var part in parts)
                {
                    var trimmed = part.Trim();
                    // A part containing "*" has its asterisks removed and cuts from the last
                    // occurrence of what remains to the end of the name. For example, "(old*"
                    // turns "Lobby (old) 3" into "Lobby". A part without "*" is cut only when the
                    // name ends with it exactly, ignoring case.
                    if (trimmed.Contains("*"))
                    {
                        var literal = trimmed.Replace("*", "");
                        if (!string.IsNullOrEmpty(literal))
                        {
                            int idx = result.LastIndexOf(literal, StringComparison.OrdinalIgnoreCase);
                            if (idx >= 0)
                            {
                                // In the example, "(old" is found at index 6. Substring gives
                                // "Lobby ", and TrimEnd leaves "Lobby".
                                result = result.Substring(0, idx).TrimEnd(' ', '-', '_');
                            }
                        }
                    }
                    else if (result.EndsWith(trimmed, StringComparison.OrdinalIgnoreCase))
                    {
                        result = result.Substring(0, result.Length - trimmed.Length).TrimEnd(' ', '-', '_');
                    }
                }
            }

            // Dynamic ignore text from UI: Ignore General
            if (!string.IsNullOrWhiteSpace(IgnoreGeneralText))
            {
                var parts = IgnoreGeneralText.Split(new[] { ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var part in parts)
                {
                    var trimmed = part.Trim();
                    if (!string.IsNullOrEmpty(trimmed))
                    {
                        int idx;
                        // Removes every occurrence, searching again after each removal, so text
                        // joined by a removal is caught too. Removing "ab" from "aabb" gives "ab"
                        // and then an empty string.
                        while ((idx = result.IndexOf(trimmed, StringComparison.OrdinalIgnoreCase)) >= 0)
                        {
                            result = result.Remove(idx, trimmed.Length);
                        }
                    }
                }
            }

            // Remove Wicket IDs: "WF102 - 10" -> ""
            result = Regex.Replace(result, @"\bWF\d+\s*-\s*\d+\b", "", RegexOptions.IgnoreCase);

            // Trim remaining separators
            result = result.Trim(' ', '-', '_', ',', '.', ':');
            
            // Normalize multiple spaces into one
            result = Regex.Replace(result, @"\s+", " ");

            // May be empty if the ignore rules strip the whole name.
            return result;
        }

        /// <summary>
        /// Returns 0 to 100. Names are compared ignoring case; 100 means equal, and the score drops
        /// with the edit distance relative to the longer name.
        /// </summary>
        private int CalculateSimilarity(string str1, string str2)
        {
            if (string.IsNullOrWhiteSpace(str1) || string.IsNullOrWhiteSpace(str2))
                return 0;

            str1 = str1.ToLowerInvariant();
            str2 = str2.ToLowerInvariant();

            if (str1 == str2)
                return 100;

            // Levenshtein distance based similarity
            int distance = LevenshteinDistance(str1, str2);
            int maxLength = Math.Max(str1.Length, str2.Length);
            
            if (maxLength == 0)
                return 100;

            // Example: "lobby 1" against "lobby 12" has distance 1 and length 8, giving 87.5.
            // Math.Round rounds midpoints to even by default, so this returns 88.
            double similarity = ((1.0 - (double)distance / maxLength) * 100);
            return Math.Max(0, (int)Math.Round(similarity));
        }

        /// <summary>
        /// Classic dynamic programming over an (n+1) by (m+1) table, using O(n·m) time and memory.
        /// d[i,j] holds the edits needed to turn the first i characters of s into the first j
        /// characters of t.
        /// </summary>
        private int LevenshteinDistance(string s, string t)
        {
            int n = s.Length;
            int m = t.Length;
            int[,] d = new int[n + 1, m + 1];

            if (n == 0) return m;
            if (m == 0) return n;

            // The loop bodies are empty: the post-increment in each condition stores i, or j, and
            // then advances it. This fills the first column with 0..n and the first row with 0..m.
            for (int i = 0; i <= n; d[i, 0] = i++) { }
            for (int j = 0; j <= m; d[0, j] = j++) { }

            for (int i = 1; i <= n; i++)
            {
                for (int j = 1; j <= m; j++)
                {
                    // The cell is the cheapest of a deletion, an insertion, or a substitution,
                    // where a substitution costs 0 when the two characters are equal.
                    var cost = (t[j - 1] == s[i - 1]) ? 0 : 1;
                    d[i, j] = Math.Min(
                        Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1),
                        d[i - 1, j - 1] + cost);
                }
            }

            return d[n, m];
        }

        #endregion

        #region Export

        /// <summary>
        /// Writes the current result list synchronously, although the method is async. The file
        /// goes in the user's Personal special folder, named with a timestamp to the second;
        /// File.WriteAllText creates the file or replaces an existing one.
        /// </summary>
        private async Task ExportMismatchesAsync()
        {
            // The list is cleared by Discover and at the start of each Analyze, so an export
            // always reflects the most recent analysis.
            if (MismatchedConnections == null || !MismatchedConnections.Any())
            {
                StatusMessage = "No mismatches to export";
                return;
            }

            try
            {
                // Reuses IsLoading, so Analyze and Retry stay disabled while the export runs.
                IsLoading = true;
                StatusMessage = "Exporting mismatches to CSV...";

                var timestamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                var documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                var fileName = $"MismatchedConnections_{timestamp}.csv";
                var filePath = System.IO.Path.Combine(documentsPath, fileName);

                var csvContent = new System.Text.StringBuilder();
                // The header columns follow the same order as the row format below.
                csvContent.AppendLine("Monitor Name,Cleaned Monitor Name,Camera Name,Cleaned Camera Name,Similarity %,Video Unit,UDP Port,Online Status");
                
                foreach (var mismatch in MismatchedConnections)
                {
                    // Text fields are wrapped in double quotes so commas inside names stay in one
                    // field. The score, the port and the online status are written without quotes.
                    csvContent.AppendLine($"\"{mismatch.MonitorName}\",\"{mismatch.CleanedMonitorName}\",\"{mismatch.CameraName}\",\"{mismatch.CleanedCameraName}\",{mismatch.SimilarityPercentage},\"{mismatch.VideoUnitName}\",{mismatch.UdpPort},{(mismatch.IsOnline ? "Online" : "Offline")}");
                }

                System.IO.File.WriteAllText(filePath, csvContent.ToString());

                // The status shows only the file name; the full path goes to the log.
                StatusMessage = $"Exported {MismatchedConnections.Count} mismatches to {fileName}";
                _loggingService?.LogInfo($"[MISMATCH ANALYSIS] Exported to: {filePath}");
            }
            catch (Exception ex)
            {
                StatusMessage = $"Error exporting: {ex.Message}";
                _loggingService?.LogError($"[MISMATCH ANALYSIS] Export error: {ex.Message}");
            }
            finally
            {
                IsLoading = false;
            }
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every setter in this class passes nameof explicitly, so the CallerMemberName default is
        /// never relied on.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
