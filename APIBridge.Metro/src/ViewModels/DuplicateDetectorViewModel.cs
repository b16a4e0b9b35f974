/*
 * Finds cameras that more than one analog monitor is bound to, and lets the user remove the extra
 * bindings. ScanAsync loads monitors and cameras either from local dump files through
 * DumpCacheLoader or live from the server. For the live path it allows one reconnect and one retry
 * per query. It then groups the monitors by connected camera, ranks each group's entries by the
 * last octet of the unit IP, and marks the top entry as the keeper. The delete methods call
 * RemoveMonitorAssociationAsync for non-keeper entries and write a status on each row. IsBusy
 * gates the commands and is cleared in each finally block.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using APIBridge.Metro.Commands;
using APIBridge.Metro.Models;
using APIBridge.Metro.Services;
using Lantedor.Sdk;

namespace APIBridge.Metro.ViewModels
{
    public class DuplicateDetectorViewModel : ViewModelBase
    {
        /// <summary>
        /// Read from App on every access rather than stored, so it follows whatever instance App
        /// holds; the command predicates treat it as possibly null.
        /// </summary>
        private LantedorService LantedorService => App.LantedorService;
        private static LoggingService LoggingService => LoggingService.Instance;

        // Preferred unit IP last octets, most preferred first. Unknown IPs sort
        // to the bottom of each group.
        private static readonly string[] PriorityLastOctets = new[]
        {
            "30", "40", "50", "60", "70", "80", "90", "100", "32", "33"
        };

        private static int GetPriority(string ipAddress)
        {
            if (string.IsNullOrEmpty(ipAddress)) return int.MaxValue;
            var parts = ipAddress.Split('.');
            if (parts.Length == 0) return int.MaxValue;
            var last = parts[parts.Length - 1];
            var idx = Array.IndexOf(PriorityLastOctets, last);
            return idx >= 0 ? idx : int.MaxValue;
        }

        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            // CanScan is computed from IsBusy, so it is re-raised only when the value actually
            // changes, letting bound buttons re-evaluate.
            set { if (SetProperty(ref _isBusy, value)) OnPropertyChanged(nameof(CanScan)); }
        }

        public ObservableCollection<DuplicateGroupItem> DuplicateGroups { get; } = new ObservableCollection<DuplicateGroupItem>();

        private string _statusMessage = "Click Scan System to use the most recent local cache, or Refresh from Server to re-query Security Center (slow).";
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

        public bool CanScan => !IsBusy;
        /// <summary>
        /// Also depends on the connection, which is why OnLogonStatusChanged re-raises it.
        /// </summary>
        public bool CanRefreshLive => !IsBusy && (LantedorService?.IsConnected ?? false);

        public RelayCommand ScanCommand { get; }
        public RelayCommand RefreshFromServerCommand { get; }
        public RelayCommand DeleteAllHighUnitsCommand { get; }

        // Caches populated by ScanCommand (cache-first unless user explicitly refreshes).
        private List<AnalogMonitor> _cachedMonitors;
        /// <summary>
        /// Keyed by camera Guid and used for group names and ordering; both caches are replaced
        /// only after a load succeeds, so an early return keeps the previous values.
        /// </summary>
        private Dictionary<Guid, Camera> _cachedCameras;

        // Constructor
        public DuplicateDetectorViewModel()
        {
            // Can-execute predicates are evaluated against current state, so each command needs
            // IsBusy false.
            ScanCommand = new RelayCommand(async () => await ScanAsync(false), () => CanScan);
            RefreshFromServerCommand = new RelayCommand(async () => await ScanAsync(useLive: true), () => CanRefreshLive);
            // Bulk delete also needs at least one group and a live connection.
            DeleteAllHighUnitsCommand = new RelayCommand(
                async () => await DeleteAllHighUnitsAsync(),
                () => !IsBusy && DuplicateGroups.Any() && (LantedorService?.IsConnected ?? false));

            // If App.LantedorService is null here, the exception is swallowed and this view model
            // never receives logon updates.
            try { App.LantedorService.LogonStatusChanged += OnLogonStatusChanged; }
            catch { }
        }

        /// <summary>
        /// Delete every monitor marked IsKeep=false in DuplicateGroups, removing
        /// the duplicate AnalogMonitor association across all groups. The keep
        /// monitor in each group is left untouched.
        /// </summary>
        private async Task DeleteAllHighUnitsAsync()
        {
            // With no groups it returns before touching IsBusy.
            if (DuplicateGroups.Count == 0) return;
            IsBusy = true;
            int ok = 0, fail = 0;
            try
            {
                var groupIdx = 0;
                foreach (var grp in DuplicateGroups)
                {
                    groupIdx++;
                    // ToList snapshots the non-keep entries, so changing their Status cannot
                    // disturb the enumeration.
                    foreach (var entry in grp.Monitors.Where(m => !m.IsKeep).ToList())
                    {
                        entry.Status = "removing";
                        var r = await LantedorService.RemoveMonitorAssociationAsync(entry.MonitorGuid);
                        // A failed result is counted and the loop goes on; an exception instead
                        // jumps to the catch, leaving later entries untouched and the counts
                        // unreported.
                        if (r.Success) { entry.Status = "removed"; ok++; }
                        else { entry.Status = $"failed: {r.Message}"; fail++; }
                    }
                    // Progress is reported once per group, e.g. "group 2/5 (removed=3, failed=0)".
                    StatusMessage = $"Cleaning duplicates: group {groupIdx}/{DuplicateGroups.Count} (removed={ok}, failed={fail})";
                }
                StatusMessage = $"Done. Removed {ok} duplicate associations, {fail} failed. KEEP monitors left untouched.";
                LoggingService.LogSuccess($"[DupDetect] DeleteAllHigh: ok={ok} fail={fail}");
            }
            catch (Exception ex)
            {
                StatusMessage = $"DeleteAllHighUnits error: {ex.Message}";
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Delete only the non-KEEP monitors in a specific group.
        /// </summary>
        public async Task DeleteHighUnitsInGroupAsync(DuplicateGroupItem grp)
        {
            // A null group is ignored without setting IsBusy.
            if (grp == null) return;
            IsBusy = true;
            int ok = 0, fail = 0;
            try
            {
                // Same per-entry loop as the bulk delete, limited to this group's non-keep
                // entries.
                foreach (var entry in grp.Monitors.Where(m => !m.IsKeep).ToList())
                {
                    entry.Status = "removing";
                    var r = await LantedorService.RemoveMonitorAssociationAsync(entry.MonitorGuid);
                    if (r.Success) { entry.Status = "removed"; ok++; }
                    else { entry.Status = $"failed: {r.Message}"; fail++; }
                }
                StatusMessage = $"Group '{grp.CameraName}': removed {ok}, failed {fail}.";
            }
            catch (Exception ex)
            {
                StatusMessage = $"Group delete error: {ex.Message}";
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The event may arrive off the UI thread, so the property notifications are queued on the
        /// dispatcher; nothing happens if there is no current Application.
        /// </summary>
        private void OnLogonStatusChanged(object sender, LogonStatusChangedEventArgs e)
        {
            try
            {
                Application.Current?.Dispatcher?.BeginInvoke(new System.Action(() =>
                {
                    OnPropertyChanged(nameof(CanScan));
                    OnPropertyChanged(nameof(CanRefreshLive));
                }));
            }
            catch { }
        }

        private async Task ScanAsync(bool useLive = false)
        {
            IsBusy = true;
            try
            {
                // Cleared first so that every failure path below leaves an empty grid.
                DuplicateGroups.Clear();

                if (!useLive)
                {
                    // CACHE-FIRST: read most recent JSONL dumps off disk.
                    StatusMessage = "Reading local JSONL dumps from Documents\\...";
                    var vuCache = DumpCacheLoader.LoadVideoUnits();
                    // Video-unit data is passed only when that dump loaded; otherwise null.
                    var monCache = DumpCacheLoader.LoadAnalogMonitors(vuCache.HasData ? vuCache.Data : null);
                    var camCache = DumpCacheLoader.LoadCameras();
                    // Monitors and cameras are both required; the video-unit dump is optional.
                    if (!monCache.HasData || !camCache.HasData)
                    {
                        // E.g. only the camera dump missing gives "Cameras"; both missing gives
                        // "AnalogMonitors + Cameras".
                        var missing = !monCache.HasData && !camCache.HasData ? "AnalogMonitors + Cameras"
                                 : !monCache.HasData ? "AnalogMonitors" : "Cameras";
                        StatusMessage = $"No local cache found for {missing}. Run Forge & Export → Dump All (chained) first, or click Refresh from Server to pull live (slow).";
                        CacheStatus = "Cache: (missing)";
                        // The return still runs the finally block, so IsBusy is cleared.
                        return;
                    }
                    _cachedMonitors = monCache.Data;
                    _cachedCameras = camCache.Data;
                    CacheStatus = $"Cache: Monitors {monCache.AgeDisplay} ({System.IO.Path.GetFileName(monCache.SourceFile)}) — Cameras {camCache.AgeDisplay}";
                }
                else
                {
                    if (LantedorService == null || !LantedorService.IsConnected)
                    {
                        StatusMessage = "Not connected. Go to Connect to Security Center first.";
                        return;
                    }
                    StatusMessage = "Loading every AnalogMonitor from server (this is the long one)...";
                    var monResult = await LantedorService.GetAnalogMonitorsAsync();
                    // One reconnect, then a single retry; a second failure ends the scan.
                    if (!monResult.Success)
                    {
                        StatusMessage = $"Monitor query failed; reconnecting and retrying...";
                        await LantedorService.TryReconnectAsync(60);
                        monResult = await LantedorService.GetAnalogMonitorsAsync();
                    }
                    if (!monResult.Success) { StatusMessage = $"Refresh failed at AnalogMonitors after retry. {monResult.Message}"; return; }
                    // A null result set counts as zero monitors.
                    var monCountFetched = monResult.Data?.Count() ?? 0;

                    StatusMessage = $"Got {monCountFetched} monitors. Proactively reconnecting before cameras...";
                    // A reconnect happens between the two queries only when IsLiveNow reports
                    // false.
                    if (!LantedorService.IsLiveNow())
                        await LantedorService.TryReconnectAsync(60);

                    StatusMessage = $"Loading cameras (after {monCountFetched} monitors)...";
                    var camResult = await LantedorService.GetCamerasAsync();
                    if (!camResult.Success)
                    {
                        StatusMessage = $"Camera query failed; reconnecting and retrying...";
                        await LantedorService.TryReconnectAsync(60);
                        camResult = await LantedorService.GetCamerasAsync();
                    }
                    if (!camResult.Success) { StatusMessage = $"Refresh got {monCountFetched} monitors but failed at Cameras after retry. {camResult.Message}"; return; }

                    _cachedMonitors = monResult.Data?.ToList() ?? new List<AnalogMonitor>();
                    // ToDictionary throws on a repeated camera Guid, which lands in the catch as a
                    // scan error.
                    _cachedCameras = (camResult.Data ?? Enumerable.Empty<Camera>()).ToDictionary(c => c.Guid);
                    CacheStatus = "Cache: live (from server)";
                }

                // Group by camera. A "duplicate" is 2+ monitors bound to the same camera.
                var groups = _cachedMonitors
                    .Where(m => m.ConnectedEntityGuid.HasValue && m.ConnectedEntityGuid.Value != Guid.Empty)
                    .GroupBy(m => m.ConnectedEntityGuid.Value)
                    .Where(g => g.Count() > 1)
                    .OrderByDescending(g => g.Count())
                    .ThenBy(g => _cachedCameras.TryGetValue(g.Key, out var vv) ? vv.Name : "");

                int groupCount = 0, monitorCount = 0;
                // Snapshot loads are collected here and awaited together in the background.
                var snapshotJobs = new System.Collections.Generic.List<System.Threading.Tasks.Task>();
                // The groups query is lazy and runs here: monitors with no camera or an empty Guid
                // are dropped, only cameras with two or more monitors remain, larger groups come
                // first, and ties are ordered by camera name, with unknown cameras ("") first.
                foreach (var grp in groups)
                {
                    groupCount++;
                    var camGuid = grp.Key;
                    // cam stays null when the camera is not in the cache, and the name falls back
                    // to "<unknown guid>".
                    _cachedCameras.TryGetValue(camGuid, out var cam);

                    var item = new DuplicateGroupItem
                    {
                        CameraGuid = camGuid,
                        CameraName = cam?.Name ?? $"<unknown {camGuid}>",
                        CameraDescription = cam?.Description ?? ""
                    };

                    foreach (var mon in grp)
                    {
                        var unitIp = mon.VideoUnitIpAddress ?? "";
                        var priority = GetPriority(unitIp);
                        var lastOctet = (unitIp.Split('.').LastOrDefault() ?? "?");
                        var entry = new DuplicateMonitorEntry
                        {
                            MonitorGuid = mon.Guid,
                            MonitorName = mon.Name ?? "",
                            UnitIp = unitIp,
                            UnitName = mon.VideoUnitName ?? "",
                            UdpPort = mon.UdpPort,
                            Priority = priority,
                            PriorityLabel = priority == int.MaxValue ? $".{lastOctet} (unknown)" : $".{lastOctet} (rank {priority + 1})"
                        };
                        // A snapshot load starts for every monitor row, so a camera shared by
                        // three monitors is fetched three times.
                        item.Monitors.Add(entry);
                        monitorCount++;
                        // Kick off snapshot load in the background for this row.
                        // Not awaited here so the grid populates immediately.
                        snapshotJobs.Add(LoadSnapshotAsync(entry, camGuid));
                    }

                    // Sort within group: priority asc, then IP, then name. The first
                    // entry after sorting is marked as the keeper.
                    var sorted = item.Monitors
                        .OrderBy(m => m.Priority)
                        .ThenBy(m => m.UnitIp)
                        .ThenBy(m => m.MonitorName)
                        .ToList();
                    // The entries are re-added in sorted order, and only the first becomes the
                    // keeper: IPs ending .50, .30 and .99 rank 2, 0 and int.MaxValue, so .30 is
                    // kept; ties are broken by IP string, then by name.
                    item.Monitors.Clear();
                    var first = true;
                    foreach (var s in sorted)
                    {
                        s.IsKeep = first;
                        first = false;
                        item.Monitors.Add(s);
                    }

                    // The group is added to the bound collection only after its monitors are
                    // sorted and marked.
                    DuplicateGroups.Add(item);
                }

                // monitorCount covers only monitors in duplicate groups, while the no-duplicate
                // message reports the total number loaded.
                StatusMessage = groupCount == 0
                    ? $"No duplicates found. Scanned {_cachedMonitors.Count} monitors across the whole system."
                    : $"Found {groupCount} duplicate groups system-wide ({monitorCount} monitors share a camera with at least one sibling). Scope: every virtual decoder on every archiver.";
                // Fire-and-forget: don't block Scan completion on GUI thumbnail fetches.
                _ = System.Threading.Tasks.Task.Run(async () =>
                {
                    // The combined task is discarded; LoadSnapshotAsync catches its own
                    // exceptions, so nothing surfaces here.
                    await System.Threading.Tasks.Task.WhenAll(snapshotJobs);
                });
            }
            catch (Exception ex)
            {
                StatusMessage = $"Scan error: {ex.Message}";
                LoggingService.LogError($"[DupDetect] Scan failed: {ex}");
            }
            finally
            {
                // Runs after early returns as well as after errors, re-enabling the commands.
                IsBusy = false;
            }
        }

        // Pull one camera snapshot for a monitor row and push it into
        // DuplicateMonitorEntry.Snapshot on the UI thread. Any failure is swallowed.
        private async Task LoadSnapshotAsync(DuplicateMonitorEntry entry, Guid cameraGuid)
        {
            try
            {
                // The thumbnail is fetched per camera Guid, and a null result is still assigned,
                // clearing Snapshot.
                var bmp = await LantedorService.GetCameraThumbnailAsync(cameraGuid);
                // Freeze so the bitmap can be handed to the UI thread.
                if (bmp != null && bmp.CanFreeze) bmp.Freeze();
                // Snapshot is set on the UI thread because bound controls read it there.
                Application.Current?.Dispatcher?.BeginInvoke(new System.Action(() =>
                {
                    entry.Snapshot = bmp;
                }));
            }
            catch { /* never block Scan completion on GUI polish */ }
        }

        /// <summary>
        /// Removes a single row's binding; errors are written to the entry's Status rather than to
        /// StatusMessage, and the keep flag is not checked.
        /// </summary>
        public async Task RemoveAssociationAsync(DuplicateMonitorEntry entry)
        {
            if (entry == null) return;
            IsBusy = true;
            try
            {
                entry.Status = "removing...";
                var result = await LantedorService.RemoveMonitorAssociationAsync(entry.MonitorGuid);
                if (result.Success)
                {
                    entry.Status = "removed";
                    LoggingService.LogSuccess($"[DupDetect] Removed monitor {entry.MonitorName} ({entry.MonitorGuid}) from its camera.");
                }
                else
                {
                    entry.Status = $"failed: {result.Message}";
                }
            }
            catch (Exception ex)
            {
                entry.Status = $"failed: {ex.Message}";
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
