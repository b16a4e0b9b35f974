/*
 * Loads cameras and analog monitors from the service, and partitions from an SDK report query,
 * into one master list. It then rebuilds a filtered list from that master list, lets the operator
 * move items into a staged list, and adds every staged item to one target partition. ApplyFilter
 * is the single place that recomputes AvailableEntities from _allAvailable, the type, CSV and
 * search filters, and the staged set, so every action that changes any of these calls it
 * afterwards. Items are shared object references between the master, visible and staged lists, so
 * Status and IsSelected changes show in every list. LoadAsync has to run before anything is
 * visible, and CommitAsync needs a connected SDK engine.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using APIBridge.Metro.Commands;
using APIBridge.Metro.Models;
using APIBridge.Metro.Services;
using Lantedor.Sdk;
using Lantedor.Sdk.Entities;
using Lantedor.Sdk.Queries;

namespace APIBridge.Metro.ViewModels
{
    /// <summary>
    /// Bindable state and commands for picking entities and adding them as members of a partition,
    /// with progress and results reported through StatusMessage and per-item Status.
    /// </summary>
    public class AddCamerasToPartitionViewModel : ViewModelBase
    {
        private LoggingService _loggingService;
        private LantedorService _lantedorService;
        /// <summary>
        /// Both services are resolved lazily on first use rather than in the constructor, so
        /// building the view model does not touch LoggingService.Instance or App.LantedorService.
        /// </summary>
        private LoggingService LoggingService => _loggingService ?? (_loggingService = LoggingService.Instance);
        private LantedorService LantedorService => _lantedorService ?? (_lantedorService = App.LantedorService);

        /// <summary>
        /// Master list of everything loaded; it is never bound directly, and AvailableEntities is
        /// always a filtered copy of it produced by ApplyFilter.
        /// </summary>
        private readonly List<PartitionEntityItem> _allAvailable = new List<PartitionEntityItem>();
        public ObservableCollection<PartitionEntityItem> AvailableEntities { get; } = new ObservableCollection<PartitionEntityItem>();
        public ObservableCollection<PartitionEntityItem> StagedEntities { get; } = new ObservableCollection<PartitionEntityItem>();
        public ObservableCollection<PartitionChoice> Partitions { get; } = new ObservableCollection<PartitionChoice>();

        private PartitionChoice _selectedPartition;
        public PartitionChoice SelectedPartition
        {
            get => _selectedPartition;
            set => SetProperty(ref _selectedPartition, value);
        }

        /// <summary>
        /// Chooses at commit time whether the target comes from ManualPartitionGuid or from
        /// SelectedPartition; the two sources are never mixed.
        /// </summary>
        private bool _useManualPartitionGuid = false;
        public bool UseManualPartitionGuid
        {
            get => _useManualPartitionGuid;
            set => SetProperty(ref _useManualPartitionGuid, value);
        }

        private string _manualPartitionGuid = string.Empty;
        public string ManualPartitionGuid
        {
            get => _manualPartitionGuid;
            set => SetProperty(ref _manualPartitionGuid, value);
        }

        private string _searchText = string.Empty;
        public string SearchText
        {
            get => _searchText;
            set
            {
                // The list is refiltered only when the text actually changes, because SetProperty
                // reports whether the value differed.
                if (SetProperty(ref _searchText, value))
                {
                    ApplyFilter();
                }
            }
        }

        private string _csvGuids = string.Empty;
        public string CsvGuids
        {
            get => _csvGuids;
            set => SetProperty(ref _csvGuids, value);
        }

        /// <summary>
        /// Only "Cameras" and "AnalogMonitors" narrow the list in ApplyFilter; "All" or any other
        /// string shows both kinds.
        /// </summary>
        private string _typeFilter = "All";
        public string TypeFilter
        {
            get => _typeFilter;
            set
            {
                if (SetProperty(ref _typeFilter, value))
                {
                    ApplyFilter();
                }
            }
        }

        /// <summary>
        /// Parsed GUIDs from CsvGuids; ApplyCsvFilter replaces the whole set and sets
        /// CsvFilterActive true only when at least one GUID parsed.
        /// </summary>
        private HashSet<Guid> _csvGuidSet = new HashSet<Guid>();
        private bool _csvFilterActive = false;
        public bool CsvFilterActive
        {
            get => _csvFilterActive;
            set => SetProperty(ref _csvFilterActive, value);
        }

        private bool _isLoading = false;
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                if (SetProperty(ref _isLoading, value))
                {
                    // IsBusy is derived and has no setter, so its change notice has to be raised
                    // by hand whenever either flag changes.
                    OnPropertyChanged(nameof(IsBusy));
                }
            }
        }

        private bool _isCommitting = false;
        public bool IsCommitting
        {
            get => _isCommitting;
            set
            {
                if (SetProperty(ref _isCommitting, value))
                {
                    OnPropertyChanged(nameof(IsBusy));
                }
            }
        }

        public bool IsBusy => IsLoading || IsCommitting;

        private string _statusMessage = string.Empty;
        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value);
        }

        public RelayCommand LoadCommand { get; }
        public RelayCommand ShowAllCommand { get; }
        public RelayCommand ShowCamerasCommand { get; }
        public RelayCommand ShowAnalogMonitorsCommand { get; }
        public RelayCommand ApplyCsvFilterCommand { get; }
        public RelayCommand ClearCsvFilterCommand { get; }
        public RelayCommand StageSelectedCommand { get; }
        public RelayCommand StageAllVisibleCommand { get; }
        public RelayCommand UnstageSelectedCommand { get; }
        public RelayCommand ClearStagedCommand { get; }
        public RelayCommand CommitCommand { get; }

        public AddCamerasToPartitionViewModel()
        {
            LoadCommand = new RelayCommand(async () => await LoadAsync());
            // Setting TypeFilter runs ApplyFilter through its setter, so these three commands need
            // no extra refresh.
            ShowAllCommand = new RelayCommand(() => TypeFilter = "All");
            ShowCamerasCommand = new RelayCommand(() => TypeFilter = "Cameras");
            ShowAnalogMonitorsCommand = new RelayCommand(() => TypeFilter = "AnalogMonitors");
            ApplyCsvFilterCommand = new RelayCommand(ApplyCsvFilter);
            ClearCsvFilterCommand = new RelayCommand(ClearCsvFilter);
            StageSelectedCommand = new RelayCommand(StageSelected);
            StageAllVisibleCommand = new RelayCommand(StageAllVisible);
            UnstageSelectedCommand = new RelayCommand(UnstageSelected);
            ClearStagedCommand = new RelayCommand(ClearStaged);
            CommitCommand = new RelayCommand(async () => await CommitAsync());
        }

        private async Task LoadAsync()
        {
            try
            {
                IsLoading = true;
                StatusMessage = "Loading cameras, analog monitors, and partitions...";
                LoggingService.LogInfo("Add-to-Partition: loading entities");

                // StagedEntities is not cleared here, so staged items survive a reload; the
                // freshly loaded items that share their GUIDs stay out of the visible list because
                // ApplyFilter excludes staged GUIDs.
                _allAvailable.Clear();
                AvailableEntities.Clear();
                Partitions.Clear();

                // Cameras
                var cameraResult = await LantedorService.GetCamerasAsync();
                // A failed camera or monitor load is only logged and the method carries on, so the
                // result can be partial, for example monitors with no cameras.
                if (cameraResult.Success)
                {
                    foreach (var c in cameraResult.Data)
                    {
                        _allAvailable.Add(new PartitionEntityItem
                        {
                            Guid = c.Guid,
                            Kind = PartitionEntityKind.Camera,
                            Name = c.Name,
                            Description = c.Description,
                            IsOnline = c.IsOnline
                        });
                    }
                }
                else
                {
                    LoggingService.LogError("Camera load failed: " + cameraResult.Message);
                }

                // Analog monitors
                var monitorResult = await LantedorService.GetAnalogMonitorsAsync();
                if (monitorResult.Success)
                {
                    foreach (var m in monitorResult.Data)
                    {
                        _allAvailable.Add(new PartitionEntityItem
                        {
                            Guid = m.Guid,
                            Kind = PartitionEntityKind.AnalogMonitor,
                            Name = m.Name,
                            Description = m.Description,
                            IsOnline = m.IsOnline
                        });
                    }
                }
                else
                {
                    LoggingService.LogError("Analog monitor load failed: " + monitorResult.Message);
                }

                // Partitions via report query
                await LoadPartitionsAsync();

                ApplyFilter();

                // Counts come from the master list, not from the filtered view, so they report
                // everything loaded regardless of filters.
                var camCount = _allAvailable.Count(e => e.Kind == PartitionEntityKind.Camera);
                var monCount = _allAvailable.Count(e => e.Kind == PartitionEntityKind.AnalogMonitor);
                StatusMessage = $"Loaded {camCount} cameras, {monCount} analog monitors, {Partitions.Count} partitions";
                LoggingService.LogSuccess(StatusMessage);
            }
            catch (Exception ex)
            {
                StatusMessage = "Load failed: " + ex.Message;
                LoggingService.LogError(StatusMessage);
            }
            finally
            {
                IsLoading = false;
            }
        }

        private async Task LoadPartitionsAsync()
        {
            // Without an engine Partitions stays empty, and LoadAsync then reports 0 partitions.
            var engine = LantedorService.Engine;
            if (engine is null)
            {
                LoggingService.LogWarning("Partition load skipped: SDK engine not available");
                return;
            }

            try
            {
                // The as-cast gives null rather than throwing if the manager returns some other
                // query type.
                var query = engine.ReportManager.CreateReportQuery(ReportType.EntityConfiguration) as EntityConfigurationQuery;
                if (query is null)
                {
                    LoggingService.LogWarning("Could not create partition query");
                    return;
                }

                // Partition is put both in the type filter, with an empty byte array as its value,
                // and in the requested entity types.
                query.EntityTypeFilter.Add(EntityType.Partition, Array.Empty<byte>());
                query.EntityTypes.Add(EntityType.Partition);

                // The blocking query runs on the thread pool, while the rows are read and
                // Partitions is filled after the await.
                var result = await Task.Run(() => query.Query());
                if (!result.Success)
                {
                    LoggingService.LogWarning("Partition query returned no success");
                    return;
                }

                foreach (DataRow row in result.Data.Rows)
                {
                    try
                    {
                        // The cast throws if the column is missing or does not hold a Guid; the
                        // per-row catch skips only that row instead of ending the load.
                        var guid = (Guid)row["Guid"];
                        // Rows whose GUID does not resolve to a Partition entity are dropped
                        // without logging.
                        var entity = engine.GetEntity(guid) as Partition;
                        if (entity is null) continue;

                        Partitions.Add(new PartitionChoice
                        {
                            Guid = guid,
                            Name = entity.Name ?? string.Empty
                        });
                    }
                    catch (Exception rowEx)
                    {
                        LoggingService.LogDebug("Skipping partition row: " + rowEx.Message);
                    }
                }

                // Auto-select first if none selected
                if (SelectedPartition == null && Partitions.Count > 0)
                {
                    // A selection left over from an earlier load is kept, and the first partition
                    // is chosen only when nothing is selected.
                    SelectedPartition = Partitions[0];
                }
            }
            catch (Exception ex)
            {
                LoggingService.LogError("Partition load failed: " + ex.Message);
            }
        }

        private void ApplyFilter()
        {
            AvailableEntities.Clear();

            // The Where clauses compose lazily and are all evaluated only by the foreach at the
            // end, after AvailableEntities has been cleared.
            IEnumerable<PartitionEntityItem> filtered = _allAvailable;

            if (TypeFilter == "Cameras")
                filtered = filtered.Where(e => e.Kind == PartitionEntityKind.Camera);
            else if (TypeFilter == "AnalogMonitors")
                filtered = filtered.Where(e => e.Kind == PartitionEntityKind.AnalogMonitor);

            // A CSV filter that is active but has an empty set is ignored, so the list shows
            // everything rather than nothing.
            if (CsvFilterActive && _csvGuidSet.Count > 0)
                filtered = filtered.Where(e => _csvGuidSet.Contains(e.Guid));

            // Search matches a case-insensitive substring of the name or of the GUID text, so
            // "3F2A" finds a GUID containing "3f2a".
            if (!string.IsNullOrWhiteSpace(SearchText))
            {
                var s = SearchText.Trim();
                filtered = filtered.Where(e =>
                    (e.Name != null && e.Name.IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0) ||
                    e.Guid.ToString().IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0);
            }

            // Exclude already-staged so operator does not double-stage
            var stagedGuids = new HashSet<Guid>(StagedEntities.Select(s => s.Guid));
            // For example, if camera X is staged it stays hidden here even when it matches every
            // filter, and it reappears once unstaged.
            filtered = filtered.Where(e => !stagedGuids.Contains(e.Guid));

            foreach (var item in filtered)
            {
                AvailableEntities.Add(item);
            }
        }

        private void ApplyCsvFilter()
        {
            // A fresh set is built on each apply, so GUIDs from an earlier paste do not linger;
            // blank input turns the filter off.
            _csvGuidSet = new HashSet<Guid>();
            if (string.IsNullOrWhiteSpace(CsvGuids))
            {
                CsvFilterActive = false;
                ApplyFilter();
                StatusMessage = "CSV filter cleared";
                return;
            }

            // Commas, semicolons, spaces, tabs and line breaks all separate tokens, so "a, b;c"
            // gives three tokens and the empty pieces are dropped.
            var parts = CsvGuids.Split(new[] { ',', '\r', '\n', ';', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            var ok = 0;
            var bad = 0;
            foreach (var p in parts)
            {
                if (Guid.TryParse(p.Trim(), out var g))
                {
                    _csvGuidSet.Add(g);
                    ok++;
                }
                else
                {
                    bad++;
                }
            }

            // ok counts parsed tokens, duplicates included, while the set removes duplicates; with
            // three tokens where two parse, the message says 2 parsed and 1 skipped, and if none
            // parse the filter stays off and every item is shown.
            CsvFilterActive = _csvGuidSet.Count > 0;
            ApplyFilter();
            StatusMessage = $"CSV filter active: {ok} GUIDs parsed, {bad} skipped, {AvailableEntities.Count} matched in directory";
            LoggingService.LogInfo(StatusMessage);
        }

        private void ClearCsvFilter()
        {
            CsvGuids = string.Empty;
            _csvGuidSet.Clear();
            CsvFilterActive = false;
            ApplyFilter();
            StatusMessage = "CSV filter cleared";
        }

        private void StageSelected()
        {
            // The selection is copied to a list first because ApplyFilter later clears and refills
            // AvailableEntities, and the count in the message must come from the copy.
            var toMove = AvailableEntities.Where(e => e.IsSelected).ToList();
            foreach (var item in toMove)
            {
                item.IsSelected = false;
                // Any result text from an earlier commit is wiped when an item is staged again.
                item.Status = string.Empty;
                StagedEntities.Add(item);
            }
            ApplyFilter();
            StatusMessage = $"Staged {toMove.Count} entity(ies). Total staged: {StagedEntities.Count}";
        }

        private void StageAllVisible()
        {
            // Stages exactly what is visible after the type, CSV and search filters, not the whole
            // master list.
            var toMove = AvailableEntities.ToList();
            foreach (var item in toMove)
            {
                item.IsSelected = false;
                item.Status = string.Empty;
                StagedEntities.Add(item);
            }
            ApplyFilter();
            StatusMessage = $"Staged all {toMove.Count} visible entity(ies). Total staged: {StagedEntities.Count}";
        }

        private void UnstageSelected()
        {
            // Copied first because removing from StagedEntities while enumerating it would throw;
            // the following ApplyFilter returns the removed items to the visible list if they
            // still pass the filters.
            var toRemove = StagedEntities.Where(e => e.IsSelected).ToList();
            foreach (var item in toRemove)
            {
                item.IsSelected = false;
                StagedEntities.Remove(item);
            }
            ApplyFilter();
            StatusMessage = $"Removed {toRemove.Count} from staged. Total staged: {StagedEntities.Count}";
        }

        private void ClearStaged()
        {
            // The count is taken before Clear so the message can report how many were removed.
            var n = StagedEntities.Count;
            StagedEntities.Clear();
            ApplyFilter();
            StatusMessage = $"Cleared {n} staged entity(ies)";
        }

        // Resolve effective target partition Guid from combo or manual field.
        private Guid? ResolveTargetPartitionGuid()
        {
            if (UseManualPartitionGuid)
            {
                // In manual mode unparsable text yields null, which CommitAsync reports, and there
                // is no fallback to the combo selection.
                var s = ManualPartitionGuid?.Trim() ?? string.Empty;
                if (Guid.TryParse(s, out var g)) return g;
                return null;
            }
            return SelectedPartition?.Guid;
        }

        private async Task CommitAsync()
        {
            var target = ResolveTargetPartitionGuid();
            // The checks on target, staged items and engine all return before IsCommitting is set,
            // so a rejected commit never shows as busy.
            if (target is null)
            {
                StatusMessage = UseManualPartitionGuid
                    ? "Enter a valid partition GUID"
                    : "Select a partition";
                return;
            }

            if (StagedEntities.Count == 0)
            {
                StatusMessage = "Nothing staged to add";
                return;
            }

            var engine = LantedorService.Engine;
            if (engine is null)
            {
                StatusMessage = "SDK engine not available - connect to Security Center first";
                LoggingService.LogError(StatusMessage);
                return;
            }

            try
            {
                IsCommitting = true;
                StatusMessage = $"Adding {StagedEntities.Count} entity(ies) to partition...";
                LoggingService.LogInfo(StatusMessage);

                // Entity lookups and AddMember calls run on the thread pool, while the item Status
                // updates happen after each await.
                var partition = await Task.Run(() => engine.GetEntity(target.Value) as Partition);

                if (partition is null)
                {
                    StatusMessage = $"Partition {target.Value} not found or not accessible";
                    LoggingService.LogError(StatusMessage);
                    return;
                }

                var ok = 0;
                var fail = 0;
                var viaUnit = 0;
                var addedVideoUnits = new HashSet<Guid>();

                // A snapshot is iterated so the loop runs over a fixed set of items; items stay
                // staged after the commit, each carrying its result in Status.
                foreach (var item in StagedEntities.ToList())
                {
                    try
                    {
                        // Each item has its own try, so one failing lookup or AddMember is counted
                        // in fail and the loop continues with the next item.
                        var entity = await Task.Run(() => engine.GetEntity(item.Guid));
                        if (entity is null)
                        {
                            item.Status = "Not found";
                            fail++;
                            continue;
                        }

                        // Any entity that implements IPartitionSupport, cameras included, is added
                        // directly, and this check comes before the analog monitor branch.
                        if (entity is IPartitionSupport pSupport)
                        {
                            await Task.Run(() => partition.AddMember(pSupport));
                            item.Status = "Added";
                            ok++;
                            continue;
                        }

                        // Analog monitors are added through their parent VideoUnit,
                        // from which the monitor inherits the partition.
                        if (entity is Lantedor.Sdk.Entities.AnalogMonitor monitor)
                        {
                            // Guid.Empty here means the monitor has no parent unit to add.
                            if (monitor.Unit == Guid.Empty)
                            {
                                item.Status = "Skipped: no parent VideoUnit";
                                fail++;
                                continue;
                            }

                            // Several monitors on one unit cause a single AddMember: for monitors
                            // A and B on unit U, A adds U (ok 1, viaUnit 1) and B lands here (ok
                            // 2, viaUnit still 1).
                            if (addedVideoUnits.Contains(monitor.Unit))
                            {
                                item.Status = "Inherited via VideoUnit (already added this run)";
                                ok++;
                                continue;
                            }

                            // Load the unit and try cast to IPartitionSupport
                            var unitSupport = await Task.Run(() => engine.GetEntity(monitor.Unit) as IPartitionSupport);
                            if (unitSupport is null)
                            {
                                item.Status = "Skipped: parent VideoUnit not accessible";
                                fail++;
                                continue;
                            }

                            await Task.Run(() => partition.AddMember(unitSupport));
                            // The unit is recorded only after AddMember succeeds, so if it throws,
                            // a later monitor on the same unit tries again.
                            addedVideoUnits.Add(monitor.Unit);
                            item.Status = "Added via parent VideoUnit";
                            ok++;
                            viaUnit++;
                            continue;
                        }

                        // Reached only when the entity neither supports partitions nor is an
                        // analog monitor.
                        item.Status = "Skipped: entity does not support partitions";
                        fail++;
                    }
                    catch (Exception ex)
                    {
                        item.Status = "Failed: " + ex.Message;
                        LoggingService.LogError($"AddMember failed for {item.Name} ({item.Guid}): {ex.Message}");
                        fail++;
                    }
                }

                // The unit note appears only when units were added, giving for example "Done.
                // Added: 5, Failed: 1, VideoUnits added: 2, Partition: Lobby".
                var viaUnitNote = viaUnit > 0 ? $", VideoUnits added: {viaUnit}" : string.Empty;
                StatusMessage = $"Done. Added: {ok}, Failed: {fail}{viaUnitNote}, Partition: {partition.Name}";
                LoggingService.LogSuccess(StatusMessage);
            }
            catch (Exception ex)
            {
                StatusMessage = "Commit error: " + ex.Message;
                LoggingService.LogError(StatusMessage);
            }
            finally
            {
                // Runs on every exit from the try, including the early return for a missing
                // partition, so the busy state is always released.
                IsCommitting = false;
            }
        }
    }
}
