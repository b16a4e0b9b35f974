/*
 * Builds a plan that puts each analog monitor into a subarea named from the last number of its
 * video unit's IP address plus a suffix, then carries the plan out. Discover loads monitors from
 * cached JSONL files in the documents folder, or from the SDK when there is no cache. It then
 * finds the parent area by name and fills Assignments with one status-tagged item per monitor.
 * Changing the suffix re-targets that plan against the areas already discovered. Apply walks the
 * actionable items one at a time, re-checking the session before each, and calls AddAnalogMonitor
 * on each target area.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using Lantedor.Sdk;
using Lantedor.Sdk.Entities;
using Lantedor.Sdk.Queries;
using APIBridge.Metro.Commands;
using APIBridge.Metro.Models;
using APIBridge.Metro.Services;
using AnalogMonitor = APIBridge.Metro.Models.AnalogMonitor;

namespace APIBridge.Metro.ViewModels
{
    /// <summary>
    /// Bulk-assigns analog monitors to subareas based on the last octet
    /// of the monitor's VideoUnit IP, e.g.
    /// 10.1.0.100 → subarea "100Forge", 10.1.0.99 → "99Forge", etc.
    ///
    /// Lets the user discover candidate subareas under a parent area,
    /// preview the planned moves, lock-in/out per-monitor, then commit
    /// the assignment to Security Center.
    /// </summary>
    public class OrganizeAreasViewModel : ViewModelBase
    {
        /// <summary>
        /// Both services are resolved lazily on first use, so constructing the view model does not
        /// touch App.LantedorService; if it is still null, the next access tries again, and callers
        /// guard with ?. for that case.
        /// </summary>
        private LoggingService _loggingService;
        private LantedorService _lantedorService;

        private LoggingService LoggingService
            => _loggingService ?? (_loggingService = LoggingService.Instance);

        private LantedorService LantedorService
            => _lantedorService ?? (_lantedorService = App.LantedorService);

        // ----- Bound state -----

        private string _parentAreaName = "Virtual Decoders";
        /// <summary>
        /// Matched case-insensitively against every Area's name when Discover runs; editing it has
        /// no effect until Discover is run again.
        /// </summary>
        public string ParentAreaName
        {
            get => _parentAreaName;
            set => SetProperty(ref _parentAreaName, value);
        }

        /// <summary>
        /// Appended to the captured last octet, so octet "100" with the default gives the subarea
        /// name "100Forge".
        /// </summary>
        private string _areaNameSuffix = "Forge";
        public string AreaNameSuffix
        {
            get => _areaNameSuffix;
            set
            {
                // A new suffix renames targets in the current plan and re-resolves their GUIDs
                // against the areas Discover found; Discover still has to run for fresh areas.
                if (SetProperty(ref _areaNameSuffix, value))
                {
                    RecomputeTargets();
                }
            }
        }

        private string _statusMessage = string.Empty;
        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value);
        }

        private bool _isDiscovering;
        public bool IsDiscovering
        {
            get => _isDiscovering;
            set
            {
                // IsBusy and CanApply are computed properties, so they are raised by hand here;
                // without this, bound buttons would keep their old enabled state.
                if (SetProperty(ref _isDiscovering, value))
                {
                    OnPropertyChanged(nameof(IsBusy));
                    OnPropertyChanged(nameof(CanApply));
                }
            }
        }

        private bool _isApplying;
        public bool IsApplying
        {
            get => _isApplying;
            set
            {
                if (SetProperty(ref _isApplying, value))
                {
                    OnPropertyChanged(nameof(IsBusy));
                    OnPropertyChanged(nameof(CanApply));
                }
            }
        }

        public bool IsBusy => IsDiscovering || IsApplying;
        /// <summary>
        /// Assignments.Count changes without raising CanApply, which is why Discover raises it
        /// explicitly once the plan is built.
        /// </summary>
        public bool CanApply => !IsBusy && Assignments.Count > 0;

        /// <summary>
        /// Only changed through Ui during Discover, because that method continues off the UI thread
        /// after its first ConfigureAwait(false).
        /// </summary>
        public ObservableCollection<AreaAssignmentItem> Assignments { get; } = new ObservableCollection<AreaAssignmentItem>();
        /// <summary>
        /// Besides the UI list, it is the lookup table RecomputeTargets uses to re-resolve target
        /// GUIDs after a suffix change.
        /// </summary>
        public ObservableCollection<AreaChoice> DiscoveredAreas { get; } = new ObservableCollection<AreaChoice>();

        // ----- Commands -----

        public RelayCommand DiscoverCommand { get; }
        public RelayCommand SelectAllCommand { get; }
        public RelayCommand SelectNoneCommand { get; }
        public RelayCommand SelectOnlyActionableCommand { get; }
        public RelayCommand ApplySelectedCommand { get; }
        public RelayCommand ApplyAllActionableCommand { get; }

        public OrganizeAreasViewModel()
        {
            DiscoverCommand = new RelayCommand(async () => await DiscoverAsync());
            SelectAllCommand = new RelayCommand(() => { foreach (var a in Assignments) a.IsSelected = true; });
            SelectNoneCommand = new RelayCommand(() => { foreach (var a in Assignments) a.IsSelected = false; });
            // Selects exactly the items whose IsActionable is true and deselects the rest in the
            // same pass.
            SelectOnlyActionableCommand = new RelayCommand(() =>
            {
                foreach (var a in Assignments) a.IsSelected = a.IsActionable;
            });
            ApplySelectedCommand = new RelayCommand(async () => await ApplyAsync(onlySelected: true));
            ApplyAllActionableCommand = new RelayCommand(async () => await ApplyAsync(onlySelected: false));
        }

        /// <summary>
        /// Runs the action synchronously on the WPF dispatcher when called from another thread,
        /// otherwise runs it inline, which includes the case with no Application, so callers can
        /// change bound collections from any thread.
        /// </summary>
        private static void Ui(Action a)
        {
            var d = Application.Current?.Dispatcher;
            if (d != null && !d.CheckAccess()) d.Invoke(a);
            else a();
        }

        // ----- Discover -----

        private async Task DiscoverAsync()
        {
            try
            {
                // The busy flag is set first and cleared in finally, so every early return below
                // still re-enables the buttons.
                IsDiscovering = true;
                Ui(() =>
                {
                    Assignments.Clear();
                    DiscoveredAreas.Clear();
                });

                StatusMessage = "Discovering...";

                // 1. Pull every analog monitor from cached JSONL, falling back to SDK
                var monitors = LoadMonitorsFromCachedJsonl();
                // A null result and an empty result both mean that no usable cache exists; the SDK
                // fallback is only attempted while connected.
                if (monitors == null || monitors.Count == 0)
                {
                    if (LantedorService == null || !LantedorService.IsConnected)
                    {
                        StatusMessage = "No cached monitors. Connect to Security Center and run Forge & Export first to populate the cache.";
                        return;
                    }
                    StatusMessage = "No cache. Querying SDK for analog monitors...";
                    var m = await LantedorService.GetAnalogMonitorsAsync();
                    if (!m.Success || m.Data == null)
                    {
                        StatusMessage = "Failed to load monitors: " + m.Message;
                        return;
                    }
                    monitors = m.Data;
                }
                LoggingService.LogInfo($"[ORG AREAS] Loaded {monitors.Count} monitors");

                // 2. Find all Area entities in the system and their names
                var engine = LantedorService?.Engine;
                // The Engine is required even when monitors came from the cache, because areas can
                // only be read from Security Center.
                if (engine == null)
                {
                    StatusMessage = "Not connected - cannot enumerate areas.";
                    return;
                }

                StatusMessage = "Discovering areas in Security Center...";
                // ConfigureAwait(false) means everything after this runs on a pool thread, which
                // is why later collection changes go through Ui.
                var allAreas = await Task.Run(() => QueryAllAreas(engine)).ConfigureAwait(false);
                LoggingService.LogInfo($"[ORG AREAS] Discovered {allAreas.Count} area(s)");

                // 3. Find the parent area by name
                Area parent = null;
                foreach (var a in allAreas)
                {
                    // The first case-insensitive match wins; any further areas with the same name
                    // are ignored as parents.
                    if (a != null && string.Equals(a.Name, ParentAreaName, StringComparison.OrdinalIgnoreCase))
                    {
                        parent = a;
                        break;
                    }
                }
                if (parent == null)
                {
                    StatusMessage = "Could not find parent area '" + ParentAreaName + "'. Edit the name in the box above if needed.";
                    return;
                }

                // 4. Find candidate subareas under the parent
                var subareasByName = new Dictionary<string, Area>(StringComparer.OrdinalIgnoreCase);
                // If the children cannot be enumerated, the dictionary keeps whatever was gathered
                // and the plan is still built, so affected monitors end up as "No subarea named
                // ...".
                try
                {
                    foreach (var childGuid in parent.HierarchicalChildren)
                    {
                        try
                        {
                            var child = engine.GetEntity(childGuid) as Area;
                            if (child != null)
                            {
                                // Names are compared case-insensitively, and a later child with
                                // the same name replaces an earlier one; DiscoveredAreas keeps
                                // both, and RecomputeTargets uses LastOrDefault, so both pick the
                                // same area.
                                subareasByName[child.Name] = child;
                                var choice = new AreaChoice
                                {
                                    AreaGuid = child.Guid,
                                    Name = child.Name,
                                    ParentPath = parent.Name,
                                    MonitorCount = child.AnalogMonitors?.Count ?? 0
                                };
                                Ui(() => DiscoveredAreas.Add(choice));
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggingService.LogWarning($"[ORG AREAS] Could not resolve child {childGuid}: {ex.Message}");
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggingService.LogWarning("[ORG AREAS] Could not enumerate HierarchicalChildren: " + ex.Message);
                }
                LoggingService.LogInfo($"[ORG AREAS] Found {subareasByName.Count} subareas under '{ParentAreaName}'");

                // 5. Build the per-monitor assignment list
                int willMove = 0, inTarget = 0, noTarget = 0;
                foreach (var mon in monitors)
                {
                    var ip = mon.VideoUnitIpAddress ?? string.Empty;
                    var match = IpLastOctetRegex.Match(ip);
                    var octet = match.Success ? match.Groups[1].Value : string.Empty;
                    var targetName = string.IsNullOrEmpty(octet)
                        ? string.Empty
                        : octet + AreaNameSuffix;

                    Area targetArea = null;
                    if (!string.IsNullOrEmpty(targetName))
                    {
                        // A missing key leaves targetArea null, which sends the item to the
                        // no-target branch below.
                        subareasByName.TryGetValue(targetName, out targetArea);
                    }

                    var item = new AreaAssignmentItem
                    {
                        MonitorGuid = mon.Guid,
                        MonitorName = mon.Name ?? string.Empty,
                        MonitorIpAddress = ip,
                        LastOctet = octet,
                        TargetAreaName = targetName,
                        TargetAreaGuid = targetArea != null ? (Guid?)targetArea.Guid : null
                    };

                    // Only items with a resolved target area can become "Will move" or "Already in
                    // target"; the other two statuses are deselected.
                    if (targetArea != null)
                    {
                        // Already in the target area?
                        try
                        {
                            if (targetArea.AnalogMonitors != null
                                && targetArea.AnalogMonitors.Contains(mon.Guid))
                            {
                                item.Status = "Already in target";
                                item.IsSelected = false;
                                inTarget++;
                            }
                            else
                            {
                                item.Status = "Will move";
                                willMove++;
                            }
                        }
                        catch
                        {
                            item.Status = "Will move";
                            willMove++;
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(targetName))
                        {
                            item.Status = "No IP / can't parse";
                        }
                        else
                        {
                            item.Status = $"No subarea named '{targetName}'";
                        }
                        item.IsSelected = false;
                        noTarget++;
                    }

                    Ui(() => Assignments.Add(item));
                }

                // Each monitor adds exactly one item and falls into exactly one counter, so the
                // three counts add up to Assignments.Count.
                StatusMessage = $"Plan ready: {Assignments.Count} monitor(s) | Will move: {willMove} | Already in target: {inTarget} | No target: {noTarget}. Review and click Apply.";
                LoggingService.LogInfo("[ORG AREAS] " + StatusMessage);
                OnPropertyChanged(nameof(CanApply));
            }
            catch (Exception ex)
            {
                StatusMessage = "Discover failed: " + ex.Message;
                LoggingService.LogError($"[ORG AREAS] {ex}");
            }
            finally
            {
                IsDiscovering = false;
            }
        }

        /// <summary>
        /// Items with no octet are skipped, so they keep their parse-failure status and an empty
        /// target. For example, after the suffix changes to "Zone", octet "100" becomes "100Zone".
        /// It becomes "Will move" if a discovered area of that name has a different GUID, stays as
        /// it was if the GUID matches, and is otherwise marked "No subarea named '100Zone'" and
        /// deselected. "Will move" is set without re-checking area membership.
        /// </summary>
        private void RecomputeTargets()
        {
            foreach (var a in Assignments)
            {
                if (string.IsNullOrEmpty(a.LastOctet)) continue;
                a.TargetAreaName = a.LastOctet + AreaNameSuffix;
                var choice = DiscoveredAreas.LastOrDefault(d => string.Equals(d.Name, a.TargetAreaName, StringComparison.OrdinalIgnoreCase));
                // An item whose target area stays the same keeps its status ("Already in target").
                if (choice != null && choice.AreaGuid == a.TargetAreaGuid) continue;
                a.TargetAreaGuid = choice?.AreaGuid;
                a.Status = choice != null ? "Will move" : $"No subarea named '{a.TargetAreaName}'";
                if (choice == null) a.IsSelected = false;
            }
            // Names and target GUIDs are refreshed here from the discovered areas; a full
            // refresh is done by Discover, which would also clear the user's selection.
            OnPropertyChanged(nameof(Assignments));
        }

        // ----- Apply -----

        private async Task ApplyAsync(bool onlySelected)
        {
            // Checked before IsApplying is set, so this early return and the empty-selection one
            // never toggle the busy state.
            var engine = LantedorService?.Engine;
            if (engine == null)
            {
                StatusMessage = "Not connected - cannot apply.";
                return;
            }

            // A snapshot list is taken, so status changes made during the loop do not change which
            // items are processed.
            var targets = (onlySelected ? Assignments.Where(a => a.IsSelected && a.IsActionable) : Assignments.Where(a => a.IsActionable)).ToList();
            if (targets.Count == 0)
            {
                StatusMessage = "Nothing to apply (no actionable items in current selection).";
                return;
            }

            try
            {
                IsApplying = true;

                int ok = 0, fail = 0, reconnects = 0;
                int idx = 0;
                StatusMessage = $"Applying {targets.Count} assignment(s)...";

                foreach (var item in targets)
                {
                    idx++;

                    // Re-probe the session before every op and reconnect when needed.
                    if (!LantedorService.IsLiveNow())
                    {
                        StatusMessage = $"[{idx}/{targets.Count}] Session lost - reconnecting...";
                        // Only the current item is marked "Pending" when reconnecting fails; the
                        // break leaves the remaining items with their earlier status.
                        if (await LantedorService.TryReconnectAsync(60))
                        {
                            reconnects++;
                            // The local engine is replaced, so later GetEntity calls use the new
                            // session instead of the old one.
                            engine = LantedorService.Engine;
                        }
                        else
                        {
                            item.Status = "Pending: reconnect failed";
                            LoggingService.LogError($"[ORG AREAS] Reconnect failed at {idx}/{targets.Count}. Aborting batch.");
                            break;
                        }
                    }

                    try
                    {
                        // Re-resolve the area on the current Engine in case
                        // a reconnect rotated the pointer.
                        var area = await Task.Run(() => engine.GetEntity(item.TargetAreaGuid.Value) as Area).ConfigureAwait(false);
                        if (area == null)
                        {
                            item.Status = "Failed: area not found";
                            fail++;
                            continue;
                        }

                        // An exception here only marks this item as failed; the loop goes on with
                        // the next one.
                        await Task.Run(() => area.AddAnalogMonitor(item.MonitorGuid)).ConfigureAwait(false);
                        item.Status = "Moved";
                        ok++;
                        LoggingService.LogSuccess($"[ORG AREAS] [{idx}/{targets.Count}] '{item.MonitorName}' -> {item.TargetAreaName}");
                    }
                    catch (Exception ex)
                    {
                        item.Status = "Failed: " + ex.Message;
                        fail++;
                        LoggingService.LogError($"[ORG AREAS] Failed for {item.MonitorName}: {ex.Message}");
                    }

                    // Progress is reported every tenth item (10, 20, ...); the final message
                    // covers any remainder, such as items 21 to 25 of 25.
                    if (idx % 10 == 0)
                    {
                        StatusMessage = $"[{idx}/{targets.Count}] Moved: {ok}, Failed: {fail}, Reconnects: {reconnects}";
                    }
                }

                StatusMessage = $"Done. Moved: {ok}, Failed: {fail}, Reconnects: {reconnects}. Re-click Apply to resume any remaining items.";
                LoggingService.LogInfo("[ORG AREAS] " + StatusMessage);
            }
            finally
            {
                IsApplying = false;
            }
        }

        // ----- Helpers -----

        private static readonly Regex IpLastOctetRegex =
            new Regex(@"\.(\d{1,3})\s*$", RegexOptions.Compiled);

        /// <summary>
        /// Runs an EntityConfiguration report filtered to Area, then resolves each row's "Guid"
        /// column with GetEntity. Rows that fail or are not Areas are skipped, and a failed or
        /// missing query yields an empty list instead of an exception.
        /// </summary>
        private static List<Area> QueryAllAreas(Engine engine)
        {
            var areas = new List<Area>();
            try
            {
                var cfgQuery = engine.ReportManager.CreateReportQuery(ReportType.EntityConfiguration) as EntityConfigurationQuery;
                if (cfgQuery == null) return areas;

                cfgQuery.EntityTypeFilter.Add(EntityType.Area);
                var result = cfgQuery.Query();
                if (!result.Success || result.Data == null) return areas;

                foreach (System.Data.DataRow row in result.Data.Rows)
                {
                    try
                    {
                        var guid = (Guid)row["Guid"];
                        var area = engine.GetEntity(guid) as Area;
                        if (area != null) areas.Add(area);
                    }
                    catch { /* skip rows we can't resolve */ }
                }
            }
            catch
            {
                // Fall back to whatever the reporting query gave us.
            }
            return areas;
        }

        /// <summary>Reads the cached progress files and returns the AnalogMonitor list directly.</summary>
        private List<AnalogMonitor> LoadMonitorsFromCachedJsonl()
        {
            // Looks in the Personal folder for the progress file and any completed_* files; the
            // progress file is read first, so its record wins when a GUID appears more than once.
            // Only lines starting with "MON|" that have at least 13 pipe-separated fields and a
            // non-empty GUID in field 1 are used. Unparsable values fall back to false, port 0,
            // command port 5500 or a null GUID. No files, no records or any exception all return
            // null.
            try
            {
                var docs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                var paths = new List<string>();
                var p1 = Path.Combine(docs, "LantedorForge_progress.jsonl");
                if (File.Exists(p1)) paths.Add(p1);
                try { paths.AddRange(Directory.GetFiles(docs, "LantedorForge_completed_*.jsonl")); }
                catch { }
                if (paths.Count == 0) return null;

                var seen = new HashSet<Guid>();
                var result = new List<AnalogMonitor>();
                foreach (var path in paths)
                {
                    foreach (var raw in File.ReadAllLines(path))
                    {
                        if (string.IsNullOrWhiteSpace(raw) || !raw.StartsWith("MON|")) continue;
                        var f = raw.Split('|');
                        if (f.Length < 13) continue;
                        if (!Guid.TryParse(f[1], out var g) || g == Guid.Empty) continue;
                        // HashSet.Add returns false for a GUID already seen, so only the first
                        // record for each monitor is kept.
                        if (!seen.Add(g)) continue;

                        result.Add(new AnalogMonitor
                        {
                            Guid = g,
                            Name = Unesc(f[2]),
                            Description = Unesc(f[3]),
                            IsOnline = bool.TryParse(f[4], out var ib) && ib,
                            UdpPort = int.TryParse(f[5], out var ip) ? ip : 0,
                            VideoUnitName = Unesc(f[6]),
                            VideoUnitIpAddress = Unesc(f[7]),
                            VideoUnitMacAddress = Unesc(f[8]),
                            VideoUnitCommandPort = int.TryParse(f[9], out var cp) ? cp : 5500,
                            ConnectedCameraName = Unesc(f[10]),
                            ConnectedEntityGuid = Guid.TryParse(f[11], out var ce) ? (Guid?)ce : null,
                            VideoUnitGuid = Guid.TryParse(f[12], out var vu) ? (Guid?)vu : null
                        });
                    }
                }
                return result.Count > 0 ? result : null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Undoes the field escaping used in the cache lines: "\n" and "\r" become line breaks,
        /// "\p" becomes "|" (so a pipe inside a value does not split the line) and "\\" becomes one
        /// backslash; null or empty input gives an empty string.
        /// </summary>
        private static string Unesc(string s)
        {
            if (string.IsNullOrEmpty(s)) return string.Empty;
            return s.Replace("\\n", "\n")
                    .Replace("\\r", "\r")
                    .Replace("\\p", "|")
                    .Replace("\\\\", "\\");
        }
    }
}
