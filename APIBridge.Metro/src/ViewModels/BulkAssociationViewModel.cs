/*
 * Drives a WPF screen that pairs cameras listed in a CSV with analog monitors that have no
 * connected entity, then associates and renames each monitor through LantedorService. Loading the
 * CSV fills Rows. Discovery, from the local dump cache or live from the server, fills the shared
 * _cachedMonitors list and the scope choices in AvailableUnits. CheckCapacity compares the empty
 * monitors in the chosen scope with the CSV rows, BuildPreview stores one monitor on each row, and
 * RunAsync applies only those stored pairings. IsBusy and the Can* properties gate which step the
 * UI offers, and service events are moved to the dispatcher before property changes are raised.
 */
using APIBridge.Metro.Commands;
using APIBridge.Metro.Models;
using APIBridge.Metro.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;

namespace APIBridge.Metro.ViewModels
{
    /// <summary>
    /// Bulk-associate camera videos to existing AnalogMonitor entities.
    /// CSV format: NAME,GUID...   each row identifies ONE camera by name + GUID.
    /// VF label for renaming derived from the monitor's VideoUnit IP address.
    /// </summary>
    public class BulkAssociationViewModel : ViewModelBase
    {
        // ======================================================================
        // Services
        // ======================================================================
        private LantedorService LantedorService => APIBridge.Metro.App.LantedorService;
        /// <summary>
        /// Both service accessors read a shared static on every use, so a replaced
        /// App.LantedorService is picked up without rebuilding this view model. LantedorService may
        /// be null, which the Can* properties and the live discovery path treat as disconnected.
        /// </summary>
        private static LoggingService LoggingService => LoggingService.Instance;

        // ======================================================================
        // Data
        // ======================================================================
        /// <summary>
        /// Holds the FULL list of rows. Filtering happens via the
        /// RowsView ICollectionView filter below, never by modifying
        /// the collection itself.
        /// </summary>
        public ObservableCollection<BulkAssociationRow> Rows { get; } = new ObservableCollection<BulkAssociationRow>();

        /// <summary>
        /// The view rendered in the DataGrid. Filter predicate hides rows
        /// not matching SearchText without modifying the source collection.
        /// Created in the constructor after Rows is initialised.
        /// </summary>
        public ICollectionView RowsView { get; }

        /// <summary>
        /// Scope choices in display order: one All units entry, then one entry per VideoUnit IP
        /// address, then one per VideoUnit. PopulateUnitsFromCache rebuilds the whole list whenever
        /// the monitor cache changes.
        /// </summary>
        public ObservableCollection<DecoderUnitChoice> AvailableUnits { get; } = new ObservableCollection<DecoderUnitChoice>();

        // ======================================================================
        // Inputs
        // ======================================================================
        private string _csvPath = string.Empty;
        /// <summary>
        /// BrowseCsv sets this before calling LoadCsv; setting the path alone does not reload the
        /// rows.
        /// </summary>
        public string CsvPath
        {
            get => _csvPath;
            set => SetProperty(ref _csvPath, value);
        }

        /// <summary>
        /// BuildPreview uses the current value for the preview names, while RunAsync snapshots it
        /// once at start, so editing it between Preview and Run changes the names that are actually
        /// applied.
        /// </summary>
        private string _prefixTemplate = "VD - ";
        /// <summary>
        /// Editable text prepended to each monitor's new name (see
        /// BuildProposedName). Default 'VD - ' gives 'VD - &lt;name&gt; - VF&lt;N&gt;...'
        /// The user can select the trailing space and delete it if they want
        /// 'VD-' (no space) style.
        /// </summary>
        public string PrefixTemplate
        {
            get => _prefixTemplate;
            set => SetProperty(ref _prefixTemplate, value);
        }

        private DecoderUnitChoice _selectedUnit;
        public DecoderUnitChoice SelectedUnit
        {
            get => _selectedUnit;
            set
            {
                // Dependent flags are raised only on a real change, because SetProperty returns
                // false when the value is the same; Check Capacity and Preview both need a scope.
                if (SetProperty(ref _selectedUnit, value))
                {
                    OnPropertyChanged(nameof(CanCheckCapacity));
                    OnPropertyChanged(nameof(CanPreview));
                }
            }
        }

        // ======================================================================
        // Status / state
        // ======================================================================
        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                // Every Can* flag includes !IsBusy, so each busy transition re-announces all of
                // them so the bound buttons re-evaluate.
                if (SetProperty(ref _isBusy, value))
                {
                    OnPropertyChanged(nameof(CanDiscover));
                    OnPropertyChanged(nameof(CanRefreshLive));
                    OnPropertyChanged(nameof(CanCheckCapacity));
                    OnPropertyChanged(nameof(CanPreview));
                    OnPropertyChanged(nameof(CanRun));
                }
            }
        }

        // CanDiscover / CanRefreshLive don't require a CSV — discovering the
        // scopes is a valid first step.
        public bool CanDiscover => !IsBusy;
        /// <summary>
        /// Live refresh needs an open session as well as an idle screen; a null service counts as
        /// disconnected.
        /// </summary>
        public bool CanRefreshLive => !IsBusy && (LantedorService?.IsConnected ?? false);
        // CheckCapacity reports how many CSV cameras exceed capacity — needs both.
        public bool CanCheckCapacity => !IsBusy && Rows.Any() && SelectedUnit != null;
        // Run is disabled until a preview has paired rows with monitors.
        public bool CanPreview => !IsBusy && Rows.Any(r => r.IsValidGuid) && SelectedUnit != null;
        /// <summary>
        /// This checks all Rows, while RunAsync only takes the rows visible through the search
        /// filter. After a Run that marks every paired row Done it turns false until a new Preview
        /// pairs more rows.
        /// </summary>
        public bool CanRun => !IsBusy
            && Rows.Any(r => r.MonitorGuid != Guid.Empty && r.Status != "Done")
            && (LantedorService?.IsConnected ?? false);

        /// <summary>
        /// The initial text lists the steps in order; each step overwrites it with its own result.
        /// </summary>
        private string _statusMessage = "Browse a CSV file (NAME, GUID), then Discover Units, Check Capacity, Preview, Run.";
        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value);
        }

        private string _csvSummary = "(no CSV loaded)";
        public string CsvSummary
        {
            get => _csvSummary;
            set => SetProperty(ref _csvSummary, value);
        }

        /// <summary>
        /// Every CSV load resets this to (not checked), because a capacity result computed for
        /// earlier rows no longer applies.
        /// </summary>
        private string _capacitySummary = "(not checked)";
        public string CapacitySummary
        {
            get => _capacitySummary;
            set => SetProperty(ref _capacitySummary, value);
        }

        /// <summary>
        /// Shows where _cachedMonitors came from: the age of the cache file, the live server, or an
        /// incremental refresh.
        /// </summary>
        private string _cacheStatus = "Cache: (not loaded)";
        public string CacheStatus
        {
            get => _cacheStatus;
            set => SetProperty(ref _cacheStatus, value);
        }

        // ----------------------------------------------------------------
        // Search filter — RowsView.Filter predicate matches CsvName,
        // MonitorOldName, MonitorNewName, VideoUnitIp, VfLabel, Status.
        // No reflection — explicit per-row property reads.
        // ----------------------------------------------------------------
        private string _searchText = string.Empty;
        public string SearchText
        {
            get => _searchText;
            set
            {
                // Refresh reruns the filter installed in the constructor over every row, so the
                // grid follows each change of the text.
                if (SetProperty(ref _searchText, value))
                    RowsView?.Refresh();
            }
        }

        // ----------------------------------------------------------------
        // Invalidated-set badge — driven by LantedorService.InvalidatedCount,
        // the number of cached entities flagged as changed since the last
        // refresh.
        // ----------------------------------------------------------------
        private int _invalidatedCount;
        /// <summary>
        /// Mirrors LantedorService.InvalidatedCount. HasInvalidations is computed from the same
        /// field, so callers raise its change notification separately after setting this.
        /// </summary>
        public int InvalidatedCount
        {
            get => _invalidatedCount;
            set => SetProperty(ref _invalidatedCount, value);
        }

        /// <summary>True when there are pending invalidations to refresh.</summary>
        public bool HasInvalidations => _invalidatedCount > 0;

        // ======================================================================
        // Commands
        // ======================================================================
        public RelayCommand BrowseCsvCommand { get; }
        /// <summary>
        /// Each asynchronous command wraps an async method in an async lambda. Each of those
        /// methods catches exceptions in its main body, then sets StatusMessage and logs.
        /// </summary>
        public RelayCommand DiscoverUnitsCommand { get; }
        public RelayCommand RefreshFromServerCommand { get; }
        public RelayCommand RefreshFromServerSlowCommand { get; }
        public RelayCommand RefreshInvalidatedCommand { get; }
        public RelayCommand CheckCapacityCommand { get; }
        public RelayCommand PreviewCommand { get; }
        public RelayCommand RunCommand { get; }
        /// <summary>
        /// Cancel has no enable condition. Before the first Run, _cts is null and the call does
        /// nothing. Only RunAsync and the reconnect countdown observe the token.
        /// </summary>
        public RelayCommand CancelCommand { get; }

        // ======================================================================
        // Cached discovery
        // ======================================================================
        private List<AnalogMonitor> _cachedMonitors;
        /// <summary>
        /// RunAsync creates a new source for each Run and disposes the previous one when the next
        /// Run starts; CancelCommand signals whichever source is current.
        /// </summary>
        private CancellationTokenSource _cts;

        // ======================================================================
        // Constructor
        // ======================================================================
        public BulkAssociationViewModel()
        {
            BrowseCsvCommand = new RelayCommand(BrowseCsv);
            // Discover, Refresh and Refresh slow all call DiscoverUnitsAsync. The first argument
            // picks the live server over the local dump cache, and slow picks per-row loading over
            // the bulk call.
            DiscoverUnitsCommand = new RelayCommand(async () => await DiscoverUnitsAsync(false), () => CanDiscover);
            RefreshFromServerCommand = new RelayCommand(async () => await DiscoverUnitsAsync(true), () => CanRefreshLive);
            // Slow path: per-row loading of AnalogMonitors, for SDK users
            // whose bulk load falls short.
            RefreshFromServerSlowCommand = new RelayCommand(async () => await DiscoverUnitsAsync(true, slow: true), () => CanRefreshLive);
            // Refreshing invalidated entries is offered only when the service has reported some
            // and nothing else is running.
            RefreshInvalidatedCommand = new RelayCommand(async () => await RefreshInvalidatedAsync(), () => !IsBusy && HasInvalidations);
            CheckCapacityCommand = new RelayCommand(CheckCapacity, () => CanCheckCapacity);
            PreviewCommand = new RelayCommand(BuildPreview, () => CanPreview);
            RunCommand = new RelayCommand(async () => await RunAsync(), () => CanRun);
            CancelCommand = new RelayCommand(() => _cts?.Cancel());

            // Build the view over Rows + install the search filter once.
            // SearchText setter triggers RowsView.Refresh().
            RowsView = CollectionViewSource.GetDefaultView(Rows);
            // Items that are not rows are hidden, and a blank query shows every row. Otherwise the
            // trimmed query is matched case-insensitively as a substring of six displayed fields;
            // for example, query 10.0.1 shows any row whose VideoUnitIp contains it.
            RowsView.Filter = obj =>
            {
                if (!(obj is BulkAssociationRow r)) return false;
                if (string.IsNullOrWhiteSpace(SearchText)) return true;
                var q = SearchText.Trim();
                return Match(r.CsvName, q) || Match(r.MonitorOldName, q) || Match(r.MonitorNewName, q) ||
                       Match(r.VideoUnitIp, q) || Match(r.VfLabel, q) || Match(r.Status, q);
            };

            // Forward LogonStatusChanged to the UI thread so the Can* properties
            // are re-evaluated; PropertyChanged fires on the dispatcher.
            try
            {
                // If App.LantedorService is null, the subscription throws a
                // NullReferenceException. The catch swallows it and the screen runs without logon
                // updates.
                App.LantedorService.LogonStatusChanged += OnLogonStatusChanged;
            }
            catch { /* non-fatal */ }

            // Update the badge whenever LantedorService reports a change in
            // the number of invalidated cached entities.
            try
            {
                App.LantedorService.InvalidatedCountChanged += OnInvalidatedCountChanged;
                // Seeds the badge with the count present at construction, because the event only
                // reports later changes.
                InvalidatedCount = App.LantedorService.InvalidatedCount;
            }
            catch { /* non-fatal */ }
        }

        private void OnInvalidatedCountChanged(object sender, EventArgs e)
        {
            try
            {
                // The update is queued on the dispatcher so that property changes reach bindings
                // on the UI thread, whichever thread raised the event. With no Application, the ?.
                // chain skips it silently.
                Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
                {
                    InvalidatedCount = App.LantedorService?.InvalidatedCount ?? 0;
                    // HasInvalidations is derived from _invalidatedCount and has no setter, so its
                    // change must be announced by hand.
                    OnPropertyChanged(nameof(HasInvalidations));
                }));
            }
            catch { /* non-fatal */ }
        }

        /// <summary>
        /// Re-fetches only the invalidated entities, merges them into
        /// _cachedMonitors by GUID (replacing existing rows, adding new ones,
        /// dropping removed ones), then rebuilds the scope list and restores
        /// the previous scope selection.
        /// </summary>
        private async Task RefreshInvalidatedAsync()
        {
            IsBusy = true;
            try
            {
                // Captured only for the progress message; the drain result determines what is
                // merged.
                int drainedBefore = InvalidatedCount;
                StatusMessage = $"Refreshing {drainedBefore} invalidated entity record(s)...";

                // The result carries fresh monitor records plus the GUIDs of monitors that were
                // removed.
                var res = await LantedorService.DrainAndRefreshInvalidatedAsync();

                // Lets an incremental refresh run before any full discovery has filled the cache.
                if (_cachedMonitors == null)
                    _cachedMonitors = new List<AnalogMonitor>();

                int updated = 0;
                int added = 0;

                foreach (var fresh in res.Monitors)
                {
                    // Linear search per fresh monitor, so draining k monitors into a cache of n
                    // takes about k×n comparisons.
                    var idx = _cachedMonitors.FindIndex(m => m.Guid == fresh.Guid);
                    if (idx >= 0)
                    {
                        _cachedMonitors[idx] = fresh;
                        updated++;
                    }
                    else
                    {
                        _cachedMonitors.Add(fresh);
                        added++;
                    }
                }

                int removed = 0;
                // Removal runs after the merge, so a GUID that appears in both lists ends up
                // removed. RemoveAll returns how many entries were dropped.
                if (res.RemovedGuids.Count > 0)
                {
                    removed = _cachedMonitors.RemoveAll(m => res.RemovedGuids.Contains(m.Guid));
                }

                // Rebuild the scopes and keep the user's previous selection.
                var prev = SelectedUnit;
                // Rebuilding creates new choice objects, so the previous selection is matched by
                // kind and key instead of by reference. Unlike RestoreOrAutoSelect, there is no
                // fallback here, so a scope that no longer exists leaves SelectedUnit null.
                PopulateUnitsFromCache();
                if (prev != null)
                {
                    if (prev.IsAllUnits)
                        SelectedUnit = AvailableUnits.FirstOrDefault(u => u.IsAllUnits);
                    else if (prev.IsIpGroup)
                        SelectedUnit = AvailableUnits.FirstOrDefault(u =>
                            u.IsIpGroup && string.Equals(u.IpGroupKey, prev.IpGroupKey, StringComparison.OrdinalIgnoreCase));
                    else
                        SelectedUnit = AvailableUnits.FirstOrDefault(u => u.VideoUnitGuid == prev.VideoUnitGuid);
                }

                // reconn is the reconnect count reported by the drain result.
                CacheStatus = $"Cache: incrementally refreshed ({updated} updated, {added} added, {removed} removed, reconn={res.ReconnectCount})";
                StatusMessage = $"Invalidation drain: {updated} updated, {added} added, {removed} removed. Cache is now current.";
            }
            catch (Exception ex)
            {
                StatusMessage = "Refresh-invalidated error: " + ex.Message;
                LoggingService.LogError($"[BulkAssoc] RefreshInvalidated failed: {ex}");
            }
            finally
            {
                IsBusy = false;
                // Raised in finally so the badge and the RefreshInvalidated predicate are
                // re-evaluated whether the drain succeeded or failed.
                OnPropertyChanged(nameof(HasInvalidations));
            }
        }

        private void OnLogonStatusChanged(object sender, Lantedor.Sdk.LogonStatusChangedEventArgs e)
        {
            try
            {
                // Connection state feeds CanRefreshLive and CanRun, so all Can* flags are
                // re-announced on the dispatcher on every logon status change. The event arguments
                // are not inspected.
                Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
                {
                    OnPropertyChanged(nameof(CanDiscover));
                    OnPropertyChanged(nameof(CanRefreshLive));
                    OnPropertyChanged(nameof(CanCheckCapacity));
                    OnPropertyChanged(nameof(CanPreview));
                    OnPropertyChanged(nameof(CanRun));
                }));
            }
            catch { /* non-fatal */ }
        }

        // ======================================================================
        // CSV load
        // ======================================================================
        private void BrowseCsv()
        {
            // The dialog starts in the user's Documents folder. Cancelling it leaves CsvPath and
            // Rows untouched.
            var dlg = new Microsoft.Win32.OpenFileDialog
            {
                Title = "Select camera CSV (NAME, GUID per row)",
                Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*",
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
            };

            if (dlg.ShowDialog() != true) return;

            CsvPath = dlg.FileName;
            LoadCsv();
        }

        /// <summary>
        /// Rebuilds Rows from CsvPath. Only the first two fields of each line are read, and extra
        /// columns are ignored. Lines with fewer than two fields, or with an unparsable or empty
        /// GUID, count as skipped. Rows that share a camera GUID are flagged afterwards.
        /// </summary>
        private void LoadCsv()
        {
            // Rows are cleared first, so a missing file or a read error leaves an empty grid
            // rather than the previous CSV.
            Rows.Clear();
            CsvSummary = "(loading…)";
            CapacitySummary = "(not checked)";

            if (string.IsNullOrEmpty(CsvPath) || !File.Exists(CsvPath))
            {
                StatusMessage = "CSV file not found.";
                CsvSummary = "(no CSV loaded)";
                return;
            }

            try
            {
                int rowNum = 0;
                int ok = 0;
                int skipped = 0;

                // ReadAllLines reads the whole file before the loop starts, so an IO error reaches
                // the catch with Rows still empty.
                foreach (var raw in File.ReadAllLines(CsvPath))
                {
                    rowNum++;
                    // Blank and # lines are neither loaded nor counted as skipped.
                    if (string.IsNullOrWhiteSpace(raw)) continue;

                    var line = raw.Trim();
                    if (line.StartsWith("#")) continue;

                    var parts = SplitCsvLine(line);
                    if (parts.Length < 2)
                    {
                        skipped++;
                        continue;
                    }

                    // Name and GUID are trimmed after splitting, so spaces around the comma are
                    // allowed.
                    var name = parts[0].Trim();
                    var guidStr = parts[1].Trim();

                    // Tolerate a header row — any row whose GUID doesn't parse
                    // is counted as skipped.
                    if (!Guid.TryParse(guidStr, out var guid) || guid == Guid.Empty)
                    {
                        skipped++;
                        continue; // header / invalid row
                    }

                    // Status starts as Loaded; Preview later overwrites it and fills the pairing
                    // fields.
                    Rows.Add(new BulkAssociationRow
                    {
                        RowNumber = rowNum,
                        CsvName = name,
                        CsvGuidRaw = guidStr,
                        CameraGuid = guid,
                        Status = "Loaded"
                    });
                    ok++;
                }

                // Flag any CSV duplicates (two rows with the same camera GUID).
                var dupGroups = Rows.GroupBy(r => r.CameraGuid)
                                    .Where(g => g.Count() > 1)
                                    .ToList();
                foreach (var g in dupGroups)
                {
                    foreach (var r in g)
                    {
                        r.ValidationError = string.IsNullOrEmpty(r.ValidationError)
                            ? "duplicate GUID in CSV"
                            : r.ValidationError + "; duplicate GUID";
                    }
                }

                // Example: five good rows, a header and one bad line, with one GUID repeated,
                // gives Loaded 5 camera(s) from cams.csv. Skipped 2 non-data/invalid line(s). ⚠ 1
                // duplicate GUID group(s). The ok count includes the duplicated rows.
                CsvSummary = $"Loaded {ok} camera(s) from {Path.GetFileName(CsvPath)}." +
                             (skipped > 0 ? $" Skipped {skipped} non-data/invalid line(s)." : "") +
                             (dupGroups.Count > 0 ? $" ⚠ {dupGroups.Count} duplicate GUID group(s)." : "");
                StatusMessage = $"CSV loaded: {ok} cameras ready. Discover Units and pick a scope next.";
                // Rows changed, so the flags that depend on Rows are re-announced. CanRun is not,
                // because no row has a monitor yet.
                OnPropertyChanged(nameof(CanCheckCapacity));
                OnPropertyChanged(nameof(CanPreview));
            }
            catch (Exception ex)
            {
                StatusMessage = "CSV load error: " + ex.Message;
                CsvSummary = "(load failed)";
                LoggingService.LogError($"[BulkAssoc] CSV load failed: {ex}");
            }
        }

        // Minimal CSV splitter honoring double-quoted fields and embedded commas.
        // Doesn't handle escaped quotes ("").
        private static string[] SplitCsvLine(string line)
        {
            // A quote character toggles inQuotes and is dropped, so commas inside quotes stay in
            // the field; the line Lobby "A, B",x splits into Lobby A, B and x. The last field is
            // always added, so a trailing comma yields an empty final field and an empty line
            // yields one empty field.
            var fields = new List<string>();
            var sb = new StringBuilder();
            bool inQuotes = false;

            foreach (var ch in line)
            {
                if (ch == '"') { inQuotes = !inQuotes; continue; }
                if (ch == ',' && !inQuotes) { fields.Add(sb.ToString()); sb.Clear(); continue; }
                sb.Append(ch);
            }
            fields.Add(sb.ToString());
            return fields.ToArray();
        }

        // ======================================================================
        // Discover (cached or live)
        // ======================================================================
        private async Task DiscoverUnitsAsync(bool useLive, bool slow = false)
        {
            // AvailableUnits and SelectedUnit are cleared up front, so any early return or error
            // leaves no scope selected, which disables Check Capacity and Preview. The previous
            // pick is captured first so that a successful load can restore it.
            IsBusy = true;
            var prevSelection = SelectedUnit;  // restore user's pick across refresh
            try
            {
                AvailableUnits.Clear();
                SelectedUnit = null;

                if (!useLive)
                {
                    // The cache path passes the loaded VideoUnits data to the monitor loader only
                    // when VideoUnits were found.
                    var units = DumpCacheLoader.LoadVideoUnits();
                    var monitors = DumpCacheLoader.LoadAnalogMonitors(units.HasData ? units.Data : null);

                    if (!monitors.HasData)
                    {
                        StatusMessage = "No local cache found. Run Forge & Export → Dump All first, or click Refresh from Server.";
                        CacheStatus = "Cache: (missing)";
                        return;
                    }

                    // The cache result replaces _cachedMonitors wholesale, dropping any
                    // incremental merges made earlier.
                    _cachedMonitors = monitors.Data;
                    CacheStatus = $"Cache: Monitors {monitors.AgeDisplay} ({Path.GetFileName(monitors.SourceFile)})";
                    PopulateUnitsFromCache();
                    RestoreOrAutoSelect(prevSelection);
                    StatusMessage = $"Discovered {AvailableUnits.Count} scope(s) from cache. Scope: '{SelectedUnit?.Display}'.";
                }
                else
                {
                    // This returns before any server call and leaves _cachedMonitors as it was,
                    // while the scope list stays empty.
                    if (LantedorService == null || !LantedorService.IsConnected)
                    {
                        StatusMessage = "Not connected. Go to Connect to Security Center first.";
                        return;
                    }

                    LantedorOperationResult<List<AnalogMonitor>> live;
                    if (slow)
                    {
                        // Per-row path; slow on big systems.
                        StatusMessage = $"SLOW (per-row batched) loading AnalogMonitors. This can take 20-60 min on a 1800-monitor system. Cancel button enabled.";
                        // Both load paths try once, call TryReconnectAsync(60) on failure and try
                        // exactly once more; only the second load's result decides whether
                        // discovery stops.
                        live = await LantedorService.GetAnalogMonitorsAsync();
                        if (!live.Success)
                        {
                            await LantedorService.TryReconnectAsync(60);
                            live = await LantedorService.GetAnalogMonitorsAsync();
                            if (!live.Success)
                            {
                                StatusMessage = $"Discover failed: {live.Message}";
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Default fast path — bulk load.
                        StatusMessage = $"Bulk loading AnalogMonitors (fast; falls short on restricted SDK users).";
                        live = await LantedorService.GetAnalogMonitorsBulkAsync();
                        if (!live.Success)
                        {
                            await LantedorService.TryReconnectAsync(60);
                            live = await LantedorService.GetAnalogMonitorsBulkAsync();
                            if (!live.Success)
                            {
                                StatusMessage = $"Discover failed: {live.Message}. Try the SLOW button if SDK user has limited View privileges.";
                                return;
                            }
                        }
                    }

                    // A null Data is treated as an empty list, which yields only the All units
                    // scope, with zero monitors.
                    _cachedMonitors = live.Data?.ToList() ?? new List<AnalogMonitor>();
                    PopulateUnitsFromCache();
                    RestoreOrAutoSelect(prevSelection);
                    CacheStatus = "Cache: live (from server)";
                    StatusMessage = $"Discovered {AvailableUnits.Count} scope(s) (live). Scope: '{SelectedUnit?.Display}'. Ready for Check Capacity / Preview / Run.";
                }
            }
            catch (Exception ex)
            {
                StatusMessage = "Discover error: " + ex.Message;
                LoggingService.LogError($"[BulkAssoc] Discover failed: {ex}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Tries to match the previously-selected scope in the new
        /// AvailableUnits, then falls back to the "All units" entry, then
        /// to the first entry.
        /// </summary>
        private void RestoreOrAutoSelect(DecoderUnitChoice prev)
        {
            // A previous single-unit choice that has no VideoUnitGuid gets no match and drops
            // through to the fallbacks.
            DecoderUnitChoice match = null;
            if (prev != null)
            {
                if (prev.IsAllUnits)
                    match = AvailableUnits.FirstOrDefault(u => u.IsAllUnits);
                else if (prev.IsIpGroup)
                    match = AvailableUnits.FirstOrDefault(u => u.IsIpGroup &&
                                string.Equals(u.IpGroupKey, prev.IpGroupKey, StringComparison.OrdinalIgnoreCase));
                else if (prev.VideoUnitGuid.HasValue)
                    match = AvailableUnits.FirstOrDefault(u => u.VideoUnitGuid == prev.VideoUnitGuid);
            }
            // When AvailableUnits is empty, both fallbacks return null, so SelectedUnit ends up
            // null.
            SelectedUnit = match
                ?? AvailableUnits.FirstOrDefault(u => u.IsAllUnits)
                ?? AvailableUnits.FirstOrDefault();
        }

        /// <summary>
        /// Reads _cachedMonitors without a null check, so callers fill it first. Example: 10
        /// monitors, 4 of them without a connected entity, give All units a MonitorCount of 10 and
        /// a WithCameraCount of 6. Each IP group and VideoUnit entry is counted the same way over
        /// its own monitors.
        /// </summary>
        private void PopulateUnitsFromCache()
        {
            AvailableUnits.Clear();

            int totalMonitors = _cachedMonitors.Count;
            // A monitor counts as empty when ConnectedEntityGuid is null or Guid.Empty;
            // CheckCapacity and BuildPreview select free monitors with the same test.
            int totalUnbound = _cachedMonitors.Count(m => m.ConnectedEntityGuid == null || m.ConnectedEntityGuid == Guid.Empty);

            // 1) All units — covers everything in the system
            AvailableUnits.Add(new DecoderUnitChoice
            {
                IsAllUnits = true,
                MonitorCount = totalMonitors,
                WithCameraCount = totalMonitors - totalUnbound
            });

            // 2) IP-group rows — one entry per VideoUnit IP address, lets the
            //    user pick everything connected to one address as a scope.
            //    These appear even if there's only ONE VideoUnit at that IP.
            var ipGroups = _cachedMonitors
                .Where(m => !string.IsNullOrWhiteSpace(m.VideoUnitIpAddress))
                .GroupBy(m => m.VideoUnitIpAddress)
                .Select(g => new DecoderUnitChoice
                {
                    IpGroupKey = g.Key,
                    IpAddress = g.Key,
                    MonitorCount = g.Count(),
                    WithCameraCount = g.Count(x => x.ConnectedEntityGuid != null &&
                                                   x.ConnectedEntityGuid != Guid.Empty)
                })
                .OrderBy(g => g.IpAddress)
                .ToList();

            foreach (var g in ipGroups)
                AvailableUnits.Add(g);

            // 3) Per-VU rows — one entry per VideoUnit, ordered by IP then name.
            var vuGroups = _cachedMonitors
                .Where(m => m.VideoUnitGuid != null && m.VideoUnitGuid != Guid.Empty)
                .GroupBy(m => new { Guid = m.VideoUnitGuid.Value, m.VideoUnitIpAddress, m.VideoUnitName })
                .OrderBy(g => g.Key.VideoUnitIpAddress)
                .ThenBy(g => g.Key.VideoUnitName);

            // The group key holds GUID, IP and name together, so a VideoUnit GUID seen with two
            // different IP or name values yields two entries. Monitors without a VideoUnitGuid
            // appear only under All units or their IP group.
            foreach (var g in vuGroups)
            {
                AvailableUnits.Add(new DecoderUnitChoice
                {
                    VideoUnitGuid = g.Key.Guid,
                    IpAddress = g.Key.VideoUnitIpAddress,
                    VideoUnitName = g.Key.VideoUnitName,
                    MonitorCount = g.Count(),
                    WithCameraCount = g.Count(m => m.ConnectedEntityGuid != null &&
                                                   m.ConnectedEntityGuid != Guid.Empty)
                });
            }
        }

        // ======================================================================
        // Check Capacity
        // ======================================================================
        /// <summary>
        /// Resolve the currently selected scope to the monitors that match it.
        /// Three flavours: All units / IP-group (all VUs at IP X) / single VU.
        /// </summary>
        private IEnumerable<AnalogMonitor> EnumerateScope()
        {
            // Assumes SelectedUnit is set, which both callers check first. An IP group matches
            // case-insensitively and treats a null monitor IP as empty; any other choice matches
            // monitors by their nullable VideoUnitGuid.
            if (SelectedUnit.IsAllUnits)
                return _cachedMonitors;
            if (SelectedUnit.IsIpGroup)
                return _cachedMonitors.Where(m =>
                    string.Equals(m.VideoUnitIpAddress ?? string.Empty,
                                  SelectedUnit.IpGroupKey,
                                  StringComparison.OrdinalIgnoreCase));
            return _cachedMonitors.Where(m => m.VideoUnitGuid == SelectedUnit.VideoUnitGuid);
        }

        private void CheckCapacity()
        {
            if (SelectedUnit == null || _cachedMonitors == null)
            {
                CapacitySummary = "(pick a scope first)";
                return;
            }

            // Only empty monitors count as capacity, compared with the rows that have IsValidGuid.
            // Rows flagged as duplicates still count here, although Preview skips them.
            var inScope = EnumerateScope().ToList();
            var emptyCount = inScope.Count(m => m.ConnectedEntityGuid == null || m.ConnectedEntityGuid == Guid.Empty);
            var validCsv = Rows.Count(r => r.IsValidGuid);
            // Label precedence: ALL UNITS, then the IP group key, then the unit's IP, or the
            // unit's name when that IP is empty.
            string scopeLabel = SelectedUnit.IsAllUnits ? "ALL UNITS"
                              : SelectedUnit.IsIpGroup ? SelectedUnit.IpGroupKey
                              : (string.IsNullOrEmpty(SelectedUnit.IpAddress) ? SelectedUnit.VideoUnitName : SelectedUnit.IpAddress);

            // Example: 12 empty monitors and 15 valid rows give NOT ENOUGH (short by 3); equal
            // counts pass.
            bool ok = emptyCount >= validCsv;
            CapacitySummary = $"{scopeLabel}: {emptyCount} empty monitor(s) available, {validCsv} camera(s) to assign — " +
                              (ok ? "OK" : $"NOT ENOUGH (short by {validCsv - emptyCount})");

            StatusMessage = ok
                ? "Capacity OK. Click Preview to see the planned mapping."
                : "Not enough empty monitors in this scope. Pick a wider scope or trim the CSV.";
        }

        // ======================================================================
        // Preview
        // ======================================================================
        private void BuildPreview()
        {
            // Uses the scope and cache as they stand now. A rediscovery after Preview leaves the
            // stored pairings unchanged until Preview runs again.
            if (SelectedUnit == null || _cachedMonitors == null)
            {
                StatusMessage = "Pick a scope first.";
                return;
            }

            // Empty monitors ordered by IP ascending, then UDP port ascending,
            // so the pairing is deterministic for the same CSV + scope.
            var emptyMonitors = EnumerateScope()
                .Where(m => m.ConnectedEntityGuid == null || m.ConnectedEntityGuid == Guid.Empty)
                .OrderBy(m => m.VideoUnitIpAddress)
                .ThenBy(m => m.UdpPort)
                .ToList();

            // ok counts paired rows, total counts eligible rows, and unassigned collects the rows
            // left over once the queue is empty.
            int ok = 0;
            int total = 0;
            var unassigned = new List<BulkAssociationRow>();

            // Reset every row's previous pairing.
            foreach (var r in Rows)
            {
                // Clearing MonitorGuid on every row also removes rows from Run's targets until
                // they are paired again. Rows already Done are reset to Loaded as well, while rows
                // with a ValidationError keep their existing Status.
                r.MonitorGuid = Guid.Empty;
                r.MonitorOldName = string.Empty;
                r.MonitorNewName = string.Empty;
                r.UdpPort = 0;
                r.CommandPort = 0;
                r.VideoUnitIp = string.Empty;
                r.VideoUnitName = string.Empty;
                r.VfLabel = string.Empty;
                if (r.IsValidGuid && string.IsNullOrEmpty(r.ValidationError))
                    r.Status = "Loaded";
            }

            // Pair CSV rows with empty monitors in the order set above.
            var queue = new Queue<AnalogMonitor>(emptyMonitors);
            foreach (var r in Rows.Where(x => x.IsValidGuid && string.IsNullOrEmpty(x.ValidationError)))
            {
                total++;
                if (queue.Count == 0)
                {
                    unassigned.Add(r);
                    r.Status = "No empty monitor available";
                    continue;
                }

                var monitor = queue.Dequeue();

                r.MonitorGuid = monitor.Guid;
                r.MonitorOldName = monitor.Name ?? string.Empty;
                r.UdpPort = monitor.UdpPort;
                r.CommandPort = monitor.VideoUnitCommandPort;
                r.VideoUnitIp = monitor.VideoUnitIpAddress ?? string.Empty;
                r.VideoUnitName = monitor.VideoUnitName ?? string.Empty;
                // The VF label is derived from the monitor's VideoUnit IP through VfLabel.For; an
                // empty label becomes VF? in the proposed name.
                r.VfLabel = VfLabel.For(r.VideoUnitIp);
                r.MonitorNewName = BuildProposedName(r.CsvName, r.VfLabel, r.CommandPort, r.UdpPort, PrefixTemplate);
                r.Status = "Assigned (preview)";
                ok++;
            }

            StatusMessage = $"Preview: {ok}/{total} CSV row(s) paired with empty monitors. " +
                            (unassigned.Count > 0 ? $"⚠ {unassigned.Count} unassigned (not enough monitors). " : "") +
                            "Click Run to apply.";

            // Only CanRun is re-announced, because pairing is what makes rows runnable.
            OnPropertyChanged(nameof(CanRun));
        }

        // ======================================================================
        // Run
        // ======================================================================
        /// <summary>
        /// Patient reconnect after a session loss. Tries the standard retry
        /// schedule (immediate, 30s, 60s, 120s, 300s, 600s) with per-attempt
        /// backoff sleeps so a Lantedor restart has time to bring the services
        /// back online. Cancellation is honored between attempts. Returns
        /// true on success.
        /// </summary>
        private async Task<bool> PatientReconnectAsync(CancellationToken ct)
        {
            // Waits are seconds before each attempt, so the schedule can wait up to 1110 seconds
            // plus six TryReconnectAsync(60) calls. The countdown message updates at multiples of
            // 5 and on the last 3 seconds, for example 30, 25, down to 5, then 3, 2, 1. Cancelling
            // during Task.Delay throws an OperationCanceledException rather than returning false.
            int[] waits = { 0, 30, 60, 120, 300, 600 };
            for (int attempt = 0; attempt < waits.Length; attempt++)
            {
                if (ct.IsCancellationRequested) return false;
                int wait = waits[attempt];
                for (int sec = wait; sec > 0; sec--)
                {
                    if (ct.IsCancellationRequested) return false;
                    if (sec % 5 == 0 || sec <= 3)
                        StatusMessage = $"Session down — waiting {sec}s then reconnect attempt {attempt + 1}/{waits.Length}…";
                    await Task.Delay(1000, ct);
                }
                StatusMessage = $"Reconnect attempt {attempt + 1}/{waits.Length}…";
                LoggingService.LogInfo($"[BulkAssoc] Reconnect attempt {attempt + 1}/{waits.Length}");
                // The first successful attempt ends the schedule.
                if (await LantedorService.TryReconnectAsync(60))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Applies each stored pairing in two steps, association and then rename, updating the
        /// row's Status along the way. Failures on a single row are counted and the loop moves on,
        /// while a failed reconnect or a cancellation stops the batch.
        /// </summary>
        private async Task RunAsync()
        {
            // ── PREVIEW REQUIREMENT ───────────────────────────────────────────
            // Run applies the pairing made by Preview, never recomputed:
            //   1. Only rows that already have MonitorGuid != Guid.Empty
            //      (paired by Preview) are considered.
            //   2. Rows already marked Done are skipped, so re-clicking Run
            //      resumes with the remaining rows.
            // ──────────────────────────────────────────────────────────────────
            var view = RowsView;
            // Enumerating the view applies the search filter — the rows the
            // user can currently see are the ones that run.
            var targetSource = (view?.Cast<BulkAssociationRow>() ?? Rows.AsEnumerable<BulkAssociationRow>())
                .Where(r => r.MonitorGuid != Guid.Empty)
                .ToList();
            // ToList fixes the set before the loop, so later Status changes that would alter the
            // filter do not change which rows run.
            var targets = targetSource
                .Where(r => r.Status != "Done")  // never reprocess a Done row
                .ToList();

            // Example: 10 visible paired rows with 4 already Done give 6 targets and alreadyDone
            // 4.
            int alreadyDone = targetSource.Count - targets.Count;
            if (targets.Count == 0)
            {
                StatusMessage = $"Nothing left to apply (already done: {alreadyDone}).";
                return;
            }

            // Snapshot the prefix once — same prefix for every row of this Run.
            string prefixAtStart = PrefixTemplate ?? string.Empty;

            // ── Cancellation: new source per Run ─────────────────────────
            // A cancelled source stays cancelled, so each Run gets a fresh one.
            _cts?.Dispose();
            _cts = new CancellationTokenSource();
            var ct = _cts.Token;

            IsBusy = true;
            int ok = 0;
            int fail = 0;
            int reconnects = 0;
            int reconnectFails = 0;
            // Once incremented, idx is 1-based and counts rows attempted, including one left
            // Pending by a failed reconnect.
            int idx = 0;

            try
            {
                StatusMessage = $"Applying 0/{targets.Count} (resumed past {alreadyDone}). Cancel button available.";

                foreach (var r in targets)
                {
                    // Checked between rows only. The association call receives no token, so a call
                    // in progress finishes before the loop stops.
                    if (ct.IsCancellationRequested)
                    {
                        StatusMessage = $"Cancelled at {idx}/{targets.Count}. ok={ok} fail={fail}. Re-click Run to resume.";
                        break;
                    }
                    idx++;

                    // Check the session before each row; on loss, wait for a
                    // patient reconnect or abort the batch.
                    if (!LantedorService.IsLiveNow())
                    {
                        LoggingService.LogWarning($"[BulkAssoc] Session lost before row {idx}/{targets.Count}. Patient reconnect.");
                        // Called outside the per-row try, so a cancellation thrown from the
                        // countdown delay reaches the outer catch and ends the Run with a Run
                        // error message.
                        if (await PatientReconnectAsync(ct))
                        {
                            reconnects++;
                        }
                        else
                        {
                            // The remaining rows keep their current Status, so a later Run picks
                            // them up as not Done.
                            if (ct.IsCancellationRequested)
                            {
                                r.Status = "Pending: cancelled";
                                break;
                            }
                            reconnectFails++;
                            r.Status = "Pending: reconnect failed";
                            LoggingService.LogError($"[BulkAssoc] Reconnect exhausted at row {idx}/{targets.Count}. Aborting batch.");
                            break;
                        }
                    }

                    try
                    {
                        r.Status = "Associating…";
                        // Association comes before renaming, so a row can end with the camera
                        // associated but the monitor still carrying its old name.
                        var assoc = await LantedorService.ApplyMonitorAssociationAsync(r.MonitorGuid, r.CameraGuid);
                        if (!assoc.Success)
                        {
                            r.Status = "Failed assoc: " + assoc.Message;
                            fail++;
                            continue;
                        }

                        // Set the new name and flip status to Renaming… before
                        // fetching the monitor entity.
                        string newName = BuildProposedName(r.CsvName, r.VfLabel, r.CommandPort, r.UdpPort, prefixAtStart);
                        r.MonitorNewName = newName;
                        r.Status = "Renaming…";

                        // GetEntity runs on the thread pool, and the method resumes here
                        // afterwards. The cast gives null for a missing entity or one of another
                        // type, and a null Engine also gives null.
                        var monitor = LantedorService.Engine != null
                            ? await Task.Run(() => LantedorService.Engine.GetEntity(r.MonitorGuid) as Lantedor.Sdk.Entities.AnalogMonitor)
                            : null;
                        if (monitor == null)
                        {
                            // This row is not marked Done, so a later Run calls the association
                            // again before retrying the rename.
                            r.Status = "Assoc OK, rename failed (monitor entity not found)";
                            fail++;
                            continue;
                        }
                        // Description: only stamp the original name if it isn't there yet.
                        if (string.IsNullOrEmpty(monitor.Description) ||
                            !monitor.Description.Contains("Original:"))
                        {
                            // Stamped only the first time, so the name from before the first bulk
                            // rename survives repeated runs; a Description that already contains
                            // Original: is left as it is.
                            monitor.Description = $"Original: {monitor.Name} - Updated: {DateTime.Now:yyyy-MM-dd HH:mm:ss}";
                        }
                        // Assigning Name on the SDK entity is the rename step; no separate save
                        // call is made in this method.
                        monitor.Name = newName;

                        // The grid's old-name column now shows the applied name, so the row reads
                        // as already renamed.
                        r.MonitorOldName = newName;
                        r.Status = "Done";
                        ok++;
                    }
                    catch (Exception ex)
                    {
                        r.Status = "Failed: " + ex.Message;
                        fail++;
                        LoggingService.LogError($"[BulkAssoc] Row {idx} threw: {ex.Message}");
                    }

                    // Status update every 10 rows.
                    if (idx % 10 == 0)
                        StatusMessage = $"Applying {idx}/{targets.Count} (ok={ok}, fail={fail}, reconn={reconnects})";
                }

                // Written after the loop ends for any reason, so it also replaces a cancellation
                // message set inside the loop.
                StatusMessage = $"Done. ok={ok} fail={fail} reconn={reconnects} reconnFails={reconnectFails} total={targets.Count} (resumed past {alreadyDone}). Re-click Run to retry any Pending/FAILED rows.";
                LoggingService.LogSuccess($"[BulkAssoc] scope={SelectedUnit?.Display} ok={ok} fail={fail} reconn={reconnects} reconnFails={reconnectFails} total={targets.Count}");
            }
            catch (Exception ex)
            {
                StatusMessage = "Run error: " + ex.Message;
                LoggingService.LogError($"[BulkAssoc] Run failed: {ex}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Matches optional whitespace, a hyphen, Analog Monitor with optional spacing between the
        /// words, a hyphen and digits, ignoring case. It is shared by every name built and compiled
        /// once.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex AnalogMonitorTailRegex =
            new System.Text.RegularExpressions.Regex(
                @"\s*-\s*Analog\s*Monitor\s*-\s*\d+",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase
                | System.Text.RegularExpressions.RegexOptions.Compiled);

        /// <summary>
        /// Null or empty fields never match; the caller has already trimmed the query.
        /// </summary>
        private static bool Match(string s, string q) =>
            !string.IsNullOrEmpty(s) && s.IndexOf(q, StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>
        /// Builds the new monitor name as '&lt;prefix&gt;&lt;camera&gt; - &lt;VF&gt;-&lt;cmd port&gt;-&lt;udp port&gt;'.
        /// The user-editable prefix template (default 'VD - ') is put at the
        /// front as-is; NO space is added automatically. Any
        /// '- Analog Monitor - N' tail is stripped from the result.
        /// </summary>
        private static string BuildProposedName(string cameraName, string vfLabel,
            int commandPort, int udpPort, string prefixTemplate)
        {
            // A blank camera name gives an empty proposal. Example: prefix VD - , camera Lobby,
            // label VF3 and ports 5000 and 6001 give VD - Lobby - VF3-5000-6001. For camera Lobby
            // - Analog Monitor - 12 the tail is removed, giving the same result. A command port of
            // 0 or less shows as ?, while the UDP port is printed as it is.
            if (string.IsNullOrWhiteSpace(cameraName)) return string.Empty;
            var pre = prefixTemplate ?? string.Empty;
            string cmd = commandPort > 0 ? commandPort.ToString() : "?";
            string vfTag = string.IsNullOrEmpty(vfLabel) ? "VF?" : vfLabel;
            var raw = $"{pre}{cameraName} - {vfTag}-{cmd}-{udpPort}";
            // Trim removes leading spaces left by the prefix and any spaces left at the end after
            // the tail is stripped.
            return AnalogMonitorTailRegex.Replace(raw, string.Empty).Trim();
        }
    }
}
