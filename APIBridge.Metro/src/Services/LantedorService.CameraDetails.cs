/*
 * Reads a single camera's data from the Lantedor SDK. GetCameraDetailsAsync fills a
 * CameraAttributes from the camera entity's own properties. It then runs an entity-configuration
 * report over all cameras on a thread-pool thread, and if it finds this camera's row, adds stream,
 * recording and network columns to the same object. GetCameraThumbnailAsync first calls
 * EnsureConnected, then returns the camera's Thumbnail bitmap, frozen so other threads can use it,
 * but only for a camera that exists and is online. Both methods log errors and send exceptions to
 * SentryReport, and return a failed result or null rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using Lantedor.Sdk;
using Lantedor.Sdk.Entities;
using Lantedor.Sdk.Queries;
using APIBridge.Metro.Models;
using Camera = Lantedor.Sdk.Entities.Camera;
using ConnectionState = Lantedor.Sdk.ConnectionState;

namespace APIBridge.Metro.Services
{
    /// <summary>
    /// Service for managing Lantedor SDK connections and operations
    /// </summary>
    public partial class LantedorService : IDisposable
    {
        /// <summary>
        /// Gets detailed information about a specific camera
        /// </summary>
        public async Task<LantedorOperationResult<CameraAttributes>> GetCameraDetailsAsync(System.Guid cameraGuid)
        {
            // Every exception below, including the two InvalidOperationExceptions thrown for a
            // missing camera or query, ends in the catch block, so callers get Success = false
            // instead of an exception.
            try
            {
                _logger.Log(LogLevel.Info, $"Retrieving details for camera {cameraGuid}");
                // The "as" cast gives null both for an unknown guid and for a guid that belongs to
                // an entity that is not a Camera, so both cases fail the same way.
                var camera = _sdk.GetEntity(cameraGuid) as Camera;
                if (camera == null)
                    throw new InvalidOperationException($"Camera not found: {cameraGuid}");

                // CreateReportQuery returns a general report query, and the "as" cast turns any
                // other query type into null, which aborts the method.
                var configQuery = _sdk.ReportManager.CreateReportQuery(ReportType.EntityConfiguration) as EntityConfigurationQuery;
                if (configQuery == null)
                    throw new InvalidOperationException("Failed to create camera configuration query");

                // The filter limits the report to the camera entity type but not to this guid, so
                // the result can hold one row per camera, and the matching row is picked out by
                // its Guid column further down.
                configQuery.EntityTypeFilter.Add(EntityType.Camera);

                // Query runs synchronously, so Task.Run moves it to a thread-pool thread and the
                // caller only waits at the await.
                var result = await Task.Run(() => configQuery.Query());

                // Built from the entity alone, before the report is checked, so this object is
                // what gets returned whenever the report fails or has no row for the camera. A
                // null GeographicalLocation gives empty strings for both the GPS_* fields and the
                // Longitude/Latitude fields. Null collections become empty lists. Role, RoleGuid
                // and Thumbnail get fixed empty values here and are not read from the camera.
                var cameraDetails = new CameraAttributes
                {
                    Guid = camera.Guid,
                    Name = camera.Name ?? "",
                    Description = camera.Description ?? "",
                    IsBlocked = camera.IsBlocked,
                    IsInMaintenance = camera.IsInMaintenance,
                    IsOnline = camera.IsOnline,
                    IsGhostCamera = camera.IsGhostCamera,
                    LogicalId = camera.LogicalId.ToString(),
                    CreatedOn = camera.CreatedOn.ToString(),
                    ModifiedOn = camera.ModifiedOn.ToString(),
                    RunningState = camera.RunningState.ToString(),
                    CameraSubType = camera.CameraSubType.ToString(),
                    GPS_Location = camera.GeographicalLocation?.ToString() ?? "",
                    GPS_x = camera.GeographicalLocation?.Longitude.ToString() ?? "",
                    GPS_y = camera.GeographicalLocation?.Latitude.ToString() ?? "",
                    GeographicalLocation = camera.GeographicalLocation?.ToString() ?? "",
                    Longitude = camera.GeographicalLocation?.Longitude.ToString() ?? "",
                    Latitude = camera.GeographicalLocation?.Latitude.ToString() ?? "",
                    IsBoostQualityOnEventRecordingEnabled = camera.IsBoostQualityOnEventRecordingEnabled,
                    IsBoostQualityOnManualRecordingEnabled = camera.IsBoostQualityOnManualRecordingEnabled,
                    IsDVRInput = camera.IsDVRInput,
                    IsOverlaySupported = camera.IsOverlaySupported,
                    IsPrivacyProtected = camera.IsPrivacyProtected,
                    IsPtz = camera.IsPtz,
                    IsSequence = camera.IsSequence,
                    SupportsLiveStreaming = camera.SupportsLiveStreaming,
                    Certificates = camera.Certificates?.Select(c => c.ToString()).ToList() ?? new List<string>(),
                    DigitalZoomPresets = camera.DigitalZoomPresets?.Select(p => p.ToString()).ToList() ?? new List<string>(),
                    SourceArchivers = camera.SourceArchivers?.ToList() ?? new List<System.Guid>(),
                    Streams = camera.Streams?.Select(s => s.ToString()).ToList() ?? new List<string>(),
                    StreamUsages = camera.StreamUsages?.Select(u => u.ToString()).ToList() ?? new List<string>(),
                    SupportedEncoderCommands = camera.SupportedEncoderCommands?.Select(c => c.ToString()).ToList() ?? new List<string>(),
                    CurrentSignalState = camera.CurrentSignalState.ToString(),
                    EncryptionType = camera.EncryptionType.ToString(),
                    HardwareCapabilities = camera.HardwareCapabilities.ToString(),
                    LockState = camera.LockState.ToString(),
                    MetadataStreams = camera.MetadataStreams != null
                        ? string.Join(", ", camera.MetadataStreams)
                        : "",
                    MotionDetectionCapabilities = camera.MotionDetectionCapabilities.ToString(),
                    MotionDetectionConfigurations = camera.MotionDetectionConfigurations.ToString(),
                    PtzCapabilities = camera.PtzCapabilities.ToString(),
                    PtzIdleCommand = camera.PtzIdleCommand.ToString(),
                    PtzProtocol = camera.PtzProtocol.ToString(),
                    RecordingConfiguration = camera.RecordingConfiguration.ToString(),
                    RecordingState = camera.RecordingState.ToString(),
                    Role = "",
                    ScheduledVideoAttributes = camera.ScheduledVideoAttributes.ToString(),
                    TimeZone = camera.TimeZone != null
                        ? camera.TimeZone.ToString()
                        : "",
                    UseCustomRecordingSettings = camera.UseCustomRecordingSettings.ToString(),
                    VideoSignalRate = camera.VideoSignalRate.ToString(),
                    ExternalEntityGuid = camera.ExternalEntityGuid,
                    LockingUserId = camera.LockingUserId,
                    RoleGuid = System.Guid.Empty,
                    PtzSerialPortId = camera.PtzSerialPortId,
                    PtzAddress = camera.PtzAddress,
                    PtzIdleActionNumber = camera.PtzIdleActionNumber,
                    PtzIdleDelay = camera.PtzIdleDelay,
                    PtzLockDelay = camera.PtzLockDelay,
                    LockingApplicationId = camera.LockingApplicationId.ToString(),
                    Thumbnail = new byte[0]
                };

                // Populate rich camera details from query results
                if (result != null && result.Success)
                {
                    // When Data is null, the null-conditional makes the comparison null > 0, which
                    // is false. The report columns are then skipped and the method still reports
                    // success with entity data only.
                    if (result.Data?.Rows.Count > 0)
                    {
                        // Guid.Parse runs on each row in turn until one matches. A row whose Guid
                        // cell is missing or not a valid guid throws before a match is found, and
                        // that exception fails the whole call through the catch block.
                        var row = result.Data.Rows.Cast<DataRow>()
                            .FirstOrDefault(r => System.Guid.Parse(r["Guid"].ToString()) == cameraGuid);

                        // No row for this camera is not an error: the entity-only data comes back
                        // as a success, but tagged as a Query operation and with no Message,
                        // unlike the final return.
                        if (row == null)
                        {
                            _logger.Log(LogLevel.Warning, $"Camera {cameraGuid} not found in configuration query results");
                            return new LantedorOperationResult<CameraAttributes>
                            {
                                Success = true,
                                Data = cameraDetails,
                                OperationType = LantedorOperationType.Query
                            };
                        }

                        // Only the first 10 column names are logged, to keep the debug line short
                        // when the report has many columns.
                        _logger.Log(LogLevel.Debug, $"Available columns in EntityConfigurationQuery: {string.Join(", ", row.Table.Columns.Cast<DataColumn>().Take(10).Select(c => c.ColumnName))}");

                        // Each field is read by column name through GetColumnValue, with the type
                        // argument matching the field. FrameRate and Port are read as strings,
                        // while BitRate, ImageQuality, the key-frame values and RetentionPeriod
                        // are read as ints.
                        cameraDetails.StreamUsage = GetColumnValue<string>(row, "StreamUsage");
                        cameraDetails.VideoFormat = GetColumnValue<string>(row, "VideoFormat");
                        cameraDetails.Resolution = GetColumnValue<string>(row, "Resolution");
                        cameraDetails.RecordingMode = GetColumnValue<string>(row, "RecordingMode");
                        cameraDetails.NetworkSetting = GetColumnValue<string>(row, "NetworkSetting");
                        cameraDetails.MulticastAddress = GetColumnValue<string>(row, "MulticastAddress");
                        cameraDetails.Port = GetColumnValue<string>(row, "Port");
                        cameraDetails.Trickling = GetColumnValue<string>(row, "Trickling");
                        cameraDetails.BitRate = GetColumnValue<int>(row, "BitRate");
                        cameraDetails.ImageQuality = GetColumnValue<int>(row, "ImageQuality");
                        cameraDetails.KeyFrameInterval = GetColumnValue<int>(row, "KeyFrameInterval");
                        cameraDetails.KeyFrameIntervalUnits = GetColumnValue<int>(row, "KeyFrameIntervalUnits");
                        cameraDetails.FrameRate = GetColumnValue<string>(row, "FrameRate");
                        cameraDetails.UnitFirmwareVersion = GetColumnValue<string>(row, "UnitFirmwareVersion");
                        cameraDetails.UnitIpAddress = GetColumnValue<string>(row, "UnitIpAddress");
                        cameraDetails.RetentionPeriod = GetColumnValue<int>(row, "RetentionPeriod");

                        // Log any missing columns for debugging
                        var missingColumns = new[] { "StreamUsage", "VideoFormat", "RecordingMode", "Resolution" }
                            .Where(col => !row.Table.Columns.Contains(col))
                            .ToList();

                        // Only four of the columns read above are checked here. The check only
                        // writes log lines and does not change any value already assigned.
                        if (missingColumns.Any())
                        {
                            _logger.Log(LogLevel.Warning, $"Camera {cameraGuid}: Missing columns in EntityConfigurationQuery: {string.Join(", ", missingColumns)}");
                            _logger.Log(LogLevel.Info, "Camera data will use basic entity properties only - continuing with available data");
                        }
                    }
                }

                // Reached after the report columns were applied, or when the report failed or
                // returned no rows. In both cases the caller gets the same success message.
                return new LantedorOperationResult<CameraAttributes>
                {
                    Success = true,
                    Data = cameraDetails,
                    Message = "Camera details retrieved successfully",
                    OperationType = LantedorOperationType.EntityRetrieval
                };
            }
            catch (Exception ex)
            {
                // The exception message is prefixed and stored in Message. The original exception
                // is also returned in Exception, so callers can inspect it without catching
                // anything.
                var message = $"Error retrieving camera details: {ex.Message}";
                _logger.Log(LogLevel.Error, message);
                Services.SentryReport.Capture(ex);

                // Data is a new empty CameraAttributes rather than null, so callers that read Data
                // without checking Success will not hit a null reference.
                return new LantedorOperationResult<CameraAttributes>
                {
                    Success = false,
                    Data = new CameraAttributes(),
                    Message = message,
                    Exception = ex,
                    OperationType = LantedorOperationType.EntityRetrieval
                };
            }
        }

        /// <summary>
        /// Gets the actual thumbnail image from a Lantedor camera
        /// </summary>
        public async Task<BitmapSource?> GetCameraThumbnailAsync(System.Guid cameraGuid)
        {
            try
            {
                // This runs inside the try, so any exception EnsureConnected raises is logged and
                // turned into a null return like every other failure in this method.
                EnsureConnected();

                _logger.LogInfo($"[METHOD 1 - THUMBNAIL] Starting thumbnail property capture for camera {cameraGuid}");

                // Get camera entity
                var camera = _sdk.GetEntity(cameraGuid) as Camera;
                // Null covers both an unknown guid and a non-camera entity, and the caller gets
                // null either way.
                if (camera == null)
                {
                    _logger.LogError($"[METHOD 1 - THUMBNAIL] Camera not found: {cameraGuid}");
                    return null;
                }

                _logger.LogInfo($"[METHOD 1 - THUMBNAIL] Camera found: '{camera.Name}', checking if online...");

                // Verify camera is online
                if (!camera.IsOnline)
                {
                    // An offline camera returns null before Thumbnail is read, so callers cannot
                    // tell this case apart from a missing thumbnail except through the log.
                    _logger.LogWarning($"[METHOD 1 - THUMBNAIL] Camera '{camera.Name}' is offline");
                    return null;
                }

                _logger.LogInfo($"[METHOD 1 - THUMBNAIL] Accessing camera.Thumbnail property...");

                // **PRIMARY METHOD: Use camera.Thumbnail property as documented**
                var thumbnail = camera.Thumbnail;

                // Thumbnail is read once into a local, so the null check, the size log and the
                // freeze all act on the same instance.
                if (thumbnail != null)
                {
                    _logger.LogInfo($"[METHOD 1 - THUMBNAIL] Thumbnail found! Size: {thumbnail.PixelWidth}x{thumbnail.PixelHeight}");

                    // Freeze for cross-thread access
                    if (thumbnail.CanFreeze && !thumbnail.IsFrozen)
                    {
                        // Freezing makes this WPF bitmap read-only and usable from threads other
                        // than the one that created it. CanFreeze is checked because some bitmaps
                        // cannot be frozen, and those are returned unfrozen. An already frozen
                        // bitmap skips this step.
                        thumbnail.Freeze();
                        _logger.LogInfo($"[METHOD 1 - THUMBNAIL] Thumbnail frozen for cross-thread access");
                    }

                    _logger.LogSuccess($"[METHOD 1 - THUMBNAIL] ✅ SUCCESS! Thumbnail property returned valid image");
                    return thumbnail;
                }
                else
                {
                    _logger.LogWarning($"[METHOD 1 - THUMBNAIL] ❌ No thumbnail available - property returned null");
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Every exception type ends here with a null return, the same result as a missing
                // camera, an offline camera or an absent thumbnail. Only the log and the Sentry
                // report show that an error actually happened.
                _logger.LogError($"[METHOD 1 - THUMBNAIL] Exception occurred: {ex.GetType().Name} - {ex.Message}");
                Services.SentryReport.Capture(ex);
                return null;
            }
        }
    }
}
