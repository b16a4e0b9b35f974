/*
 * Lists monitor scopes, builds one row per monitor with a connected camera, and then switches each
 * row's camera to the other primary connection type, waits, and switches it back. Monitors come
 * from the on-disk cache loaders or from a live server query. Both paths fill _cachedMonitors,
 * which PopulateUnitsFromCache turns into dropdown choices and AnalyzeAsync filters into Rows.
 * RunCycleAsync works only on rows visible through the search filter whose status does not yet
 * show a finished cycle, so running it again resumes. IsBusy gates the commands through the Can*
 * properties, and one shared CancellationTokenSource lets Cancel stop a run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using APIBridge.Metro.Commands;
using APIBridge.Metro.Models;
using APIBridge.Metro.Services;

namespace APIBridge.Metro.ViewModels
{
    /// <summary>
    /// Stream Cycle, backed by the local dump cache (AnalogMonitors and
    /// VideoUnits). It can also re-query AnalogMonitors live from the server.
    ///
    /// Flow:
    ///   1. Discover Units    — read the local cache. Refresh from Server
    ///                          queries AnalogMonitors live instead.
    ///   2. Analyze           — pick a scope from the dropdown:
    ///                            - ALL UNITS (every monitor in the cache)
    ///                            - One IP (matches by VideoUnitIpAddress —
    ///                              covers the case where one physical
    ///                              box has multiple VideoUnit records)
    ///                            - One VideoUnit (matches by VideoUnitGuid)
    ///                          Rows show monitor, camera name, VideoUnit IP,
    ///                          UDP port and status. The connection type is
    ///                          read when the cycle runs.
    ///   3. Run Cycle         — cycles every visible row that is not yet
    ///                          cycled: switch the camera's primary connection
    ///                          type, wait the dwell time, restore it.
    /// </summary>
    public class StreamCycleViewModel : ViewModelBase
    {
        /// <summary>
        /// Evaluates App.LantedorService on every access, so each Can* check and each step of a run
        /// uses whatever instance the app holds at that moment.
        /// </summary>
        private LantedorService LantedorService => App.LantedorService;
        private static LoggingService LoggingService => LoggingService.Instance;

        /// <summary>
        /// Rebuilt by PopulateUnitsFromCache in a fixed order: the ALL UNITS choice first, then one
        /// choice per IP, then one choice per VideoUnit.
        /// </summary>
        public ObservableCollection<DecoderUnitChoice> AvailableUnits { get; } = new ObservableCollection<DecoderUnitChoice>();
        /// <summary>
        /// Filled by AnalyzeAsync and updated in place by RunCycleAsync. Row statuses survive
        /// between runs, and the resume logic depends on that.
        /// </summary>
        public ObservableCollection<StreamCycleRow> Rows { get; } = new ObservableCollection<StreamCycleRow>();

        /// <summary>Filtered view of <see cref="Rows"/>. Bound in XAML.</summary>
        public ICollectionView RowsView { get; }

        /// <summary>Snapshot of all monitors loaded from cache or live query. Used by Analyze.</summary>
        private List<AnalogMonitor> _cachedMonitors;

        private DecoderUnitChoice _selectedUnit;
        /// <summary>
        /// The scope that produced the current Rows. It can differ from SelectedUnit if the
        /// dropdown changes after Analyze. RunCycleAsync uses this value, not SelectedUnit, to
        /// decide on the ALL UNITS confirmation and to log the scope.
        /// </summary>
        private DecoderUnitChoice _analyzedUnit;
        public DecoderUnitChoice SelectedUnit
        {
            get => _selectedUnit;
            set
            {
                // CanAnalyze and CanRun are computed properties with no backing field, so bindings
                // only re-read them when a change is raised by hand here.
                if (SetProperty(ref _selectedUnit, value))
                {
                    OnPropertyChanged(nameof(CanAnalyze));
                    OnPropertyChanged(nameof(CanRun));
                }
            }
        }

        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                // All four Can* properties include !IsBusy, so every one of them is re-raised
                // whenever the busy state flips.
                if (SetProperty(ref _isBusy, value))
                {
                    OnPropertyChanged(nameof(CanDiscover));
                    OnPropertyChanged(nameof(CanRefreshLive));
                    OnPropertyChanged(nameof(CanAnalyze));
                    OnPropertyChanged(nameof(CanRun));
                }
            }
        }

        public bool CanDiscover => !IsBusy;
        /// <summary>
        /// The comparison with true makes a null service count as not connected.
        /// </summary>
        public bool CanRefreshLive => !IsBusy && LantedorService?.IsConnected == true;
        public bool CanAnalyze => !IsBusy && SelectedUnit != null;
        /// <summary>
        /// Rows.Add does not raise this property by itself. AnalyzeAsync raises it after filling
        /// Rows, and the IsBusy setter raises it again when the busy state ends.
        /// </summary>
        public bool CanRun => !IsBusy && Rows.Any(r => r.CameraGuid != Guid.Empty) && LantedorService?.IsConnected == true;

        private string _statusMessage = "Click Discover Units to list archivers from the local cache, or Refresh from Server to re-query.";
        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value);
        }

        private string _cacheStatus = "Cache: (not loaded)";
        public string CacheStatus
        {
            get => _cacheStatus;
            set => SetProperty(ref _cacheStatus, value);
        }

        private string _searchText = string.Empty;
        /// <summary>
        /// Filter substring applied to <see cref="RowsView"/>. Matches against
        /// MonitorName, CameraName, VideoUnitIp, VfLabel, OriginalConnection
        /// (case-insensitive substring). Empty string clears the filter.
        /// </summary>
        public string SearchText
        {
            get => _searchText;
            set
            {
                if (SetProperty(ref _searchText, value))
                    RowsView?.Refresh();
            }
        }

        public RelayCommand DiscoverUnitsCommand { get; }
        public RelayCommand RefreshFromServerCommand { get; }
        public RelayCommand AnalyzeCommand { get; }
        public RelayCommand RunCycleCommand { get; }

        /// <summary>
        /// Replaced at the start of each run. It is null before the first run, so Cancel does
        /// nothing until then.
        /// </summary>
        private CancellationTokenSource _cts;
        public RelayCommand CancelCommand { get; }

        private int _dwellSeconds = 1;
        /// <summary>Seconds to hold the swapped connection type before switching back. Default 1.</summary>
        public int DwellSeconds
        {
            get => _dwellSeconds;
            // Clamps the value into the range 0..30. For example, 45 is stored as 30 and -2 as 0.
            // A value of 0 skips the dwell wait in RunCycleAsync entirely.
            set { if (value < 0) value = 0; if (value > 30) value = 30; SetProperty(ref _dwellSeconds, value); }
        }

        public StreamCycleViewModel()
        {
            // Each async lambda is wrapped as a plain action. Exceptions are handled inside the
            // target methods, which catch and report errors themselves.
            DiscoverUnitsCommand = new RelayCommand(async () => await DiscoverUnitsAsync(useLive: false), () => CanDiscover);
            RefreshFromServerCommand = new RelayCommand(async () => await DiscoverUnitsAsync(useLive: true), () => CanRefreshLive);
            AnalyzeCommand = new RelayCommand(async () => await AnalyzeAsync(), () => CanAnalyze);
            RunCycleCommand = new RelayCommand(async () => await RunCycleAsync(), () => CanRun);
            // Has no CanExecute delegate, so it is always enabled. It only cancels the source of
            // the current run.
            CancelCommand = new RelayCommand(() => _cts?.Cancel());

            // The filter is set on the default view of Rows, so it applies to bindings that use
            // that view.
            RowsView = CollectionViewSource.GetDefaultView(Rows);
            RowsView.Filter = obj =>
            {
                // Items that are not rows are hidden, and a blank search shows every row.
                // Otherwise the trimmed text is matched case-insensitively against five fields.
                // For example, "lobby" shows a row whose CameraName is "Lobby East".
                if (!(obj is StreamCycleRow r)) return false;
                if (string.IsNullOrWhiteSpace(SearchText)) return true;
                var s = SearchText.Trim();
                return Contains(r.MonitorName, s)
                    || Contains(r.CameraName,  s)
                    || Contains(r.VideoUnitIp, s)
                    || Contains(r.VfLabel,     s)
                    || Contains(r.OriginalConnection, s);
            };

            // Subscribing lets the connection-dependent Can* values refresh when the logon state
            // changes. If subscribing throws, the failure is swallowed and those values update
            // only on other property changes.
            try { App.LantedorService.LogonStatusChanged += OnLogonStatusChanged; } catch { }
        }

        private void OnLogonStatusChanged(object sender, Lantedor.Sdk.LogonStatusChangedEventArgs e)
        {
            try
            {
                // The event may be raised off the UI thread, so the notifications are queued on
                // the dispatcher with BeginInvoke. When there is no current Application, nothing
                // is raised.
                System.Windows.Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
                {
                    OnPropertyChanged(nameof(CanDiscover));
                    OnPropertyChanged(nameof(CanRefreshLive));
                    OnPropertyChanged(nameof(CanAnalyze));
                    OnPropertyChanged(nameof(CanRun));
                }));
            }
            catch { }
        }

        /// <summary>
        /// Discover units. By default reads from the local cache
        /// (Export ▸ Dump All refreshes that cache). <paramref name="useLive"/>
        /// queries AnalogMonitors from the server instead.
        /// </summary>
        private async Task DiscoverUnitsAsync(bool useLive)
        {
            // The finally block resets IsBusy, including on the early returns below.
            IsBusy = true;
            try
            {
                // Both lists are cleared before any loading, so earlier rows and their cycle
                // statuses are discarded even if discovery then fails.
                AvailableUnits.Clear();
                Rows.Clear();

                if (!useLive)
                {
                    var vuCache     = DumpCacheLoader.LoadVideoUnits();
                    // VideoUnits are loaded first, and the monitor loader receives their data only
                    // when that cache has data; otherwise it receives null.
                    var monitorRes  = DumpCacheLoader.LoadAnalogMonitors(vuCache.HasData ? vuCache.Data : null);
                    if (!monitorRes.HasData)
                    {
                        StatusMessage = "No local cache found. Run Forge & Export → Dump All first, or click Refresh from Server.";
                        CacheStatus = "Cache: (missing)";
                        return;
                    }
                    _cachedMonitors = monitorRes.Data;
                    CacheStatus = $"Cache: Monitors {monitorRes.AgeDisplay} ({System.IO.Path.GetFileName(monitorRes.SourceFile)})";
                    PopulateUnitsFromCache();
                    StatusMessage = $"Discovered {AvailableUnits.Count} scope(s) from cache. Pick one and click Analyze.";
                    return;
                }

                if (LantedorService == null || !LantedorService.IsConnected)
                {
                    StatusMessage = "Not connected. Go to Connect to Security Center first.";
                    return;
                }

                StatusMessage = "Loading AnalogMonitors from server (slow on large deployments)...";
                var live = await LantedorService.GetAnalogMonitorsAsync();
                // The result of TryReconnectAsync is ignored; only the second query's outcome
                // decides whether discovery continues.
                if (!live.Success)
                {
                    // Query failed — reconnect and retry once.
                    StatusMessage = "Monitor query failed; reconnecting and retrying...";
                    await LantedorService.TryReconnectAsync(60);
                    live = await LantedorService.GetAnalogMonitorsAsync();
                    if (!live.Success)
                    {
                        StatusMessage = "Discover failed at AnalogMonitors after retry. " + live.Message;
                        return;
                    }
                }
                // Null data becomes an empty list, so later enumeration works. The dropdown then
                // holds only ALL UNITS, with zero counts.
                _cachedMonitors = live.Data?.ToList() ?? new List<AnalogMonitor>();
                PopulateUnitsFromCache();
                CacheStatus = "Cache: live (from server)";
                StatusMessage = $"Discovered {AvailableUnits.Count} scope(s) (live). Pick one and click Analyze.";
            }
            catch (Exception ex)
            {
                StatusMessage = $"Discover error: {ex.Message}";
                LoggingService.LogError($"[StreamCycle] Discover failed: {ex}");
            }
            finally { IsBusy = false; }
        }

        /// <summary>
        /// Build dropdown items from <see cref="_cachedMonitors"/>:
        ///   1. ALL UNITS sentinel.
        ///   2. One entry per distinct VideoUnit IP address.
        ///   3. One entry per distinct VideoUnit (GUID, IP, name), for when one
        ///      physical IP is mapped to multiple VideoUnit records.
        /// </summary>
        private void PopulateUnitsFromCache()
        {
            // Example: monitors A and B on IP X belong to VideoUnits G1 and G2, and monitor C on
            // IP Y belongs to G3 with no camera. The dropdown becomes ALL UNITS (3 monitors, 2
            // with camera), then X (2), then Y (1), then G1, G2 and G3 as separate entries.
            AvailableUnits.Clear();
            int totalCount = _cachedMonitors.Count;
            // A camera counts only when its GUID is non-null and non-empty. AnalyzeAsync uses the
            // same test to decide which monitors become rows.
            int totalCam = _cachedMonitors.Count(m => m.ConnectedEntityGuid != null && m.ConnectedEntityGuid != Guid.Empty);

            AvailableUnits.Add(new DecoderUnitChoice
            {
                IsAllUnits = true,
                MonitorCount = totalCount,
                WithCameraCount = totalCam
            });

            // Monitors with a blank IP get no IP entry but still count under ALL UNITS. IPs are
            // grouped by exact string and sorted as text, so an address ending in 10 sorts before
            // one ending in 9.
            foreach (var grp in _cachedMonitors
                .Where(m => !string.IsNullOrWhiteSpace(m.VideoUnitIpAddress))
                .GroupBy(m => m.VideoUnitIpAddress)
                .Select(g => new DecoderUnitChoice
                {
                    IpGroupKey = g.Key,
                    IpAddress  = g.Key,
                    MonitorCount    = g.Count(),
                    WithCameraCount = g.Count(x => x.ConnectedEntityGuid != null && x.ConnectedEntityGuid != Guid.Empty)
                })
                .OrderBy(g => g.IpAddress)
                .ToList())
            {
                AvailableUnits.Add(grp);
            }

            // Per-VideoUnit entries, distinguishing VideoUnit GUIDs that share an IP.
            foreach (var grp in _cachedMonitors
                .Where(m => m.VideoUnitGuid != null && m.VideoUnitGuid != Guid.Empty)
                .GroupBy(m => new { Guid = m.VideoUnitGuid.Value, m.VideoUnitIpAddress, m.VideoUnitName })
                .OrderBy(g => g.Key.VideoUnitIpAddress)
                .ThenBy(g => g.Key.VideoUnitName))
            {
                AvailableUnits.Add(new DecoderUnitChoice
                {
                    VideoUnitGuid   = grp.Key.Guid,
                    IpAddress       = grp.Key.VideoUnitIpAddress,
                    VideoUnitName   = grp.Key.VideoUnitName,
                    MonitorCount    = grp.Count(),
                    WithCameraCount = grp.Count(m => m.ConnectedEntityGuid != null && m.ConnectedEntityGuid != Guid.Empty)
                });
            }
        }

        /// <summary>
        /// Filter cached monitors by current SelectedUnit and populate Rows
        /// with every monitor that has a connected camera. The connection
        /// type is read later, when the cycle runs.
        /// </summary>
        private async Task AnalyzeAsync()
        {
            // CanAnalyze already blocks a null scope through the command; this check covers direct
            // calls.
            if (SelectedUnit == null)
            {
                StatusMessage = "Pick a scope first.";
                return;
            }

            IsBusy = true;
            try
            {
                Rows.Clear();
                _analyzedUnit = SelectedUnit;

                List<AnalogMonitor> targets;
                string scopeDesc;
                // ALL UNITS takes a copy of every monitor. An IP choice matches the address
                // case-insensitively, with a null address compared as empty. Any other choice
                // matches by VideoUnit GUID.
                if (SelectedUnit.IsAllUnits)
                {
                    targets = _cachedMonitors.ToList();
                    scopeDesc = "ALL UNITS";
                }
                else if (SelectedUnit.IsIpGroup)
                {
                    targets = _cachedMonitors.Where(m =>
                        string.Equals(m.VideoUnitIpAddress ?? string.Empty,
                                      SelectedUnit.IpGroupKey,
                                      StringComparison.OrdinalIgnoreCase)).ToList();
                    scopeDesc = "all on " + SelectedUnit.IpGroupKey;
                }
                else
                {
                    // The comparison is between nullable Guids, so monitors with no VideoUnitGuid
                    // never match a choice that has one.
                    targets = _cachedMonitors.Where(m => m.VideoUnitGuid == SelectedUnit.VideoUnitGuid).ToList();
                    scopeDesc = string.IsNullOrEmpty(SelectedUnit.IpAddress) ? SelectedUnit.VideoUnitName : SelectedUnit.IpAddress;
                }

                int analyzed = 0, skipped = 0;
                // Sorting by IP and then by UDP port fixes the row order, and RunCycleAsync cycles
                // rows in that order.
                foreach (var m in targets.OrderBy(x => x.VideoUnitIpAddress).ThenBy(x => x.UdpPort))
                {
                    // A null camera is treated the same as an empty GUID: the monitor is counted
                    // as skipped and gets no row.
                    var cam = m.ConnectedEntityGuid ?? Guid.Empty;
                    if (cam == Guid.Empty)
                    {
                        skipped++;
                        continue;
                    }

                    analyzed++;
                    // "Pending" lacks the finished-cycle prefix, so the row is eligible on the
                    // next run. The placeholder connection text is also matched by the search
                    // filter until Run replaces it.
                    Rows.Add(new StreamCycleRow
                    {
                        MonitorGuid        = m.Guid,
                        MonitorName        = m.Name ?? string.Empty,
                        CameraGuid         = cam,
                        CameraName         = m.ConnectedCameraName ?? string.Empty,
                        VideoUnitIp        = m.VideoUnitIpAddress ?? string.Empty,
                        VfLabel            = VfLabel.For(m.VideoUnitIpAddress),
                        UdpPort            = m.UdpPort,
                        CommandPort        = m.VideoUnitCommandPort,
                        OriginalConnection = "(read on Run)",
                        CurrentConnection  = string.Empty,
                        Status             = "Pending"
                    });
                }
                OnPropertyChanged(nameof(CanRun));
                StatusMessage = $"Scope: {scopeDesc}. {targets.Count} monitor(s), {analyzed} with camera (eligible to cycle), {skipped} unconnected (skipped).";

                // The run step reads each camera's current type just before
                // switching, so nothing is read live here.
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                StatusMessage = $"Analyze error: {ex.Message}";
                LoggingService.LogError($"[StreamCycle] Analyze failed: {ex}");
            }
            finally { IsBusy = false; }
        }

        /// <summary>Patient reconnect with cancellable 0/30/60/120/300/600s sleeps before each attempt.</summary>
        private async Task<bool> PatientReconnectAsync(CancellationToken ct)
        {
            // Six attempts: the first runs immediately, and the rest follow waits that total 1110
            // seconds, about 18.5 minutes.
            var waits = new[] { 0, 30, 60, 120, 300, 600 };
            for (int attempt = 0; attempt < waits.Length; attempt++)
            {
                if (ct.IsCancellationRequested) return false;
                int s = waits[attempt];
                // The wait counts down one second at a time, so cancellation is noticed within
                // about a second. The status is updated at multiples of 5 and for the last three
                // seconds; a 30 second wait shows 30, 25, 20, 15, 10, 5, 3, 2, 1.
                for (int sec = s; sec > 0; sec--)
                {
                    if (ct.IsCancellationRequested) return false;
                    if (sec % 5 == 0 || sec <= 3)
                        StatusMessage = $"Session down — waiting {sec}s then reconnect attempt {attempt + 1}/{waits.Length}…";
                    // Task.Delay throws TaskCanceledException when the token is cancelled, and
                    // that is reported as failure.
                    try { await Task.Delay(1000, ct); }
                    catch (TaskCanceledException) { return false; }
                }
                StatusMessage = $"Reconnect attempt {attempt + 1}/{waits.Length}…";
                LoggingService.LogInfo($"[StreamCycle] Reconnect attempt {attempt + 1}/{waits.Length}");
                if (await LantedorService.TryReconnectAsync(60))
                    return true;
            }
            // Returns false both after cancellation and after all six attempts fail. The caller
            // checks the token to tell the two apart.
            return false;
        }

        /// <summary>
        /// Cycles the visible rows that are not yet done, in view order, and records progress in
        /// each row's Status. Rows that end skipped, failed or pending keep a status without the
        /// done prefix, so a later run picks them up again.
        /// </summary>
        private async Task RunCycleAsync()
        {
            // Cycle only the rows visible through the current filter.
            var filtered = (RowsView?.Cast<StreamCycleRow>()) ?? Rows.AsEnumerable();
            var allRows = filtered.Where(r => r.CameraGuid != Guid.Empty).ToList();
            // Skip rows already cycled in a previous run.
            var rows = allRows.Where(r => r.Status?.StartsWith("Cycled & restored", StringComparison.OrdinalIgnoreCase) != true).ToList();
            int alreadyDone = allRows.Count - rows.Count;

            // Returns before IsBusy or the cancellation source is touched.
            if (rows.Count == 0)
            {
                StatusMessage = $"Nothing left to cycle (already done: {alreadyDone}).";
                return;
            }

            // The confirmation appears only when the analyzed scope is ALL UNITS, even if the
            // search filter has narrowed the rows.
            if (_analyzedUnit?.IsAllUnits == true &&
                MessageBox.Show(
                    $"You picked ALL UNITS. This will read + cycle + restore on {rows.Count} camera(s) " +
                    $"({alreadyDone} already done will be skipped).\n\nDwell: {DwellSeconds}s.\n" +
                    "On disconnect: patient reconnect (up to ~18 min) before giving up. " +
                    "Cancel button available. Continue?",
                    "Cycle All Cameras",
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Warning) != MessageBoxResult.Yes)
            {
                StatusMessage = "All-units cycle cancelled.";
                return;
            }

            // A new source is created for every run, so a Cancel clicked during an earlier run
            // does not stop this one.
            _cts?.Dispose();
            _cts = new CancellationTokenSource();
            var ct = _cts.Token;

            IsBusy = true;
            // reconnectFails can reach at most 1, because the loop stops at the first reconnect
            // failure.
            int ok = 0, fail = 0, skipped = 0, reconnects = 0, reconnectFails = 0;
            int idx = 0, total = rows.Count;
            try
            {
                StatusMessage = $"Cycling 0/{total} (dwell {DwellSeconds}s, resumed past {alreadyDone}). Cancel available.";
                foreach (var r in rows)
                {
                    // Cancellation is checked once per row, so a row whose swap has already
                    // finished is still restored.
                    if (ct.IsCancellationRequested)
                    {
                        StatusMessage = $"Cancelled at {idx}/{total}. ok={ok} fail={fail} skipped={skipped}. Re-click Run Cycle to resume.";
                        break;
                    }
                    idx++;

                    // ---- 0. Ensure session is live; patient reconnect BEFORE each row so one
                    //         disconnect doesn't become a cascade of immediate failures. ----
                    if (!LantedorService.IsLiveNow())
                    {
                        LoggingService.LogWarning($"[StreamCycle] Session lost before row {idx}/{total}. Entering patient reconnect.");
                        if (await PatientReconnectAsync(ct))
                        {
                            reconnects++;
                        }
                        else
                        {
                            // A cancelled reconnect and exhausted attempts both leave the row
                            // pending. Only exhaustion increments reconnectFails.
                            if (ct.IsCancellationRequested)
                            {
                                r.Status = "Pending: cancelled during reconnect";
                                break;
                            }
                            reconnectFails++;
                            r.Status = "Pending: reconnect failed";
                            // Stop the whole run at this point rather than burning one
                            // failure per remaining row — the session is dead and
                            // operator needs to act (VPN, creds).
                            LoggingService.LogError($"[StreamCycle] All reconnect attempts failed at row {idx}/{total}. Aborting. Re-click Run Cycle to resume remaining items.");
                            break;
                        }
                    }

                    // ---- 1. Read current ----
                    var current = LantedorService.GetCameraPrimaryConnectionType(r.CameraGuid);
                    if (string.IsNullOrEmpty(current))
                    {
                        r.Status = "Skipped (no stream / read failed)";
                        skipped++;
                        StatusMessage = $"Cycling {idx}/{total} (ok={ok}, fail={fail}, skipped={skipped}, reconn={reconnects})";
                        continue;
                    }
                    r.OriginalConnection = current;
                    r.CurrentConnection  = current;

                    // Toggles between the two modes: BestAvailable becomes Unicast, and any other
                    // value becomes BestAvailable. For example, "Multicast" switches to
                    // BestAvailable and is later restored to "Multicast".
                    var targetMode = string.Equals(current, "BestAvailable", StringComparison.OrdinalIgnoreCase) ? "Unicast" : "BestAvailable";
                    r.Status = "Switching to " + targetMode + "…";

                    // ---- 2. Swap ----
                    var swap = await LantedorService.SetCameraPrimaryConnectionTypeAsync(r.CameraGuid, targetMode);
                    // When the switch fails, no restore is attempted; the row counts as failed and
                    // the loop moves on.
                    if (!swap.Success)
                    {
                        r.Status = $"Switch failed: {swap.Message}";
                        fail++;
                        StatusMessage = $"Cycling {idx}/{total} (ok={ok}, fail={fail}, skipped={skipped}, reconn={reconnects})";
                        continue;
                    }
                    // CurrentConnection changes only after the server reports success.
                    r.CurrentConnection = targetMode;

                    // Dwell
                    if (DwellSeconds > 0)
                    {
                        // Cancelling during the dwell ends the wait early; the restore still
                        // runs, and the loop stops at the next row's cancellation check.
                        try { await Task.Delay(DwellSeconds * 1000, ct); }
                        catch (TaskCanceledException) { }
                    }

                    // ---- 3. Restore ----
                    r.Status = "Restoring → " + current + "…";
                    // Restores the exact string read in step 1, not a normalised mode name.
                    var back = await LantedorService.SetCameraPrimaryConnectionTypeAsync(r.CameraGuid, current);
                    if (back.Success)
                    {
                        r.CurrentConnection = current;
                        // This text must keep starting with "Cycled & restored", because that is
                        // the prefix the resume filter at the top of this method matches.
                        r.Status = "Cycled & restored (" + targetMode + " → " + current + ")";
                        ok++;
                    }
                    else
                    {
                        // Counted as failed. The status lacks the done prefix, so this row is
                        // picked up again on the next run.
                        r.Status = $"!! RESTORE FAILED — stuck on {targetMode}: {back.Message}";
                        fail++;
                    }
                    StatusMessage = $"Cycling {idx}/{total} (ok={ok}, fail={fail}, skipped={skipped}, reconn={reconnects})";
                }

                // Runs after a normal finish and after any break, so this summary replaces a
                // cancellation or reconnect message.
                StatusMessage = $"Done. Cycled {ok}, failed {fail}, skipped {skipped}, reconnects {reconnects} (reconnectFails {reconnectFails}), total {total} (resumed past {alreadyDone}). Re-click Run Cycle to retry any Pending/FAILED rows.";
                LoggingService.LogSuccess($"[StreamCycle] scope={_analyzedUnit?.Display} ok={ok} fail={fail} skipped={skipped} reconn={reconnects} reconnFails={reconnectFails} total={total}");
            }
            catch (Exception ex)
            {
                // Any exception thrown by a service call ends the run. Rows keep their last
                // status, such as "Switching to …", which lacks the done prefix, so those rows are
                // retried.
                StatusMessage = $"Run error: {ex.Message}";
                LoggingService.LogError($"[StreamCycle] Run failed: {ex}");
            }
            finally { IsBusy = false; }
        }

        /// <summary>
        /// A null or empty field never matches. The needle is found anywhere in the field using a
        /// case-insensitive ordinal comparison.
        /// </summary>
        private static bool Contains(string s, string needle)
            => !string.IsNullOrEmpty(s) && s.IndexOf(needle, StringComparison.OrdinalIgnoreCase) >= 0;
    }
}
