using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using APIBridge.Metro.Commands;
using APIBridge.Metro.Models;
using APIBridge.Metro.Services;

namespace APIBridge.Metro.ViewModels
{
    /// <summary>
    /// Drives the Macro Generator tab. Loads cameras and analog monitors
    /// either from the local cache or live from the server (live loading
    /// populates LogicalId), then produces a C# Security Center macro that
    /// performs one of three SDK-equivalent operations against the chosen
    /// targets:
    ///
    ///   * Associate     - DisplayOnAnalogMonitor(monitor, camera) for each pick
    ///   * Disassociate  - RemoveFromAnalogMonitor(monitor) for each pick
    ///   * Reassociate   - for each pick: Remove(monitor) then
    ///                     Display(monitor, monitor.ConnectedEntityGuid)
    ///                     using "the monitor's own current camera".
    ///
    /// The generated macro uses Sdk.GetEntity(EntityType.X, logicalId).Guid
    /// when LogicalIds are populated, falling back to Guid.Parse("...")
    /// if the LogicalId is missing.
    /// </summary>
    public class MacroGeneratorViewModel : ViewModelBase
    {
        // -- app services -----------------------------------------------------

        private LantedorService LantedorService => App.LantedorService;
        private static LoggingService Logger => LoggingService.Instance;

        // -- inventory --------------------------------------------------------

        public ObservableCollection<Camera> AllCameras { get; }
            = new ObservableCollection<Camera>();

        /// <summary>
        /// All analog monitors that are not yet staged. The operator picks
        /// rows from here and pushes them across into <see cref="Staged"/>.
        /// </summary>
        public ObservableCollection<MacroMonitorPick> Available { get; }
            = new ObservableCollection<MacroMonitorPick>();

        /// <summary>
        /// Monitors that the macro will operate on. Authoritative for
        /// Generate. Bind a DataGrid ItemsSource here to see the staged
        /// list and grow / shrink it with Add / Remove buttons.
        /// </summary>
        public ObservableCollection<MacroMonitorPick> Staged { get; }
            = new ObservableCollection<MacroMonitorPick>();

        // -- filtering (camera picker and Available monitor list) -------------

        private string _cameraSearch = string.Empty;
        private string _monitorSearch = string.Empty;

        public ICollectionView CamerasView { get; }
        public ICollectionView AvailableView { get; }

        // -- structural tabs --------------------------------------------------
        //
        // These let the operator pick whether the script should be a one-shot
        // execution OR a recurrence. Scheduled tabs embed extra usage notes
        // telling the operator how to register the macro as a Security Center
        // scheduled task.

        /// <summary>
        /// 0 = One-time Associate, 1 = One-time Disassociate, 2 = One-time Reassociate,
        /// 3 = Scheduled.
        /// </summary>
        private int _selectedTabIndex;
        public int SelectedTabIndex
        {
            get => _selectedTabIndex;
            set
            {
                if (SetProperty(ref _selectedTabIndex, value))
                {
                    OnPropertyChanged(nameof(CurrentModeLabel));
                    OnPropertyChanged(nameof(NeedsCameraPick));
                    GenerateCommand?.NotifyCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// UI hint: should the camera SearchableCombo show? Only meaningful for
        /// Associate / Scheduled-Associate — the other tabs hide it.
        /// </summary>
        public bool NeedsCameraPick => SelectedTabIndex == 0 || (SelectedTabIndex == 3 && EffectiveMode() == "associate");

        /// <summary>
        /// Human-readable form of the current tab + (for scheduled) sub-mode pick.
        /// </summary>
        public string CurrentModeLabel
        {
            get
            {
                switch (SelectedTabIndex)
                {
                    case 0: return "One-time Associate (broadcast one camera)";
                    case 1: return "One-time Disassociate (clear all)";
                    case 2: return "One-time Reassociate (restore each monitor's own camera)";
                    // A null sub-mode is shown as Associate, which matches what EffectiveMode
                    // falls back to.
                    case 3: return $"Scheduled: {SchedSubMode ?? "Associate"}";
                    default: return "Generate";
                }
            }
        }

        /// <summary>
        /// Free-text filter matched against Camera.Name, LogicalId, and Guid.
        /// Used for the camera SearchableCombo.
        /// </summary>
        public string CameraSearch
        {
            get => _cameraSearch;
            set { if (SetProperty(ref _cameraSearch, value)) CamerasView.Refresh(); }
        }

        /// <summary>
        /// Free-text filter for the Available monitor list, matched against
        /// name, LogicalId, video unit, UDP port and connected camera.
        /// </summary>
        public string MonitorSearch
        {
            get => _monitorSearch;
            set { if (SetProperty(ref _monitorSearch, value)) AvailableView.Refresh(); }
        }

        // -- selection --------------------------------------------------------

        private Camera? _selectedCamera;
        /// <summary>The camera chosen by the operator (associate modes only).</summary>
        public Camera? SelectedCamera
        {
            get => _selectedCamera;
            set
            {
                if (SetProperty(ref _selectedCamera, value))
                {
                    OnPropertyChanged(nameof(SelectedCameraSummary));
                    GenerateCommand?.NotifyCanExecuteChanged();
                }
            }
        }

        public string SelectedCameraSummary =>
            SelectedCamera == null
                ? "(no camera selected)"
                : $"{SelectedCamera.Name}   LogicalId={SelectedCamera.LogicalId}   GUID={SelectedCamera.Guid}";

        // -- options ----------------------------------------------------------

        private int _sleepMs = 50;
        /// <summary>Dwell, in ms, between monitor → camera associations.</summary>
        public int SleepMs
        {
            get => _sleepMs;
            // Negative dwell values are clamped to 0. A dwell of 0 leaves Thread.Sleep out of the
            // generated script entirely.
            set => SetProperty(ref _sleepMs, Math.Max(0, value));
        }

        private bool _useLogicalIds = true;
        /// <summary>
        /// When true (default), the generated macro looks up entities by their
        /// persistent LogicalId via Sdk.GetEntity. Falls back to a
        /// hard-coded GUID per expression if the source monitor has no
        /// usable LogicalId (e.g. when you load from cache).
        /// </summary>
        public bool UseLogicalIds
        {
            get => _useLogicalIds;
            set => SetProperty(ref _useLogicalIds, value);
        }

        /// <summary>Sub-mode for the Scheduled tab: Associate / Disassociate / Reassociate.</summary>
        public string[] SchedSubModes { get; } = new[] { "Associate", "Disassociate", "Reassociate" };

        private string _schedSubMode = "Reassociate"; // safest default for a recurring run
        public string SchedSubMode
        {
            get => _schedSubMode;
            set
            {
                if (SetProperty(ref _schedSubMode, value))
                {
                    OnPropertyChanged(nameof(CurrentModeLabel));
                    OnPropertyChanged(nameof(NeedsCameraPick));
                    GenerateCommand?.NotifyCanExecuteChanged();
                }
            }
        }

        private int _schedIntervalMinutes = 30;
        /// <summary>
        /// Reminder of the intended schedule interval. Doesn't drive
        /// anything in the macro itself — it's surfaced in the generated
        /// macro's header comment so the operator who later registers the
        /// script with the Scheduled Tasks Manager knows what to set.
        /// </summary>
        public int SchedIntervalMinutes
        {
            get => _schedIntervalMinutes;
            // Values below 1 are clamped to 1, so the header never tells the operator to schedule
            // a zero-minute recurrence.
            set => SetProperty(ref _schedIntervalMinutes, Math.Max(1, value));
        }

        // -- output -----------------------------------------------------------

        private string _macroOutput = string.Empty;
        public string MacroOutput
        {
            get => _macroOutput;
            set
            {
                if (SetProperty(ref _macroOutput, value))
                {
                    OnPropertyChanged(nameof(HasOutput));
                    CopyToClipboardCommand?.NotifyCanExecuteChanged();
                    SaveToFileCommand?.NotifyCanExecuteChanged();
                }
            }
        }

        public bool HasOutput => !string.IsNullOrWhiteSpace(MacroOutput);

        private string _statusMessage = "Click Load (cache) or Refresh from Server to populate.";
        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value);
        }

        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set { if (SetProperty(ref _isBusy, value)) { OnPropertyChanged(nameof(CanLoad)); OnPropertyChanged(nameof(CanRefresh)); GenerateCommand?.NotifyCanExecuteChanged(); } }
        }

        public bool CanLoad => !IsBusy;
        public bool CanRefresh => !IsBusy && (LantedorService?.IsConnected ?? false);
        public int AvailableCount => Available.Count;
        public int StagedCount => Staged.Count;

        // -- commands ---------------------------------------------------------

        public RelayCommand LoadFromCacheCommand { get; }
        public RelayCommand RefreshFromServerCommand { get; }
        // Staging commands (move rows across the two monitor lists).
        public RelayCommand AddSelectedCommand { get; }
        public RelayCommand AddAllVisibleCommand { get; }
        public RelayCommand AddAllCommand { get; }
        public RelayCommand RemoveSelectedCommand { get; }
        public RelayCommand ClearStagedCommand { get; }
        public RelayCommand GenerateCommand { get; }
        public RelayCommand CopyToClipboardCommand { get; }
        public RelayCommand SaveToFileCommand { get; }

        // -- ctor -------------------------------------------------------------

        public MacroGeneratorViewModel()
        {
            CamerasView = CollectionViewSource.GetDefaultView(AllCameras);
            // The filter runs for each camera on every Refresh. The search text is trimmed before
            // matching, and an empty or whitespace search shows every row.
            CamerasView.Filter = obj =>
            {
                if (string.IsNullOrWhiteSpace(CameraSearch)) return true;
                var c = (Camera)obj;
                var s = CameraSearch.Trim();
                return ContainsCI(c.Name, s)
                    || ContainsCI(c.LogicalId, s)
                    || ContainsCI(c.Guid.ToString(), s);
            };

            AvailableView = CollectionViewSource.GetDefaultView(Available);
            AvailableView.Filter = obj =>
            {
                if (string.IsNullOrWhiteSpace(MonitorSearch)) return true;
                var m = (MacroMonitorPick)obj;
                var s = MonitorSearch.Trim();
                return ContainsCI(m.Name, s)
                    || ContainsCI(m.LogicalId, s)
                    || ContainsCI(m.VideoUnitIpAddress, s)
                    || ContainsCI(m.VideoUnitName, s)
                    || ContainsCI(m.UdpPort.ToString(), s)
                    || ContainsCI(m.ConnectedCameraName, s);
            };

            Available.CollectionChanged += (_, __) => OnPropertyChanged(nameof(AvailableCount));
            Staged.CollectionChanged += (_, __) =>
            {
                OnPropertyChanged(nameof(StagedCount));
                GenerateCommand?.NotifyCanExecuteChanged();
            };

            LoadFromCacheCommand    = new RelayCommand(async () => await LoadAsync(useLive: false), () => CanLoad);
            RefreshFromServerCommand = new RelayCommand(async () => await LoadAsync(useLive: true),  () => CanRefresh);

            AddSelectedCommand   = new RelayCommand(AddSelected);
            AddAllVisibleCommand = new RelayCommand(AddAllVisible);
            AddAllCommand        = new RelayCommand(AddAll);
            RemoveSelectedCommand = new RelayCommand(RemoveSelected);
            ClearStagedCommand   = new RelayCommand(ClearStaged);

            GenerateCommand = new RelayCommand(Generate, CanGenerate);
            CopyToClipboardCommand = new RelayCommand(CopyToClipboard, () => HasOutput);
            SaveToFileCommand = new RelayCommand(SaveToFile, () => HasOutput);
        }

        // -- load -------------------------------------------------------------

        private async Task LoadAsync(bool useLive)
        {
            IsBusy = true;
            try
            {
                // Every list and the previous output are cleared before the load, so a failed load
                // leaves everything empty rather than half-old. Staged rows are dropped, not
                // returned to Available.
                AllCameras.Clear();
                Available.Clear();
                Staged.Clear();
                MacroOutput = string.Empty;
                StatusMessage = useLive ? "Querying server..." : "Loading from cache...";

                List<Camera> cameras;
                List<AnalogMonitor> monitors;

                if (useLive)
                {
                    // The two live queries run one after the other. A null Data on either result
                    // becomes an empty list instead of an error, so a partly failed query still
                    // loads the other set.
                    var camResult = await LantedorService.GetCamerasAsync();
                    var monResult = await LantedorService.GetAnalogMonitorsAsync();

                    cameras  = camResult.Data?.ToList() ?? new List<Camera>();
                    monitors = monResult.Data?.ToList() ?? new List<AnalogMonitor>();
                }
                else
                {
                    var camCache = DumpCacheLoader.LoadCameras();
                    var monCache = DumpCacheLoader.LoadAnalogMonitors();

                    cameras  = camCache?.Data?.Values.ToList() ?? new List<Camera>();
                    // Cache doesn't yet surface LogicalId for monitors; we accept that
                    // here and emit a generated expression with a Guid fallback.
                    monitors = monCache?.Data ?? new List<AnalogMonitor>();
                }

                foreach (var c in cameras.OrderBy(c => c.Name, StringComparer.OrdinalIgnoreCase))
                    AllCameras.Add(c);

                foreach (var m in monitors
                     .OrderBy(m => m.VideoUnitIpAddress, StringComparer.OrdinalIgnoreCase)
                     .ThenBy(m => m.UdpPort))
                {
                    Available.Add(new MacroMonitorPick
                    {
                        Guid                = m.Guid,
                        Name                = m.Name,
                        LogicalId           = m.LogicalId,
                        VideoUnitIpAddress  = m.VideoUnitIpAddress,
                        VideoUnitName       = m.VideoUnitName,
                        UdpPort             = m.UdpPort,
                        ConnectedCameraName = m.ConnectedCameraName,
                        ConnectedCameraGuid = m.ConnectedEntityGuid,
                        IsOnline            = m.IsOnline
                        // IsSelected defaults to false; nothing is staged yet.
                    });
                }

                StatusMessage = $"Loaded {AllCameras.Count} cameras and {Available.Count} virtual decoders. " +
                                $"Use 'Add All' or pick rows to stage.";

                // This warning is only shown when LogicalId lookup is on. With it off, every
                // reference is a GUID anyway and a missing LogicalId has no effect.
                if (UseLogicalIds)
                {
                    var lacking = monitors.Count(m => string.IsNullOrEmpty(m.LogicalId));
                    if (lacking > 0)
                        StatusMessage += $"  WARN: {lacking} monitor(s) have no LogicalId — " +
                                         "use Refresh from Server (cache copies don't carry LogicalId yet).";
                }

                OnPropertyChanged(nameof(AvailableCount));
                OnPropertyChanged(nameof(StagedCount));
            }
            catch (Exception ex)
            {
                StatusMessage = $"Load failed: {ex.Message}";
                Logger.Log(LogLevel.Error, $"MacroGenerator load failed: {ex.Message}");
            }
            finally
            {
                // IsBusy's setter already raises these notifications when the value changes. The
                // explicit calls also cover the case where it was already false.
                IsBusy = false;
                OnPropertyChanged(nameof(CanLoad));
                OnPropertyChanged(nameof(CanRefresh));
                GenerateCommand?.NotifyCanExecuteChanged();
            }
        }

        // -- staging (move rows between lists) -------------------------------

        private void AddSelected()
        {
            var picks = Available.Where(m => m.IsSelected).ToList();
            if (picks.Count == 0) { StatusMessage = "Tick rows in Available first."; return; }
            foreach (var m in picks)
            {
                // Selection is cleared before the move so the row does not arrive already ticked
                // in the other list, where the next Add or Remove would move it straight back.
                m.IsSelected = false;
                Available.Remove(m);
                Staged.Add(m);
            }
            StatusMessage = $"Added {picks.Count} to Staged. Total staged: {Staged.Count}.";
        }

        private void AddAllVisible()
        {
            // Stage whatever currently passes the MonitorSearch filter.
            // Useful for "type a search to narrow down, then Add All Visible".
            var visible = AvailableView.Cast<MacroMonitorPick>().ToList();
            if (visible.Count == 0) { StatusMessage = "Nothing in Available matches the filter."; return; }
            foreach (var m in visible)
            {
                m.IsSelected = false;
                Available.Remove(m);
                Staged.Add(m);
            }
            StatusMessage = $"Added {visible.Count} visible row(s) to Staged. Total staged: {Staged.Count}.";
        }

        private void AddAll()
        {
            // Rows are copied to Staged first, then Available is cleared once, instead of being
            // removed one at a time.
            var picks = Available.ToList();
            if (picks.Count == 0) { StatusMessage = "Available is empty."; return; }
            foreach (var m in picks)
            {
                m.IsSelected = false;
                Staged.Add(m);
            }
            Available.Clear();
            StatusMessage = $"Staged ALL {picks.Count} virtual decoders.";
        }

        private void RemoveSelected()
        {
            var picks = Staged.Where(m => m.IsSelected).ToList();
            if (picks.Count == 0) { StatusMessage = "Tick rows in Staged first."; return; }
            foreach (var m in picks)
            {
                m.IsSelected = false;
                Staged.Remove(m);
                Available.Add(m);
            }
            StatusMessage = $"Removed {picks.Count} from Staged. Total staged: {Staged.Count}.";
        }

        private void ClearStaged()
        {
            var n = Staged.Count;
            // The loop runs over a copy because Staged is cleared after it. Returned rows are
            // appended to the end of Available, so the original IP and port order is not restored.
            foreach (var m in Staged.ToList())
            {
                m.IsSelected = false;
                Available.Add(m);
            }
            Staged.Clear();
            StatusMessage = $"Cleared Staged ({n} returned to Available).";
        }

        // -- generate ---------------------------------------------------------

        /// <summary>
        /// Generate considers the rows currently in <see cref="Staged"/> as
        /// the target set. No implicit grabbing from Available — the
        /// operator has to stage what they want first.
        /// </summary>
        private bool CanGenerate()
        {
            if (IsBusy) return false;
            // Generation never falls back to Available. An empty Staged list disables the command,
            // and Generate repeats the check.
            if (Staged.Count == 0) return false;
            // Only associate-style modes need a camera. In Disassociate, Reassociate, or Scheduled
            // with a non-Associate sub-mode, a missing SelectedCamera does not block generation.
            return !NeedsCameraPick || SelectedCamera != null;
        }

        private void Generate()
        {
            var targets = Staged.ToList();
            if (targets.Count == 0)
            {
                StatusMessage = "Nothing staged — move rows from Available to Staged first.";
                return;
            }

            // Confirmation before a large scheduled / one-shot run.
            if (targets.Count > 50)
            {
                var verb = ModeVerbForConfirm();
                // For reassociate-style macros at worst we're taking
                // one Remove + one Display per target, so call that out.
                var worstCaseCount = EffectiveMode() == "reassociate"
                    ? targets.Count * 2
                    : targets.Count;
                var msg = $"This will generate a macro to {verb} {targets.Count} staged virtual decoder(s).\n\n" +
                          $"Resulting script: {worstCaseCount} SDK action(s).\n\n" +
                          $"Continue?";
                var decision = MessageBox.Show(msg, "Generate macro",
                    MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (decision != MessageBoxResult.Yes) return;
            }

            GenerateInternal(targets, $"{targets.Count} staged virtual decoder(s)");
        }

        private string ModeVerbForConfirm()
        {
            switch (EffectiveMode())
            {
                case "associate"   : return "DISPLAY '" + (SelectedCamera?.Name ?? "<no camera>") + "' on";
                case "disassociate": return "REMOVE the current camera from";
                case "reassociate" : return "REMOVE THEN RE-DISPLAY each monitor's currently-connected camera on";
                default            : return "act on";
            }
        }

        /// <summary>
        /// Reduces the current tab + sub-mode pick to one of the three
        /// concrete macro behaviours the generator emits.
        /// </summary>
        private string EffectiveMode()
        {
            switch (SelectedTabIndex)
            {
                case 0: return "associate";
                case 1: return "disassociate";
                case 2: return "reassociate";
                // Unknown sub-mode strings, including null, fall through to associate, and so do
                // unknown tab indexes. The comparison ignores case.
                case 3:
                    // Scheduled tabs inherit the sub-mode the operator picked.
                    if (string.Equals(_schedSubMode, "Disassociate", StringComparison.OrdinalIgnoreCase)) return "disassociate";
                    if (string.Equals(_schedSubMode, "Reassociate",  StringComparison.OrdinalIgnoreCase)) return "reassociate";
                    return "associate";
                default: return "associate";
            }
        }

        /// <summary>
        /// Core generator. Pure of WPF state changes beyond MacroOutput /
        /// StatusMessage.
        /// </summary>
        /// <param name="targets">The monitor rows to operate on.</param>
        /// <param name="source">Short label used in the macro header (e.g.
        /// "N staged virtual decoder(s)").</param>
        private void GenerateInternal(List<MacroMonitorPick> targets, string source)
        {
            // Mode and the scheduled flag are read once at the start, so the header, the
            // per-target branch and the status text all agree for this run.
            var mode = EffectiveMode();
            bool scheduled = SelectedTabIndex == 3;

            var sb = new StringBuilder();
            sb.AppendLine("// ----------------------------------------------------------------");
            sb.AppendLine($"// Generated by APIBridge.Metro Macro Generator (v{Assembly.GetExecutingAssembly().GetName().Version})");
            sb.AppendLine($"// Mode:     {ModeLongDescription(mode)}");
            if (mode == "associate" && SelectedCamera != null)
                sb.AppendLine($"// Camera:   {SelectedCamera.Name}   (LogicalId={SelectedCamera.LogicalId}, GUID={SelectedCamera.Guid})");
            sb.AppendLine($"// Monitors: {source}");
            sb.AppendLine($"// Dwell:    {SleepMs} ms between actions");
            sb.AppendLine($"// Lookup:   {(UseLogicalIds ? "by LogicalId" : "by GUID")}");
            if (scheduled)
            {
                sb.AppendLine("//");
                sb.AppendLine("// SCHEDULED EXECUTION — recommended setup in Security Center:");
                sb.AppendLine("//   1. Tools -> Macros -> New -> name it, paste the body below, save.");
                sb.AppendLine("//   2. Administration -> Scheduled tasks -> New.");
                sb.AppendLine("//   3. Action: 'Run a macro' -> pick the macro saved in step 1.");
                sb.AppendLine($"//   4. Recurrence: every {SchedIntervalMinutes} minute(s).");
                sb.AppendLine("//   5. Confirm + enable.");
            }
            else
            {
                sb.AppendLine("// Paste into Security Center: Tools -> Macros -> New -> paste body");
            }
            sb.AppendLine("// ----------------------------------------------------------------");
            sb.AppendLine();

            // Pre-compute the camera expression once (same for every target).
            string? cameraExpr = null;
            // cameraExpr stays null outside associate mode, and the associate branch is the only
            // place that reads it. CanGenerate blocks associate runs that have no camera, so the
            // null is not interpolated there.
            if (mode == "associate" && SelectedCamera != null)
                cameraExpr = EntityRef("Camera", SelectedCamera.LogicalId, SelectedCamera.Guid);

            int emitted = 0;
            int skipped = 0;

            foreach (var m in targets)
            {
                var monitorExpr = EntityRef("AnalogMonitor", m.LogicalId, m.Guid);
                // A monitor with no name is labelled by its GUID, so every emitted line still
                // names its target.
                var displayName = string.IsNullOrEmpty(m.Name) ? m.Guid.ToString() : m.Name;

                if (mode == "associate")
                {
                    sb.AppendLine($"Sdk.ActionManager.DisplayOnAnalogMonitor({monitorExpr}, {cameraExpr});  // {displayName}");
                    emitted++;
                }
                else if (mode == "disassociate")
                {
                    sb.AppendLine($"Sdk.ActionManager.RemoveFromAnalogMonitor({monitorExpr});  // {displayName}");
                    emitted++;
                }
                else // reassociate
                {
                    // Per-monitor current camera. If unknown we skip with a
                    // comment so the operator can manually decide what the
                    // monitor should show instead.
                    if (!m.ConnectedCameraGuid.HasValue || m.ConnectedCameraGuid.Value == Guid.Empty)
                    {
                        sb.AppendLine($"// skipped (no connected camera): {displayName}");
                        skipped++;
                        continue;
                    }

                    // For the camera side only the connected GUID is known,
                    // so always emit Guid.Parse for the camera.
                    var camExprLocal = $"Guid.Parse(\"{m.ConnectedCameraGuid.Value}\")";

                    // Remove comes before Display on the same monitor, so each reassociated
                    // monitor produces two SDK actions but counts once in emitted.
                    sb.AppendLine($"Sdk.ActionManager.RemoveFromAnalogMonitor({monitorExpr});  // {displayName} -> {m.ConnectedCameraName}");
                    sb.AppendLine($"Sdk.ActionManager.DisplayOnAnalogMonitor({monitorExpr}, {camExprLocal});");
                    emitted++;
                }

                // Sleep follows each monitor's actions, including the last, so N monitors add N
                // dwells. For example 100 monitors at 50 ms add about 5 s.
                if (SleepMs > 0)
                    sb.AppendLine($"Thread.Sleep({SleepMs});");
                sb.AppendLine();
            }

            sb.AppendLine($"// Macro body complete. Actions emitted for {emitted} monitor(s), skipped {skipped}.");
            MacroOutput = sb.ToString();
            StatusMessage = scheduled
                ? $"Generated SCHEDULED macro for {emitted} virtual decoder(s) (skipped {skipped}). " +
                  $"See header for SC setup steps."
                : $"Generated one-time macro for {emitted} virtual decoder(s) (skipped {skipped}). Copy or Save .cs.";
        }

        private static string ModeLongDescription(string mode) => mode switch
        {
            "associate"    => "ASSOCIATE — broadcast one camera to many monitors (DisplayOnAnalogMonitor)",
            "disassociate" => "DISASSOCIATE — clear cameras from monitors (RemoveFromAnalogMonitor)",
            "reassociate"  => "REASSOCIATE — per-monitor Remove + redisplay its currently-connected camera",
            _              => mode
        };

        /// <summary>
        /// Builds the right C# expression for the given entity:
        ///   * UseLogicalIds=true and a positive numeric LogicalId present
        ///       -> Sdk.GetEntity(EntityType.X, N).Guid
        ///   * otherwise
        ///       -> Guid.Parse("…")
        /// </summary>
        private string EntityRef(string entityType, string logicalId, Guid guid)
        {
            // Only a positive integer LogicalId becomes an Sdk.GetEntity lookup. Empty,
            // whitespace, non-numeric, zero or negative values, and any value when UseLogicalIds
            // is off, fall back to the GUID. For example "12" gives
            // Sdk.GetEntity(EntityType.Camera, 12).Guid, while "0" or "abc" gives
            // Guid.Parse("<guid>"). A run can mix both forms across targets.
            if (UseLogicalIds && !string.IsNullOrWhiteSpace(logicalId) && int.TryParse(logicalId, out var id) && id > 0)
                return $"Sdk.GetEntity(EntityType.{entityType}, {id}).Guid";

            return $"Guid.Parse(\"{guid}\")";
        }

        private void CopyToClipboard()
        {
            try
            {
                // Clipboard.SetText can throw when another process holds the clipboard. The
                // failure is reported in the status line and logged instead of being allowed to
                // escape.
                Clipboard.SetText(MacroOutput);
                StatusMessage = "Macro copied to clipboard. Paste into Security Center Tools -> Macros.";
            }
            catch (Exception ex)
            {
                StatusMessage = $"Clipboard copy failed: {ex.Message}";
                Logger.Log(LogLevel.Warning, $"MacroGenerator clipboard copy failed: {ex.Message}");
            }
        }

        private void SaveToFile()
        {
            try
            {
                var macroDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SelreNo", "Macros");

                Directory.CreateDirectory(macroDir);

                // The timestamp has one-second resolution, so two saves in the same second with
                // the same tags overwrite each other.
                var stamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                // Distinguish scheduled blobs from one-shots in the file
                // listing so the operator can tell them apart.
                var modeTag = SelectedTabIndex == 3
                    ? "sched_" + (_schedSubMode ?? "macro")
                    : EffectiveMode();
                // The camera tag follows SelectedCamera even in modes that ignore it. "all" is
                // used only when no camera is selected.
                var camTag = SelectedCamera == null ? "all" : SafeFileTag(SelectedCamera.Name);
                var fileName = $"macro_{modeTag}_{camTag}_{stamp}.cs";
                var fullPath = Path.Combine(macroDir, fileName);

                File.WriteAllText(fullPath, MacroOutput);
                StatusMessage = $"Saved to {fullPath}";
            }
            catch (Exception ex)
            {
                StatusMessage = $"Save failed: {ex.Message}";
                Logger.Log(LogLevel.Warning, $"MacroGenerator save failed: {ex.Message}");
            }
        }

        private static string SafeFileTag(string s)
        {
            if (string.IsNullOrEmpty(s)) return "macro";
            var sb = new StringBuilder(s.Length);
            foreach (var c in s)
                sb.Append(char.IsLetterOrDigit(c) ? c : '_');
            var cleaned = sb.ToString().Trim('_');
            // Non-alphanumeric characters become underscores, and leading or trailing underscores
            // are trimmed. The result is cut to 40 characters, and a name with nothing left falls
            // back to "macro". For example "Lobby / East #2" becomes "Lobby___East__2".
            return string.IsNullOrEmpty(cleaned) ? "macro" : cleaned.Substring(0, Math.Min(40, cleaned.Length));
        }

        // -- helpers ----------------------------------------------------------

        private static bool ContainsCI(string? haystack, string needle)
            => !string.IsNullOrEmpty(haystack)
            && haystack!.IndexOf(needle, StringComparison.OrdinalIgnoreCase) >= 0;
    }
}
