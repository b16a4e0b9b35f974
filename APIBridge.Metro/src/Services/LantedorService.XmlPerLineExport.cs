/*
 * Builds a per-line XML export of analog monitors (decoders) and cameras, resuming from JSONL
 * progress and completed files in the user's Personal folder. It rotates old completed files,
 * picks the resume files that match the run's archiver-IP scope, and parses their CAM and MON
 * lines into seed lists, deduplicated by Guid. With a filter set, it keeps the matching monitors
 * and only the cameras they connect to. During the two retrieval phases, CurrentStream appends
 * each new device to the progress file. The seed and new results are merged, turned into
 * CameraAttributes and DecoderAttributes (from the SDK while the session is live), and written by
 * XMLperLine_NestedDecoderAndCameraAttributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using APIBridge.Metro.Models;

namespace APIBridge.Metro.Services
{
    public partial class LantedorService : IDisposable
    {
        /// <summary>
        /// Writes nothing to filePath itself; filePath is only passed to the final writer. An
        /// exception from either retrieval call still clears CurrentStream in the finally, then
        /// leaves this method, so no XML is written for that run.
        /// </summary>
        public async Task ExportXMLperLine(ExportParameters parameters, string filePath)
        {
            // Taken before rotation and retrieval, so the timestamp passed to the writer marks the
            // start of the whole run, not the moment the XML is produced.
            DateTime startedAt = DateTime.Now;

            // Rotation must run before the resume scan so rotated files are not loaded twice.
            string documentsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            AutoRotateOldCompletedFiles(documentsFolder);
            string scopeFilter = (parameters?.ArchiverIpFilter ?? string.Empty).Trim();
            // The suffix names the progress file and also selects which completed files count as
            // resume data. The same filter must therefore give the same suffix on every run, or
            // earlier results are not found.
            string scopeSuffix = ScopeSuffix(scopeFilter);
            // With an empty suffix this is LantedorForge_progress.jsonl; a scoped run gets its own
            // progress file next to it.
            string progressFilePath = System.IO.Path.Combine(
                documentsFolder,
                "LantedorForge_progress" + scopeSuffix + ".jsonl");

            // Pre-loaded cameras/monitors from the progress file and prior completed files.
            List<Camera> preloadedCameras = new List<Camera>();
            List<AnalogMonitor> preloadedMonitors = new List<AnalogMonitor>();
            // These set instances are later handed to CurrentStream as they are. The IP filter
            // below narrows only the lists, so a Guid dropped by the filter stays in these sets.
            HashSet<Guid> alreadyCollectedCameraGuids = new HashSet<Guid>();
            HashSet<Guid> alreadyCollectedMonitorGuids = new HashSet<Guid>();

            // The progress file goes in first, so on a duplicate Guid its record wins over any
            // completed file, because the first copy loaded is kept.
            var resumeSources = new List<string>();
            if (System.IO.File.Exists(progressFilePath))
                resumeSources.Add(progressFilePath);
            // An enumeration failure here is swallowed. The resume then uses only the progress
            // file, if it exists.
            try
            {
                // The wildcard matches completed files of every scope, so the branches below
                // decide which ones belong to this run.
                foreach (string file in System.IO.Directory.GetFiles(documentsFolder, "LantedorForge_completed_*.jsonl"))
                {
                    string fileName = System.IO.Path.GetFileName(file);
                    if (string.IsNullOrEmpty(scopeSuffix))
                    {
                        // For an unscoped run, only names that UnscopedCompletedFileRegex matches
                        // are used, even though every scoped file also fits the wildcard.
                        if (UnscopedCompletedFileRegex.IsMatch(fileName))
                            resumeSources.Add(file);
                    }
                    else if (fileName.StartsWith("LantedorForge_completed" + scopeSuffix + "_", StringComparison.OrdinalIgnoreCase))
                    {
                        // The underscore after the suffix is required. For a suffix S, a file
                        // written for a longer suffix that merely starts with S is rejected,
                        // because the character after S must be "_". The comparison ignores case.
                        resumeSources.Add(file);
                    }
                }
            }
            catch { }

            _logger.Log(LogLevel.Info, string.Format(
                "[STREAM] Resume scope='{0}'  progressFile='{1}'  scanning {2} JSONL file(s) for cumulative data",
                string.IsNullOrEmpty(scopeSuffix) ? "ALL" : scopeFilter,
                System.IO.Path.GetFileName(progressFilePath), resumeSources.Count));

            // Dedup by Guid so a device appearing in several files is loaded once.
            foreach (string progressPath in resumeSources)
            {
                _logger.Log(LogLevel.Info, $"[STREAM] Reading {progressPath}");
                try
                {
                    // Each file is read fully into memory. An I/O error on one file is logged by
                    // the outer catch, and the loop moves on to the next file.
                    foreach (string line in System.IO.File.ReadAllLines(progressPath))
                    {
                        // Blank lines are skipped before splitting so they are not counted or
                        // logged as bad records.
                        if (string.IsNullOrWhiteSpace(line)) continue;
                        try
                        {
                            // Records are pipe-separated, with a tag in the first field. Lines
                            // with fewer than two fields, or with a tag other than CAM or MON, are
                            // dropped without a log entry.
                            string[] p = line.Split('|');
                            if (p.Length < 2) continue;
                            if (p[0] == "CAM")
                            {
                                var reconstructed = ParseCameraLine(p);
                                // HashSet.Add returns false for a Guid already seen, so a device
                                // present in several files is loaded once, from the first file
                                // that has it. Records that parse to null or to Guid.Empty are
                                // skipped.
                                if (reconstructed != null && reconstructed.Guid != Guid.Empty
                                    && alreadyCollectedCameraGuids.Add(reconstructed.Guid))
                                    preloadedCameras.Add(reconstructed);
                            }
                            else if (p[0] == "MON")
                            {
                                var reconstructed = ParseMonitorLine(p);
                                if (reconstructed != null && reconstructed.Guid != Guid.Empty
                                    && alreadyCollectedMonitorGuids.Add(reconstructed.Guid))
                                    preloadedMonitors.Add(reconstructed);
                            }
                        }
                        catch (Exception lineEx)
                        {
                            // The per-line catch means one malformed record costs only that line,
                            // not the rest of the file.
                            _logger.Log(LogLevel.Warning, $"[STREAM] Skipping unparseable line in {System.IO.Path.GetFileName(progressPath)}: {lineEx.Message}");
                        }
                    }
                }
                catch (Exception fileEx)
                {
                    _logger.Log(LogLevel.Warning, $"[STREAM] Could not read {progressPath}: {fileEx.Message}");
                }
            }

            _logger.Log(LogLevel.Info, string.Format(
                "[STREAM] Cumulative resume: {0} unique cameras + {1} unique monitors loaded from {2} file(s)",
                preloadedCameras.Count, preloadedMonitors.Count, resumeSources.Count));

            // Archiver-IP scope: keep the matching monitors, and only the cameras they are connected to.
            HashSet<Guid> cameraInclusionSet = null;
            // Computed the same way as scopeFilter above, so the file scope and the data filter
            // always agree.
            string ipFilter = (parameters?.ArchiverIpFilter ?? string.Empty).Trim();
            if (!string.IsNullOrEmpty(ipFilter))
            {
                var preFilterCount = preloadedMonitors.Count;
                preloadedMonitors = preloadedMonitors.Where(m => MatchesArchiverIpFilter(m, ipFilter)).ToList();
                _logger.Log(LogLevel.Info, string.Format(
                    "[STREAM] Archiver-IP filter '{0}' applied to monitors: {1} kept (was {2})",
                    ipFilter, preloadedMonitors.Count, preFilterCount));
                // Built only from the preloaded monitors that passed the filter; monitors fetched
                // this run do not add Guids here. Monitors with no connected entity, or with
                // Guid.Empty, add nothing. If no monitor matches, the set is empty and every
                // preloaded camera is dropped.
                cameraInclusionSet = new HashSet<Guid>(
                    preloadedMonitors
                        .Where(m => m.ConnectedEntityGuid.HasValue && m.ConnectedEntityGuid.Value != Guid.Empty)
                        .Select(m => m.ConnectedEntityGuid.Value));
                _logger.Log(LogLevel.Info, string.Format(
                    "[STREAM] Camera inclusion set built from filtered monitors: {0} unique connected camera Guids",
                    cameraInclusionSet.Count));
                var preCamFilterCount = preloadedCameras.Count;
                // Example: if three kept monitors connect to A, A and B, the set is {A, B} with
                // count 2. A preloaded camera C is then dropped, and A and B are kept.
                preloadedCameras = preloadedCameras.Where(c => cameraInclusionSet.Contains(c.Guid)).ToList();
                _logger.Log(LogLevel.Info, string.Format(
                    "[STREAM] Pre-loaded cameras narrowed to filter: {0} kept (was {1})",
                    preloadedCameras.Count, preCamFilterCount));
            }

            // Stream each device to the progress file as soon as it is collected.
            object streamLock = new object();
            // CurrentStream is instance state. It is non-null only between here and the finally.
            // The shared lock runs SaveProgressLine one call at a time for both device kinds, so
            // callbacks arriving on different threads cannot interleave lines in the single
            // progress file. OnlyCameraGuids is null when no filter is set.
            CurrentStream = new StreamingCheckpoint
            {
                AlreadyCollectedCameraGuids = alreadyCollectedCameraGuids,
                AlreadyCollectedMonitorGuids = alreadyCollectedMonitorGuids,
                OnCameraCollected = cam => { lock (streamLock) { SaveProgressLine(progressFilePath, cam); } },
                OnMonitorCollected = mon => { lock (streamLock) { SaveProgressLine(progressFilePath, mon); } },
                OnlyCameraGuids = cameraInclusionSet
            };

            // Both start as null. They are dereferenced after the try without a null check, which
            // holds because an exception in retrieval leaves the method before that point.
            LantedorOperationResult<List<Camera>> camResult = null;
            LantedorOperationResult<List<AnalogMonitor>> monResult = null;
            try
            {
                // Null parameters fall back to the non-bulk retrieval path.
                bool useBulk = parameters != null && parameters.UseBulkMode;
                _logger.Log(LogLevel.Info, $"[STREAM] Phase 1: Retrieving analog monitors first (decoders). bulk={useBulk}");
                // Monitors are fetched before cameras. The session check and reconnect that follow
                // sit between the two phases.
                monResult = useBulk
                    ? await GetAnalogMonitorsBulkAsync()
                    : await GetAnalogMonitorsAsync();
                _logger.Log(LogLevel.Info, $"[STREAM] Phase 1 done: monitors collected this run = {monResult.Data?.Count ?? 0}, session alive = {IsLiveNow()}");

                if (!IsLiveNow())
                {
                    _logger.Log(LogLevel.Info, "[STREAM] Phase 1.5: Session lost - reconnecting before camera retrieval");
                    // The reconnect result is not checked, so camera retrieval runs whether or not
                    // the session came back.
                    await TryReconnectAsync(60);
                }

                _logger.Log(LogLevel.Info, $"[STREAM] Phase 2: Retrieving cameras. bulk={useBulk}");
                camResult = useBulk
                    ? await GetCamerasBulkAsync()
                    : await GetCamerasAsync();
                _logger.Log(LogLevel.Info, $"[STREAM] Phase 2 done: cameras collected this run = {camResult.Data?.Count ?? 0}");
            }
            finally
            {
                // Clearing in finally stops later code from streaming through a stale checkpoint,
                // even if retrieval threw.
                CurrentStream = null;
            }

            // A failure in one device kind only logs; the export goes on with the preloaded data
            // plus whatever the other phase returned.
            if (!camResult.Success)
            {
                _logger.Log(LogLevel.Warning, $"Failed to retrieve cameras: {camResult.Message}");
                _logger.Log(LogLevel.Info, "Continuing XML export with monitors only");
            }
            if (!monResult.Success)
            {
                _logger.Log(LogLevel.Warning, $"Failed to retrieve monitors: {monResult.Message}");
                _logger.Log(LogLevel.Info, "Continuing XML export with cameras only");
            }

            // The pre-loaded collections are a seed: this run's results are appended to them.
            var cameras = new List<Camera>(preloadedCameras);
            // New cameras are appended without a Guid check or the IP filter used for monitors
            // below. A repeated Guid is collapsed later, when the attribute dictionary keys by
            // Guid and keeps the last entry.
            if (camResult.Success && camResult.Data != null)
                cameras.AddRange(camResult.Data);
            var analogMonitors = new List<AnalogMonitor>(preloadedMonitors);
            // Monitors fetched this run pass through the same archiver-IP filter as the preloaded
            // ones when a filter is set.
            if (monResult.Success && monResult.Data != null)
                analogMonitors.AddRange(string.IsNullOrEmpty(ipFilter)
                    ? monResult.Data
                    : monResult.Data.Where(m => MatchesArchiverIpFilter(m, ipFilter)));

            _logger.Log(LogLevel.Info, string.Format(
                "[STREAM] Final tallies for XML: cameras={0} (pre={1}, new={2}), monitors={3} (pre={4}, new={5})",
                cameras.Count, preloadedCameras.Count, camResult.Data?.Count ?? 0,
                analogMonitors.Count, preloadedMonitors.Count, monResult.Data?.Count ?? 0));

            // ============================================================
            // CAMERA ATTRIBUTES
            // ============================================================
            var cameraAttributes = new Dictionary<Guid, CameraAttributes>();
            // A snapshot of session state. The loop turns it off once a lookup fails while the
            // session is down, and never turns it back on, which saves SDK calls for the remaining
            // cameras.
            bool canEnrichCameras = IsLiveNow();
            int camerasEnriched = 0;
            int camerasBasicOnly = 0;
            foreach (Camera cam in cameras)
            {
                // Base fields come from the collected Camera, with nulls replaced by empty
                // strings, so every camera has them whether or not SDK enrichment succeeds.
                var attributes = new CameraAttributes
                {
                    Guid = cam.Guid,
                    Name = cam.Name ?? "",
                    Description = cam.Description ?? "",
                    IsOnline = cam.IsOnline,
                    Resolution = cam.Resolution ?? "",
                    FrameRate = cam.FrameRate ?? "",
                    VideoFormat = cam.VideoFormat ?? "",
                    StreamUsage = cam.StreamUsage ?? "",
                    BitRate = cam.BitRate,
                    NetworkSetting = cam.NetworkSetting ?? "",
                    RecordingMode = cam.RecordingMode ?? "",
                    UnitIpAddress = cam.IpAddress ?? ""
                };

                bool enriched = false;
                if (canEnrichCameras)
                {
                    try
                    {
                        // A missing entity, or one that is not an SDK Camera, gives null and falls
                        // to the basic-only branch.
                        var cameraEntity = _sdk.GetEntity(cam.Guid) as Lantedor.Sdk.Entities.Camera;
                        if (cameraEntity != null)
                        {
                            attributes.IsBlocked = cameraEntity.IsBlocked;
                            attributes.IsInMaintenance = cameraEntity.IsInMaintenance;
                            attributes.IsGhostCamera = cameraEntity.IsGhostCamera;
                            attributes.LogicalId = cameraEntity.LogicalId.ToString();
                            attributes.CreatedOn = cameraEntity.CreatedOn.ToString();
                            attributes.ModifiedOn = cameraEntity.ModifiedOn.ToString();
                            attributes.RunningState = cameraEntity.RunningState.ToString();
                            attributes.CameraSubType = cameraEntity.CameraSubType.ToString();
                            // Location is guarded on its own, so a throw while reading it leaves
                            // these three fields as they were and still lets the rest of
                            // enrichment run.
                            try
                            {
                                attributes.GeographicalLocation = cameraEntity.GeographicalLocation?.ToString() ?? "";
                                attributes.Longitude = cameraEntity.GeographicalLocation?.Longitude.ToString() ?? "";
                                attributes.Latitude = cameraEntity.GeographicalLocation?.Latitude.ToString() ?? "";
                            }
                            catch { }
                            attributes.CurrentSignalState = SafeStr(() => cameraEntity.CurrentSignalState.ToString());
                            attributes.EncryptionType = GetSdkProperty(cameraEntity, new[] { "EncryptionType" });
                            // Example: "AES" gives true, while "None" (any case) or an empty value
                            // gives false.
                            attributes.IsEncrypted = !string.IsNullOrEmpty(attributes.EncryptionType)
                                && !attributes.EncryptionType.Equals("None", StringComparison.OrdinalIgnoreCase);
                            attributes.RecordingState = SafeStr(() => cameraEntity.RecordingState.ToString());
                            // Each flag has its own try, so one property the entity cannot supply
                            // does not lose the others.
                            try { attributes.IsPtz = cameraEntity.IsPtz; } catch { }
                            try { attributes.IsDVRInput = cameraEntity.IsDVRInput; } catch { }
                            try { attributes.IsSequence = cameraEntity.IsSequence; } catch { }
                            try { attributes.IsOverlaySupported = cameraEntity.IsOverlaySupported; } catch { }
                            try { attributes.IsPrivacyProtected = cameraEntity.IsPrivacyProtected; } catch { }
                            try { attributes.SupportsLiveStreaming = cameraEntity.SupportsLiveStreaming; } catch { }
                            attributes.TimeZone = GetSdkProperty(cameraEntity, new[] { "TimeZone" });
                            attributes.LockingApplicationId = GetSdkProperty(cameraEntity, new[] { "LockingApplicationId" });
                            // A lock-user value that is absent or not a Guid becomes Guid.Empty.
                            attributes.LockingUserId = ToNullableGuid(GetSdkProperty(cameraEntity, new[] { "LockingUserId" })) ?? Guid.Empty;
                            attributes.HardwareCapabilities = GetSdkProperty(cameraEntity, new[] { "HardwareCapabilities" });
                            attributes.PtzCapabilities = GetSdkProperty(cameraEntity, new[] { "PtzCapabilities" });
                            attributes.MotionDetectionCapabilities = GetSdkProperty(cameraEntity, new[] { "MotionDetectionCapabilities" });
                            // The array lists alternative property names handed to GetSdkProperty
                            // for the same attribute.
                            attributes.LastSeenTime = GetSdkProperty(cameraEntity, new[] { "LastSeenTime", "LastTimeSeen", "LastSeen" });
                            attributes.LastLostTime = GetSdkProperty(cameraEntity, new[] { "LastLostTime", "LastTimeOffline", "LastLost" });
                            enriched = true;
                            camerasEnriched++;
                        }
                        else
                        {
                            camerasBasicOnly++;
                            // A null entity disables enrichment only when the session is also
                            // down. While it is live, just this camera counts as basic.
                            if (!IsLiveNow()) canEnrichCameras = false;
                        }
                    }
                    catch
                    {
                        // Any exception is handled like a null entity: this camera is basic, and
                        // enrichment stops only if the session is gone.
                        camerasBasicOnly++;
                        if (!IsLiveNow()) canEnrichCameras = false;
                    }
                }
                else
                {
                    camerasBasicOnly++;
                }

                // These fixed defaults apply to every camera, enriched or not. The GPS fields
                // mirror whatever the location fields hold at this point.
                attributes.Streams = new List<string>();
                attributes.StreamUsages = new List<string>();
                attributes.SourceArchivers = new List<Guid>();
                attributes.Certificates = new List<string>();
                attributes.DigitalZoomPresets = new List<string>();
                attributes.SupportedEncoderCommands = new List<string>();
                attributes.Thumbnail = new byte[0];
                attributes.GPS_Location = attributes.GeographicalLocation;
                attributes.GPS_x = attributes.Longitude;
                attributes.GPS_y = attributes.Latitude;
                attributes.IsBoostQualityOnEventRecordingEnabled = false;
                attributes.IsBoostQualityOnManualRecordingEnabled = false;
                attributes.ExternalEntityGuid = Guid.Empty;
                attributes.LockState = "";
                attributes.MetadataStreams = "";
                attributes.MotionDetectionConfigurations = "";
                attributes.PtzAddress = 0;
                attributes.PtzIdleActionNumber = 0;
                attributes.PtzIdleCommand = "";
                attributes.PtzIdleDelay = 0;
                attributes.PtzLockDelay = 0;
                attributes.PtzProtocol = "";
                attributes.PtzSerialPortId = Guid.Empty;
                attributes.RecordingConfiguration = "";
                attributes.Role = "";
                attributes.RoleGuid = Guid.Empty;
                attributes.ScheduledVideoAttributes = "";
                attributes.UseCustomRecordingSettings = "";
                attributes.VideoSignalRate = "";
                // Unenriched cameras get explicit blanks for the SDK-only fields. IsBlocked,
                // LogicalId, CreatedOn, ModifiedOn, RunningState, CameraSubType and the location
                // fields are not reset here and keep their class defaults.
                if (!enriched)
                {
                    attributes.IsPtz = false;
                    attributes.IsSequence = false;
                    attributes.IsDVRInput = false;
                    attributes.IsOverlaySupported = false;
                    attributes.IsPrivacyProtected = false;
                    attributes.SupportsLiveStreaming = false;
                    attributes.CurrentSignalState = "";
                    attributes.EncryptionType = "";
                    attributes.HardwareCapabilities = "";
                    attributes.LockingApplicationId = "";
                    attributes.LockingUserId = Guid.Empty;
                    attributes.MotionDetectionCapabilities = "";
                    attributes.PtzCapabilities = "";
                    attributes.RecordingState = "";
                    attributes.TimeZone = "";
                }
                // The indexer overwrites, so a camera listed twice in the merged list yields one
                // entry, taken from its last occurrence.
                cameraAttributes[cam.Guid] = attributes;
            }

            // canEnrichAtStart logs the session state at this moment, not the value captured
            // before the loop.
            _logger.Log(LogLevel.Info, string.Format(
                "[STREAM] Built {0} CameraAttributes (enriched={1}, basicOnly={2}, canEnrichAtStart={3})",
                cameraAttributes.Count, camerasEnriched, camerasBasicOnly, IsLiveNow()));

            // ============================================================
            // DECODER ATTRIBUTES
            // ============================================================
            var decoders = new List<DecoderAttributes>();
            // Same enable-and-disable rule as for cameras, applied to decoder lookups.
            bool canEnrichDecoders = IsLiveNow();
            int decodersEnriched = 0;
            int decodersBasicOnly = 0;
            foreach (AnalogMonitor mon in analogMonitors)
            {
                DecoderAttributes decoder = null;
                if (canEnrichDecoders)
                {
                    try
                    {
                        // Lookups are awaited one monitor at a time. A null result while the
                        // session is live only costs this monitor its details.
                        decoder = await GetDecoderDetailsAsync(mon.Guid);
                        if (decoder != null)
                            decodersEnriched++;
                        else if (!IsLiveNow())
                            canEnrichDecoders = false;
                    }
                    catch
                    {
                        if (!IsLiveNow()) canEnrichDecoders = false;
                    }
                }

                if (decoder != null)
                {
                    decoders.Add(decoder);
                }
                else
                {
                    // Fallback built from the monitor's own fields. ConnectedSequenceCurrentEntity
                    // repeats the connected Guid, HasConnectedEntity is false for a missing or
                    // empty Guid, and a blank RunningState becomes "Unknown".
                    decoders.Add(new DecoderAttributes
                    {
                        Guid = mon.Guid,
                        Name = mon.Name ?? "",
                        Description = mon.Description ?? "",
                        IsOnline = mon.IsOnline,
                        UdpPort = mon.UdpPort,
                        IPAddress = mon.VideoUnitIpAddress ?? "",
                        MacAddress = mon.VideoUnitMacAddress ?? "",
                        CommandPort = mon.VideoUnitCommandPort.ToString(),
                        Unit = mon.VideoUnitGuid ?? Guid.Empty,
                        ConnectedEntity = mon.ConnectedEntityGuid ?? Guid.Empty,
                        ConnectedSequenceCurrentEntity = mon.ConnectedEntityGuid ?? Guid.Empty,
                        HasConnectedEntity = mon.ConnectedEntityGuid.HasValue && mon.ConnectedEntityGuid.Value != Guid.Empty,
                        IsDisposed = false,
                        IsInMaintenance = false,
                        RunningState = string.IsNullOrEmpty(mon.RunningState) ? "Unknown" : mon.RunningState,
                        CustomFields = "",
                        StreamConnectionType = mon.StreamConnectionType ?? "",
                        SupportedConnectionTypes = mon.SupportedConnectionTypes ?? "",
                        VideoSignalRate = "",
                        UnitLong = "",
                        UnitLat = "",
                        MonitorGroup = mon.MonitorGroupGuid?.ToString() ?? "",
                        CreatedOn = "",
                        ModifiedOn = "",
                        StarveMode = mon.StarveMode ?? "",
                        ConnectedAlarmId = mon.ConnectedAlarmId ?? Guid.Empty,
                        ConnectedAlarmInstance = mon.ConnectedAlarmInstance,
                        ConnectedAlarmState = mon.ConnectedAlarmState ?? "",
                        LastStatusChange = ""
                    });
                    decodersBasicOnly++;
                }
            }

            _logger.Log(LogLevel.Info, string.Format(
                "[STREAM] Built {0} DecoderAttributes (enriched={1}, basicOnly={2}, canEnrichAtStart={3})",
                decoders.Count, decodersEnriched, decodersBasicOnly, IsLiveNow()));

            // One entry per unique camera Guid, in the dictionary's enumeration order. Decoders
            // are not keyed, so their list keeps every merged monitor.
            List<CameraAttributes> cameraAttributeList = cameraAttributes.Values.ToList();
            // The writer receives the decoders, the camera attributes, the run start time and the
            // target path, and produces the XML from them.
            XMLperLine_NestedDecoderAndCameraAttributes(decoders, cameraAttributeList, startedAt, filePath);
        }
    }
}
