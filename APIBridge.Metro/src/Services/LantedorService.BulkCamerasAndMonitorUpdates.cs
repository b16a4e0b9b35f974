/*
 * Builds camera models in bulk from two SDK report queries and updates analog monitor names and
 * descriptions, either directly or to show a camera association, and reads a decoder's details.
 * GetCamerasBulkAsync runs an entity configuration query, then an optional camera configuration
 * query, and joins the two by entity Guid. While it runs it reads the shared CurrentStream once,
 * so that a caller can skip cameras, filter them and receive a callback per camera. The
 * association methods rename a monitor from the camera name, a whitelabel prefix and the UDP port,
 * and keep the pre-rename name in Description so that OriginalMonitorName can recover it on later
 * runs. Every public method except BatchUpdateMonitorAssociationsAsync catches its exceptions and
 * returns a failure result, or null, instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Lantedor.Sdk;
using Lantedor.Sdk.Entities;
using Lantedor.Sdk.Queries;
using APIBridge.Metro.Models;
using AnalogMonitor = Lantedor.Sdk.Entities.AnalogMonitor;
using Camera = APIBridge.Metro.Models.Camera;

namespace APIBridge.Metro.Services
{
    public partial class LantedorService : IDisposable
    {
        /// <summary>
        /// ★ BULK Camera detail fetch — one EntityConfigurationQuery for all Camera entities
        /// plus one CameraConfigurationQuery for resolution, frame rate, video compression,
        /// bitrate, stream usage, network setting and recording mode.
        ///
        /// If the configuration query fails, the cameras are still returned with their
        /// basic fields (empty Resolution/FrameRate).
        /// </summary>
        public async Task<LantedorOperationResult<List<Camera>>> GetCamerasBulkAsync()
        {
            try
            {
                // Runs before any SDK access; if it throws, the outer catch turns that into a
                // failed result holding an empty list.
                EnsureConnected();
                _logger.Log(LogLevel.Info, "[BULK-CAM] Starting bulk Camera pre-fetch");
                var startUtc = DateTime.Now;

                // The `as` cast yields null when the factory returns another query type, and the
                // throw then lands in the outer catch.
                var entityQuery = _sdk.ReportManager.CreateReportQuery(ReportType.EntityConfiguration) as EntityConfigurationQuery;
                if (entityQuery == null)
                    throw new InvalidOperationException("Failed to create camera entity query");

                entityQuery.EntityTypeFilter.Add(EntityType.Camera);
                entityQuery.DownloadAllRelatedData = true;
                entityQuery.StrictResults = true;

                // Query() blocks, so it runs on the thread pool; ConfigureAwait(false) lets the
                // rest of the method resume on any thread.
                var entityResult = await Task.Run(() => entityQuery.Query()).ConfigureAwait(false);
                // Counted before the success check and including rows that are later skipped; it
                // is the denominator for the progress messages and the entities/sec figure.
                int total = entityResult.Data?.Rows?.Count ?? 0;
                var queryDurationMs = (DateTime.Now - startUtc).TotalMilliseconds;
                _logger.Log(LogLevel.Info, $"[BULK-CAM] Entity pre-fetch: {total} cameras in {queryDurationMs:F0}ms");

                // Checked after the timing log, so a failed query still logs its row count before
                // the whole call fails.
                if (!entityResult.Success)
                    throw new InvalidOperationException($"Camera entity query failed");

                // Try to enrich with CameraConfigurationQuery (Resolution/FrameRate/etc).
                // Wrapped in its own try so failure here doesn't cost us the entity list.
                var configByGuid = new Dictionary<System.Guid, DataRow>();
                try
                {
                    // Optional enrichment: a null query here or a failed result just leaves
                    // configByGuid empty, and every camera keeps only its basic fields.
                    var configQuery = _sdk.ReportManager.CreateReportQuery(ReportType.CameraConfiguration) as CameraConfigurationQuery;
                    if (configQuery != null)
                    {
                        var configResult = await Task.Run(() => configQuery.Query()).ConfigureAwait(false);
                        // The null-conditional makes a null result count as "not successful"
                        // instead of throwing.
                        if (configResult?.Success == true && configResult.Data != null)
                        {
                            foreach (DataRow row in configResult.Data.Rows)
                            {
                                // A row whose Guid cell is missing or not a Guid is dropped
                                // silently; when two rows share a Guid the later one overwrites
                                // the earlier.
                                try { configByGuid[(System.Guid)row["Guid"]] = row; } catch { }
                            }
                            _logger.Log(LogLevel.Info, $"[BULK-CAM] Rich camera config: {configByGuid.Count} rows in {(DateTime.Now - startUtc).TotalMilliseconds:F0}ms total");
                        }
                    }
                }
                catch (Exception ccEx)
                {
                    // Only a warning: execution continues to the mapping loop with whatever rows
                    // were collected before the failure.
                    _logger.Log(LogLevel.Warning, $"[BULK-CAM] Rich-config query failed (continuing with basics): {ccEx.Message}");
                }

                // Map each row to a Camera model — fold in the CameraConfiguration data when present
                var cameras = new List<Camera>();
                // Tallies for the final DONE log only; none of them changes the returned result.
                int added = 0, skippedAlreadyDone = 0, skippedNullEntity = 0, recordErrors = 0;

                // ★ Streaming checkpoint — installed by caller around this one call.
                // null = plain fetch.
                var stream = CurrentStream;   // read once — caller may clear after we return

                foreach (DataRow row in entityResult.Data.Rows)
                {
                    try
                    {
                        // The unboxing cast throws for a missing or non-Guid cell, and the per-row
                        // catch counts that row as an error.
                        var cameraGuid = (System.Guid)row["Guid"];

                        // Skip if this camera was already persisted by an earlier attempt
                        if (stream != null && stream.AlreadyCollectedCameraGuids.Contains(cameraGuid))
                        {
                            skippedAlreadyDone++;
                            continue;
                        }

                        // Skip if a filter list was provided and this camera wasn't in it.
                        if (stream != null && stream.OnlyCameraGuids != null && stream.OnlyCameraGuids.Count > 0
                            && !stream.OnlyCameraGuids.Contains(cameraGuid))
                        {
                            // Rows dropped by the OnlyCameraGuids filter share the
                            // skippedAlreadyDone counter, so the logged "skipped" figure covers
                            // both cases. A null or empty filter list lets every camera through.
                            skippedAlreadyDone++;
                            continue;
                        }

                        // We still need the SDK entity so we can get IP/network info + properties.
                        var camera = _sdk.GetEntity(cameraGuid) as Lantedor.Sdk.Entities.Camera;
                        // GetEntity may return another entity type or null; such rows are counted
                        // and skipped without adding a model.
                        if (camera == null) { skippedNullEntity++; continue; }

                        // LogicalId goes through SafeStr so that a failing ToString does not lose
                        // the whole row.
                        var cameraModel = new Camera
                        {
                            Guid = camera.Guid,
                            Name = camera.Name ?? "",
                            Description = camera.Description ?? "",
                            IsOnline = camera.IsOnline,
                            LogicalId = SafeStr(() => camera.LogicalId.ToString())
                        };

                        // Apply config data if available
                        if (configByGuid.TryGetValue(cameraGuid, out var cfg))
                        {
                            // Resolution
                            try { cameraModel.Resolution = cfg.Table.Columns.Contains("Resolution") ? (cfg["Resolution"]?.ToString() ?? "") : ""; } catch { }
                            // Each enrichment field is set on its own: a missing column gives "",
                            // a null cell gives "", and an exception leaves that one property at
                            // its model default.
                            try { cameraModel.FrameRate = cfg.Table.Columns.Contains("FrameRate") ? (cfg["FrameRate"]?.ToString() ?? "") : ""; } catch { }
                            try { cameraModel.VideoFormat = cfg.Table.Columns.Contains("VideoCompression") ? (cfg["VideoCompression"]?.ToString() ?? "") : ""; } catch { }
                            try { cameraModel.StreamUsage = cfg.Table.Columns.Contains("StreamUsage") ? (cfg["StreamUsage"]?.ToString() ?? "") : ""; } catch { }
                            // The cell text must parse as a plain integer, so "4000" gives 4000,
                            // while "4000 kbps" or an empty cell gives 0.
                            try { cameraModel.BitRate = cfg.Table.Columns.Contains("Bitrate") && int.TryParse(cfg["Bitrate"]?.ToString(), out var br) ? br : 0; } catch { }
                            try { cameraModel.NetworkSetting = cfg.Table.Columns.Contains("NetworkSetting") ? (cfg["NetworkSetting"]?.ToString() ?? "") : ""; } catch { }
                            try { cameraModel.RecordingMode = cfg.Table.Columns.Contains("RecordingMode") ? (cfg["RecordingMode"]?.ToString() ?? "") : ""; } catch { }
                        }

                        // Network info — per camera via VideoUnit.
                        try
                        {
                            // An empty Unit Guid means there is no video unit to ask, so IpAddress
                            // stays at the model's default.
                            if (camera.Unit != System.Guid.Empty)
                            {
                                var unit = _sdk.GetEntity(camera.Unit) as Lantedor.Sdk.Entities.VideoUnit;
                                if (unit != null)
                                    cameraModel.IpAddress = unit.IPAddress ?? "";
                            }
                        }
                        catch { }

                        // Reached only after every earlier step for this row succeeded or
                        // swallowed its own error.
                        cameras.Add(cameraModel);
                        added++;

                        // Fire per-camera checkpoint callback so the caller's in-memory list
                        // is updated even if the process gets killed before we return.
                        try { stream?.OnCameraCollected?.Invoke(cameraModel); } catch { }

                        // Counts only added cameras, not rows seen: with 250 rows of which 20 are
                        // skipped, heartbeats fire at 100 and 200 and report "/250".
                        if (added % 100 == 0)
                        {
                            // Fire progress heartbeat every 100
                            try { stream?.OnProgress?.Invoke(added, total, $"Bulk-cam {added}/{total}"); } catch { }
                            _logger.Log(LogLevel.Info, $"[BULK-CAM] Progress: {added}/{total}");
                        }
                    }
                    catch (Exception rowEx)
                    {
                        recordErrors++;
                        // Every row error is counted, but only the first three are logged, so that
                        // a systematic failure does not flood the log.
                        if (recordErrors <= 3) _logger.Log(LogLevel.Warning, $"[BULK-CAM] Row error: {rowEx.Message}");
                    }
                }

                var totalDurationMs = (DateTime.Now - startUtc).TotalMilliseconds;
                // The rate divides all rows, skipped ones included, by the elapsed time: 500 rows
                // in 2000 ms logs 250.0 entities/sec.
                _logger.Log(LogLevel.Info, $"[BULK-CAM] DONE: added={added}, skipped={skippedAlreadyDone}, nullEntity={skippedNullEntity}, errors={recordErrors}, total={totalDurationMs:F0}ms ({total / (totalDurationMs / 1000.0):F1} entities/sec)");

                // Success is true even when enrichment failed or some rows errored; only the
                // counters in the log show that.
                return new LantedorOperationResult<List<Camera>>
                {
                    Success = true,
                    Data = cameras,
                    Message = $"Bulk: {cameras.Count} cameras in {totalDurationMs:F0}ms",
                    OperationType = LantedorOperationType.Query
                };
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevel.Error, $"[BULK-CAM] Failed: {ex.Message}");
                SentryReport.Capture(ex);
                // The failure result carries an empty list, not null, so callers can enumerate
                // Data without a null check.
                return new LantedorOperationResult<List<Camera>>
                {
                    Success = false,
                    Data = new List<Camera>(),
                    Message = $"Bulk camera fetch failed: {ex.Message}",
                    Exception = ex,
                    OperationType = LantedorOperationType.Query
                };
            }
        }

        /// <summary>
        /// Overwrites Name and Description on each monitor found by Guid. A Guid that does not
        /// resolve to an AnalogMonitor is logged and counted as not updated, but the call still
        /// reports success.
        /// </summary>
        public async Task<LantedorOperationResult<bool>> UpdateMonitorMappingsAsync(List<(Guid MonitorGuid, string Name, string Description)> updates)
        {
            try
            {
                // A null updates list throws here, and the catch returns a failed result.
                _logger.Log(LogLevel.Info, $"Starting update of {updates.Count} monitor associations");
                
                // Track update success
                int successCount = 0;

                foreach (var update in updates)
                {
                    var monitor = _sdk.GetEntity(update.MonitorGuid) as AnalogMonitor;
                    if (monitor != null)
                    {
                        // Captured before the overwrite so the log line can show the old name next
                        // to the new one.
                        string originalName = monitor.Name;
                        monitor.Name = update.Name;
                        monitor.Description = update.Description;
                        
                        _logger.Log(LogLevel.Info, 
                            $"Updated monitor {monitor.Guid}: Name changed from '{originalName}' to '{update.Name}'");
                    
                        successCount++;
                    }
                    else
                    {
                        _logger.Log(LogLevel.Warning, 
                            $"Could not find monitor with GUID: {update.MonitorGuid}");
                    }
                }

                // successCount is below updates.Count when some Guids did not resolve, for example
                // "3 of 5".
                string resultMessage = $"Successfully updated {successCount} of {updates.Count} monitors";
                _logger.Log(LogLevel.Info, resultMessage);

                // Success and Data are true whenever the loop finishes, even when no monitor was
                // found.
                return new LantedorOperationResult<bool>
                {
                    Success = true,
                    Data = true,
                    Message = resultMessage,
                    OperationType = LantedorOperationType.MonitorAssociation
                };
            }
            catch (Exception ex)
            {
                string errorMsg = $"Error updating monitor associations: {ex.Message}";
                _logger.Log(LogLevel.Error, errorMsg);
                SentryReport.Capture(ex);

                return new LantedorOperationResult<bool>
                {
                    Success = false,
                    Data = false,
                    Message = errorMsg,
                    Exception = ex,
                    OperationType = LantedorOperationType.MonitorAssociation
                };
            }
        }
        
        /// <summary>
        /// Renames one monitor to show its association with a camera. Only cameraGuids[0] is used.
        /// An empty list, or a first Guid that is not a camera, leaves the monitor unchanged but
        /// still returns success. A missing monitor returns a failed result.
        /// </summary>
        public async Task<LantedorOperationResult<bool>> UpdateMonitorAssociationAsync(Guid monitorGuid, List<Guid> cameraGuids)
        {
            try
            {
                _logger.Log(LogLevel.Info, $"Updating monitor name for association with monitor {monitorGuid}...");
                
                // Get the monitor
                var monitor = _sdk.GetEntity(monitorGuid) as AnalogMonitor;
                if (monitor == null)
                {
                    // Thrown, not returned, so that the shared catch builds the failure result and
                    // reports the exception.
                    throw new InvalidOperationException($"Monitor not found: {monitorGuid}");
                }
                
                // Get the first camera (we're going to use the first camera logic for now)
                if (cameraGuids.Count > 0)
                {
                                        // Any Guids after the first are ignored.
                                        var cameraGuid = cameraGuids[0];
                    var camera = _sdk.GetEntity(cameraGuid) as Lantedor.Sdk.Entities.Camera;
                    
                    if (camera != null)
                    {
                        // Update the monitor's name to reflect the association
                        
                        // Regex to identify and remove the pattern: '- Analog Monitor - \d+\b'
                        string removalPattern = @"- Analog Monitor - \d+\b"; // Matches '- Analog Monitor - ' followed by digits
                        
                        // Get the Whitelabel Prefix (e.g., WF327) from the monitor name
                        // A monitor renamed by an earlier association keeps its original name in the Description
                        string sourceName = OriginalMonitorName(monitor);
                        // The prefix comes from the pre-rename name, so repeated associations keep
                        // the same prefix: "WF327 - Analog Monitor - 4" gives "WF327", and with
                        // camera "Lobby" and UdpPort 5004 the new name is "Lobby - WF327-5004".
                        string whitelabelPrefix = System.Text.RegularExpressions.Regex.Match(sourceName, @"^(WF\d{3})").Value;
                        // Without a WF plus three digits at the start, the text before the first
                        // hyphen is used, so "North-Mon" gives "North"; a name with no hyphen is
                        // used whole, trimmed.
                        if (string.IsNullOrEmpty(whitelabelPrefix))
                        {
                            // Fallback: Extract prefix generically before the first hyphen if WFxxx pattern fails
                             whitelabelPrefix = sourceName.Split('-')[0].Trim();
                        }
                        
                        // Format: camera name - whitelabel prefix - UDP port
                        string newName = $"{camera.Name} - {whitelabelPrefix}-{monitor.UdpPort}";

                        // Remove the unwanted pattern from the newly constructed name
                        newName = System.Text.RegularExpressions.Regex.Replace(newName, removalPattern, "", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Trim();

                        // Save the original name to the description field if not already there
                        if (!monitor.Description.Contains("Original:"))
                        {
                            // Written only when "Original:" is absent, so the first pre-rename
                            // name survives later associations. The "Original: X - Updated: "
                            // shape is the one OriginalMonitorName parses.
                            monitor.Description = $"Original: {monitor.Name} - Updated: {DateTime.Now}";
                        }
                        
                        // Assigned after the Description step so that the Description captures the
                        // name from before this rename.
                        monitor.Name = newName;
                        _logger.Log(LogLevel.Success, $"Updated monitor name to reflect association: {newName}");
                        
                        // Note: This will update the monitor name display in Config Tool, but the actual video routing
                        // must still be configured in Security Center Config Tool
                        _logger.Log(LogLevel.Warning, "Note: This updates the monitor name only. Actual video routing must be configured in Security Center Config Tool.");
                    }
                }
                
                return new LantedorOperationResult<bool>
                {
                    Success = true,
                    Data = true,
                    Message = "Monitor name updated to reflect association",
                    OperationType = LantedorOperationType.MonitorAssociation
                };
            }
            catch (Exception ex)
            {
                string errorMsg = $"Error updating monitor associations: {ex.Message}";
                _logger.Log(LogLevel.Error, errorMsg);
                SentryReport.Capture(ex);
                
                return new LantedorOperationResult<bool>
                {
                    Success = false,
                    Data = false,
                    Message = errorMsg,
                    Exception = ex,
                    OperationType = LantedorOperationType.MonitorAssociation
                };
            }
        }
        
        /// <summary>
        /// The monitor's name before its first rename, as the Description keeps it ("Original: name - Updated: …"
        /// or "Original: name | Updated: …"); the current name when the Description holds none.
        /// </summary>
        private static string OriginalMonitorName(Lantedor.Sdk.Entities.AnalogMonitor monitor)
        {
            // The greedy group runs to the last " - Updated: " or " | Updated: ", so "Original:
            // WF327 - Mon - 4 - Updated: x" yields "WF327 - Mon - 4". A null Description is
            // treated as empty.
            var originalMatch = System.Text.RegularExpressions.Regex.Match(monitor.Description ?? "", @"^Original: (.*) [-|] Updated: ");
            // With no match, for example a monitor that was never renamed, the current name is the
            // source.
            return originalMatch.Success ? originalMatch.Groups[1].Value : monitor.Name;
        }

        /// <summary>
        /// Each dictionary entry pairs one monitor with one camera, so each monitor appears at most
        /// once. Entries are processed one after another through UpdateMonitorAssociationAsync.
        /// </summary>
        public async Task<LantedorOperationResult<bool>> BatchUpdateMonitorAssociationsAsync(Dictionary<Guid, Guid> monitorCameraAssociations)
        {
            // Track successful updates
            int successCount = 0;
            int failureCount = 0;
            var errorMessages = new List<string>();
            
            // Process each monitor-camera association
            foreach (var association in monitorCameraAssociations)
            {
                var monitorGuid = association.Key;
                var cameraGuid = association.Value;
                
                try
                {
                    // Call the existing single association method
                    var result = await UpdateMonitorAssociationAsync(monitorGuid, new List<Guid> { cameraGuid });
                    
                    // A failed result counts as a failure, and its message goes into the combined
                    // error text.
                    if (result.Success)
                        successCount++;
                    else
                    {
                        failureCount++;
                        errorMessages.Add($"Failed to update association for monitor {monitorGuid}: {result.Message}");
                    }
                }
                catch (Exception ex)
                {
                    failureCount++;
                    errorMessages.Add($"Error updating monitor {monitorGuid}: {ex.Message}");
                }
            }
            
            string resultMessage = $"Batch update complete: {successCount} successful, {failureCount} failed";
            // Error details are appended only when something failed, joined with "; ".
            if (failureCount > 0)
            {
                resultMessage += $". Errors: {string.Join("; ", errorMessages)}";
            }
            
            _logger.Log(LogLevel.Info, resultMessage);
            
            // Success needs zero failures, while Data is true if at least one entry succeeded. An
            // empty dictionary gives Success true and Data false.
            return new LantedorOperationResult<bool>
            {
                Success = failureCount == 0,
                Data = successCount > 0,
                Message = resultMessage,
                OperationType = LantedorOperationType.MonitorAssociation
            };
        }

        /// <summary>
        /// Get detailed information about a specific decoder
        /// </summary>
        public async Task<DecoderAttributes> GetDecoderDetailsAsync(Guid decoderGuid)
        {
            try
            {
                // Returns null, not a failure object, when the Guid is not an analog monitor.
                // Callers must check for null.
                var monitorEntity = _sdk.GetEntity(decoderGuid) as AnalogMonitor;
                if (monitorEntity == null)
                    return null;

                // Get the connected unit for network info
                var unit = monitorEntity.Unit != Guid.Empty ? _sdk.GetEntity(monitorEntity.Unit) as VideoUnit : null;

                // Unit fields fall back to "" when there is no unit, except CommandPort, which
                // falls back to "5500". UnitIsRunning is true only when the state text equals
                // "Running", ignoring case. ConnectedAlarmId becomes Guid.Empty when
                // ToNullableGuid yields null. ConnectedAlarmInstance becomes 0 when the property
                // text is not an integer.
                var details = new DecoderAttributes
                {
                    Guid = monitorEntity.Guid,
                    Name = monitorEntity.Name ?? "",
                    Description = monitorEntity.Description ?? "",
                    CustomFields = "", // Custom fields not available in SDK
                    IsOnline = monitorEntity.IsOnline,
                    IsDisposed = false, // Disposal state not directly available
                    IsInMaintenance = false, // Maintenance state not directly available
                    RunningState = monitorEntity.RunningState.ToString(),
                    HasConnectedEntity = monitorEntity.ConnectedEntity != Guid.Empty,
                    StreamConnectionType = SafeStr(() => monitorEntity.StreamConnectionType.ToString()),
                    SupportedConnectionTypes = GetSdkProperty(monitorEntity, "SupportedConnectionTypes"),
                    VideoSignalRate = "0",
                    UdpPort = monitorEntity.UdpPort,
                    Unit = monitorEntity.Unit,
                    MonitorGroup = SafeStr(() => monitorEntity.MonitorGroup.ToString()),
                    ConnectedEntity = monitorEntity.ConnectedEntity,
                    ConnectedSequenceCurrentEntity = monitorEntity.ConnectedEntity,
                    CreatedOn = monitorEntity.CreatedOn.ToString(),
                    ModifiedOn = monitorEntity.ModifiedOn.ToString(),
                    IPAddress = unit?.IPAddress ?? "",
                    CommandPort = unit?.CommandPort.ToString() ?? "5500",
                    MacAddress = unit?.MacAddress?.ToString() ?? "",
                    UnitLong = unit?.GeographicalLocation?.Longitude.ToString() ?? "",
                    UnitLat = unit?.GeographicalLocation?.Latitude.ToString() ?? "",
                    UnitManufacturer = unit == null ? "" : GetSdkProperty(unit, "Manufacturer"),
                    UnitModel = unit == null ? "" : GetSdkProperty(unit, "ProductType", "Model", "DeviceType"),
                    UnitFirmwareVersion = unit == null ? "" : GetSdkProperty(unit, "FirmwareVersion"),
                    UnitHardwareVersion = unit == null ? "" : GetSdkProperty(unit, "HardwareVersion"),
                    UnitSerialNumber = unit == null ? "" : GetSdkProperty(unit, "SerialNumber"),
                    UnitRunningState = SafeStr(() => unit?.RunningState.ToString()),
                    UnitIsRunning = string.Equals(SafeStr(() => unit?.RunningState.ToString()), "Running", StringComparison.OrdinalIgnoreCase),
                    StarveMode = GetSdkProperty(monitorEntity, "StarveMode"),
                    ConnectedAlarmId = ToNullableGuid(GetSdkProperty(monitorEntity, "ConnectedAlarm", "ConnectedAlarmId", "ConnectedAlarmGuid")) ?? Guid.Empty,
                    ConnectedAlarmInstance = int.TryParse(GetSdkProperty(monitorEntity, "ConnectedAlarmInstance"), out var alarmInstance) ? alarmInstance : 0,
                    ConnectedAlarmState = GetSdkProperty(monitorEntity, "ConnectedAlarmState"),
                    LastStatusChange = SafeStr(() => monitorEntity.ModifiedOn.ToString())
                };

                return details;
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevel.Error, $"Error getting decoder details: {ex.Message}");
                SentryReport.Capture(ex);
                // Any exception while building the details also yields null, so null means either
                // "not found" or "failed".
                return null;
            }
        }
    } // end class LantedorService
} // end namespace APIBridge.Metro.Services
