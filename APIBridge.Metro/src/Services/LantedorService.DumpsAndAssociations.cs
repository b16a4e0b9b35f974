/*
 * Reads configuration through the connected SDK session to rename WF-numbered analog monitors
 * after cameras, export monitors, video units and cameras as JSON, patch blank camera fields in a
 * saved camera export, read or set a camera's first-stream connection type, and show or clear a
 * camera on a monitor. The monitor export builds one JSON string in memory. The video-unit and
 * camera exports append one JSON object per line to a progress file in the user's Personal folder,
 * skip GUIDs already in that file, and rename it with a timestamp once every queried row is
 * present. The fill pass reads the newest completed camera file and writes a new file beside it.
 * The video-unit, camera and fill loops check the session with IsLiveNow, call TryReconnectAsync
 * after a lost session or three consecutive failures, and stop early if reconnecting fails. Every
 * public method catches exceptions; all but GetCameraPrimaryConnectionType report them in a
 * LantedorOperationResult.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Text.Json.Serialization;
using System.Net;
using System.Security;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Lantedor.Sdk;
using Lantedor.Sdk.Entities;
using Lantedor.Sdk.Queries;
using Camera = Lantedor.Sdk.Entities.Camera;
using AnalogMonitor = Lantedor.Sdk.Entities.AnalogMonitor;
using Lantedor.Sdk.Streaming;
using APIBridge.Metro.Models;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace APIBridge.Metro.Services
{
    public partial class LantedorService : IDisposable
    {
        /// <summary>
        /// Pairs each monitor whose cleaned name starts with WF and three digits with the next
        /// camera in query row order, then renames that monitor from the camera name, the WF code
        /// and its UDP port. Pairs are collected in a first loop and applied in a second, so no
        /// monitor is renamed until every pairing is known. Monitors that do not match are only
        /// logged. Matching monitors found after the camera rows run out get no pair.
        /// </summary>
        public async Task<LantedorOperationResult<bool>> PreviewAndAssociateMonitorsEvenlyAsync()
        {
            try
            {
                // Any exception from here on, including one from EnsureConnected, lands in the
                // catch below, which logs it, passes it to SentryReport and returns a failed
                // result instead of rethrowing.
                EnsureConnected();

                _logger.Log(LogLevel.Info, "Starting preview and association of monitors...");

                // Query for Analog Monitors
                EntityConfigurationQuery query = _sdk.ReportManager.CreateReportQuery(ReportType.Configuration) as EntityConfigurationQuery
                    ?? throw new InvalidOperationException("Failed to create queries");

                query.EntityTypeFilter.Add(EntityType.AnalogMonitor);
                query.EntityTypeFilter.Add(EntityType.AnalogMonitor);
                // Query() runs through Task.Run so the blocking report call does not hold the
                // caller's thread. The monitor query completes before the camera query starts.
                QueryCompletedEventArgs result = await Task.Run(() => query.Query());

                // Query for cameras
                EntityConfigurationQuery cameraQuery = _sdk.ReportManager.CreateReportQuery(ReportType.Configuration) as EntityConfigurationQuery;
                // The camera query is built the same way. Its row order decides which camera each
                // matching monitor receives below.
                cameraQuery.EntityTypeFilter.Add(EntityType.Camera);

                QueryCompletedEventArgs cameraResult = await Task.Run(() => cameraQuery.Query());

                // Both queries must succeed and return a table. A failure in either throws, so no
                // monitor is touched when only one of the two lists is available.
                if (result?.Success != true || cameraResult?.Success != true ||
                    result.Data?.Rows == null || cameraResult.Data?.Rows == null)
                {
                    throw new InvalidOperationException("Failed to query monitors or cameras");
                }

                _logger.Log(LogLevel.Info, $"Found {result.Data.Rows.Count} Analog Monitors and {cameraResult.Data.Rows.Count} Cameras");

                // Calculate camera ranges for each monitor group
                int totalMonitors = result.Data.Rows.Count;
                int totalCameras = cameraResult.Data.Rows.Count;
                // With zero monitor rows this integer division throws DivideByZeroException, and
                // the catch turns that into a failed result.
                int camerasPerMonitor = totalCameras / totalMonitors;
                int remainingCameras = totalCameras % totalMonitors;

                // First, associate monitors with cameras based on name positions
                var associations = new List<(Guid MonitorGuid, string OriginalMonitorName, string AssociatedCameraName)>();
                // cameraIndex points at the next unassigned camera row and only moves forward, so
                // no camera row is handed out twice.
                int cameraIndex = 0;

                // Process each monitor to create associations
                foreach (DataRow monitorRow in result.Data.Rows)
                {
                    // Each row's Guid column is cast directly to Guid and resolved through the
                    // SDK. A row whose entity is not an AnalogMonitor is passed over without a log
                    // line.
                    AnalogMonitor? monitor = _sdk.GetEntity((Guid)monitorRow["Guid"]) as AnalogMonitor;
                    if (monitor != null)
                    {
                        // Strips the case-sensitive text "- Analog monitor - N" before matching.
                        // Example: "WF012 Lobby - Analog monitor - 4" loses the suffix and, after
                        // Trim, becomes "WF012 Lobby".
                        string monitorName = Regex.Replace(monitor.Name, @"- Analog monitor - \d+", "").Trim();

                        // Check if the monitor name matches WF followed by three numbers
                        if (Regex.IsMatch(monitorName, @"^WF\d{3}") && cameraIndex < totalCameras)
                        {
                            // Cameras are handed out in query row order, one per matching monitor.
                            // The index advances even when the camera entity fails to load, so a
                            // missing camera leaves only this monitor without an association.
                            Camera? camera = _sdk.GetEntity((Guid)cameraResult.Data.Rows[cameraIndex]["Guid"]) as Camera;
                            cameraIndex++;
                            if (camera != null)
                            {
                                // Store the association
                                associations.Add((
                                    monitor.Guid,
                                    monitorName,
                                    camera.Name
                                ));

                                _logger.Log(LogLevel.Info,
                                    $"Associating: {monitorName} -> {camera.Name}");
                            }
                        }
                        else
                        {
                            // Both cases land in this branch: names that fail the WF pattern, and
                            // WF names reached after every camera row is used. The message names
                            // only the pattern.
                            _logger.Log(LogLevel.Info, $"Skipping: {monitorName} (Does not match WFxxx pattern)");
                        }
                    }
                }

                // Now perform the actual monitor updates
                var updatedMonitors = new List<(string OriginalName, string NewName, string Description)>();

                // Process all monitors in a single pass
                foreach (var association in associations)
                {
                    // The monitor is fetched again by GUID instead of reusing the first loop's
                    // object, so the rename applies to the entity the SDK returns at this point.
                    AnalogMonitor? monitor = _sdk.GetEntity(association.MonitorGuid) as AnalogMonitor;
                    if (monitor != null)
                    {
                        // Remove any existing "Analog Monitor - X" suffix
                        const string pattern = @"- Analog Monitor - \d+\b";

                        // Keep only the WF prefix (if it exists)
                        string baseName = Regex.Replace(association.OriginalMonitorName, @"^(WF\d{3}).*", "$1");

                        // Construct the new name from the camera name, the base name and the UDP port
                        string newName = $"{association.AssociatedCameraName} - {baseName}-{monitor.UdpPort}";

                        // Remove the suffix and any surrounding whitespace
                        newName = Regex.Replace(newName, pattern, "", RegexOptions.IgnoreCase).Trim();

                        // Example: camera "Gate Cam", cleaned name "WF012 Lobby" and UDP port 5004
                        // give "Gate Cam - WF012-5004". The base name is only the WF code and the
                        // port is numeric, so the case-insensitive suffix removal can only alter
                        // text that came from the camera name. The description records the current
                        // name and the local time of the run.
                        string description = $"{monitor.Name} - {DateTime.Now}";

                        // A monitor that already carries the target name is left alone and keeps
                        // its old description, so running the method again produces no further
                        // updates.
                        if (monitor.Name != newName)
                        {
                            // The old name is captured before the assignments below overwrite
                            // monitor.Name; it is needed for the update list and the log line.
                            string originalName = monitor.Name;
                            monitor.Description = description;
                            monitor.Name = newName;

                            updatedMonitors.Add((originalName, newName, description));

                            _logger.Log(LogLevel.Info,
                                $"Updated monitor: Original='{originalName}', New='{newName}'");
                        }
                    }
                }

                // The count covers only monitors whose name actually changed, not every pair that
                // was found.
                _logger.Log(LogLevel.Info, $"Successfully processed {updatedMonitors.Count} monitor name updates");
                //Security Center does not allow associative editing of monitors and PTZ devices.
                _logger.Log(LogLevel.Warning, $"Note: This updates monitor names only. Actual camera-to-monitor video routing must be configured in Security Center Config Tool.");

                // Success and Data true are returned even when no monitor was renamed, for example
                // when no name matched the WF pattern.
                return new LantedorOperationResult<bool>
                {
                    Success = true,
                    Data = true,
                    Message = $"Successfully processed {updatedMonitors.Count} monitor name updates. Video routing must be configured manually.",
                    OperationType = LantedorOperationType.MonitorAssociation
                };
            }
            catch (Exception ex)
            {
                // Renames already assigned before the exception stay as assigned. The result
                // carries the exception and Data false.
                string errorMessage = $"Error during monitor association: {ex.Message}";
                _logger.Log(LogLevel.Error, errorMessage);
                SentryReport.Capture(ex);
                return new LantedorOperationResult<bool>
                {
                    Success = false,
                    Data = false,
                    Message = errorMessage,
                    Exception = ex,
                    OperationType = LantedorOperationType.MonitorAssociation
                };
            }
        }

        /// <summary>
        /// Builds an indented JSON array with one entry per analog monitor. Camera and first-stream
        /// details are added when a camera's name equals the monitor name after
        /// StripMonitorDecorationsForLookup. The finished string is returned in Data and nothing is
        /// written to disk.
        /// </summary>
        public async Task<LantedorOperationResult<string>> DumpAllAnalogMonitorsToJsonAsync()
        {
            try
            {
                EnsureConnected();

                // The whole export, including the camera lookup and stream probing, runs in one
                // Task.Run body. An exception anywhere inside aborts the dump and is returned as a
                // failure with no partial JSON.
                string json = await Task.Run(() =>
                {
                    // Monitors are copied to an array first so the projection below works on a
                    // fixed list. OfType drops entities of other types.
                    AnalogMonitor[] monitorsSnapshot = _sdk.GetEntities(EntityType.AnalogMonitor)
                        .OfType<AnalogMonitor>().ToArray();

                    // The lookup is keyed by camera name, ignoring case. When two cameras share a
                    // name, the one later in ConfigurationData.Cameras wins because the indexer
                    // overwrites. Cameras with blank names, or whose lookup throws, are left out,
                    // so a monitor whose stripped name matches only those stays unconfigured.
                    Guid[] cameraGuids = _sdk.ConfigurationData.Cameras;
                    Dictionary<string, Camera?> cameraByName = new(StringComparer.OrdinalIgnoreCase);
                    foreach (Guid cGuid in cameraGuids)
                    {
                        try
                        {
                            Camera? cam = _sdk.GetEntity(cGuid) as Camera;
                            if (cam != null && !string.IsNullOrWhiteSpace(cam.Name))
                                cameraByName[cam.Name] = cam;
                        }
                        catch { /* skip */ }
                    }

                    // Shared by every iteration of the Select below. It is decided from the first
                    // matched stream that reaches the check and then reused for all later
                    // monitors, so that one stream's supported types drive the preference for
                    // every camera. It stays null only until that first decision.
                    StreamConnectionType? targetConnType = null;

                    AnalogMonitorTable[] rows = monitorsSnapshot.Select(monitor =>
                    {
                        AnalogMonitorTable row = new()
                        {
                            Guid = monitor.Guid.ToString(),
                            MonitorName = monitor.Name ?? "",
                            Description = monitor.Description ?? "",
                            UdpPort = monitor.UdpPort,
                            MulticastAddress = monitor.MulticastAddress ?? "",
                            VideoSignal = monitor.VideoSignal.ToString(),
                            CallSign = monitor.CallSign.ToString(),
                            DisplayLabel = monitor.DisplayLabel ?? "",
                            RoleState = monitor.RoleState.ToString(),
                            IsOnline = monitor.RoleState == RoleState.Online,
                            VideoLayout = monitor.DisplayKind.ToString()
                        };

                        // The stripped monitor name must equal a camera name, ignoring case, for
                        // the monitor to count as configured. Nothing else links a monitor to a
                        // camera here.
                        string viaName = StripMonitorDecorationsForLookup(monitor.Name);
                        Camera? matched = cameraByName.TryGetValue(viaName, out Camera? cam) ? cam : null;

                        if (matched != null)
                        {
                            // IsConfigured is set only in this branch. A monitor without a name
                            // match is serialized with IsConfigured false and null camera and
                            // stream fields.
                            row.IsConfigured = true;
                            row.MonitorCameraGUID = matched.Guid.ToString();
                            row.CameraName      = matched.Name;
                            row.StreamName      = matched.Name;
                            row.IPAddress       = matched.IPAddress.ToString();
                            row.CameraModel     = matched.Model ?? "N/A";
                            row.CameraVendor    = matched.Vendor ?? "N/A";
                            row.CameraIsOnline  = matched.IsOnline;

                            // Only the first GUID in the camera's Streams list is used. Other
                            // streams never contribute to the row.
                            VideoStream? bestStream = null;
                            ReadOnlyCollection<Guid>? streamGuids = matched.Streams;
                            if (streamGuids != null && streamGuids.Count > 0)
                            {
                                bestStream = _sdk.GetEntity(streamGuids[0]) as VideoStream;
                            }

                            if (bestStream != null)
                            {
                                if (targetConnType == null)
                                {
                                    try
                                    {
                                        // Preference order is ViewOnly, RecordingOnly, LanOnly,
                                        // WanOnly, MobileLan, then MobileWan, each tested as a
                                        // full bit match against the supported flags. Example:
                                        // supported = LanOnly | WanOnly picks LanOnly. No match,
                                        // or a throw while reading the flags, sets None. None is
                                        // non-null, so it also stops later monitors from choosing
                                        // again.
                                        StreamConnectionType supported = bestStream.SupportedConnectionTypes;

                                        if ((supported & StreamConnectionType.ViewOnly) == StreamConnectionType.ViewOnly)
                                            targetConnType = StreamConnectionType.ViewOnly;
                                        else if ((supported & StreamConnectionType.RecordingOnly) == StreamConnectionType.RecordingOnly)
                                            targetConnType = StreamConnectionType.RecordingOnly;
                                        else if ((supported & StreamConnectionType.LanOnly) == StreamConnectionType.LanOnly)
                                            targetConnType = StreamConnectionType.LanOnly;
                                        else if ((supported & StreamConnectionType.WanOnly) == StreamConnectionType.WanOnly)
                                            targetConnType = StreamConnectionType.WanOnly;
                                        else if ((supported & StreamConnectionType.MobileLan) == StreamConnectionType.MobileLan)
                                            targetConnType = StreamConnectionType.MobileLan;
                                        else if ((supported & StreamConnectionType.MobileWan) == StreamConnectionType.MobileWan)
                                            targetConnType = StreamConnectionType.MobileWan;
                                        else
                                            targetConnType = StreamConnectionType.None;
                                    }
                                    catch
                                    {
                                        targetConnType = StreamConnectionType.None;
                                    }
                                }

                                // Records whether the preference was applied before RefreshPath.
                                // When it was not, the same preference is set after the row is
                                // filled, at the end of this block.
                                bool usedPreferredSwap = false;
                                try
                                {
                                    // The preference is written before the refresh only when the
                                    // stream reports IsPathChangeable. Any exception from the
                                    // check or the setter is ignored, so one stream cannot stop
                                    // the dump.
                                    if (bestStream.IsPathChangeable)
                                    {
                                        if (targetConnType != null)
                                        {
                                            bestStream.PreferredConnectionType = targetConnType.Value;
                                            usedPreferredSwap = true;
                                        }
                                    }
                                }
                                catch { /* swallow — non-blocking */ }
                                // Refreshed before the StreamPath properties are read, so they
                                // reflect the preference set just above when one was set.
                                bestStream.RefreshPath();

                                // Order matters because the first qualifying path wins: the
                                // recording path comes first, then the default path, LAN, WAN and
                                // the two mobile paths.
                                StreamPath?[] allPaths = { bestStream.StreamPathRecording, bestStream.StreamPathDefault, bestStream.StreamPathLan, bestStream.StreamPathWan, bestStream.StreamPathMobileLan, bestStream.StreamPathMobileWan };

                                // A path qualifies when its IP text equals the camera's IP text,
                                // ignoring case. A ViewOnly target also needs an RTSP transport
                                // and a RecordingOnly target needs Archiver; other targets need
                                // only the IP. If no path qualifies, the first non-null path is
                                // used anyway.
                                StreamPath? dedicatedPath = allPaths.Where(p => p != null).FirstOrDefault(path =>
                                {
                                    bool sameIp = string.Equals(
                                        path!.IPAddress.ToString(),
                                        matched.IPAddress.ToString(),
                                        StringComparison.OrdinalIgnoreCase);

                                    bool proto = true;
                                    if (targetConnType == StreamConnectionType.ViewOnly)
                                        proto = string.Equals(path!.PreferredTransportType, "RTSP", StringComparison.OrdinalIgnoreCase);
                                    else if (targetConnType == StreamConnectionType.RecordingOnly)
                                        proto = string.Equals(path!.PreferredTransportType, "Archiver", StringComparison.OrdinalIgnoreCase);

                                    return sameIp && proto;
                                }) ?? allPaths.FirstOrDefault(p => p != null)!;

                                // Reached only when all six paths are null. The row keeps its
                                // monitor and camera fields but gets no stream fields.
                                if (dedicatedPath == null) return row;

                                // The RTSP URL is built from the chosen path with the camera's own
                                // IP address, whichever path was picked.
                                Uri rtspUri = dedicatedPath!.BuildUrl(matched.IPAddress, MediaBrokerProtocol.RTSP);

                                row.MediaUriRTSP          = rtspUri.ToString();
                                row.StreamType            = dedicatedPath.PreferredTransportType ?? "Unknown";
                                row.VideoCodec            = bestStream.VideoCodecName ?? "Unknown";
                                row.AudioCodec            = bestStream.AudioCodecName ?? "None";
                                row.ArchiveCodec          = bestStream.ArchiveCodecName ?? "Unknown";
                                row.Resolution            = bestStream.Resolution;
                                double rawFrameRate       = bestStream.FrameRate;
                                // Rounded to three places and formatted with three decimals using
                                // the current culture's decimal separator. Example: 29.97002997
                                // becomes "29.970 fps".
                                row.FrameRate             = Math.Round(rawFrameRate, 3).ToString("f3") + " fps";
                                row.MultipleSimultaneousStreams = bestStream.SupportsMultipleSimultaneousStreams;
                                // Taken from the stream's own Camera link and empty when that link
                                // is null, so it can differ from MonitorCameraGUID.
                                row.StreamCameraGUID      = bestStream.Camera?.Guid.ToString() ?? "";
                                row.StreamResourceGUID    = bestStream.Guid.ToString();
                                // StreamAccessibility is set to the fixed text "Live" whatever the
                                // stream reports.
                                row.StreamAccessibility   = "Live";
                                row.StreamConnection      = bestStream.ConnectionType.ToString();

                                // ViewOnly is keyed to StreamPathDefault, so in the two lists
                                // built next the default path stands for view-only.
                                Dictionary<StreamConnectionType, StreamPath?> pathMap =
                                    new()
                                    {
                                        { StreamConnectionType.RecordingOnly, bestStream.StreamPathRecording },
                                        { StreamConnectionType.ViewOnly, bestStream.StreamPathDefault },
                                        { StreamConnectionType.LanOnly, bestStream.StreamPathLan },
                                        { StreamConnectionType.WanOnly, bestStream.StreamPathWan },
                                        { StreamConnectionType.MobileLan, bestStream.StreamPathMobileLan },
                                        { StreamConnectionType.MobileWan, bestStream.StreamPathMobileWan }
                                    };

                                // Lists the names of connection types whose path is non-null.
                                row.SupportedConnectionMethods = pathMap
                                    .Where(kvp => kvp.Value != null)
                                    .Select(kvp => kvp.Key.ToString())
                                    .ToArray();

                                // Holds the same set of types as SupportedConnectionMethods, but
                                // in the order Enum.GetValues returns them, sorted by underlying
                                // value. Distinct drops repeated names.
                                row.CameraConnectionTypes = Enum.GetValues(typeof(StreamConnectionType))
                                    .Cast<StreamConnectionType>()
                                    .Where(st => pathMap.TryGetValue(st, out var p) && p != null)
                                    .Select(st => st.ToString())
                                    .Distinct()
                                    .ToArray();

                                // Both assignments reuse the same array instances, so the stream
                                // and recording lists in the output repeat the two lists above
                                // rather than coming from separate lookups.
                                row.StreamSupportedConnectionTypes   = row.SupportedConnectionMethods;
                                row.RecordingSupportedConnectionTypes = row.CameraConnectionTypes;

                                // For streams whose preference was not set before the refresh, it
                                // is set now and the path refreshed again, after the row was
                                // already filled from the earlier paths. A failing setter is
                                // ignored, but RefreshPath still runs.
                                if (!usedPreferredSwap && targetConnType != null)
                                {
                                    try { bestStream.PreferredConnectionType = targetConnType.Value; } catch { /* swallow */ }
                                    bestStream.RefreshPath();
                                }
                            }
                        }
                        return row;
                    }).ToArray();

                    // Projects each row into MonitorDumpEntry. Monitor fields fall back to empty
                    // strings, camera and stream fields stay null for unmatched monitors, and the
                    // four connection-type arrays fall back to empty arrays. ConfiguredViaName
                    // repeats the stripped lookup key, and only for configured rows.
                    System.Collections.Generic.List<MonitorDumpEntry> enriched = rows.Select(r => new MonitorDumpEntry
                    {
                        Guid = r.Guid,
                        MonitorName = r.MonitorName ?? "",
                        Description = r.Description ?? "",
                        UdpPort = r.UdpPort,
                        MulticastAddress = r.MulticastAddress ?? "",
                        VideoSignal = r.VideoSignal ?? "",
                        CallSign = r.CallSign ?? "",
                        DisplayLabel = r.DisplayLabel ?? "",
                        RoleState = r.RoleState ?? "",
                        IsOnline = r.IsOnline,

                        VideoLayout = r.VideoLayout ?? null,
                        CameraName = r.CameraName ?? null,
                        StreamName = r.StreamName ?? null,
                        IPAddress = r.IPAddress ?? null,
                        CameraModel = r.CameraModel ?? null,
                        CameraVendor = r.CameraVendor ?? null,
                        MediaUriRTSP = r.MediaUriRTSP ?? null,
                        StreamType = r.StreamType ?? null,
                        VideoCodec = r.VideoCodec ?? null,
                        AudioCodec = r.AudioCodec ?? null,
                        ArchiveCodec = r.ArchiveCodec ?? null,
                        Resolution = r.Resolution ?? null,
                        FrameRate = r.FrameRate ?? null,
                        MultipleSimultaneousStreams = r.MultipleSimultaneousStreams,
                        StreamCameraGUID = r.StreamCameraGUID ?? null,
                        StreamResourceGUID = r.StreamResourceGUID ?? null,
                        StreamAccessibility = r.StreamAccessibility ?? null,
                        StreamConnection = r.StreamConnection ?? null,
                        SupportedConnectionMethods = r.SupportedConnectionMethods ?? Array.Empty<string>(),
                        CameraConnectionTypes = r.CameraConnectionTypes ?? Array.Empty<string>(),
                        StreamSupportedConnectionTypes = r.StreamSupportedConnectionTypes ?? Array.Empty<string>(),
                        RecordingSupportedConnectionTypes = r.RecordingSupportedConnectionTypes ?? Array.Empty<string>(),

                        MonitorCameraGUID = r.MonitorCameraGUID ?? null,
                        CameraIsOnline = r.CameraIsOnline,
                        IsConfigured = r.IsConfigured,
                        ConfiguredViaName = r.IsConfigured ? StripMonitorDecorationsForLookup(r.MonitorName) : null
                    }).ToList();

                    // Serialized with indentation, with relaxed escaping so non-ASCII and
                    // HTML-sensitive characters are written as they are, and with enums written as
                    // their names.
                    return System.Text.Json.JsonSerializer.Serialize(enriched, new System.Text.Json.JsonSerializerOptions
                    {
                        WriteIndented = true,
                        Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,

                        Converters = { new JsonStringEnumConverter() }
                    });
                });

                _logger.Log(LogLevel.Info, "AnalogMonitor enriched dump ready.");
                return new LantedorOperationResult<string>
                {
                    Success = true,
                    Data = json,
                    Message = "AnalogMonitor enriched dump ready.",
                    OperationType = LantedorOperationType.Query
                };
            }
            catch (Exception ex)
            {
                // On failure Data is empty and Message holds only the exception text. Unlike the
                // monitor rename, nothing is sent to SentryReport here.
                _logger.Log(LogLevel.Error, $"AnalogMonitor enriched dump failed: {ex.Message}");
                return new LantedorOperationResult<string>
                {
                    Success = false,
                    Data = "",
                    Message = ex.Message,
                    Exception = ex,
                    OperationType = LantedorOperationType.Query
                };
            }
        }

        /// <summary>
        /// Appends one JSON line per video unit to VideoUnits_dump_progress.jsonl in the Personal
        /// folder and resumes across calls: GUIDs already in the file are skipped, so each call
        /// continues an interrupted dump. Once every queried row is in the file, the file is
        /// renamed with a timestamp and that path is returned in Data. Otherwise the progress path
        /// is returned and the message says PARTIAL.
        /// </summary>
        public async Task<LantedorOperationResult<string>> DumpAllVideoUnitsToJsonAsync()
        {
            // startTime feeds both the query-time log line and the elapsed figure in the summary.
            DateTime startTime = DateTime.Now;

            try
            {
                EnsureConnected();

                string docs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // Every call uses this one fixed file name. After a completed run renames the
                // file, the next call starts a fresh one.
                string progressPath = Path.Combine(docs, "VideoUnits_dump_progress.jsonl");

                var done = new HashSet<Guid>();
                if (File.Exists(progressPath))
                {
                    try
                    {
                        // Each line is scanned for the literal text "guid":" without JSON parsing;
                        // 8 is the length of that marker. Example: in {"guid":"X",...} the marker
                        // starts at 1, so the GUID text starts at 9 and runs to the next quote.
                        // Lines without the marker, or with an unparseable GUID, are ignored.
                        foreach (string line in File.ReadAllLines(progressPath))
                        {
                            if (string.IsNullOrWhiteSpace(line)) continue;
                            int keyIdx = line.IndexOf("\"guid\":\"", StringComparison.Ordinal);
                            if (keyIdx < 0) continue;
                            int start = keyIdx + 8;
                            int end = line.IndexOf('"', start);
                            if (end < 0) continue;
                            if (Guid.TryParse(line.Substring(start, end - start), out Guid g))
                                done.Add(g);
                        }
                        _logger.Log(LogLevel.Info, $"[VU-DUMP] Resume: {done.Count} guids already in {progressPath}");
                    }
                    catch (Exception exRead)
                    {
                        _logger.Log(LogLevel.Warning, $"[VU-DUMP] Could not parse existing progress: {exRead.Message}");
                    }
                }

                _logger.Log(LogLevel.Info, $"[VU-DUMP] Starting VideoUnit dump -> {progressPath} (already done: {done.Count})");

                EntityConfigurationQuery query = _sdk.ReportManager.CreateReportQuery(ReportType.Configuration) as EntityConfigurationQuery
                    ?? throw new InvalidOperationException("Failed to create query");
                // The query is limited to video units through both EntityTypeFilter and
                // EntityTypes.
                query.EntityTypeFilter.Add(EntityType.VideoUnit);
                query.EntityTypes.Add(EntityType.VideoUnit);
                // ConfigureAwait(false) lets the rest of the method continue on a pool thread
                // after the query.
                QueryCompletedEventArgs result = await Task.Run(() => query.Query()).ConfigureAwait(false);

                // A missing table counts as zero rows. The "To process" figure can go negative
                // when the file holds GUIDs the query no longer returns.
                int total = result.Data?.Rows?.Count ?? 0;
                _logger.Log(LogLevel.Info, $"[VU-DUMP] Query returned {total} rows in {(DateTime.Now - startTime).TotalMilliseconds:F0}ms. To process: {total - done.Count}.");

                // A failed query is reported as a failure; an empty result as Success with the
                // progress path.
                if (!result.Success || total == 0)
                {
                    return new LantedorOperationResult<string>
                    {
                        Success = result.Success,
                        Data = progressPath,
                        Message = result.Success ? "Query returned 0 rows." : "Entity configuration query failed.",
                        OperationType = LantedorOperationType.Query
                    };
                }

                // These counters feed the summary. added counts lines written this run and skipped
                // counts units already in the file. nullCount counts GetEntity nulls. errors
                // counts bad Guid cells, entities of other types and exceptions.
                int added = 0, skipped = 0, nullCount = 0, errors = 0;
                int reconnects = 0;
                // consecutiveNulls resets on any non-null entity or successful reconnect. Three
                // nulls in a row trigger a reconnect before the next lookup.
                int consecutiveNulls = 0;

                // Opened in append mode so earlier lines stay in place. The writer is disposed
                // before the completion check, so the file is closed when the rename below runs.
                using (var sw = new StreamWriter(progressPath, append: true))
                {
                    int rowIdx = 0;
                    foreach (DataRow r in result.Data.Rows)
                    {
                        rowIdx++;
                        Guid g;
                        // A row whose Guid cell cannot be cast counts as an error and is never
                        // written. While such a row exists, skipped plus added stays below total
                        // and the dump never reaches complete.
                        try { g = (Guid)r["Guid"]; }
                        catch { errors++; continue; }

                        // Units already in the progress file are counted as skipped without any
                        // SDK call.
                        if (done.Contains(g)) { skipped++; continue; }

                        
                        // Session liveness is checked before every unprocessed row. A failed
                        // reconnect breaks out of the loop and leaves the file partial for the
                        // next call.
                        if (!IsLiveNow())
                        {
                            _logger.Log(LogLevel.Warning, $"[VU-DUMP] Session lost at row {rowIdx}/{total}. Reconnecting...");
                            if (await TryReconnectAsync())
                            {
                                reconnects++;
                                consecutiveNulls = 0; // session is once again live
                            }
                            else
                            {
                                _logger.Log(LogLevel.Error, $"[VU-DUMP] Reconnect failed - stopping (added={added}).");
                                break;
                            }
                        }

                        // Example: rows 10, 11 and 12 all return null, so at row 13 the loop
                        // reconnects before calling GetEntity. The null rows are not retried in
                        // this run; their GUIDs never entered done, so a later call picks them up.
                        if (consecutiveNulls >= 3)
                        {
                            _logger.Log(LogLevel.Warning, $"[VU-DUMP] {consecutiveNulls} consecutive nulls at row {rowIdx}/{total}. Reconnecting...");
                            if (await TryReconnectAsync())
                            {
                                reconnects++;
                                consecutiveNulls = 0;
                            }
                            else
                            {
                                _logger.Log(LogLevel.Error, $"[VU-DUMP] Reconnect failed - stopping (added={added}).");
                                break;
                            }
                        }

                        try
                        {
                            Entity? e = _sdk.GetEntity(g);
                            if (e == null) { nullCount++; consecutiveNulls++; continue; }
                            consecutiveNulls = 0;

                            var vu = e as VideoUnit;
                            // An entity of another type counts as an error and is not written.
                            if (vu == null) { errors++; continue; }

                            // Each property read is wrapped, so one throwing getter yields an
                            // empty string, false or zero instead of losing the whole unit.
                            string name = SafeStr(() => vu.Name);
                            string desc = SafeStr(() => vu.Description);
                            bool online = SafeBool(() => vu.IsOnline);
                            string ip = SafeStr(() => vu.IPAddress);
                            string mac = SafeStr(() => vu.MacAddress);
                            int cmdPort = SafeInt(() => vu.CommandPort);

                            string mfr = GetSdkProperty(vu, "Manufacturer");
                            string mdl = GetSdkProperty(vu, "ProductType", "Model", "DeviceType");
                            string fw = GetSdkProperty(vu, "FirmwareVersion");
                            string hw = GetSdkProperty(vu, "HardwareVersion");
                            string serial = GetSdkProperty(vu, "SerialNumber");
                            string state = SafeStr(() => vu.State.ToString());
                            // isRunning is derived from the state text, so a state read that threw
                            // and gave an empty string reads as not running.
                            bool isRunning = string.Equals(state, "Running", StringComparison.OrdinalIgnoreCase);
                            string lat = SafeStr(() => vu.Latitude);
                            string lon = SafeStr(() => vu.Longitude);
                            string tz = GetSdkProperty(vu, "TimeZone");

                            // A throw or a null collection gives a count of zero.
                            int cameraCount = 0; try { cameraCount = vu.Cameras?.Count ?? 0; } catch { }
                            int monitorCount = 0; try { monitorCount = vu.AnalogMonitors?.Count ?? 0; } catch { }

                            // The line is built by hand, with JsonEscape for string values. The
                            // guid key comes first, so the resume scan, which takes the first
                            // marker on the line, and the fill pass both find it. The trailing
                            // newline keeps each unit on exactly one line.
                            var sb = new System.Text.StringBuilder();
                            sb.Append('{');
                            sb.Append($"\"guid\":\"{g}\",");
                            sb.Append("\"name\":" + JsonEscape(name) + ",");
                            sb.Append("\"description\":" + JsonEscape(desc) + ",");
                            sb.Append("\"isOnline\":" + (online ? "true" : "false") + ",");
                            sb.Append("\"ipAddress\":" + JsonEscape(ip) + ",");
                            sb.Append("\"macAddress\":" + JsonEscape(mac) + ",");
                            sb.Append($"\"commandPort\":{cmdPort},");
                            sb.Append("\"manufacturer\":" + JsonEscape(mfr) + ",");
                            sb.Append("\"model\":" + JsonEscape(mdl) + ",");
                            sb.Append("\"firmwareVersion\":" + JsonEscape(fw) + ",");
                            sb.Append("\"hardwareVersion\":" + JsonEscape(hw) + ",");
                            sb.Append("\"serialNumber\":" + JsonEscape(serial) + ",");
                            sb.Append("\"runningState\":" + JsonEscape(state) + ",");
                            sb.Append("\"isRunning\":" + (isRunning ? "true" : "false") + ",");
                            sb.Append("\"latitude\":" + JsonEscape(lat) + ",");
                            sb.Append("\"longitude\":" + JsonEscape(lon) + ",");
                            sb.Append("\"timeZone\":" + JsonEscape(tz) + ",");
                            sb.Append($"\"cameraCount\":{cameraCount},");
                            sb.Append($"\"monitorCount\":{monitorCount}");
                            sb.Append("}\n");

                            // Flushed after every line, so an interruption still leaves each
                            // completed unit in the file for the next resume.
                            sw.Write(sb.ToString());
                            sw.Flush();

                            // Adding to done keeps done.Count in step with the total shown in the
                            // summary.
                            done.Add(g);
                            added++;

                            _logger.Log(LogLevel.Info, $"[VU-DUMP] {rowIdx}/{total}  ip={ip}  mac={mac}  name={name}");
                        }
                        catch (Exception ex)
                        {
                            // An exception counts as an error, and the unit is retried only by a
                            // later call. A reconnect is tried only when the session is no longer
                            // live, and a failed reconnect ends the loop. consecutiveNulls is left
                            // unchanged.
                            errors++;
                            if (!IsLiveNow())
                            {
                                if (!await TryReconnectAsync())
                                    break;
                                reconnects++;
                            }
                        }
                    }
                }

                double elapsed = (DateTime.Now - startTime).TotalMilliseconds;
                // The dump counts as complete once every row of the current query is in the file,
                // whichever run wrote it; GUIDs of units removed since do not count.
                bool isComplete = skipped + added >= total;
                string finalPath = progressPath;

                // If File.Move fails for any reason, such as a file with the timestamped name
                // already existing, a warning is logged and Data still points at the progress
                // file.
                if (isComplete)
                {
                    string finalNamed = Path.Combine(docs,
                        $"VideoUnits_dump_completed_{DateTime.Now:yyyyMMdd_HHmmss}.jsonl");
                    try
                    {
                        File.Move(progressPath, finalNamed);
                        finalPath = finalNamed;
                    }
                    catch (Exception exRename)
                    {
                        _logger.Log(LogLevel.Warning, $"[VU-DUMP] Rename failed: {exRename.Message}");
                    }
                }

                // done.Count includes every GUID read from the file as well as this run's, so it
                // can exceed the query total when the file holds units the query no longer
                // returns.
                string summary =
                    $"This run +{added}, skipped {skipped}, total {done.Count}/{total}. " +
                    $"nulls={nullCount}, errors={errors}, reconnects={reconnects}. " +
                    $"{(isComplete ? "DONE" : "PARTIAL - re-click to resume")}. Elapsed {elapsed:F0}ms.";
                _logger.Log(isComplete ? LogLevel.Success : LogLevel.Warning,
                    $"[VU-DUMP] {(isComplete ? "COMPLETE" : "PAUSED")}: {summary}");

                // Success is true for a partial dump as well. Callers tell the two states apart by
                // the message and by whether Data names the progress file or the completed file.
                return new LantedorOperationResult<string>
                {
                    Success = true,
                    Data = finalPath,
                    Message = summary,
                    OperationType = LantedorOperationType.Query
                };
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevel.Error, $"[VU-DUMP] Failed: {ex.Message}");
                return new LantedorOperationResult<string>
                {
                    Success = false,
                    Data = "",
                    Message = ex.Message,
                    Exception = ex,
                    OperationType = LantedorOperationType.Query
                };
            }
        }

        /// <summary>
        /// Uses the same resumable one-line-per-entity scheme as the video-unit dump, with
        /// Cameras_dump_progress.jsonl and a [CAM-DUMP] log prefix. Each line holds camera fields,
        /// whatever ExtractCameraKindFlags contributes, the first stream's signal and preferred
        /// connection types, and the list of stream GUIDs.
        /// </summary>
        public async Task<LantedorOperationResult<string>> DumpAllCamerasToJsonAsync()
        {
            DateTime startTime = DateTime.Now;

            try
            {
                EnsureConnected();

                // Same Personal folder as the video-unit dump, but a separate progress file name,
                // so the two dumps resume independently.
                string docs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                string progressPath = Path.Combine(docs, "Cameras_dump_progress.jsonl");

                var done = new HashSet<Guid>();
                if (File.Exists(progressPath))
                {
                    try
                    {
                        // Same GUID scan as the video-unit dump: the text after the 8-character
                        // marker up to the next quote, parsed as a GUID.
                        foreach (string line in File.ReadAllLines(progressPath))
                        {
                            if (string.IsNullOrWhiteSpace(line)) continue;
                            int keyIdx = line.IndexOf("\"guid\":\"", StringComparison.Ordinal);
                            if (keyIdx < 0) continue;
                            int start = keyIdx + 8;
                            int end = line.IndexOf('"', start);
                            if (end < 0) continue;
                            if (Guid.TryParse(line.Substring(start, end - start), out Guid g))
                                done.Add(g);
                        }
                        _logger.Log(LogLevel.Info, $"[CAM-DUMP] Resume: {done.Count} guids already in {progressPath}");
                    }
                    catch (Exception exRead)
                    {
                        _logger.Log(LogLevel.Warning, $"[CAM-DUMP] Could not parse existing progress: {exRead.Message}");
                    }
                }

                _logger.Log(LogLevel.Info, $"[CAM-DUMP] Starting Camera dump -> {progressPath} (already done: {done.Count})");

                EntityConfigurationQuery query = _sdk.ReportManager.CreateReportQuery(ReportType.Configuration) as EntityConfigurationQuery
                    ?? throw new InvalidOperationException("Failed to create query");
                query.EntityTypeFilter.Add(EntityType.Camera);
                query.EntityTypes.Add(EntityType.Camera);

                QueryCompletedEventArgs result = await Task.Run(() => query.Query()).ConfigureAwait(false);

                int total = result.Data?.Rows?.Count ?? 0;
                _logger.Log(LogLevel.Info, $"[CAM-DUMP] Query returned {total} rows in {(DateTime.Now - startTime).TotalMilliseconds:F0}ms. To process: {total - done.Count}.");

                // As in the video-unit dump, a failed query returns Success false and an empty
                // result returns Success true; both point Data at the progress path.
                if (!result.Success || total == 0)
                {
                    return new LantedorOperationResult<string>
                    {
                        Success = result.Success,
                        Data = progressPath,
                        Message = result.Success ? "Query returned 0 rows." : "Entity configuration query failed.",
                        OperationType = LantedorOperationType.Query
                    };
                }

                int added = 0, skipped = 0, nullCount = 0, errors = 0;
                int reconnects = 0;
                int consecutiveNulls = 0;

                // This loop writes without a per-line Flush. Lines reach the file as the writer's
                // buffer fills, and the rest arrive when the writer is disposed at the end of the
                // block.
                using (var sw = new StreamWriter(progressPath, append: true))
                {
                    int rowIdx = 0;
                    foreach (DataRow r in result.Data.Rows)
                    {
                        rowIdx++;
                        Guid g;
                        try { g = (Guid)r["Guid"]; }
                        catch { errors++; continue; }

                        if (done.Contains(g)) { skipped++; continue; }

                        if (!IsLiveNow())
                        {
                            _logger.Log(LogLevel.Warning, $"[CAM-DUMP] Session lost at row {rowIdx}/{total}. Reconnecting...");
                            if (await TryReconnectAsync().ConfigureAwait(false))
                            {
                                reconnects++;
                                consecutiveNulls = 0;
                            }
                            else
                            {
                                _logger.Log(LogLevel.Error, $"[CAM-DUMP] Reconnect failed - stopping (added={added}).");
                                break;
                            }
                        }

                        // Three null lookups in a row trigger a reconnect before the next
                        // GetEntity; a successful reconnect clears the count.
                        if (consecutiveNulls >= 3)
                        {
                            _logger.Log(LogLevel.Warning, $"[CAM-DUMP] {consecutiveNulls} consecutive nulls at row {rowIdx}/{total}. Reconnecting...");
                            if (await TryReconnectAsync().ConfigureAwait(false))
                            {
                                reconnects++;
                                consecutiveNulls = 0;
                            }
                            else
                            {
                                _logger.Log(LogLevel.Error, $"[CAM-DUMP] Reconnect failed - stopping (added={added}).");
                                break;
                            }
                        }

                        try
                        {
                            Entity? e = _sdk.GetEntity(g);
                            // Null lookups are neither written nor added to done, so a later call
                            // retries them.
                            if (e == null) { nullCount++; consecutiveNulls++; continue; }
                            consecutiveNulls = 0;

                            var cam = e as Camera;
                            if (cam == null) { errors++; continue; }

                            // Wrapped reads turn getter exceptions into empty strings, zero or
                            // false.
                            string name = SafeStr(() => cam.Name);
                            string desc = SafeStr(() => cam.Description);
                            string state = SafeStr(() => cam.State.ToString());
                            string res = SafeStr(() => cam.Resolution);
                            string audio = SafeStr(() => cam.AudioAutoPlayback.ToString());
                            int streamIdx = SafeInt(() => cam.StreamIndex);
                            bool motion = SafeBool(() => cam.MotionDetection);
                            int loss = SafeInt(() => cam.AllowedVideoLoss);
                            bool ptz = SafeBool(() => cam.IsPTZ);
                            bool fisheye = SafeBool(() => cam.IsFishEye);
                            string fov = SafeStr(() => cam.FieldOfView.ToString());
                            bool mirror = SafeBool(() => cam.VerticalMirroring);
                            string lat = SafeStr(() => cam.Latitude);
                            string lon = SafeStr(() => cam.Longitude);

                            Guid camGuid = g;
                            // Whatever kindBag appends to sb lands between the longitude and
                            // unitGUID fields.
                            var kindBag = ExtractCameraKindFlags(cam, camGuid);

                            var sb = new System.Text.StringBuilder();
                            sb.Append('{');
                            sb.Append($"\"guid\":\"{g}\",");
                            sb.Append("\"name\":" + JsonEscape(name) + ",");
                            sb.Append("\"description\":" + JsonEscape(desc) + ",");
                            sb.Append("\"state\":" + JsonEscape(state) + ",");
                            sb.Append("\"resolution\":" + JsonEscape(res) + ",");
                            sb.Append("\"audioAutoPlayback\":" + JsonEscape(audio) + ",");
                            sb.Append($"\"streamIndex\":{streamIdx},");
                            sb.Append("\"motionDetection\":" + (motion ? "true" : "false") + ",");
                            sb.Append($"\"allowedVideoLoss\":{loss},");
                            sb.Append("\"isPTZ\":" + (ptz ? "true" : "false") + ",");
                            sb.Append("\"isFishEye\":" + (fisheye ? "true" : "false") + ",");
                            sb.Append("\"fieldOfView\":" + JsonEscape(fov) + ",");
                            sb.Append("\"verticalMirroring\":" + (mirror ? "true" : "false") + ",");
                            sb.Append("\"latitude\":" + JsonEscape(lat) + ",");
                            sb.Append("\"longitude\":" + JsonEscape(lon) + ",");

                            kindBag.Append(sb);

                            // Unit, Vendor, Model and IPAddress are read without the Safe
                            // wrappers. A throw from them goes to the catch below, and because sb
                            // reaches the file only afterwards, no partial line is left behind.
                            sb.Append("\"unitGUID\":\"" + cam.Unit.ToString() + "\",");
                            sb.Append("\"vendor\":" + JsonEscape(cam.Vendor ?? "") + ",");
                            sb.Append("\"model\":" + JsonEscape(cam.Model ?? "") + ",");
                            sb.Append("\"ipAddress\":" + JsonEscape(cam.IPAddress.ToString()) + ",");

                            // Signal and preferred connection types come from the first stream
                            // only. A null stream leaves out both keys and logs a warning, while
                            // the streams array below still lists every GUID.
                            if (cam.Streams != null && cam.Streams.Count > 0)
                            {
                                ReadOnlyCollection<Guid> streamGuids = cam.Streams;
                                var firstStreamGuid = streamGuids[0];
                                var stream = _sdk.GetEntity(firstStreamGuid) as VideoStream;
                                if (stream != null)
                                {
                                    sb.Append("\"streamSignalType\":" + JsonEscape(stream.SignalType.ToString()) + ",");
                                    sb.Append("\"streamPreferredConnectionType\":" + JsonEscape(stream.PreferredConnectionType.ToString()) + ",");
                                }
                                else
                                {
                                    _logger.Log(LogLevel.Warning, $"[CAM-DUMP] StreamGUID . {firstStreamGuid} returned null in the GetEntity call");
                                }
                            }
                            // Every stream GUID is written in order, comma-separated with no
                            // trailing comma. A null Streams collection gives an empty array.
                            sb.Append("\"streams\":[");
                            if (cam.Streams != null)
                            {
                                bool firstStream = true;
                                foreach (Guid streamGuid in cam.Streams)
                                {
                                    if (!firstStream) sb.Append(',');
                                    sb.Append('"' + streamGuid.ToString() + '"');
                                    firstStream = false;
                                }
                            }
                            sb.Append("]");

                            sb.Append('}');

                            sw.Write(sb.ToString());
                            // The newline is written separately, giving the one-object-per-line
                            // layout the resume scan and the fill pass read.
                            sw.Write('\n');

                            done.Add(g);
                            added++;

                            _logger.Log(LogLevel.Info, $"[CAM-DUMP] {rowIdx}/{total}  name={name}");
                        }
                        catch (Exception ex)
                        {
                            // A reconnect is tried only when the session is not live. Unlike the
                            // video-unit loop, a successful reconnect here does not increase
                            // reconnects, so the summary counts only reconnects made before a
                            // lookup.
                            errors++;
                            if (!IsLiveNow() && !await TryReconnectAsync().ConfigureAwait(false))
                                break;
                        }
                    }
                }

                double elapsed = (DateTime.Now - startTime).TotalMilliseconds;
                // Rows of the current query found in the progress file or written this run, so
                // completion may span several runs.
                bool isComplete = skipped + added >= total;
                string finalPath = progressPath;

                // Same completion handling as the video-unit dump: the progress file is renamed
                // with a timestamp, and a failed rename leaves Data on the progress path.
                if (isComplete)
                {
                    string finalNamed = Path.Combine(docs,
                        $"Cameras_dump_completed_{DateTime.Now:yyyyMMdd_HHmmss}.jsonl");
                    try
                    {
                        File.Move(progressPath, finalNamed);
                        finalPath = finalNamed;
                    }
                    catch (Exception exRename)
                    {
                        _logger.Log(LogLevel.Warning, $"[CAM-DUMP] Rename failed: {exRename.Message}");
                    }
                }

                string summary =
                    $"This run +{added}, skipped {skipped}, total {done.Count}/{total}. " +
                    $"nulls={nullCount}, errors={errors}, reconnects={reconnects}. " +
                    $"{(isComplete ? "DONE" : "PARTIAL - re-click to resume")}. Elapsed {elapsed:F0}ms.";
                _logger.Log(isComplete ? LogLevel.Success : LogLevel.Warning,
                    $"[CAM-DUMP] {(isComplete ? "COMPLETE" : "PAUSED")}: {summary}");

                return new LantedorOperationResult<string>
                {
                    Success = true,
                    Data = finalPath,
                    Message = summary,
                    OperationType = LantedorOperationType.Query
                };
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevel.Error, $"[CAM-DUMP] Failed: {ex.Message}");
                return new LantedorOperationResult<string>
                {
                    Success = false,
                    Data = "",
                    Message = ex.Message,
                    Exception = ex,
                    OperationType = LantedorOperationType.Query
                };
            }
        }

        /// <summary>
        /// Returns a camera's first stream. It returns null when the camera or its stream list is
        /// null or empty, the SDK is null, the entity is not a VideoStream, or any step throws.
        /// </summary>
        private VideoStream? ResolveFirstStream(Camera cam)
        {
            try
            {
                ReadOnlyCollection<Guid>? streamGuids = cam?.Streams;
                if (streamGuids == null || streamGuids.Count == 0) return null;
                return _sdk?.GetEntity(streamGuids[0]) as VideoStream;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Reports the first stream's preferred connection type as its enum name. Every failure
        /// path, including an unknown camera or a camera without streams, returns an empty string,
        /// so callers cannot tell the causes apart.
        /// </summary>
        public string GetCameraPrimaryConnectionType(Guid cameraGuid)
        {
            try
            {
                Camera? cam = _sdk?.GetEntity(cameraGuid) as Camera;
                if (cam == null) return string.Empty;
                VideoStream? stream = ResolveFirstStream(cam);
                if (stream == null) return string.Empty;
                return SafeStr(() => stream.PreferredConnectionType.ToString());
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Sets the first stream's preferred connection type after parsing targetType. Each check
        /// returns its own failure message, and only a completed assignment returns Success.
        /// </summary>
        public async Task<LantedorOperationResult<bool>> SetCameraPrimaryConnectionTypeAsync(Guid cameraGuid, string targetType)
        {
            try
            {
                // When the session is not live, one reconnect is attempted. If it fails, the
                // method returns before touching the SDK.
                if (!IsLiveNow())
                {
                    if (!await TryReconnectAsync())
                        return new LantedorOperationResult<bool> { Success = false, Data = false, Message = "Not connected and reconnect failed.", OperationType = LantedorOperationType.Configuration };
                }

                // The camera must resolve to a Camera entity with a first stream before targetType
                // is parsed.
                Camera? cam = _sdk?.GetEntity(cameraGuid) as Camera;
                if (cam == null)
                    return new LantedorOperationResult<bool> { Success = false, Data = false, Message = "Camera entity not found.", OperationType = LantedorOperationType.Configuration };

                VideoStream? stream = ResolveFirstStream(cam);
                if (stream == null)
                    return new LantedorOperationResult<bool> { Success = false, Data = false, Message = "Camera has no resolvable streams.", OperationType = LantedorOperationType.Configuration };

                // Enum.TryParse accepts names in any case, numeric strings and comma-separated
                // name lists. Example: "viewonly, lanonly" parses to the two flags combined, and
                // the check below then requires both bits to be supported.
                if (!Enum.TryParse(targetType, ignoreCase: true, out StreamConnectionType parsed))
                    return new LantedorOperationResult<bool> { Success = false, Data = false, Message = $"Unknown StreamConnectionType '{targetType}'.", OperationType = LantedorOperationType.Configuration };

                // A parsed value whose integer form is int.MinValue skips the check. Otherwise
                // every bit of the parsed value must appear in the stream's supported types. If
                // reading those types throws, the set is attempted anyway.
                bool isSupported = (int)parsed == int.MinValue;
                if (!isSupported)
                {
                    try { isSupported = (stream.SupportedConnectionTypes & parsed) == parsed; }
                    catch { isSupported = true; }
                }
                if (!isSupported)
                    return new LantedorOperationResult<bool> { Success = false, Data = false, Message = $"Camera doesn't support {parsed}.", OperationType = LantedorOperationType.Configuration };

                try
                {
                    // If the setter throws, the failure message carries the exception text but the
                    // Exception property is not set.
                    stream.PreferredConnectionType = parsed;
                }
                catch (Exception ex)
                {
                    return new LantedorOperationResult<bool> { Success = false, Data = false, Message = $"Set threw: {ex.Message}", OperationType = LantedorOperationType.Configuration };
                }
                return new LantedorOperationResult<bool> { Success = true, Data = true, Message = $"Set to {parsed}", OperationType = LantedorOperationType.Configuration };
            }
            catch (Exception ex)
            {
                return new LantedorOperationResult<bool> { Success = false, Data = false, Message = ex.Message, Exception = ex, OperationType = LantedorOperationType.Configuration };
            }
        }

        /// <summary>
        /// Asks the SDK action manager to clear the given monitor. The connection is checked before
        /// the GUID, so with a failed reconnect the reconnect message is returned even for an empty
        /// GUID.
        /// </summary>
        public async Task<LantedorOperationResult<bool>> RemoveMonitorAssociationAsync(Guid monitorGuid)
        {
            try
            {
                if (!IsLiveNow())
                {
                    if (!await TryReconnectAsync())
                        return new LantedorOperationResult<bool> { Success = false, Data = false, Message = "Not connected and reconnect failed.", OperationType = LantedorOperationType.MonitorAssociation };
                }

                if (monitorGuid == Guid.Empty)
                {
                    return new LantedorOperationResult<bool>
                    {
                        Success = false,
                        Data = false,
                        Message = "Monitor GUID is empty.",
                        OperationType = LantedorOperationType.MonitorAssociation
                    };
                }

                // The action call runs on a pool thread. Success only means the call returned
                // without throwing.
                await Task.Run(() => _sdk!.ActionManager.RemoveFromAnalogMonitor(monitorGuid));
                return new LantedorOperationResult<bool>
                {
                    Success = true,
                    Data = true,
                    Message = "Association removed.",
                    OperationType = LantedorOperationType.MonitorAssociation
                };
            }
            catch (Exception ex)
            {
                // Failures are logged as warnings with the monitor GUID and returned with the
                // exception attached; nothing is sent to SentryReport.
                _logger.Log(LogLevel.Warning, $"[ASSOC] RemoveFromAnalogMonitor({monitorGuid}) threw: {ex.Message}");
                return new LantedorOperationResult<bool>
                {
                    Success = false,
                    Data = false,
                    Message = ex.Message,
                    Exception = ex,
                    OperationType = LantedorOperationType.MonitorAssociation
                };
            }
        }

        /// <summary>
        /// Asks the SDK action manager to display the camera on the monitor. The camera GUID is
        /// checked before the monitor GUID, so when both are empty the message names the camera.
        /// </summary>
        public async Task<LantedorOperationResult<bool>> ApplyMonitorAssociationAsync(Guid monitorGuid, Guid cameraGuid)
        {
            try
            {
                if (!IsLiveNow())
                {
                    if (!await TryReconnectAsync())
                        return new LantedorOperationResult<bool> { Success = false, Data = false, Message = "Not connected and reconnect failed.", OperationType = LantedorOperationType.MonitorAssociation };
                }

                if (cameraGuid == Guid.Empty)
                {
                    return new LantedorOperationResult<bool>
                    {
                        Success = false,
                        Data = false,
                        Message = "Camera GUID is empty.",
                        OperationType = LantedorOperationType.MonitorAssociation
                    };
                }
                if (monitorGuid == Guid.Empty)
                {
                    return new LantedorOperationResult<bool>
                    {
                        Success = false,
                        Data = false,
                        Message = "Monitor GUID is empty.",
                        OperationType = LantedorOperationType.MonitorAssociation
                    };
                }

                await Task.Run(() => _sdk!.ActionManager.DisplayOnAnalogMonitor(monitorGuid, cameraGuid));
                return new LantedorOperationResult<bool>
                {
                    Success = true,
                    Data = true,
                    Message = "Association applied.",
                    OperationType = LantedorOperationType.MonitorAssociation
                };
            }
            catch (Exception ex)
            {
                // Same failure handling as removal, with both GUIDs in the warning.
                _logger.Log(LogLevel.Warning, $"[ASSOC] DisplayOnAnalogMonitor({monitorGuid}, {cameraGuid}) threw: {ex.Message}");
                return new LantedorOperationResult<bool>
                {
                    Success = false,
                    Data = false,
                    Message = ex.Message,
                    Exception = ex,
                    OperationType = LantedorOperationType.MonitorAssociation
                };
            }
        }

        /// <summary>
        /// Re-reads cameras for lines of the newest completed camera dump that have empty
        /// resolution, frame rate, manufacturer or model values. Every line, patched or copied as
        /// is, goes to a new timestamped Cameras_dump_filled file, and the base file is only read.
        /// </summary>
        public async Task<LantedorOperationResult<string>> FillMissingCameraDataAsync()
        {
            DateTime startTime = DateTime.Now;

            try
            {
                EnsureConnected();

                string docs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // File names carry a yyyyMMdd_HHmmss stamp, so ordinal descending order puts the
                // newest dump first. Without any completed dump a fixed fallback name is used, and
                // if that file is absent too, the not-found result below is returned.
                string camDumpPath = Directory.GetFiles(docs, "Cameras_dump_completed_*.jsonl")
                    .OrderByDescending(f => f, StringComparer.Ordinal).FirstOrDefault()
                    ?? Path.Combine(docs, "Cameras_dump_completed_20260612_145058.jsonl");
                string outPath = Path.Combine(docs,
                    $"Cameras_dump_filled_{DateTime.Now:yyyyMMdd_HHmmss}.jsonl");

                if (!File.Exists(camDumpPath))
                {
                    return new LantedorOperationResult<string>
                    {
                        Success = false,
                        Data = "",
                        Message = $"Base dump not found at {camDumpPath}.",
                        OperationType = LantedorOperationType.Query
                    };
                }

                _logger.Log(LogLevel.Info, $"[CAM-FILL] Reading base dump from {camDumpPath}...");

                // The whole base file is read into memory with blank lines dropped, so totalCams
                // and the progress percentages count non-blank lines only.
                var lines = new List<string>();
                using (var sr = new StreamReader(camDumpPath))
                {
                    string? line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (!string.IsNullOrWhiteSpace(line))
                            lines.Add(line);
                    }
                }

                int totalCams = lines.Count;
                int filled = 0;
                int skipped = 0;
                int errors = 0;
                int reconnects = 0;
                // consErrors counts errors since the last filled line; skipped lines do not reset
                // it. Three in a row trigger a reconnect before the next line.
                int consErrors = 0;

                using (var sw = new StreamWriter(outPath))
                {
                    for (int idx = 0; idx < totalCams; idx++)
                    {
                        // A failed reconnect stops the loop. Lines after that point are missing
                        // from the output file, which is still returned as Success.
                        if (consErrors >= 3)
                        {
                            _logger.Log(LogLevel.Warning, $"[CAM-FILL] {consErrors} consecutive errors; reconnecting...");
                            if (await TryReconnectAsync().ConfigureAwait(false))
                            {
                                reconnects++;
                                consErrors = 0;
                            }
                            else
                            {
                                _logger.Log(LogLevel.Error, $"[CAM-FILL] Reconnect failed - stopping (filled={filled}).");
                                break;
                            }
                        }

                        string line = lines[idx];

                        int keyIdx = line.IndexOf("\"guid\":\"", StringComparison.Ordinal);
                        // A line without a readable guid is copied unchanged and counted as an
                        // error, so the output keeps every line handled before any break.
                        if (keyIdx < 0) { sw.WriteLine(line); errors++; consErrors++; continue; }
                        int gStart = keyIdx + 8;
                        int gEnd = line.IndexOf('"', gStart);
                        if (gEnd < 0) { sw.WriteLine(line); errors++; consErrors++; continue; }
                        // guidStr is the text between the marker and the next quote. It is parsed
                        // only if the line needs patching.
                        string guidStr = line.Substring(gStart, gEnd - gStart);

                        // LineHasEmpty is asked once per field. A line with none of the four
                        // flagged is copied as is and counted as skipped without any SDK call.
                        bool needRes = LineHasEmpty(line, "\"resolution\":\"");
                        bool needFps = LineHasEmpty(line, "\"frameRate\":\"");
                        bool needMfr = LineHasEmpty(line, "\"manufacturer\":\"");
                        bool needMdl = LineHasEmpty(line, "\"model\":\"");

                        if (!(needRes || needFps || needMfr || needMdl))
                        {
                            sw.WriteLine(line);
                            skipped++;
                            continue;
                        }

                        // The GUID is parsed only after the need check, so an unparseable GUID on
                        // a line that needs no patch counts as skipped, not as an error.
                        if (!Guid.TryParse(guidStr, out Guid camGuid))
                        {
                            sw.WriteLine(line);
                            errors++; consErrors++;
                            continue;
                        }

                        try
                        {
                            // A null or non-camera entity copies the line unchanged and counts
                            // toward the consecutive-error reconnect.
                            var cam = _sdk!.GetEntity(camGuid) as Camera;
                            if (cam == null) { sw.WriteLine(line); errors++; consErrors++; continue; }

                            // Only fields flagged as empty are read from the SDK; the others are
                            // passed on as empty strings.
                            string res = needRes ? SafeStr(() => cam.Resolution) : "";
                            string fps = needFps ? SafeStr(() => cam.FrameRate) : "";
                            string mfr = needMfr ? GetSdkProperty(cam, "Manufacturer") : "";
                            string mdl = needMdl ? GetSdkProperty(cam, "ProductType", "Model", "DeviceType") : "";

                            string patched = PatchCameraJsonl(line, res, fps, mfr, mdl);
                            sw.WriteLine(patched);
                            filled++;
                            consErrors = 0;

                            // Checked only after a filled line, so a multiple of 500 reached on a
                            // skipped or error line logs nothing. Example: with 5000 lines, 499
                            // handled lines plus one fill give 500 and a log line at 10%.
                            if ((filled + skipped + errors) % 500 == 0)
                            {
                                double pct = 100.0 * (filled + skipped + errors) / Math.Max(1, totalCams);
                                _logger.Log(LogLevel.Info,
                                    $"[CAM-FILL] progress: {filled + skipped + errors}/{totalCams} ({pct:F0}%) - filled={filled} skipped={skipped} err={errors}");
                            }
                        }
                        catch (Exception exInner)
                        {
                            // On a throw the original line is still written, so the output keeps
                            // it even though it was not patched.
                            sw.WriteLine(line);
                            errors++;
                            consErrors++;
                            // As in the camera dump, a successful reconnect here does not increase
                            // reconnects; a failed one ends the loop.
                            if (!IsLiveNow() && !await TryReconnectAsync().ConfigureAwait(false))
                                break;
                        }
                    }
                }

                double elapsed = (DateTime.Now - startTime).TotalMilliseconds;
                string summary = $"FILL: filled {filled} cams, skipped {skipped}, errors {errors}, reconnects {reconnects}. Elapsed {elapsed:F0}ms.";
                _logger.Log(LogLevel.Success, $"[CAM-FILL] {summary}");

                // Success is true whenever the loop ends, even after a break; the summary's counts
                // show how many lines were handled.
                return new LantedorOperationResult<string>
                {
                    Success = true,
                    Data = outPath,
                    Message = summary,
                    OperationType = LantedorOperationType.Configuration
                };
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevel.Error, $"[CAM-FILL] failed: {ex.Message}");
                SentryReport.Capture(ex);
                return new LantedorOperationResult<string>
                {
                    Success = false,
                    Data = "",
                    Message = ex.Message,
                    Exception = ex,
                    OperationType = LantedorOperationType.Configuration
                };
            }
        }

        /// <summary>
        /// Applies ReplaceJsonField for the four keys in turn, each call working on the previous
        /// call's output. A key absent from the line leaves the line unchanged, so no new fields
        /// are added.
        /// </summary>
        private static string PatchCameraJsonl(string line, string res, string fps, string mfr, string mdl)
        {
            line = ReplaceJsonField(line, "resolution", res);
            line = ReplaceJsonField(line, "frameRate", fps);
            line = ReplaceJsonField(line, "manufacturer", mfr);
            line = ReplaceJsonField(line, "model", mdl);
            return line;
        }

        /// <summary>
        /// Replaces the value at the first occurrence of "key":" followed by a quote, so only
        /// string values match; numbers, booleans and null do not. Example: in
        /// {"resolution":"","id":1} the prefix starts at 1 and valueStart is 15, where the closing
        /// quote sits. With newValue 1920x1080 the result is {"resolution":"1920x1080","id":1}.
        /// </summary>
        private static string ReplaceJsonField(string line, string key, string newValue)
        {
            string prefix = "\"" + key + "\":\"";
            int start = line.IndexOf(prefix, StringComparison.Ordinal);
            if (start < 0) return line;
            int valueStart = start + prefix.Length;
            int end = valueStart;
            // Scans to the closing quote, stepping over each backslash and the character after it,
            // so an escaped quote inside the old value does not end the scan early.
            while (end < line.Length)
            {
                if (line[end] == '\\') { end += 2; continue; }
                if (line[end] == '"') break;
                end++;
            }
            // When no closing quote is found, including when a trailing backslash steps past the
            // end, the line is returned unchanged.
            if (end >= line.Length) return line;

            var sb = new StringBuilder();
            string safe = newValue ?? "";
            for (int i = 0; i < safe.Length; i++)
            {
                char c = safe[i];
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < 0x20) sb.AppendFormat("\\u{0:x4}", (int)c);
                        else sb.Append(c);
                        break;
                }
            }

            // The prefix and everything from the closing quote onward are kept, so only the text
            // between the quotes changes.
            return line.Substring(0, valueStart) + sb.ToString() + line.Substring(end);
        }

        /// <summary>
        /// Each helper runs a getter and swallows any exception, returning an empty string (also
        /// for a null result), false, zero or Guid.Empty. Callers cannot tell a failed read from a
        /// real empty or default value.
        /// </summary>
        private static string SafeStr(Func<string> f) { try { return f() ?? ""; } catch { return ""; } }
        private static bool SafeBool(Func<bool> f) { try { return f(); } catch { return false; } }
        private static int SafeInt(Func<int> f) { try { return f(); } catch { return 0; } }
        private static Guid SafeGuid(Func<Guid> f) { try { return f(); } catch { return Guid.Empty; } }
    }
}
