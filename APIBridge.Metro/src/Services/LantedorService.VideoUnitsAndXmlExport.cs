/*
 * Reads video units from the Lantedor SDK, rewrites the camera associations of analog monitors,
 * and runs the XML export along with its JSONL cache files in the user's Documents folder. Every
 * public method catches its own exceptions, logs them and reports them to Sentry, then returns a
 * LantedorOperationResult instead of throwing, so callers check Success rather than catching. The
 * batch association method sends each monitor through the single-monitor method, which clears the
 * monitor's associations, re-adds them and saves once at the end. The export builds its output and
 * archive names from one shared timestamp and may archive old JSONL files before calling
 * ExportXMLperLine. It renames the scoped progress file only after that call returns. The pipe
 * helpers turn Camera and AnalogMonitor models into '|'-separated lines and back, escaping text so
 * that field boundaries survive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Lantedor.Sdk;
using Lantedor.Sdk.Entities;
using Lantedor.Sdk.Queries;
using System.Data;
using System.IO;
using APIBridge.Metro.Models;
using Camera = APIBridge.Metro.Models.Camera;
using AnalogMonitor = APIBridge.Metro.Models.AnalogMonitor;

namespace APIBridge.Metro.Services
{
    /// <summary>
    /// Core service for Lantedor Security Center SDK operations
    /// </summary>
    public partial class LantedorService : IDisposable
    {
        #region Video Unit Query
        /// <summary>
        /// Retrieves all video units (encoders/servers) from Lantedor SDK
        /// </summary>
        public async Task<LantedorOperationResult<List<VideoUnitInfo>>> GetVideoUnitsAsync()
        {
            try
            {
                _logger.Log(LogLevel.Info, "Retrieving video units...");

                // The 'as' cast yields null when the report manager returns any other query type,
                // and that null becomes an exception so the catch block builds the failure result.
                var query = _sdk.ReportManager.CreateReportQuery(ReportType.EntityConfiguration) as EntityConfigurationQuery;
                if (query == null)
                {
                    throw new InvalidOperationException("Failed to create video unit query");
                }

                // Filter to VideoUnit entities only
                query.EntityTypeFilter.Add(EntityType.VideoUnit, Array.Empty<byte>());
                query.EntityTypes.Add(EntityType.VideoUnit);

                // Convert to async using Task.Run
                QueryCompletedEventArgs result = await Task.Run(() => query.Query());

                // A report whose Success is false is raised as an exception, so it ends in the
                // same failure result as an SDK error.
                if (!result.Success)
                {
                    throw new InvalidOperationException("Video unit query failed");
                }

                var videoUnits = new List<VideoUnitInfo>();

                foreach (DataRow row in result.Data.Rows)
                {
                    // Each row only supplies the entity Guid, and the full VideoUnit is loaded
                    // from the SDK. A Guid that does not resolve to a VideoUnit gives null from
                    // the 'as' cast and is skipped without logging. A missing or non-Guid column
                    // throws and turns the whole call into the failure result.
                    Guid unitGuid = (Guid)row["Guid"];
                    var unit = _sdk.GetEntity(unitGuid) as VideoUnit;

                    if (unit != null)
                    {
                        int cameraCount;
                        // If the CameraCount text does not parse, TryParse leaves cameraCount at
                        // 0, which triggers the fallback below. A reported count of exactly 0 is
                        // re-checked the same way.
                        int.TryParse(GetSdkProperty(unit, "CameraCount"), out cameraCount);

                        // Fall back to direct collection count if the property fetch failed
                        if (cameraCount == 0)
                        {
                            try { cameraCount = unit.Cameras?.Count ?? 0; } catch { }
                        }

                        int monitorCount = 0;
                        // The empty catch keeps a unit whose monitor collection cannot be read in
                        // the result, with a count of 0.
                        try { monitorCount = unit.AnalogMonitors?.Count ?? 0; } catch { }

                        // RunningState is read once and used twice. IsRunning is true only when
                        // this text equals Running ignoring case, so RUNNING and running both
                        // count.
                        string runningState = SafeStr(() => unit.RunningState.ToString());

                        // Type records the runtime class name of the SDK entity, so subclasses of
                        // VideoUnit appear under their own names.
                        videoUnits.Add(new VideoUnitInfo
                        {
                            Guid = unit.Guid,
                            Name = unit.Name,
                            Description = unit.Description,
                            IsOnline = unit.IsOnline,
                            Type = unit.GetType().Name,
                            CameraCount = cameraCount,
                            MonitorCount = monitorCount,

                            // --- Enriched fields ---
                            IpAddress = SafeStr(() => unit.IPAddress.ToString()),
                            MacAddress = SafeStr(() => unit.MacAddress.ToString()),
                            CommandPort = SafeInt(() => unit.Port),
                            Manufacturer = GetSdkProperty(unit, "Manufacturer"),
                            Model = GetSdkProperty(unit, "ProductType", "Model", "DeviceType"),
                            FirmwareVersion = GetSdkProperty(unit, "FirmwareVersion"),
                            HardwareVersion = GetSdkProperty(unit, "HardwareVersion"),
                            SerialNumber = GetSdkProperty(unit, "SerialNumber"),
                            RunningState = runningState,
                            IsRunning = string.Equals(runningState, "Running", StringComparison.OrdinalIgnoreCase),
                            Latitude = SafeStr(() => unit.Location.Latitude.ToString()),
                            Longitude = SafeStr(() => unit.Location.Longitude.ToString()),
                            TimeZone = GetSdkProperty(unit, "TimeZone")
                        });
                    }
                }

                _logger.Log(LogLevel.Info, $"Retrieved {videoUnits.Count} video units");

                // An empty list with Success true means the query ran and found no video units.
                // The failure path also returns an empty list, so only Success tells the two cases
                // apart.
                return new LantedorOperationResult<List<VideoUnitInfo>>
                {
                    Success = true,
                    Data = videoUnits,
                    Message = $"Retrieved {videoUnits.Count} video units successfully",
                    OperationType = LantedorOperationType.Query
                };
            }
            catch (Exception ex)
            {
                // Any exception from the query, the row cast or unguarded entity reads lands here,
                // and Data is still a non-null empty list.
                string errMsg = $"Error retrieving video units: {ex.Message}";
                _logger.Log(LogLevel.Error, errMsg);
                SentryReport.Capture(ex);
                return new LantedorOperationResult<List<VideoUnitInfo>>
                {
                    Success = false,
                    Data = new List<VideoUnitInfo>(),
                    Message = errMsg,
                    Exception = ex,
                    OperationType = LantedorOperationType.Query
                };
            }
        }
        #endregion

        #region Camera Association Methods

        /// <summary>
        /// Updates the camera associations for a single monitor
        /// Replaces ALL existing associations with the provided camera GUIDs
        /// </summary>
        /// <param name="monitorGuid">GUID of the monitor to update</param>
        /// <param name="cameraGuids">List of camera GUIDs to associate with this monitor</param>
        /// <returns>Operation result</returns>
        public async Task<LantedorOperationResult<bool>> UpdateMonitorCameraAssociationsAsync(
            Guid monitorGuid,
            List<Guid> cameraGuids)
        {
            try
            {
                _logger.Log(LogLevel.Info, $"Updating camera associations for monitor {monitorGuid}...");

                // Get the monitor entity
                var monitor = _sdk.GetEntity(monitorGuid) as Lantedor.Sdk.Entities.AnalogMonitor;
                // A GUID that does not resolve to an SDK AnalogMonitor returns a failure without
                // touching any associations or calling Save.
                if (monitor == null)
                {
                    var result = new LantedorOperationResult<bool>
                    {
                        Success = false,
                        Message = $"Monitor not found: {monitorGuid}",
                        Data = false,
                        OperationType = LantedorOperationType.Update
                    };
                    _logger.Log(LogLevel.Error, result.Message);
                    return result;
                }

                // Validate cameras exist
                foreach (var cameraGuid in cameraGuids)
                {
                    // This first pass only logs unknown camera GUIDs and does not filter the list.
                    // The add loop below repeats the lookup and does the skipping. A null
                    // cameraGuids list throws here, after the monitor lookup but before anything
                    // is cleared, and the outer catch reports it.
                    var camera = _sdk.GetEntity(cameraGuid) as Lantedor.Sdk.Entities.Camera;
                    if (camera == null)
                    {
                        _logger.Log(LogLevel.Warning, $"Camera not found: {cameraGuid} - skipping");
                        continue;
                    }
                }

                // Clear existing associations
                _logger.Log(LogLevel.Info, $"Clearing {monitor.AssociatedEntities.Count} existing associations...");
                // The associations are copied with ToList so that Remove changes the live
                // collection while the loop walks a separate snapshot. Each removal has its own
                // try, so one failure is counted and logged and the rest continue.
                var existingAssociations = monitor.AssociatedEntities.ToList();
                int removedCount = 0;
                int failedRemovalCount = 0;
                foreach (var association in existingAssociations)
                {
                    try
                    {
                        monitor.AssociatedEntities.Remove(association);
                        removedCount++;
                        _logger.Log(LogLevel.Debug, $"Removed association: {association.ToString()}");
                    }
                    catch (Exception ex)
                    {
                        failedRemovalCount++;
                        _logger.Log(LogLevel.Warning, $"Failed to remove association: {ex.Message}");
                    }
                }
                _logger.Log(LogLevel.Info, $"Removed {removedCount} existing associations (failed: {failedRemovalCount})");

                // Add new camera associations
                int addedCount = 0;
                int failedCount = 0;
                var failedCameras = new List<string>();

                foreach (var cameraGuid in cameraGuids)
                {
                    // Clearing always happens first, so an empty list, or one whose GUIDs all fail
                    // to resolve, leaves the monitor with no associations once Save runs.
                    var camera = _sdk.GetEntity(cameraGuid) as Lantedor.Sdk.Entities.Camera;
                    if (camera == null)
                    {
                        _logger.Log(LogLevel.Warning, $"Skipping invalid camera GUID: {cameraGuid}");
                        continue;
                    }

                    try
                    {
                        // Add camera to monitor associations
                        monitor.AssociatedEntities.Add(camera);
                        addedCount++;
                        _logger.Log(LogLevel.Debug, $"Added camera association: {camera.Name} ({camera.Guid})");
                    }
                    catch (Exception ex)
                    {
                        failedCount++;
                        // Only failed Add calls are collected with their messages. GUIDs skipped
                        // as unknown are not counted in failedCount.
                        failedCameras.Add($"{cameraGuid}: {ex.Message}");
                        _logger.Log(LogLevel.Warning, $"Failed to add camera {cameraGuid}: {ex.Message}");
                    }
                }

                // Save changes to Security Center
                _logger.Log(LogLevel.Info, $"Saving changes... Added: {addedCount}, Failed: {failedCount}");
                // Removals and additions are persisted together by this single Save. If Save
                // throws, the outer catch returns a failure result.
                monitor.Save();

                // Success is true whenever Save returns, even if some or all additions failed, so
                // the counts in Message are the only sign of partial failure. Example: three
                // GUIDs, one unknown and one whose Add throws, give "Added 1 cameras, 1 failed."
                var operationResult = new LantedorOperationResult<bool>
                {
                    Success = true,
                    Message = $"Successfully updated camera associations. Added {addedCount} cameras, {failedCount} failed.",
                    Data = true,
                    OperationType = LantedorOperationType.Update
                };

                if (failedCount > 0)
                {
                    // At most the first three failure entries are listed, and the trailing
                    // ellipsis is added whatever their number.
                    operationResult.Message += $" Failed cameras: {string.Join(", ", failedCameras.Take(3))}...";
                }

                _logger.Log(LogLevel.Success, operationResult.Message);

                return operationResult;
            }
            catch (Exception ex)
            {
                var errMsg = $"Error updating camera associations: {ex.Message}";
                _logger.Log(LogLevel.Error, errMsg);
                SentryReport.Capture(ex);
                return new LantedorOperationResult<bool>
                {
                    Success = false,
                    Message = errMsg,
                    Exception = ex,
                    Data = false,
                    OperationType = LantedorOperationType.Update
                };
            }
        }

        /// <summary>
        /// Updates camera associations for multiple monitors in batch
        /// Useful for bulk camera assignment operations
        /// </summary>
        /// <param name="monitorCameraAssociations">Dictionary of monitor GUID to camera GUID</param>
        /// <returns>Operation result</returns>
        public async Task<LantedorOperationResult<bool>> UpdateMonitorCameraAssociationsBatchAsync(
            Dictionary<Guid, Guid> monitorCameraAssociations)
        {
            try
            {
                // A null dictionary throws on Count here and is returned as a failure result.
                _logger.Log(LogLevel.Info, $"Updating camera associations for {monitorCameraAssociations.Count} monitors in batch...");

                int successCount = 0;
                int failureCount = 0;
                List<string> failedUpdates = new List<string>();

                // Each entry maps one monitor to exactly one camera, so every call replaces all of
                // that monitor's associations with that single camera. Keys are unique, so no
                // monitor is processed twice. Monitors are handled one at a time, each awaited
                // before the next.
                foreach (var kvp in monitorCameraAssociations)
                {
                    var monitorGuid = kvp.Key;
                    var cameraGuid = kvp.Value;

                    // A failed monitor does not stop the loop, because the single-monitor method
                    // returns a result instead of throwing.
                    var result = await UpdateMonitorCameraAssociationsAsync(monitorGuid, new List<Guid> { cameraGuid });

                    if (result.Success)
                    {
                        successCount++;
                    }
                    else
                    {
                        failureCount++;
                        failedUpdates.Add($"{monitorGuid}: {result.Message}");
                        _logger.Log(LogLevel.Warning, $"Batch camera association failed for monitor {monitorGuid}: {result.Message}");
                    }
                }

                // Success and Data are true only when every monitor succeeded, and an empty
                // dictionary gives true with counts 0 and 0. Example: four monitors with one
                // failure give Success false and "Success: 3, Failed: 1". The per-monitor messages
                // in failedUpdates are logged but not placed in the result.
                var operationResult = new LantedorOperationResult<bool>
                {
                    Success = failureCount == 0,
                    Message = $"Batch camera association completed. Success: {successCount}, Failed: {failureCount}",
                    Data = failureCount == 0,
                    OperationType = LantedorOperationType.Update
                };

                _logger.Log(failureCount == 0 ? LogLevel.Success : LogLevel.Warning, operationResult.Message);

                return operationResult;
            }
            catch (Exception ex)
            {
                var errMsg = $"Error in batch camera association update: {ex.Message}";
                _logger.Log(LogLevel.Error, errMsg);
                SentryReport.Capture(ex);
                return new LantedorOperationResult<bool>
                {
                    Success = false,
                    Message = errMsg,
                    Exception = ex,
                    Data = false,
                    OperationType = LantedorOperationType.Update
                };
            }
        }

        #endregion

        #region XML Export
        /// <summary>
        /// Exports Lantedor configuration to XML
        /// </summary>
        /// <param name="parameters">Export parameters</param>
        /// <returns>Path of the exported XML file</returns>
        public async Task<LantedorOperationResult<string>> ExportToXmlAsync(ExportParameters parameters)
        {
            try
            {
                _logger.Log(LogLevel.Info, "Starting XML export...");

                // Generate filename with timestamp and mode indicator
                string timestamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                // SpecialFolder.Personal resolves to the user's Documents folder on Windows. The
                // XML output, the JSONL cache files and their archive folders all live under it.
                string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                // modeIndicator is built in steps, and a null parameters object counts as all
                // defaults. Examples: UseBulkMode alone gives Bulk. A filter of x.y in standard
                // mode gives Standard_Filter_x_y. BypassAndArchiveCache replaces the base with
                // FullFilter and appends _FreshSdk last, giving FullFilter_Filter_x_y_FreshSdk
                // with the same filter.
                string modeIndicator = (parameters?.UseBulkMode ?? false) ? "Bulk" : "Standard";

                if (parameters?.BypassAndArchiveCache ?? false) modeIndicator = "FullFilter";

                // Include ArchiverIP filter in filename if specified
                if (!string.IsNullOrEmpty(parameters?.ArchiverIpFilter))
                {
                    modeIndicator += "_Filter_" + parameters.ArchiverIpFilter.Replace(".", "_");
                }

                if (parameters?.BypassAndArchiveCache ?? false) modeIndicator += "_FreshSdk";

                // The same timestamp names the XML file, the archive folder and the completed
                // JSONL file, so all files from one run share it.
                string fileName = $"LantedorForge_{modeIndicator}_{timestamp}.xml";

                string filePath = Path.Combine(documentsPath, fileName);

                // BypassAndArchiveCache: move the existing LantedorForge_*.jsonl files out of
                // Documents into an archive folder so the next run starts without a cache.
                // Nothing is deleted - scans are retained as a history.
                if (parameters?.BypassAndArchiveCache ?? false)
                {
                    try
                    {
                        // Every LantedorForge_*.jsonl file in Documents is moved regardless of
                        // scope, including progress and completed files for other IP filters. Each
                        // move has its own try, so a file that cannot be moved is logged and
                        // skipped. The outer try lets the export continue even if the folder
                        // cannot be created.
                        string archiveDir = Path.Combine(documentsPath, "LantedorForge_archive",
                            "fullfilter_" + timestamp);
                        Directory.CreateDirectory(archiveDir);
                        int archived = 0;
                        foreach (string f in Directory.GetFiles(documentsPath, "LantedorForge_*.jsonl"))
                        {
                            try
                            {
                                File.Move(f, Path.Combine(archiveDir, Path.GetFileName(f)));
                                archived++;
                            }
                            catch (Exception archEx)
                            {
                                _logger.Log(LogLevel.Warning,
                                    $"Could not archive {f}: {archEx.Message}");
                            }
                        }
                        _logger.Log(LogLevel.Info,
                            $"[FORGE] BypassAndArchiveCache: moved {archived} JSONL file(s) to {archiveDir}");
                    }
                    catch (Exception archEx)
                    {
                        _logger.Log(LogLevel.Warning, $"[FORGE] Archive step failed (continuing): {archEx.Message}");
                    }
                }

                // The parameters are passed on as given, possibly null. An exception here skips
                // the progress-file rename below and ends in the outer catch.
                await ExportXMLperLine(parameters, filePath);
                _logger.Log(LogLevel.Success, $"Forge XML export completed: {filePath}");

                // Archive the progress JSONL once the export finished, so the next run
                // starts fresh and the completed snapshot is kept as timestamped history.
                // Scoped by IP filter.
                try
                {
                    // Example: a filter of x.y gives LantedorForge_progress_x_y.jsonl, renamed to
                    // LantedorForge_completed_x_y_ followed by the timestamp. With no filter the
                    // names carry no scope part.
                    string scope = ScopeSuffix(parameters?.ArchiverIpFilter);
                    string streamFile = Path.Combine(documentsPath, $"LantedorForge_progress{scope}.jsonl");
                    if (File.Exists(streamFile))
                    {
                        string completedFile = Path.Combine(documentsPath,
                            $"LantedorForge_completed{scope}_{timestamp}.jsonl");
                        // This runs only after ExportXMLperLine returns. If the export throws, the
                        // progress file stays in place.
                        File.Move(streamFile, completedFile);
                        _logger.Log(LogLevel.Info, $"[STREAM] Progress file archived to {Path.GetFileName(completedFile)}");
                    }
                }
                catch (Exception archEx)
                {
                    // A failed rename only logs a warning, and the export is still reported as
                    // successful with the XML path.
                    _logger.Log(LogLevel.Warning, $"[STREAM] Could not archive progress file: {archEx.Message}");
                }

                return new LantedorOperationResult<string>
                {
                    Success = true,
                    Data = filePath,
                    Message = $"Exported to: {filePath}",
                    OperationType = LantedorOperationType.Configuration
                };
            }
            catch (Exception ex)
            {
                // On failure Data is an empty string rather than a path. This method does not
                // remove any XML that may already have been written.
                string errMsg = $"Error during XML export: {ex.Message}";
                _logger.Log(LogLevel.Error, errMsg);
                SentryReport.Capture(ex);
                return new LantedorOperationResult<string>
                {
                    Success = false,
                    Data = string.Empty,
                    Message = errMsg,
                    Exception = ex,
                    OperationType = LantedorOperationType.Configuration
                };
            }
        }

        #region Pipe Serialization Helpers

        /// <summary>
        /// Escapes a text field so it holds no literal '|', carriage return or newline, keeping
        /// each record on one line and each field between separators. Backslash is doubled first so
        /// the backslashes added by the later replacements are not doubled again. Example: a|b\c
        /// becomes a\pb\\c. Null becomes an empty string, so null and empty look the same after a
        /// round trip.
        /// </summary>
        private static string PipeEsc(string s)
        {
            if (s == null) return "";
            return s.Replace("\\", "\\\\").Replace("|", "\\p").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        /// <summary>
        /// Applies PipeEsc's four substitutions in reverse order, restoring \n, \r and \p first and
        /// halving doubled backslashes last. Example: a\pb\\c becomes a|b\c. It works on one field
        /// already split from a line, not a whole line.
        /// </summary>
        private static string PipeUnesc(string s)
        {
            if (s == null) return "";
            return s.Replace("\\n", "\n").Replace("\\r", "\r").Replace("\\p", "|").Replace("\\\\", "\\");
        }

        /// <summary>
        /// Produces 23 fields: the CAM tag at index 0, fourteen base fields at 1 to 14 and eight
        /// extended fields at 15 to 22, in the order ParseCameraLine reads them. Guid, bool and int
        /// values are written with ToString unescaped, since their text contains no '|'. Every
        /// string field goes through PipeEsc.
        /// </summary>
        private static string SerializeCameraLine(Camera c)
        {
            return string.Join("|",
                "CAM",
                c.Guid.ToString(),
                PipeEsc(c.Name),
                PipeEsc(c.Description),
                c.IsOnline.ToString(),
                PipeEsc(c.Resolution),
                PipeEsc(c.Model),
                PipeEsc(c.Manufacturer),
                PipeEsc(c.FrameRate),
                PipeEsc(c.IpAddress),
                PipeEsc(c.VideoFormat),
                PipeEsc(c.StreamUsage),
                c.BitRate.ToString(),
                PipeEsc(c.NetworkSetting),
                PipeEsc(c.RecordingMode),
                // Extended fields (indices 15-22)
                PipeEsc(c.RunningState),
                PipeEsc(c.CurrentSignalState),
                c.IsBlocked.ToString(),
                c.IsInMaintenance.ToString(),
                PipeEsc(c.Latitude),
                PipeEsc(c.Longitude),
                PipeEsc(c.EncryptionType),
                PipeEsc(c.TimeZone)
            );
        }

        private static Camera ParseCameraLine(string[] p)
        {
            // p is one line already split on '|', and p[0] holds the tag, which is not checked
            // here. Fewer than 15 fields returns null. Unparseable values fall back instead of
            // throwing: Guid becomes Guid.Empty, booleans become false and BitRate becomes 0.
            if (p.Length < 15) return null;
            var cam = new Camera
            {
                Guid = Guid.TryParse(p[1], out var g) ? g : Guid.Empty,
                Name = PipeUnesc(p[2]),
                Description = PipeUnesc(p[3]),
                IsOnline = bool.TryParse(p[4], out var io) && io,
                Resolution = PipeUnesc(p[5]),
                Model = PipeUnesc(p[6]),
                Manufacturer = PipeUnesc(p[7]),
                FrameRate = PipeUnesc(p[8]),
                IpAddress = PipeUnesc(p[9]),
                VideoFormat = PipeUnesc(p[10]),
                StreamUsage = PipeUnesc(p[11]),
                BitRate = int.TryParse(p[12], out var br) ? br : 0,
                NetworkSetting = PipeUnesc(p[13]),
                RecordingMode = PipeUnesc(p[14]),
            };
            // Extended fields (indices 15-22) - safe for old format lines that don't have them
            if (p.Length > 15) cam.RunningState = PipeUnesc(p[15]);
            if (p.Length > 16) cam.CurrentSignalState = PipeUnesc(p[16]);
            // bool.TryParse accepts True and true alike, and any other text gives false. When the
            // field is absent the property is not assigned.
            if (p.Length > 17) cam.IsBlocked = bool.TryParse(p[17], out var ib) && ib;
            if (p.Length > 18) cam.IsInMaintenance = bool.TryParse(p[18], out var im) && im;
            if (p.Length > 19) cam.Latitude = PipeUnesc(p[19]);
            if (p.Length > 20) cam.Longitude = PipeUnesc(p[20]);
            if (p.Length > 21) cam.EncryptionType = PipeUnesc(p[21]);
            if (p.Length > 22) cam.TimeZone = PipeUnesc(p[22]);
            return cam;
        }

        /// <summary>
        /// Produces 21 fields: MON at index 0, twelve base fields at 1 to 12 and eight extended
        /// ones at 13 to 20, in the order ParseMonitorLine reads them. Absent nullable GUIDs are
        /// written as empty text, which the parser turns back into null.
        /// </summary>
        private static string SerializeMonitorLine(AnalogMonitor m)
        {
            return string.Join("|",
                "MON",
                m.Guid.ToString(),
                PipeEsc(m.Name),
                PipeEsc(m.Description),
                m.IsOnline.ToString(),
                m.UdpPort.ToString(),
                PipeEsc(m.VideoUnitName),
                PipeEsc(m.VideoUnitIpAddress),
                PipeEsc(m.VideoUnitMacAddress),
                m.VideoUnitCommandPort.ToString(),
                PipeEsc(m.ConnectedCameraName),
                m.ConnectedEntityGuid?.ToString() ?? "",
                m.VideoUnitGuid?.ToString() ?? "",
                PipeEsc(m.RunningState),
                PipeEsc(m.StreamConnectionType),
                PipeEsc(m.SupportedConnectionTypes),
                PipeEsc(m.StarveMode),
                m.MonitorGroupGuid?.ToString() ?? "",
                m.ConnectedAlarmId?.ToString() ?? "",
                m.ConnectedAlarmInstance.ToString(),
                PipeEsc(m.ConnectedAlarmState)
            );
        }

        private static AnalogMonitor ParseMonitorLine(string[] p)
        {
            // Fewer than 13 fields returns null. When p[9] is not an integer, VideoUnitCommandPort
            // falls back to 5500, while UdpPort falls back to 0. Empty or unparseable text at
            // p[11] and p[12] gives a null GUID.
            if (p.Length < 13) return null;
            var mon = new AnalogMonitor
            {
                Guid = Guid.TryParse(p[1], out var g) ? g : Guid.Empty,
                Name = PipeUnesc(p[2]),
                Description = PipeUnesc(p[3]),
                IsOnline = bool.TryParse(p[4], out var io) && io,
                UdpPort = int.TryParse(p[5], out var up) ? up : 0,
                VideoUnitName = PipeUnesc(p[6]),
                VideoUnitIpAddress = PipeUnesc(p[7]),
                VideoUnitMacAddress = PipeUnesc(p[8]),
                VideoUnitCommandPort = int.TryParse(p[9], out var cp) ? cp : 5500,
                ConnectedCameraName = PipeUnesc(p[10]),
                ConnectedEntityGuid = Guid.TryParse(p[11], out var ceg) ? ceg : (Guid?)null,
                VideoUnitGuid = Guid.TryParse(p[12], out var vug) ? vug : (Guid?)null,
            };
            // Extended fields (indices 13-20) - safe for old format lines that don't have them
            if (p.Length > 13) mon.RunningState = PipeUnesc(p[13]);
            if (p.Length > 14) mon.StreamConnectionType = PipeUnesc(p[14]);
            if (p.Length > 15) mon.SupportedConnectionTypes = PipeUnesc(p[15]);
            if (p.Length > 16) mon.StarveMode = PipeUnesc(p[16]);
            // MonitorGroupGuid and ConnectedAlarmId are set only from a parseable GUID other than
            // Guid.Empty. Empty text or a short line leaves the value the new AnalogMonitor
            // started with, and ConnectedAlarmInstance changes only when p[19] parses.
            if (p.Length > 17 && Guid.TryParse(p[17], out var mgg) && mgg != Guid.Empty)
                mon.MonitorGroupGuid = mgg;
            if (p.Length > 18 && Guid.TryParse(p[18], out var cag) && cag != Guid.Empty)
                mon.ConnectedAlarmId = cag;
            if (p.Length > 19 && int.TryParse(p[19], out var cai))
                mon.ConnectedAlarmInstance = cai;
            if (p.Length > 20) mon.ConnectedAlarmState = PipeUnesc(p[20]);
            return mon;
        }

        #endregion

        #region Cache Rotation

        // Sanitize an IP filter into a filename-safe scope suffix.
        private static string ScopeSuffix(string ipFilter)
        {
            // Null, empty or whitespace gives no suffix, so unfiltered runs use unscoped file
            // names. Otherwise the filter is trimmed and its dots become underscores behind a
            // leading underscore, so " x.y " gives _x_y.
            if (string.IsNullOrWhiteSpace(ipFilter)) return string.Empty;
            return "_" + ipFilter.Trim().Replace(".", "_");
        }

        // Auto-rotate stale completed JSONL archives into an auto_rotated subfolder so the
        // Documents folder doesn't accumulate unlimited .jsonl files over time. Only files
        // whose LastWriteTime is older than 6h get moved - leaves the live progress file
        // alone (that's an active work-in-progress).
        private void AutoRotateOldCompletedFiles(string docsPath)
        {
            try
            {
                // The cutoff is taken once, in local time, so every file is compared against the
                // same moment.
                DateTime sixHoursAgo = DateTime.Now.AddHours(-6);
                string archiveDir = Path.Combine(docsPath, "LantedorForge_archive", "auto_rotated");
                int moved = 0;
                // The pattern requires completed_ after the prefix, so progress files never match.
                // Completed files of every scope do match, both unscoped ones like completed_ plus
                // timestamp and scoped ones like completed_x_y_ plus timestamp.
                foreach (string f in Directory.GetFiles(docsPath, "LantedorForge_completed_*.jsonl"))
                {
                    try
                    {
                        if (File.GetLastWriteTime(f) < sixHoursAgo)
                        {
                            // The folder is created only when a file actually needs moving. A file
                            // with the same name already in auto_rotated makes File.Move throw,
                            // and that file is logged and left in place while the loop continues.
                            if (!Directory.Exists(archiveDir)) Directory.CreateDirectory(archiveDir);
                            File.Move(f, Path.Combine(archiveDir, Path.GetFileName(f)));
                            moved++;
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.Log(LogLevel.Warning, $"[STREAM] Auto-rotate skipped {Path.GetFileName(f)}: {ex.Message}");
                    }
                }
                // A run that moves nothing writes no log entry.
                if (moved > 0)
                    _logger.Log(LogLevel.Info, $"[STREAM] Auto-rotated {moved} stale completed JSONL(s) older than 6h to {archiveDir}");
            }
            catch (Exception ex)
            {
                // A failure of the whole scan, such as an unreadable Documents folder, is logged
                // as a warning and never reaches the caller.
                _logger.Log(LogLevel.Warning, $"[STREAM] Auto-rotate failed (continuing): {ex.Message}");
            }
        }

        #endregion
        #endregion
    }
}
