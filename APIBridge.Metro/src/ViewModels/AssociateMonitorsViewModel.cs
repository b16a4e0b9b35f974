/*
 * Loads analog monitors and cameras through the Lantedor service, groups the monitors into
 * selectable video units, builds a grid of monitor-to-camera rows for the chosen unit, then writes
 * each row's association back through the service. Calls run in order: DiscoverUnitsAsync fills
 * both caches and AvailableUnits, LoadUnitAsync reads those caches to fill Items, and ApplyAsync
 * works from Items. Units enter AvailableUnits only in the same successful Discover pass that
 * fills the caches. IsBusy and the connection state gate every command through the Can*
 * properties, which are re-raised when the busy flag, the selected unit or the logon status
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using APIBridge.Metro.Commands;
using APIBridge.Metro.Models;
using APIBridge.Metro.Services;
using Application = System.Windows.Application;

namespace APIBridge.Metro.ViewModels
{
    /// <summary>
    /// Bulk-map decoder (AnalogMonitor) outputs to cameras.
    /// Discovery flow: enumerate AnalogMonitors and cameras → cluster monitors by video unit (guid, IP, name) → allow
    /// user to pick a unit → produce a grid of (monitor, camera) pairs.
    /// Apply: applies each monitor association; Reassociate removes the existing association first.
    /// </summary>
    public class AssociateMonitorsViewModel : ViewModelBase
    {
        /// <summary>
        /// Read from App on every access rather than stored, so the null checks in the Can*
        /// properties always see the instance App holds at that moment.
        /// </summary>
        private LantedorService LantedorService => App.LantedorService;
        private static LoggingService LoggingService => LoggingService.Instance;

        /// <summary>
        /// Stays null until a Discover gets through both queries; LoadUnitAsync reads it without a
        /// null check.
        /// </summary>
        private List<AnalogMonitor> _cachedMonitors;
        /// <summary>
        /// Keyed by camera Guid so LoadUnitAsync can resolve each monitor's ConnectedEntityGuid to
        /// a camera name in one lookup.
        /// </summary>
        private Dictionary<Guid, Camera> _cachedCameras;

        private DecoderUnitChoice _selectedUnit;
        public DecoderUnitChoice SelectedUnit
        {
            get => _selectedUnit;
            // CanLoad and CanApply depend on the selection, so bindings are told they changed only
            // when the value actually changes.
            set { if (SetProperty(ref _selectedUnit, value)) { OnPropertyChanged(nameof(CanLoad)); OnPropertyChanged(nameof(CanApply)); } }
        }

        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            // All three Can* flags include !IsBusy, so each busy toggle re-raises all of them.
            set { if (SetProperty(ref _isBusy, value)) { OnPropertyChanged(nameof(CanDiscover)); OnPropertyChanged(nameof(CanLoad)); OnPropertyChanged(nameof(CanApply)); } }
        }

        private string _statusMessage = "Click Discover Units to begin.";
        public string StatusMessage { get => _statusMessage; set => SetProperty(ref _statusMessage, value); }

        public bool CanDiscover => !IsBusy && (LantedorService?.IsConnected ?? false);
        public bool CanLoad => !IsBusy && SelectedUnit != null && (LantedorService?.IsConnected ?? false);
        /// <summary>
        /// Items changes raise no notification for this property, so LoadUnitAsync raises it by
        /// hand once the grid is filled.
        /// </summary>
        public bool CanApply => !IsBusy && Items.Any() && (LantedorService?.IsConnected ?? false);

        public ObservableCollection<DecoderUnitChoice> AvailableUnits { get; } = new ObservableCollection<DecoderUnitChoice>();
        public ObservableCollection<AssociationApplyItem> Items { get; } = new ObservableCollection<AssociationApplyItem>();

        public RelayCommand DiscoverUnitsCommand { get; }
        public RelayCommand LoadUnitCommand { get; }
        public RelayCommand ApplySelectedCommand { get; }
        public RelayCommand ApplyAllCommand { get; }
        public RelayCommand ReassociateSelectedCommand { get; }
        public RelayCommand ReassociateAllCommand { get; }

        public AssociateMonitorsViewModel()
        {
            // The four apply commands call the same method and differ only in the onlySelected and
            // reassociate flags.
            DiscoverUnitsCommand = new RelayCommand(async () => await DiscoverUnitsAsync(), () => CanDiscover);
            LoadUnitCommand = new RelayCommand(async () => await LoadUnitAsync(), () => CanLoad);
            ApplySelectedCommand = new RelayCommand(async () => await ApplyAsync(onlySelected: true, reassociate: false), () => CanApply);
            ApplyAllCommand = new RelayCommand(async () => await ApplyAsync(onlySelected: false, reassociate: false), () => CanApply);
            ReassociateSelectedCommand = new RelayCommand(async () => await ApplyAsync(onlySelected: true, reassociate: true), () => CanApply);
            ReassociateAllCommand = new RelayCommand(async () => await ApplyAsync(onlySelected: false, reassociate: true), () => CanApply);

            // Any exception here is swallowed, including a null service on App, so the view model
            // is still built, just without logon notifications.
            try { App.LantedorService.LogonStatusChanged += OnLogonStatusChanged; } catch { }
        }

        private void OnLogonStatusChanged(object sender, Lantedor.Sdk.LogonStatusChangedEventArgs e)
        {
            try
            {
                // Posts the notifications to the UI dispatcher so the bindings update there even
                // if the event comes in on another thread; if there is no current Application,
                // nothing is raised.
                Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
                {
                    OnPropertyChanged(nameof(CanDiscover));
                    OnPropertyChanged(nameof(CanLoad));
                    OnPropertyChanged(nameof(CanApply));
                }));
            }
            catch { }
        }

        /// <summary>
        /// Runs two long batch queries, each retried once after a reconnect, and replaces the
        /// caches only when both have succeeded.
        /// </summary>
        private async Task DiscoverUnitsAsync()
        {
            if (LantedorService == null || !LantedorService.IsConnected)
            {
                StatusMessage = "Not connected. Go to Connect to Security Center first.";
                return;
            }

            IsBusy = true;
            try
            {
                StatusMessage = "Loading AnalogMonitors (long batch, expect ~minutes)...";
                // If the first query fails, the service reconnects with waitSeconds 60 and the
                // query is tried once more; a second failure returns before the caches are
                // touched, so the earlier caches and AvailableUnits are kept.
                var monResult = await LantedorService.GetAnalogMonitorsAsync();
                if (!monResult.Success)
                {
                    StatusMessage = "Monitor query failed; reconnecting and retrying...";
                    await LantedorService.TryReconnectAsync(waitSeconds: 60);
                    monResult = await LantedorService.GetAnalogMonitorsAsync();
                    if (!monResult.Success)
                    {
                        StatusMessage = $"Discover failed at AnalogMonitors after reconnect retry. {monResult.Message}";
                        return;
                    }
                }

                // The monitor query may take long enough that the link looks dead. Force a fresh handshake before the
                // Camera batch.
                if (!LantedorService.IsLiveNow())
                {
                    await LantedorService.TryReconnectAsync(waitSeconds: 60);
                }

                StatusMessage = "Loading Cameras...";
                var camResult = await LantedorService.GetCamerasAsync();
                if (!camResult.Success)
                {
                    StatusMessage = "Camera query failed; reconnecting and retrying...";
                    await LantedorService.TryReconnectAsync(waitSeconds: 60);
                    camResult = await LantedorService.GetCamerasAsync();
                    if (!camResult.Success)
                    {
                        StatusMessage = $"Discover got monitors but failed at Cameras after reconnect retry. {camResult.Message}";
                        return;
                    }
                }

                // A null Data result becomes an empty list. If two cameras share a Guid,
                // ToDictionary throws; the catch then reports it, but _cachedMonitors has already
                // been replaced.
                _cachedMonitors = monResult.Data?.ToList() ?? new List<AnalogMonitor>();
                _cachedCameras = (camResult.Data ?? Enumerable.Empty<Camera>()).ToDictionary(c => c.Guid, c => c);

                AvailableUnits.Clear();
                // Counts monitors whose ConnectedEntityGuid is set and non-empty, the same test
                // used per unit below.
                var allUnitsWithCameraCount = _cachedMonitors.Count(m => m.ConnectedEntityGuid.HasValue && m.ConnectedEntityGuid != System.Guid.Empty);
                // The first entry is a synthetic all-units choice covering every monitor. Monitors
                // with no VideoUnitGuid can only be reached through it.
                AvailableUnits.Add(new DecoderUnitChoice
                {
                    IsAllUnits = true,
                    MonitorCount = _cachedMonitors.Count,   // total CCTV output count across everything
                    WithCameraCount = allUnitsWithCameraCount,
                });

                // Underlying encoder/decoder units derived from monitor cluster data.
                var underlyingUnits = _cachedMonitors
                    .Where(m => m.VideoUnitGuid.HasValue && m.VideoUnitGuid != System.Guid.Empty)
                    .GroupBy(m => new { m.VideoUnitGuid.Value, m.VideoUnitIpAddress, m.VideoUnitName })
                    .OrderBy(g => g.Key.VideoUnitIpAddress)
                    .ThenBy(g => g.Key.VideoUnitName);
                // The group key is Guid, IP and name together, so one unit Guid seen with two
                // different names becomes two entries. For example, a unit with 3 monitors, 2 of
                // them with a camera, gives MonitorCount 3 and WithCameraCount 2.
                foreach (var grp in underlyingUnits)
                {
                    var count = grp.Count();
                    var withCamera = grp.Count(m => m.ConnectedEntityGuid.HasValue && m.ConnectedEntityGuid != System.Guid.Empty);
                    AvailableUnits.Add(new DecoderUnitChoice
                    {
                        VideoUnitGuid = grp.Key.Value,
                        IpAddress = grp.Key.VideoUnitIpAddress,
                        VideoUnitName = grp.Key.VideoUnitName,
                        MonitorCount = count,
                        WithCameraCount = withCamera,
                    });
                }

                // The unit count includes the all-units entry, so 4 real units are reported as 5.
                StatusMessage = $"Discovered {AvailableUnits.Count} units, {_cachedMonitors.Count} monitors, {_cachedCameras.Count} cameras. Pick a unit and click Load.";
            }
            catch (Exception ex)
            {
                StatusMessage = $"Discover error: {ex.Message}";
                LoggingService.LogError($"[Associate] Discover failed: {ex}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Rebuilds Items from the cached monitors of the selected unit, or all of them, ordered by
        /// unit IP and then monitor name.
        /// </summary>
        private async Task LoadUnitAsync()
        {
            if (SelectedUnit == null)
            {
                StatusMessage = "Pick a unit first.";
                return;
            }

            IsBusy = true;
            try
            {
                Items.Clear();
                // A nullable Guid compared with a Guid is false when null, so monitors without a
                // video unit drop out of every single-unit filter.
                var filtered = SelectedUnit.IsAllUnits
                    ? _cachedMonitors
                    : _cachedMonitors.Where(m => m.VideoUnitGuid == SelectedUnit.VideoUnitGuid);
                var ordered = filtered
                    .OrderBy(m => m.VideoUnitIpAddress)
                    .ThenBy(m => m.Name);

                int prefilled = 0;
                foreach (var mon in ordered)
                {
                    // A monitor with no camera gets Guid.Empty. A camera Guid missing from the
                    // cache keeps the Guid but has a blank name, and the row is still preselected
                    // as pending.
                    Guid camGuid = mon.ConnectedEntityGuid ?? Guid.Empty;
                    string camName = "";
                    if (camGuid != Guid.Empty && _cachedCameras.TryGetValue(camGuid, out var cam))
                    {
                        camName = cam.Name;
                    }

                    Items.Add(new AssociationApplyItem
                    {
                        MonitorGuid = mon.Guid,
                        MonitorName = mon.Name ?? "",
                        CameraGuid = camGuid,
                        CameraName = camName,
                        IsSelected = camGuid != Guid.Empty,
                        Status = camGuid == Guid.Empty ? "no camera" : "pending",
                    });

                    // Counts the same rows that are preselected above, which is the "with a camera
                    // assignment" figure in the status.
                    if (camGuid != Guid.Empty) prefilled++;
                }

                var scope = SelectedUnit.IsAllUnits ? "across ALL units" : "for this unit";
                StatusMessage = $"Loaded {Items.Count} monitors ({prefilled} with a camera assignment) {scope}. Click Apply/Reassociate to commit via ActionManager.";
                OnPropertyChanged(nameof(CanApply));
                // No work here is awaited, so this completes at once and only keeps the async
                // signature.
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                StatusMessage = $"Load error: {ex.Message}";
                LoggingService.LogError($"[Associate] Load failed: {ex}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Commits the monitor-camera pairs one at a time, in order, updating each row's Status and
        /// a running count.
        /// </summary>
        private async Task ApplyAsync(bool onlySelected, bool reassociate)
        {
            // Rows without a camera are skipped even when selected. ToList takes a snapshot, so
            // later changes to Items do not alter this run.
            var targets = (onlySelected ? Items.Where(i => i.IsSelected) : Items)
                .Where(i => i.CameraGuid != Guid.Empty)
                .ToList();

            if (targets.Count == 0)
            {
                StatusMessage = "Nothing to apply.";
                return;
            }

            IsBusy = true;
            int ok = 0, fail = 0;
            var label = reassociate ? "Reassociating" : "Applying";
            try
            {
                int total = targets.Count;
                StatusMessage = $"{label} 0/{total}...";
                for (int i = 0; i < targets.Count; i++)
                {
                    var item = targets[i];

                    // Reassociate = remove the existing association first, then apply it again.
                    if (reassociate)
                    {
                        item.Status = "removing";
                        // A failed removal counts as a failure and skips the apply step for that
                        // row, leaving the old association in place.
                        var removeResult = await LantedorService.RemoveMonitorAssociationAsync(item.MonitorGuid);
                        if (!removeResult.Success)
                        {
                            item.Status = "failed remove: " + removeResult.Message;
                            fail++;
                            continue;
                        }
                    }

                    item.Status = reassociate ? "re-applying" : "applying";
                    var result = await LantedorService.ApplyMonitorAssociationAsync(item.MonitorGuid, item.CameraGuid);
                    if (result.Success)
                    {
                        item.Status = reassociate ? "reassociated" : "applied";
                        ok++;
                    }
                    else
                    {
                        item.Status = "failed: " + result.Message;
                        fail++;
                    }
                    // Status is refreshed every fifth row and on the last one. With a total of 12,
                    // updates show 5/12, 10/12 and 12/12.
                    if ((i + 1) % 5 == 0 || i + 1 == total)
                        StatusMessage = $"{label} {i + 1}/{total} (ok={ok}, failed={fail})";
                }
                // When every call returns normally, ok + fail equals total.
                StatusMessage = $"Done. {(reassociate ? "Reassociated" : "Applied")} {ok}, failed {fail}, total {total}.";
                LoggingService.LogSuccess($"[Associate] Done. mode={(reassociate ? "reassociate" : "apply")} ok={ok} fail={fail} total={total}");
            }
            catch (Exception ex)
            {
                // An exception stops the loop; later rows keep their earlier status and the ok and
                // fail counts are not reported.
                StatusMessage = $"{label} error: {ex.Message}";
                LoggingService.LogError($"[Associate] {label} failed: {ex}");
            }
            finally
            {
                // Cleared in finally so the commands are re-enabled after success, failure or an
                // exception alike.
                IsBusy = false;
            }
        }
    }
}
