/*
 * Reassociates analog monitors with the cameras they already show, for one video unit, one IP
 * address or the whole deployment. DiscoverUnitsAsync fills a cached monitor list and a camera
 * dictionary, either from local dump files or from the server. PopulateUnitsFromCache turns that
 * cache into dropdown choices, and LoadUnitAsync expands the chosen scope into one row per
 * monitor. RunAsync then walks the rows that carry a camera, removing each monitor's association
 * and applying it again with the same camera. The steps run in the order Discover, Load, Run, and
 * IsBusy gates each one through the Can flags that the commands query.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using APIBridge.Metro.Commands;
using APIBridge.Metro.Models;
using APIBridge.Metro.Services;

namespace APIBridge.Metro.ViewModels
{
    public class ReassociateUnitViewModel : ViewModelBase
    {
        /// <summary>
        /// Read through App on every access instead of being stored, so the flags and the live path
        /// see whatever service App holds now. Those paths treat a null service as disconnected.
        /// </summary>
        private LantedorService LantedorService => App.LantedorService;
        private static LoggingService LoggingService => LoggingService.Instance;

        /// <summary>
        /// Built by PopulateUnitsFromCache: the all-units row first, then the IP-address rows, then
        /// the per-video-unit rows.
        /// </summary>
        public ObservableCollection<DecoderUnitChoice> AvailableUnits { get; } = new ObservableCollection<DecoderUnitChoice>();
        /// <summary>
        /// Holds one row per monitor in the loaded scope. RunAsync takes as targets the rows whose
        /// CameraGuid is not empty.
        /// </summary>
        public ObservableCollection<AssociationApplyItem> Items { get; } = new ObservableCollection<AssociationApplyItem>();

        private DecoderUnitChoice _selectedUnit;
        public DecoderUnitChoice SelectedUnit
        {
            get => _selectedUnit;
            set
            {
                // SetProperty returns whether the value changed. Only then are the dependent flags
                // announced, because they are computed properties with no change notification of
                // their own.
                if (SetProperty(ref _selectedUnit, value))
                {
                    OnPropertyChanged(nameof(CanLoad));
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
                // Every Can flag depends on IsBusy, so each toggle announces all four. Each
                // operation clears IsBusy in finally, so an early return or an exception still
                // re-enables the buttons.
                if (SetProperty(ref _isBusy, value))
                {
                    OnPropertyChanged(nameof(CanDiscover));
                    OnPropertyChanged(nameof(CanRefreshLive));
                    OnPropertyChanged(nameof(CanLoad));
                    OnPropertyChanged(nameof(CanRun));
                }
            }
        }

        private string _statusMessage = "Click Discover Units (cache) to list archiver units from the latest local dump, or Refresh from Server to re-query.";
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

        /// <summary>
        /// Operation log: each entry is what was sent to the SDK and what came back.
        /// Capped at 2000 entries to keep memory bounded on long batches.
        /// </summary>
        public ObservableCollection<string> OperationLog { get; } = new ObservableCollection<string>();

        public bool CanDiscover => !IsBusy;
        public bool CanRefreshLive => !IsBusy && (LantedorService?.IsConnected ?? false);
        public bool CanLoad => !IsBusy && SelectedUnit != null;
        /// <summary>
        /// Run needs at least one row with a camera, so a scope whose monitors have no camera keeps
        /// Run disabled even after loading.
        /// </summary>
        public bool CanRun => !IsBusy && Items.Any(i => i.CameraGuid != Guid.Empty) && (LantedorService?.IsConnected ?? false);

        public RelayCommand DiscoverUnitsCommand { get; }
        public RelayCommand RefreshFromServerCommand { get; }
        public RelayCommand LoadUnitCommand { get; }
        public RelayCommand RunCommand { get; }

        /// <summary>
        /// Filled by DiscoverUnitsAsync from either source and read by PopulateUnitsFromCache and
        /// LoadUnitAsync. A failed discovery keeps the previous values here, even though the
        /// dropdown is cleared.
        /// </summary>
        private List<AnalogMonitor> _cachedMonitors;
        /// <summary>
        /// Keyed by camera Guid so LoadUnitAsync can look up a display name for each monitor's
        /// ConnectedEntityGuid.
        /// </summary>
        private Dictionary<Guid, Camera> _cachedCameras;
        /// <summary>
        /// Keeps the selection as it was when Load ran. RunAsync reads the scope from here, so
        /// changing the dropdown after loading does not change what Run confirms or logs.
        /// </summary>
        private DecoderUnitChoice _loadedUnit;

        public ReassociateUnitViewModel()
        {
            // Each command runs its operation asynchronously and asks the matching Can flag
            // whether it may execute.
            DiscoverUnitsCommand = new RelayCommand(async () => await DiscoverUnitsAsync(useLive: false), () => CanDiscover);
            RefreshFromServerCommand = new RelayCommand(async () => await DiscoverUnitsAsync(useLive: true), () => CanRefreshLive);
            LoadUnitCommand = new RelayCommand(async () => await LoadUnitAsync(), () => CanLoad);
            RunCommand = new RelayCommand(async () => await RunAsync(), () => CanRun);

            // Re-evaluate the CanX flags whenever the session's logon status changes,
            // so the buttons reflect whether the connection is live.
            try
            {
                // If App.LantedorService is null or subscribing throws, the catch below absorbs
                // the exception.
                App.LantedorService.LogonStatusChanged += OnLogonStatusChanged;
            }
            catch
            {
                // Without the hook the buttons are simply not refreshed automatically.
            }
        }

        /// <summary>
        /// A logon change can flip CanRefreshLive and CanRun through IsConnected; all four flags
        /// are announced together.
        /// </summary>
        private void OnLogonStatusChanged(object sender, Lantedor.Sdk.LogonStatusChangedEventArgs e)
        {
            try
            {
                // BeginInvoke posts the notifications to the UI thread whichever thread raised the
                // event. With no current Application or dispatcher, the null-conditional calls do
                // nothing.
                Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
                {
                    OnPropertyChanged(nameof(CanDiscover));
                    OnPropertyChanged(nameof(CanRefreshLive));
                    OnPropertyChanged(nameof(CanLoad));
                    OnPropertyChanged(nameof(CanRun));
                }));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Populate the unit dropdown. Two modes:
        /// <list type="bullet">
        ///   <item>Default (useLive=false) - read the latest local dumps. No calls to the server.</item>
        ///   <item>useLive=true - query GetAnalogMonitorsAsync and GetCamerasAsync on the server,
        ///         reconnecting and retrying once on failure.</item>
        /// </list>
        /// Either way, _cachedMonitors and _cachedCameras are filled and used by
        /// LoadUnitAsync/RunAsync.
        /// </summary>
        private async Task DiscoverUnitsAsync(bool useLive)
        {
            IsBusy = true;
            try
            {
                // Both lists are emptied before either path runs, so a failed discovery leaves an
                // empty dropdown and no loaded rows.
                AvailableUnits.Clear();
                Items.Clear();

                if (!useLive)
                {
                    StatusMessage = "Reading local JSONL dumps...";
                    var unitsCache = DumpCacheLoader.LoadVideoUnits();
                    // Video units are optional: when their dump has no data, null is passed and
                    // monitors still load.
                    var monCache = DumpCacheLoader.LoadAnalogMonitors(unitsCache.HasData ? unitsCache.Data : null);
                    var camCache = DumpCacheLoader.LoadCameras();

                    // Monitors and cameras must both be present. The return still runs the finally
                    // block, which clears IsBusy.
                    if (!monCache.HasData || !camCache.HasData)
                    {
                        StatusMessage = "No local cache found. Run Forge & Export → Dump All (chained) first, or click Refresh from Server.";
                        CacheStatus = "Cache: (missing)";
                        return;
                    }

                    _cachedMonitors = monCache.Data;
                    _cachedCameras = camCache.Data;

                    // Only the monitor dump shows its file name; the camera part shows its age
                    // alone.
                    CacheStatus = "Cache: Monitors " + monCache.AgeDisplay + " (" + System.IO.Path.GetFileName(monCache.SourceFile) + ") · Cameras " + camCache.AgeDisplay;

                    PopulateUnitsFromCache();
                    StatusMessage = $"Discovered {AvailableUnits.Count} units from cache. Pick one and Load Unit.";
                    return;
                }

                // Without a connected session, the live path stops before touching the server.
                if (LantedorService == null || !LantedorService.IsConnected)
                {
                    StatusMessage = "Not connected. Go to Connect to Security Center first.";
                    return;
                }

                StatusMessage = "Loading AnalogMonitors from server (long batch, expect ~minutes)...";
                // Each server query gets one retry: on failure the service reconnects and the
                // query runs again. A second failure ends discovery with the service's message.
                var monResult = await LantedorService.GetAnalogMonitorsAsync();
                if (!monResult.Success)
                {
                    StatusMessage = "Monitor query failed; reconnecting and retrying...";
                    await LantedorService.TryReconnectAsync(60);
                    monResult = await LantedorService.GetAnalogMonitorsAsync();
                    if (!monResult.Success)
                    {
                        StatusMessage = "Discover failed at AnalogMonitors after reconnect retry. " + monResult.Message;
                        return;
                    }
                }

                // The session is checked again between the two queries because the monitor batch
                // can run long. A session that is no longer live is reconnected before cameras are
                // requested.
                if (!LantedorService.IsLiveNow()) { await LantedorService.TryReconnectAsync(60); }

                StatusMessage = "Loading Cameras...";
                var camResult = await LantedorService.GetCamerasAsync();
                if (!camResult.Success)
                {
                    StatusMessage = "Camera query failed; reconnecting and retrying...";
                    await LantedorService.TryReconnectAsync(60);
                    camResult = await LantedorService.GetCamerasAsync();
                    if (!camResult.Success)
                    {
                        StatusMessage = "Discover got monitors but failed at Cameras after reconnect retry. " + camResult.Message;
                        return;
                    }
                }

                // Null query data becomes an empty collection, which leaves only the all-units row
                // in the dropdown.
                _cachedMonitors = monResult.Data?.ToList() ?? new List<AnalogMonitor>();
                // ToDictionary throws if two cameras share a Guid. The catch below then reports a
                // Discover error and leaves the previous cache in place.
                _cachedCameras = camResult.Data?.ToDictionary(c => c.Guid) ?? new Dictionary<Guid, Camera>();

                PopulateUnitsFromCache();
                CacheStatus = "Cache: live (from server)";
                StatusMessage = $"Discovered {AvailableUnits.Count} units (live). Pick one and click Load Unit.";
            }
            catch (Exception ex)
            {
                StatusMessage = "Discover error: " + ex.Message;
                LoggingService.LogError($"[Reassoc] Discover failed: {ex}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Build the dropdown contents from _cachedMonitors: an "all units" entry, one entry
        /// per unit IP address, then one entry per video unit.
        /// </summary>
        private void PopulateUnitsFromCache()
        {
            // Clearing here means the method rebuilds the dropdown from scratch even if it is
            // called on its own.
            AvailableUnits.Clear();
            var total = _cachedMonitors.Count;
            var withCam = _cachedMonitors.Count(m => m.ConnectedEntityGuid != null && m.ConnectedEntityGuid != Guid.Empty);
            // A monitor counts as having a camera only when ConnectedEntityGuid is set and not
            // empty. For example, 5 cached monitors of which 3 have a camera give MonitorCount 5
            // and WithCameraCount 3.
            AvailableUnits.Add(new DecoderUnitChoice { IsAllUnits = true, MonitorCount = total, WithCameraCount = withCam });

            // Decoders grouped by IP address - one entry per physical box, rolling
            // its monitors into a single dropdown row. Monitors whose VideoUnitIPAddress
            // is empty are skipped from this path.
            var ipGroups = _cachedMonitors
                .Where(m => !string.IsNullOrWhiteSpace(m.VideoUnitIpAddress))
                .GroupBy(m => m.VideoUnitIpAddress)
                .Select(g => new DecoderUnitChoice
                {
                    IpGroupKey = g.Key,
                    IpAddress = g.Key,
                    MonitorCount = g.Count(),
                    WithCameraCount = g.Count(x => x.ConnectedEntityGuid != null && x.ConnectedEntityGuid != Guid.Empty)
                })
                .OrderBy(g => g.IpAddress)
                .ToList();
            foreach (var u in ipGroups)
                AvailableUnits.Add(u);

            // One entry per video unit, keyed by its Guid, IP address and name.
            var byId = _cachedMonitors
                .Where(m => m.VideoUnitGuid != null && m.VideoUnitGuid != Guid.Empty)
                .GroupBy(m => new { Guid = m.VideoUnitGuid.Value, m.VideoUnitIpAddress, m.VideoUnitName })
                .OrderBy(g => g.Key.VideoUnitIpAddress).ThenBy(g => g.Key.VideoUnitName);

            // These rows group on Guid, IP and name together, so one Guid seen with two different
            // names yields two rows. Monitors without a video-unit Guid appear only in the
            // all-units row and, if they have an IP, in an IP row.
            foreach (var u in byId)
            {
                AvailableUnits.Add(new DecoderUnitChoice
                {
                    VideoUnitGuid = u.Key.Guid,
                    IpAddress = u.Key.VideoUnitIpAddress,
                    VideoUnitName = u.Key.VideoUnitName,
                    MonitorCount = u.Count(),
                    WithCameraCount = u.Count(m => m.ConnectedEntityGuid != null && m.ConnectedEntityGuid != Guid.Empty)
                });
            }
        }

        /// <summary>
        /// Expands the selected row into one AssociationApplyItem per cached monitor without
        /// calling the server. The work is synchronous, and awaiting a completed task only keeps
        /// the async signature.
        /// </summary>
        private async Task LoadUnitAsync()
        {
            // Guards direct calls, since the command already requires a selection through CanLoad.
            if (SelectedUnit == null)
            {
                StatusMessage = "Pick a unit first.";
                return;
            }

            IsBusy = true;
            try
            {
                Items.Clear();
                _loadedUnit = SelectedUnit;
                IEnumerable<AnalogMonitor> monitors;
                string scopeLabel;

                if (SelectedUnit.IsAllUnits)
                {
                    // The all-units scope takes every cached monitor, ordered by IP string and
                    // then by monitor name.
                    monitors = _cachedMonitors.OrderBy(m => m.VideoUnitIpAddress).ThenBy(m => m.Name);
                    scopeLabel = "ALL UNITS";
                }
                else if (SelectedUnit.IsIpGroup)
                {
                    // Decoder path: group = every monitor whose VideoUnitIPAddress equals
                    // the picked IP, regardless of which unit it is bound to.
                    monitors = _cachedMonitors
                        .Where(m => string.Equals(m.VideoUnitIpAddress ?? string.Empty, SelectedUnit.IpGroupKey, StringComparison.OrdinalIgnoreCase))
                        .OrderBy(m => m.VideoUnitName)
                        .ThenBy(m => m.Name);
                    // A null monitor IP is compared as an empty string, so it never matches a
                    // non-empty IP key; the match itself ignores case.
                    scopeLabel = $"all on {SelectedUnit.IpGroupKey}";
                }
                else
                {
                    // Video-unit rows match on VideoUnitGuid alone, so every monitor of that unit
                    // loads even if its IP or name differs from the row's.
                    monitors = _cachedMonitors
                        .Where(m => m.VideoUnitGuid == SelectedUnit.VideoUnitGuid)
                        .OrderBy(m => m.Name);
                    scopeLabel = SelectedUnit.IpAddress;
                }

                int withCamera = 0;
                foreach (var m in monitors)
                {
                    // A missing ConnectedEntityGuid is treated as empty. A camera Guid that is not
                    // in the camera cache still becomes a target, just with a blank name.
                    var camGuid = m.ConnectedEntityGuid ?? Guid.Empty;
                    var camName = "";
                    Camera c;
                    if (camGuid != Guid.Empty && _cachedCameras.TryGetValue(camGuid, out c))
                        camName = c.Name;

                    // Monitors without a camera are still listed, unselected and marked skipped,
                    // so the grid shows the whole scope.
                    Items.Add(new AssociationApplyItem
                    {
                        MonitorGuid = m.Guid,
                        MonitorName = m.Name ?? "",
                        CameraGuid = camGuid,
                        CameraName = camName,
                        IsSelected = camGuid != Guid.Empty,
                        Status = camGuid == Guid.Empty ? "no camera (skipped)" : "pending"
                    });
                    if (camGuid != Guid.Empty) withCamera++;
                }

                StatusMessage = $"Scope: {scopeLabel}. Loaded {Items.Count} monitors ({withCamera} have a camera to reassociate). Click Run to step through them one by one.";
                // Adding rows does not notify CanRun by itself, so it is announced once the rows
                // are built.
                OnPropertyChanged(nameof(CanRun));
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                StatusMessage = "Load error: " + ex.Message;
                LoggingService.LogError($"[Reassoc] Load failed: {ex}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Steps through the targets one at a time, awaiting the remove and then the apply for
        /// each, so only one monitor is in flight at once.
        /// </summary>
        private async Task RunAsync()
        {
            // The targets are a snapshot taken before the loop: the rows with a non-empty
            // CameraGuid.
            var targets = Items.Where(i => i.CameraGuid != Guid.Empty).ToList();
            if (targets.Count == 0)
            {
                StatusMessage = "Nothing to reassociate (no monitors with a camera).";
                return;
            }

            // Only the all-units scope asks for confirmation. Answering anything but Yes returns
            // before IsBusy is set.
            if (_loadedUnit?.IsAllUnits == true)
            {
                var confirm = MessageBox.Show(
                    $"You picked ALL UNITS. This will RemoveFromAnalogMonitor + DisplayOnAnalogMonitor on {targets.Count} monitors across every archiver in the deployment.\n\nThis can take a long time and stress the SDK session. Continue?",
                    "Reassociate All Units", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                if (confirm != MessageBoxResult.Yes)
                {
                    StatusMessage = "All-units reassociate cancelled.";
                    return;
                }
            }

            IsBusy = true;
            int ok = 0, fail = 0;
            try
            {
                int total = targets.Count;
                AppendLog($"=== START reassociate · scope={(_loadedUnit?.IsAllUnits == true ? "ALL UNITS" : _loadedUnit?.IpAddress)} · targets={total}");
                StatusMessage = $"Reassociating 0/{total}...";
                // A failed remove skips the apply for that monitor and counts one failure, and a
                // failed apply also counts one. For example, 5 targets with one remove failure and
                // one apply failure finish with ok 3 and failed 2.
                for (int i = 0; i < total; i++)
                {
                    var t = targets[i];
                    t.Status = "removing (mon=" + Short(t.MonitorGuid) + ")";
                    AppendLog($"[{i + 1}/{total}] DISASSOC  monitor={t.MonitorGuid}  (\"{Trunc(t.MonitorName, 60)}\")");

                    // The association is removed first, then applied again with the camera Guid
                    // captured at load time.
                    var rm = await LantedorService.RemoveMonitorAssociationAsync(t.MonitorGuid);
                    if (!rm.Success)
                    {
                        t.Status = "failed remove (mon=" + Short(t.MonitorGuid) + "): " + rm.Message;
                        AppendLog($"[{i + 1}/{total}] DISASSOC  FAIL  monitor={t.MonitorGuid}  err={rm.Message}");
                        fail++;
                        StatusMessage = $"Reassociating {i + 1}/{total} (ok={ok}, failed={fail})";
                        continue;
                    }
                    AppendLog($"[{i + 1}/{total}] DISASSOC  OK    monitor={t.MonitorGuid}");

                    t.Status = "re-applying (mon=" + Short(t.MonitorGuid) + " ← cam=" + Short(t.CameraGuid) + ")";
                    AppendLog($"[{i + 1}/{total}] ASSOC     monitor={t.MonitorGuid}  ←  camera={t.CameraGuid}  (\"{Trunc(t.CameraName, 60)}\")");

                    var apply = await LantedorService.ApplyMonitorAssociationAsync(t.MonitorGuid, t.CameraGuid);
                    if (apply.Success)
                    {
                        t.Status = "reassociated (mon=" + Short(t.MonitorGuid) + " ← cam=" + Short(t.CameraGuid) + ")";
                        AppendLog($"[{i + 1}/{total}] ASSOC     OK    monitor={t.MonitorGuid}  camera={t.CameraGuid}");
                        ok++;
                    }
                    else
                    {
                        t.Status = "failed re-apply (mon=" + Short(t.MonitorGuid) + " ← cam=" + Short(t.CameraGuid) + "): " + apply.Message;
                        AppendLog($"[{i + 1}/{total}] ASSOC     FAIL  monitor={t.MonitorGuid}  camera={t.CameraGuid}  err={apply.Message}");
                        fail++;
                    }
                    // Progress is reported after every target, whether it succeeded or failed.
                    StatusMessage = $"Reassociating {i + 1}/{total} (ok={ok}, failed={fail})";
                }
                AppendLog($"=== DONE  ok={ok}  fail={fail}  total={total}");
                StatusMessage = $"Done. Reassociated {ok}, failed {fail}, total {total}.";
                LoggingService.LogSuccess($"[Reassoc] unit={_loadedUnit?.Display} ok={ok} fail={fail} total={total}");
            }
            catch (Exception ex)
            {
                // An exception stops the loop: rows not yet reached keep their pending status, and
                // no DONE line or success log is written.
                AppendLog("=== ERROR  " + ex.Message);
                StatusMessage = "Run error: " + ex.Message;
                LoggingService.LogError($"[Reassoc] Run failed: {ex}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Format N gives 32 hex digits without hyphens; the first 8 are kept for compact status
        /// text, and an empty Guid shows as (none).
        /// </summary>
        private static string Short(Guid g) => g == Guid.Empty ? "(none)" : g.ToString("N").Substring(0, 8);
        /// <summary>
        /// A string longer than max is cut to max characters plus an ellipsis, so a 65-character
        /// name with max 60 becomes 61 characters. Null or empty input gives an empty string.
        /// </summary>
        private static string Trunc(string s, int max) => string.IsNullOrEmpty(s) ? "" : (s.Length <= max ? s : s.Substring(0, max) + "…");

        /// <summary>
        /// Append an entry to the operation log. Scoped to the UI Dispatcher because the
        /// ObservableCollection is bound to the UI. Drops the oldest entry once we
        /// exceed 2000 rows to keep memory bounded on long batch runs.
        /// </summary>
        private void AppendLog(string line)
        {
            // The timestamp is taken at call time, before the dispatcher runs the add, so it shows
            // when the step happened rather than when the row appeared.
            var stamped = $"[{DateTime.Now:HH:mm:ss}] {line}";
            try
            {
                // Posts from one thread are queued in call order, so entries keep their sequence.
                // With no current Application or dispatcher, the null-conditional call skips the
                // add without throwing.
                Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
                {
                    OperationLog.Add(stamped);
                    while (OperationLog.Count > 2000) OperationLog.RemoveAt(0);
                }));
            }
            catch
            {
                // If the Dispatcher is unavailable, the entry is dropped rather than crashing.
            }
        }
    }
}
