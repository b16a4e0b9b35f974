/*
 * Collects camera records from the SDK, reads and updates single entities, and tracks connection
 * state from SDK logon events. GetCamerasAsync lists camera rows with one EntityConfiguration
 * query, then builds each Camera from its SDK entity. It fills in configuration fields through up
 * to three steps: a CameraConfiguration report, an EntityConfiguration fallback, and placeholder
 * text. The camera loop checks the session before each batch of five rows, tries to reconnect if
 * it is dead, and can hand each finished camera to the current stream's callback.
 * Sdk_LogonStatusChanged keeps the shared _isConnected flag in step with SDK status codes, and the
 * camera loop's batch log reports that flag. The static helpers read SDK members by name through
 * reflection, parse GUID strings, and build quoted JSON string literals.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Sdk;
using Lantedor.Sdk.Queries;
using APIBridge.Metro.Models;
using System.Diagnostics;
using System.Data;
using System.Net.Http;
using System.Text;
using System.IO;

namespace APIBridge.Metro.Services
{
    public partial class LantedorService : IDisposable
    {
        /// <summary>
        /// Reads the first usable property among candidateNames by reflection, so members missing
        /// from the loaded SDK assembly give "" instead of a compile or runtime failure. Names are
        /// tried in order: a missing property, a null value or a throwing getter moves on to the
        /// next name. A non-string sequence is joined with commas, so a list holding "a", null and
        /// "b" becomes "a,,b". Strings are excluded because a string is itself an IEnumerable of
        /// chars. The result is "" when entity is null or no name yields a value.
        /// </summary>
        private static string GetSdkProperty(object entity, params string[] candidateNames)
        {
            if (entity == null) return "";
            var type = entity.GetType();
            foreach (var name in candidateNames)
            {
                try
                {
                    var prop = type.GetProperty(name);
                    if (prop == null) continue;
                    var val = prop.GetValue(entity);
                    if (val == null) continue;
                    if (val is System.Collections.IEnumerable seq && !(val is string))
                    {
                        var parts = new List<string>();
                        foreach (var item in seq) parts.Add(item?.ToString() ?? "");
                        return string.Join(",", parts);
                    }
                    return val.ToString() ?? "";
                }
                catch { }
            }
            return "";
        }

        /// <summary>
        /// Returns null for null, blank or unparsable input and for the all-zero GUID, so callers
        /// only get a non-empty Guid. For example, "abc" gives null, and a valid non-zero GUID
        /// string gives that Guid.
        /// </summary>
        private static Guid? ToNullableGuid(string? s)
        {
            if (string.IsNullOrWhiteSpace(s)) return null;
            Guid g;
            if (Guid.TryParse(s, out g) && g != Guid.Empty) return g;
            return null;
        }

        private static string JsonEscape(string? s)
        {
            if (s == null) return "null";
            var sb = new System.Text.StringBuilder("\"");
            foreach (char c in s)
            {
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
            sb.Append("\"");
            return sb.ToString();
        }

        public async Task<LantedorOperationResult<List<Camera>>> GetCamerasAsync()
        {
            try
            {
                // Throws when not connected; the outer catch turns that into a failed result with
                // an empty list.
                EnsureConnected();
                _logger.Log(LogLevel.Info, "Retrieving cameras...");

                // STEP 1: Get entity list from EntityConfiguration (fast, reliable, gets everything)
                var query = _sdk!.ReportManager.CreateReportQuery(ReportType.EntityConfiguration) as EntityConfigurationQuery;
                if (query == null) throw new InvalidOperationException("Failed to create camera query");
                query.EntityTypes.Add(Lantedor.Sdk.EntityType.Camera);

                // The blocking SDK query runs on the thread pool, so the awaiting caller's thread
                // is not held during the round trip.
                var result = await Task.Run(() => query.Query()).ConfigureAwait(false);
                if (!result.Success) throw new InvalidOperationException("Camera query failed");

                var cameras = new List<Camera>();
                // The rows are copied into a list so the batch loop can index them by position.
                var allCamRows = result.Data.Rows.Cast<DataRow>().ToList();
                var camReconnects = 0;
                var camSkipped = 0;
                var camQueryStart = DateTime.Now;
                // The stream settings are read once here, so the skip lists and callback stay
                // fixed for the whole run even if CurrentStream changes meanwhile.
                var camStream = CurrentStream;
                // The session is checked once per batch rather than once per camera. For example,
                // 12 rows give batches starting at 0, 5 and 10, and the last batch covers rows 10
                // and 11 because batchEnd is Math.Min(15, 12).
                var BATCH_SIZE = 5;

                _logger.Log(LogLevel.Info, string.Format("[CAM-BATCH] Camera query returned {0} rows. Processing in batches of {1}. Streaming={2}, skipPreCollected={3}",
                    allCamRows.Count, BATCH_SIZE, camStream != null, camStream?.AlreadyCollectedCameraGuids?.Count ?? 0));

                // STEP 2: Sequential entity fetch with referenced data parsing
                for (int batchStart = 0; batchStart < allCamRows.Count; batchStart += BATCH_SIZE)
                {
                    // When the session has dropped, a reconnect is tried before the next batch
                    // starts. If it fails, the loop stops and the method still returns Success
                    // with the cameras gathered so far, so a partial list can look like a full
                    // one.
                    if (!IsLiveNow())
                    {
                        var elapsed = (DateTime.Now - camQueryStart).TotalMilliseconds;
                        _logger.Log(LogLevel.Warning, string.Format("[CAM-BATCH] Session dead before batch starting at camera {0}/{1} (after {2:F0}ms). Attempting reconnect...", batchStart + 1, allCamRows.Count, elapsed));

                        if (await TryReconnectAsync(60))
                        {
                            camReconnects++;
                        }
                        else
                        {
                            _logger.Log(LogLevel.Error, string.Format("[CAM-BATCH] Reconnect failed - aborting at camera {0}/{1}. Returning {2} cameras collected so far.",
                                batchStart + 1, allCamRows.Count, cameras.Count));
                            break;
                        }
                    }

                    var batchEnd = Math.Min(batchStart + BATCH_SIZE, allCamRows.Count);
                    for (int rowIdx = batchStart; rowIdx < batchEnd; rowIdx++)
                    {
                        // Per-camera prelude - skip pre-collected/filtered cameras
                        var camRow = allCamRows[rowIdx];
                        // With no stream, every row is processed. With a stream, a camera is
                        // skipped when it was already collected, or when OnlyCameraGuids is
                        // non-empty and leaves it out; an empty OnlyCameraGuids means no filter.
                        // Both kinds of skip add to camSkipped.
                        if (camStream != null)
                        {
                            try
                            {
                                var cg = (Guid)camRow["Guid"];
                                if (camStream.AlreadyCollectedCameraGuids.Contains(cg)) { camSkipped++; continue; }
                                if (camStream.OnlyCameraGuids != null && camStream.OnlyCameraGuids.Count > 0 && !camStream.OnlyCameraGuids.Contains(cg)) { camSkipped++; continue; }
                            }
                            catch { }
                        }

                        // A GUID that does not resolve to a camera entity is dropped without a log
                        // line and without counting in camSkipped, so raw minus collected minus
                        // skipped can be greater than zero.
                        var camera = _sdk.GetEntity((Guid)camRow["Guid"]) as Lantedor.Sdk.Entities.Camera;
                        if (camera == null) continue;

                        var genCamera = new Camera
                        {
                            Guid = camera.Guid,
                            Name = camera.Name,
                            Description = camera.Description,
                            IsOnline = camera.IsOnline,
                            RunningState = SafeStr(() => camera.RunningState.ToString()),
                            CurrentSignalState = SafeStr(() => camera.CurrentSignalState.ToString()),
                            IsBlocked = SafeBool(() => camera.IsBlocked),
                            IsInMaintenance = SafeBool(() => camera.IsInMaintenance),
                            Latitude = SafeStr(() => camera.Latitude.ToString()),
                            Longitude = SafeStr(() => camera.Longitude.ToString()),
                            EncryptionType = GetSdkProperty(camera, new string[] { "EncryptionType" }),
                            // Time zone (extracted via reflection so
                            // missing members in the SDK DLL don't cause failures).
                            TimeZone = GetSdkProperty(camera, new string[] { "TimeZone" }),
                            LogicalId = SafeStr(() => camera.LogicalId.ToString())
                        };

                        // Method 1: Try CameraConfiguration report (may not be available on all SDK installs)
                        bool cameraConfigSucceeded = false;
                        // Method 1 runs a CameraConfiguration report for this one camera and takes
                        // only its first row.
                        try
                        {
                            var configQuery = _sdk.ReportManager.CreateReportQuery(ReportType.CameraConfiguration) as CameraConfigurationQuery;
                            if (configQuery != null)
                            {
                                configQuery.Cameras = new Collection<Guid> { camera.Guid };
                                var configResult = configQuery.Query();

                                if (configResult != null && configResult.Data != null && configResult.Data.Rows.Count > 0)
                                {
                                    // The flag is set before parsing and cleared again if parsing
                                    // throws, so a bad row still sends the camera to the
                                    // EntityConfiguration fallback. Fields assigned before the
                                    // exception keep their values.
                                    cameraConfigSucceeded = true;
                                    var configRow = configResult.Data.Rows[0];
                                    try
                                    {
                                        genCamera.Resolution = configRow["Resolution"]?.ToString() ?? "";
                                        genCamera.FrameRate = configRow["FrameRate"]?.ToString() ?? "";
                                        genCamera.VideoFormat = configRow["VideoFormat"]?.ToString() ?? "";
                                        genCamera.StreamUsage = configRow["StreamUsage"]?.ToString() ?? "";
                                        genCamera.NetworkSetting = configRow["NetworkSetting"]?.ToString() ?? "";
                                        genCamera.RecordingMode = configRow["RecordingMode"]?.ToString() ?? "";

                                        if (!string.IsNullOrEmpty(genCamera.VideoFormat))
                                        {
                                            _logger.Log(LogLevel.Debug, "Camera " + camera.Name + ": VideoFormat/Codec='" + genCamera.VideoFormat + "'");
                                        }
                                        else
                                        {
                                            _logger.Log(LogLevel.Debug, "Camera " + camera.Name + ": No VideoFormat/Codec found");
                                        }

                                        // BitRate is converted only when the column is not DBNull,
                                        // so it keeps its default for cameras without one. A value
                                        // Convert.ToInt32 cannot handle throws into the catch
                                        // below and clears the success flag.
                                        if (configRow["BitRate"] != DBNull.Value)
                                        {
                                            genCamera.BitRate = Convert.ToInt32(configRow["BitRate"]);
                                        }

                                        _logger.Log(LogLevel.Debug, "Camera " + camera.Name + ": Resolution='" + genCamera.Resolution + "', FPS='" + genCamera.FrameRate + "'");
                                    }
                                    catch (Exception paramEx)
                                    {
                                        _logger.Log(LogLevel.Debug, "Camera " + camera.Name + ": Error parsing CameraConfiguration - " + paramEx.Message);
                                        SentryReport.Crumb("Camera config parse error: " + paramEx.Message, "debug");
                                        cameraConfigSucceeded = false;
                                    }
                                }
                            }
                            else
                            {
                                _logger.Log(LogLevel.Debug, "CameraConfigurationQuery returned null - trying fallback");
                            }
                        }
                        catch (Exception configEx)
                        {
                            _logger.Log(LogLevel.Debug, "CameraConfigurationQuery not available (expected on some systems): " + configEx.Message);
                            _logger.Log(LogLevel.Debug, "Using EntityConfiguration fallback method for camera details");
                            SentryReport.Crumb("CameraConfigurationQuery unavailable - using fallback", "debug");
                        }

                        // Method 2: EntityConfigurationQuery as fallback
                        if (!cameraConfigSucceeded)
                        {
                            try
                            {
                                var entityQuery = _sdk.ReportManager.CreateReportQuery(ReportType.EntityConfiguration) as EntityConfigurationQuery;
                                if (entityQuery != null)
                                {
                                    entityQuery.EntityTypes.Add(Lantedor.Sdk.EntityType.Camera);
                                    entityQuery.EntityGuids.Add(camera.Guid);
                                    var entityResult = entityQuery.Query();

                                    if (entityResult != null && entityResult.Data != null && entityResult.Data.Rows.Count > 0)
                                    {
                                        var entityRow = entityResult.Data.Rows[0];
                                        try
                                        {
                                            if (entityRow.Table.Columns.Contains("Model")) genCamera.Model = entityRow["Model"]?.ToString() ?? "";
                                            if (entityRow.Table.Columns.Contains("Manufacturer")) genCamera.Manufacturer = entityRow["Manufacturer"]?.ToString() ?? "";
                                            if (entityRow.Table.Columns.Contains("Resolution")) genCamera.Resolution = entityRow["Resolution"]?.ToString() ?? "";
                                            if (entityRow.Table.Columns.Contains("FrameRate")) genCamera.FrameRate = entityRow["FrameRate"]?.ToString() ?? "";
                                            if (entityRow.Table.Columns.Contains("VideoFormat")) genCamera.VideoFormat = entityRow["VideoFormat"]?.ToString() ?? "";

                                            _logger.Log(LogLevel.Debug, "Camera " + camera.Name + ": Using EntityConfiguration fallback");
                                        }
                                        catch (Exception fallbackEx)
                                        {
                                            _logger.Log(LogLevel.Debug, "Camera " + camera.Name + ": EntityConfiguration parsing error - " + fallbackEx.Message);
                                            SentryReport.Crumb("EntityConfig parse error: " + fallbackEx.Message, "debug");
                                        }
                                    }
                                }
                            }
                            catch (Exception entityEx)
                            {
                                _logger.Log(LogLevel.Error, "Both CameraConfiguration and EntityConfiguration failed: " + entityEx.Message);
                                _logger.Log(LogLevel.Error, "Unable to retrieve camera configuration data - check SDK installation");
                                SentryReport.Capture(entityEx);
                            }
                        }

                        // Method 3: Try direct property access as last resort
                        if (string.IsNullOrEmpty(genCamera.Resolution) || !cameraConfigSucceeded)
                        {
                            try
                            {
                                if (camera.Streams != null && camera.Streams.Count > 0)
                                {
                                    var firstStreamId = camera.Streams.FirstOrDefault();
                                    _logger.Log(LogLevel.Debug, string.Format("Camera {0}: Found {1} streams", camera.Name, camera.Streams.Count));
                                }

                                if (string.IsNullOrEmpty(genCamera.Resolution))
                                {
                                    genCamera.Resolution = "N/A (Check SDK)";
                                    _logger.Log(LogLevel.Info, "Camera " + camera.Name + ": Resolution not available - SDK limitation on this system");
                                }

                                if (string.IsNullOrEmpty(genCamera.VideoFormat))
                                {
                                    genCamera.VideoFormat = "N/A (Check SDK)";
                                }

                                if (string.IsNullOrEmpty(genCamera.FrameRate))
                                {
                                    genCamera.FrameRate = "N/A";
                                }
                            }
                            catch (Exception ex)
                            {
                                _logger.Log(LogLevel.Debug, "Camera " + camera.Name + ": Direct property access failed - " + ex.Message);
                                SentryReport.Crumb("Direct property access failed: " + ex.Message, "debug");
                            }
                        }

                        // Get IP address from VideoUnit if available
                        try
                        {
                            // The IP address comes from the camera's parent VideoUnit entity. It
                            // stays at the model's default when the unit GUID is empty, the entity
                            // is not a VideoUnit, or the lookup throws.
                            if (camera.Unit != Guid.Empty)
                            {
                                var videoUnit = _sdk.GetEntity(camera.Unit) as Lantedor.Sdk.Entities.VideoUnit;
                                if (videoUnit != null)
                                {
                                    genCamera.IpAddress = videoUnit.IPAddress ?? "";
                                    _logger.Log(LogLevel.Debug, "Camera " + camera.Name + ": IP Address = '" + genCamera.IpAddress + "'");
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            _logger.Log(LogLevel.Debug, "Camera " + camera.Name + ": Could not get VideoUnit - " + ex.Message);
                            SentryReport.Crumb("VideoUnit retrieval failed: " + ex.Message, "debug");
                        }
                        // The camera is added to the list before the callback runs, so it is
                        // returned even if the callback throws.
                        cameras.Add(genCamera);

                        // Streaming dispatch: hand completed camera to orchestrator's callback.
                        if (camStream?.OnCameraCollected != null)
                        {
                            // A throwing stream callback is logged as a warning and does not stop
                            // the remaining cameras.
                            try { camStream.OnCameraCollected(genCamera); }
                            catch (Exception cbEx) { _logger.Log(LogLevel.Warning, "[CAM-BATCH] Stream callback threw for " + genCamera.Name + ": " + cbEx.Message); }
                        }
                    } // end per-batch row loop

                    // The batch number is 1-based; batchStart 10 with size 5 logs batch 3 covering
                    // cameras 11 to 12 of 12. The log also shows both the login manager's view and
                    // the _isConnected flag, which Sdk_LogonStatusChanged maintains.
                    _logger.Log(LogLevel.Info, string.Format("[CAM-BATCH] Batch {0} done: cameras {1}-{2}, total collected={3}, loginMgr={4}, _isConnected={5}",
                        batchStart / BATCH_SIZE + 1, batchStart + 1, batchEnd, cameras.Count,
                        _sdk?.LoginManager?.IsConnected ?? false, _isConnected));
                }

                // The summary compares raw rows with collected and skipped cameras and records
                // reconnects and whether the session is live at the end.
                var camTotalElapsed = (DateTime.Now - camQueryStart).TotalMilliseconds;
                _logger.Log(LogLevel.Info, string.Format("[CAM-BATCH] Result: raw={0}, collected={1}, skipped={2}, reconnects={3}, connectedAtEnd={4}, elapsed={5:F0}ms",
                    allCamRows.Count, cameras.Count, camSkipped, camReconnects, IsLiveNow(), camTotalElapsed));
                _logger.Log(LogLevel.Info, string.Format("Retrieved {0} cameras with extended properties", cameras.Count));

                return new LantedorOperationResult<List<Camera>>
                {
                    Success = true,
                    Data = cameras,
                    Message = string.Format("Retrieved {0} cameras successfully", cameras.Count),
                    OperationType = LantedorOperationType.Query
                };
            }
            catch (Exception ex)
            {
                // Any exception that escapes the per-camera handlers lands here, such as a failed
                // initial query or an uncaught cast. Cameras collected before it are discarded,
                // and an empty list is returned with Success false.
                var errorMsg = "Error retrieving cameras: " + ex.Message;
                _logger.Log(LogLevel.Error, errorMsg);
                SentryReport.Capture(ex);
                return new LantedorOperationResult<List<Camera>>
                {
                    Success = false,
                    Data = new List<Camera>(),
                    Message = errorMsg,
                    Exception = ex,
                    OperationType = LantedorOperationType.Query
                };
            }
        }

        /// <summary>
        /// Runs the blocking lookup on the thread pool and uses an as cast, so an entity of another
        /// type gives null rather than an exception. Exceptions from the lookup are not caught here
        /// and reach the awaiting caller.
        /// </summary>
        public async Task<T?> GetEntityAsync<T>(Guid entityGuid) where T : Lantedor.Sdk.Entities.Entity
        {
            return await Task.Run(() =>
            {
                var entity = _sdk!.GetEntity(entityGuid);
                return entity as T;
            });
        }

        /// <summary>
        /// The whole update runs on the thread pool. For an AnalogMonitor, it looks up the SDK's
        /// own instance by GUID and copies Name and Description onto that instance. It reports
        /// "Entity not found" when no AnalogMonitor exists under that GUID.
        /// </summary>
        public async Task<LantedorOperationResult<bool>> UpdateEntityAsync(Lantedor.Sdk.Entities.Entity entity)
        {
            return await Task.Run(() =>
            {
                try
                {
                    EnsureConnected();

                    if (entity is Lantedor.Sdk.Entities.AnalogMonitor analogMonitor)
                    {
                        var existingMonitor = _sdk!.GetEntity(analogMonitor.Guid) as Lantedor.Sdk.Entities.AnalogMonitor;
                        if (existingMonitor != null)
                        {
                            // Update properties
                            existingMonitor.Name = analogMonitor.Name;
                            existingMonitor.Description = analogMonitor.Description;

                            return new LantedorOperationResult<bool>
                            {
                                Success = true,
                                Data = true,
                                Message = "Entity updated successfully",
                                OperationType = LantedorOperationType.Update
                            };
                        }
                        else
                        {
                            return new LantedorOperationResult<bool>
                            {
                                Success = false,
                                Data = false,
                                Message = "Entity not found",
                                OperationType = LantedorOperationType.Update
                            };
                        }
                    }

                    // Entities of any other type reach this success result without any property
                    // being changed.
                    return new LantedorOperationResult<bool>
                    {
                        Success = true,
                        Data = true,
                        Message = "Entity updated successfully",
                        OperationType = LantedorOperationType.Update
                    };
                }
                catch (Exception ex)
                {
                    // Exceptions, including the one thrown when not connected, are logged and
                    // reported to Sentry, then returned as a failed result with the exception
                    // attached.
                    _logger.Log(LogLevel.Error, "Error updating entity: " + ex.Message);
                    SentryReport.Capture(ex);
                    return new LantedorOperationResult<bool>
                    {
                        Success = false,
                        Data = false,
                        Message = ex.Message,
                        Exception = ex,
                        OperationType = LantedorOperationType.Update
                    };
                }
            });
        }

        /// <summary>
        /// Keeps _isConnected in step with SDK status codes. Connected sets it true, Reconnecting
        /// and Forced set it false, and all other states only log and leave it as it was.
        /// </summary>
        private void Sdk_LogonStatusChanged(object? sender, LogonStatusChangedEventArgs e)
        {
            try
            {
                // The numeric code is logged next to the name so that states the switch does not
                // handle can still be identified.
                var statusMessage = string.Format("Connection status changed to: {0} ({1})", e.Status, (int)e.Status);
                _logger.Log(LogLevel.Info, statusMessage);

                switch (e.Status)
                {
                    case ConnectionStateCode.Connected:
                        _isConnected = true;
                        _logger.Log(LogLevel.Success, "Connection successful - ready for operations");
                        break;

                    case ConnectionStateCode.Connecting:
                        _logger.Log(LogLevel.Info, "Connecting to server...");
                        break;

                    case ConnectionStateCode.Logging:
                        _logger.Log(LogLevel.Info, "Network connection established, authenticating...");
                        break;

                    case ConnectionStateCode.Validating:
                        _logger.Log(LogLevel.Info, "Credentials being validated...");
                        break;

                    case ConnectionStateCode.Reconnecting:
                        _isConnected = false;
                        _logger.Log(LogLevel.Warning, "Connection lost");
                        break;

                    case ConnectionStateCode.Forced:
                        _isConnected = false;
                        _logger.Log(LogLevel.Error, "Connection failed");
                        break;

                    default:
                        _logger.Log(LogLevel.Debug, $"Unhandled connection state: {e.Status}");
                        break;
                }

                // The event is forwarded after _isConnected is updated, so subscribers run with
                // the new state already in place. Because this call sits inside the try, an
                // exception thrown by a subscriber is logged and captured here instead of reaching
                // the SDK.
                LogonStatusChanged?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevel.Error, "Error in LogonStatusChanged handler: " + ex.Message);
                SentryReport.Capture(ex);
            }
        }
    }
}
