/*
 * Gathers camera and analog-monitor data from the SDK into the shared cameras and decoders lists,
 * printing progress to the console as it goes. Cameras_toClass runs a camera query and a
 * video-unit query. For each camera row it loads the Camera entity and copies its properties into
 * a CameraAttributes object, falling back to the owning video unit for coordinates. It then pulls
 * stream settings from a per-camera CameraConfigurationQuery, with an entity-configuration query
 * as a second source. AnalogMonitorQuery_toClass queries AnalogMonitor entities, loads each
 * monitor and its video unit, and fills a DecoderAttributes object. Both methods call
 * EnsureConnectedOrReconnect before each row and stop their loop when it returns false.
 */
using Lantedor.Sdk;
using System;
using System.Net;
using System.Data;
using System.Linq;
using System.Diagnostics;
using CommandLine;
using System.Threading;
using System.Timers;
using System.Collections;
using Lantedor.Sdk.Queries;
using Lantedor.Sdk.Entities;
using BrataVik;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Linq.Expressions;
using System.Security;
using System.Data.SqlClient;
using System.Dynamic;
using System.Collections.ObjectModel;

namespace EntityManipulationConsole
{
    partial class Program
    {
        /// <summary>
        /// Appends one CameraAttributes to cameras for each camera entity that resolves. The list
        /// is not cleared here, so repeated calls accumulate entries. An exception that escapes the
        /// per-camera try blocks, such as an unparsable Guid value, lands in the outer catches and
        /// ends the whole run, not just that camera.
        /// </summary>
        private static void Cameras_toClass()
        {
            try
            {
                Console.WriteLine();
                Console.WriteLine("=== Starting Cameras_toClass ===");
                Console.WriteLine("Creating camera query...");
                // CreateCameraQuery returns object. Only an EntityConfigurationQuery result is
                // executed below; any other type leaves cameraResult null, and the run ends in the
                // "No cameras" branch.
                object cameraQuery = CreateCameraQuery();

                Console.WriteLine("Creating video unit query...");
                // Create EntityConfigurationQuery for VideoUnit to look up unit locations
                EntityConfigurationQuery unitQuery = sdk.ReportManager.CreateReportQuery(ReportType.Configuration) as EntityConfigurationQuery;

                // If either query fails to build, the method returns before anything is executed.
                if (cameraQuery == null || unitQuery == null)
                {
                    Console.WriteLine("Failed to create queries.");
                    return;
                }

                // The unit query serves only as a lookup table of VideoUnit rows for the
                // coordinate fallback further down.
                unitQuery.EntityTypes.Add(EntityType.VideoUnit);
                Console.WriteLine("Executing camera query...");

                QueryCompletedEventArgs cameraResult = null;
                if (cameraQuery is EntityConfigurationQuery entityCameraQuery)
                {
                    cameraResult = entityCameraQuery.Query();
                }
                // The null-conditional access with ?? 0 lets a missing result print an empty
                // Success and Rows=0 instead of throwing.
                Console.WriteLine(string.Format("Camera query result: Success={0}, Rows={1}", cameraResult?.Success, cameraResult?.Data?.Rows?.Count ?? 0));

                Console.WriteLine("Executing video unit query...");
                QueryCompletedEventArgs unitResult = unitQuery.Query();
                Console.WriteLine(string.Format("Unit query result: Success={0}, Rows={1}", unitResult?.Success, unitResult?.Data?.Rows?.Count ?? 0));

                // Both results must succeed with at least one row. If the system has cameras but
                // zero video units, no camera is processed at all.
                if (cameraResult?.Success == true && cameraResult.Data != null && cameraResult.Data.Rows.Count > 0 &&
                    unitResult?.Success == true && unitResult.Data != null && unitResult.Data.Rows.Count > 0)
                {
                    // cameraCount is fixed from the row count and used only for the "n/N" progress
                    // text.
                    int cameraCount = cameraResult.Data.Rows.Count;
                    int cameraProcessed = 0;
                    Console.WriteLine(string.Format("Processing {0} camera(s)...", cameraCount));

                    foreach (DataRow cameraRow in cameraResult.Data.Rows)
                    {
                        // Checked before every camera, so a dropped connection is either restored
                        // or ends the loop. Because the counter is bumped after this check,
                        // failing on the third camera prints 2/N.
                        if (!EnsureConnectedOrReconnect())
                        {
                            Console.WriteLine(string.Format("Stopping at camera {0}/{1} - reconnect exhausted.", cameraProcessed, cameraCount));
                            break;
                        }
                        // Incremented before the entity lookup, so rows whose entity comes back
                        // null still count as processed, while cameras.Count grows only for
                        // non-null ones.
                        cameraProcessed++;
                        // The Guid column is read as text and parsed. A value that is not a valid
                        // GUID throws FormatException, which no per-camera handler catches.
                        Guid guid = new Guid(cameraRow["Guid"].ToString());
                        Camera camera = sdk.GetEntity(guid) as Camera;

                        Console.WriteLine(string.Format("\n--- Camera {0}/{1}: GUID={2} ---", cameraProcessed, cameraCount, guid));

                        if (camera != null)
                        {
                            Console.WriteLine("  Name: " + camera.Name);
                            Console.WriteLine(string.Format("  IsOnline: {0}, Unit: {1}", camera.IsOnline, camera.Unit));

                            // The initializer copies the inexpensive properties, with Name and
                            // Description falling back to empty strings when null.
                            CameraAttributes cameraAttributes = new CameraAttributes
                            {
                                Guid = guid,
                                Name = camera.Name ?? "",
                                Description = camera.Description ?? "",
                                IsBlocked = camera.IsBlocked,
                                IsInMaintenance = camera.IsInMaintenance,
                                IsOnline = camera.IsOnline,
                                IsGhostCamera = camera.IsGhostCamera,
                                LogicalId = camera.LogicalId.ToString()
                            };

                            try
                            {
                                // With no GeographicalLocation, the combined string becomes empty
                                // and Latitude and Longitude stay null through the ?. chain. That
                                // null is what triggers the video-unit fallback below.
                                cameraAttributes.GeographicalLocation = camera.GeographicalLocation != null ? string.Format("{0},{1}", camera.GeographicalLocation.Latitude, camera.GeographicalLocation.Longitude) : "";
                                cameraAttributes.Longitude = camera.GeographicalLocation?.Longitude.ToString();
                                cameraAttributes.Latitude = camera.GeographicalLocation?.Latitude.ToString();
                            }
                            catch (Exception exception)
                            {
                                Console.WriteLine("Error retrieving geographical location for camera " + camera.Name + ": " + exception.Message);
                            }

                            // Coordinate fallback: find the unit row whose Guid equals camera.Unit
                            // and copy that VideoUnit's latitude and longitude. Nothing changes if
                            // the camera's unit is not among the queried unit rows or the entity
                            // is not a VideoUnit.
                            if (string.IsNullOrEmpty(cameraAttributes.Latitude) || string.IsNullOrEmpty(cameraAttributes.Longitude))
                            {
                                // Field<Guid> expects the column to hold Guid values.
                                // FirstOrDefault yields null when no unit row matches, which skips
                                // the lookup.
                                DataRow dataRow = unitResult.Data.AsEnumerable().FirstOrDefault((DataRow row) => row.Field<Guid>("Guid") == camera.Unit);
                                if (dataRow != null)
                                {
                                    // The entity is fetched by the matched row's Guid, which
                                    // equals camera.Unit.
                                    Entity entity = sdk.GetEntity(dataRow.Field<Guid>("Guid"));
                                    if (entity is VideoUnit videoUnit)
                                    {
                                        try
                                        {
                                            cameraAttributes.Latitude = videoUnit.Latitude.ToString();
                                            cameraAttributes.Longitude = videoUnit.Longitude.ToString();
                                        }
                                        catch (Exception ex)
                                        {
                                            Console.WriteLine("Error retrieving geographical location from video unit for camera " + camera.Name + ": " + ex.Message);
                                        }
                                    }
                                }
                            }

                            try
                            {
                                // The dates are read inside their own try, so a failure is logged
                                // and the camera is still kept, with the date fields left at their
                                // previous values.
                                cameraAttributes.CreatedOn = camera.CreatedOn.ToString() ?? "";
                                cameraAttributes.ModifiedOn = camera.ModifiedOn.ToString() ?? "";
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error retrieving creation and modification dates for camera " + camera.Name + ": " + ex.Message);
                            }

                            // The state flags are reread inside a try so that failures in
                            // RunningState or CameraSubType are logged. An exception stops the
                            // remaining assignments in this block, and the values already set by
                            // the initializer stay in place.
                            try
                            {
                                cameraAttributes.IsBlocked = camera.IsBlocked;
                                cameraAttributes.IsOnline = camera.IsOnline;
                                cameraAttributes.IsInMaintenance = camera.IsInMaintenance;
                                cameraAttributes.RunningState = camera.RunningState.ToString() ?? "";
                                cameraAttributes.CameraSubType = camera.CameraSubType.ToString() ?? "";
                                cameraAttributes.LogicalId = camera.LogicalId.ToString();
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error retrieving camera state and properties for camera " + camera.Name + ": " + ex.Message);
                            }

                            try
                            {
                                // Signal state failures are swallowed silently; the field keeps
                                // its prior value.
                                cameraAttributes.CurrentSignalState = camera.CurrentSignalState.ToString() ?? "";
                            }
                            catch { }

                            // EncryptionType is read through SdkReflect by property name rather
                            // than through a typed member.
                            cameraAttributes.EncryptionType = SdkReflect.Read(camera, "EncryptionType");
                            // IsEncrypted is true only for a non-empty type other than "None" in
                            // any letter case. For example, "AES" gives true, while "none" or an
                            // empty string gives false.
                            cameraAttributes.IsEncrypted = !string.IsNullOrEmpty(cameraAttributes.EncryptionType) && !string.Equals(cameraAttributes.EncryptionType, "None", StringComparison.OrdinalIgnoreCase);

                            // Each flag has its own silent try, so one unsupported property leaves
                            // only that field at its default and the remaining reads still run.
                            try { cameraAttributes.RecordingState = camera.RecordingState.ToString() ?? ""; } catch { }
                            try { cameraAttributes.IsPtz = camera.IsPtz; } catch { }
                            try { cameraAttributes.IsDVRInput = camera.IsDVRInput; } catch { }
                            try { cameraAttributes.IsSequence = camera.IsSequence; } catch { }
                            try { cameraAttributes.IsOverlaySupported = camera.IsOverlaySupported; } catch { }
                            try { cameraAttributes.IsPrivacyProtected = camera.IsPrivacyProtected; } catch { }
                            try { cameraAttributes.SupportsLiveStreaming = camera.SupportsLiveStreaming; } catch { }

                            // TimeZone, the locking fields and the capability fields all come
                            // through SdkReflect by name rather than typed Camera members.
                            cameraAttributes.TimeZone = SdkReflect.Read(camera, "TimeZone");
                            cameraAttributes.LockingApplicationId = SdkReflect.Read(camera, "LockingApplicationId");
                            cameraAttributes.LockingUserId = SdkReflect.ReadGuid(camera, "LockingUserId");
                            cameraAttributes.HardwareCapabilities = SdkReflect.Read(camera, "HardwareCapabilities");
                            cameraAttributes.PtzCapabilities = SdkReflect.Read(camera, "PtzCapabilities");
                            cameraAttributes.MotionDetectionCapabilities = SdkReflect.Read(camera, "MotionDetectionCapabilities");

                            // Several property names are passed for each of the last-seen and
                            // last-lost times; the value placed in the field is whatever
                            // SdkReflect returns for them.
                            cameraAttributes.LastSeenTime = SdkReflect.Read(camera, "LastSeenTime", "LastTimeSeen", "LastSeen");
                            cameraAttributes.LastLostTime = SdkReflect.Read(camera, "LastLostTime", "LastTimeOffline", "LastLost");
                            
                            // Get camera configuration from CameraConfigurationQuery
                            bool configSuccess = false;
                            try
                            {
                                // A fresh CameraConfigurationQuery is built for each camera and
                                // limited to this one GUID through its Cameras collection.
                                var configReport = sdk.ReportManager.CreateReportQuery(ReportType.CameraConfiguration) as CameraConfigurationQuery;
                                if (configReport != null)
                                {
                                    configReport.Cameras = new System.Collections.ObjectModel.Collection<Guid> { guid };
                                    // The query runs synchronously once per camera, so the total
                                    // cost grows with the camera count.
                                    var configResult = configReport.Query();
                                    
                                    // Only Rows[0] is used. The result's Success flag is not
                                    // checked here, only that data rows exist.
                                    if (configResult != null && configResult.Data != null && configResult.Data.Rows.Count > 0)
                                    {
                                        var row = configResult.Data.Rows[0];
                                        
                                        // Model and Type info
                                        try { cameraAttributes.Model = row["Model"]?.ToString() ?? ""; } catch { }
                                        // Each column sits in its own try, so a missing column or
                                        // a failed conversion leaves just that field unset and the
                                        // other columns still load.
                                        try { cameraAttributes.StreamUsage = row["StreamUsage"]?.ToString() ?? ""; } catch { }
                                        try { cameraAttributes.VideoFormat = row["VideoFormat"]?.ToString() ?? ""; } catch { }
                                        
                                        // Resolution - KEY PROPERTY!
                                        try { cameraAttributes.Resolution = row["Resolution"]?.ToString() ?? ""; } catch { }
                                        
                                        // Recording mode
                                        try { cameraAttributes.RecordingMode = row["RecordingMode"]?.ToString() ?? ""; } catch { }
                                        
                                        // Network settings
                                        try { cameraAttributes.NetworkSetting = row["NetworkSetting"]?.ToString() ?? ""; } catch { }
                                        try { cameraAttributes.MulticastAddress = row["MulticastAddress"]?.ToString() ?? ""; } catch { }
                                        try { cameraAttributes.Port = row["Port"]?.ToString() ?? ""; } catch { }
                                        try { cameraAttributes.Trickling = row["Trickling"]?.ToString() ?? ""; } catch { }
                                        
                                        // Video parameters
                                        try { cameraAttributes.BitRate = Convert.ToInt32(row["BitRate"]); } catch { }
                                        // Convert.ToInt32 throws on DBNull or non-numeric text.
                                        // The exception is swallowed, so such a column leaves the
                                        // integer field at its current value, e.g. 0 for a new
                                        // object.
                                        try { cameraAttributes.ImageQuality = Convert.ToInt32(row["ImageQuality"]); } catch { }
                                        try { cameraAttributes.KeyFrameInterval = Convert.ToInt32(row["KeyFrameInterval"]); } catch { }
                                        try { cameraAttributes.KeyFrameIntervalUnits = Convert.ToInt32(row["KeyFrameIntervalUnits"]); } catch { }
                                        // FrameRate is kept as text rather than converted, so a
                                        // non-integer rate is stored unchanged.
                                        try { cameraAttributes.FrameRate = row["FrameRate"]?.ToString() ?? ""; } catch { }
                                        
                                        // Unit info from config
                                        try { cameraAttributes.UnitFirmwareVersion = row["UnitFirmwareVersion"]?.ToString() ?? ""; } catch { }
                                        // The unit IP and firmware come from the configuration
                                        // row, independent of the unit lookup used for
                                        // coordinates.
                                        try { cameraAttributes.UnitIpAddress = row["UnitIpAddress"]?.ToString() ?? ""; } catch { }
                                        
                                        // Retention
                                        try { cameraAttributes.RetentionPeriod = Convert.ToInt32(row["RetentionPeriod"]); } catch { }
                                        
                                        // configSuccess decides whether the fallback runs: any one
                                        // of Model, Resolution, a positive BitRate or FrameRate is
                                        // enough. For example, a row with only ImageQuality=80
                                        // leaves it false, so the fallback query still runs.
                                        configSuccess = !string.IsNullOrEmpty(cameraAttributes.Model) || 
                                                       !string.IsNullOrEmpty(cameraAttributes.Resolution) ||
                                                       cameraAttributes.BitRate > 0 ||
                                                       !string.IsNullOrEmpty(cameraAttributes.FrameRate);
                                        
                                        Console.WriteLine(string.Format("  CameraConfigurationQuery for {0}: Model={1}, Res={2}, FPS={3}, Bitrate={4}",
                                            camera.Name, cameraAttributes.Model, cameraAttributes.Resolution, cameraAttributes.FrameRate, cameraAttributes.BitRate));
                                    }
                                    else
                                    {
                                        // An empty or null result also leaves configSuccess false,
                                        // which sends the camera to the fallback.
                                        Console.WriteLine("  CameraConfigurationQuery returned no data for " + camera.Name + ".");
                                    }
                                }
                            }
                            catch (Exception cfgEx)
                            {
                                // The failure is logged and processing continues with the
                                // fallback, since configSuccess is still false.
                                Console.WriteLine("  CameraConfigurationQuery failed for " + camera.Name + ": " + cfgEx.Message);
                            }
                            
                            // Fallback: Try EntityConfigurationQuery for camera properties if ConfigurationQuery didn't have data
                            if (!configSuccess)
                            {
                                // Reached when the configuration query threw, returned no rows, or
                                // yielded none of the four key fields.
                                Console.WriteLine("  Trying direct Camera entity properties for " + camera.Name + "...");
                                try
                                {
                                    EntityConfigurationQuery camPropsQuery = sdk.ReportManager.CreateReportQuery(ReportType.Configuration) as EntityConfigurationQuery;
                                    if (camPropsQuery != null)
                                    {
                                        // The type filter, the type list and the GUID together
                                        // restrict this query to the current camera.
                                        camPropsQuery.EntityTypeFilter.Add(EntityType.Camera, new byte[0]);
                                        camPropsQuery.EntityTypes.Add(EntityType.Camera);
                                        camPropsQuery.EntityGuids.Add(guid);
                                        
                                        QueryCompletedEventArgs camPropsResult = camPropsQuery.Query();
                                        // On this path Success is required as well as rows, and
                                        // again only the first row is read.
                                        if (camPropsResult != null && camPropsResult.Success && camPropsResult.Data != null && camPropsResult.Data.Rows.Count > 0)
                                        {
                                            var row = camPropsResult.Data.Rows[0];
                                            
                                            // Model and Resolution are filled only while still
                                            // empty, so values from CameraConfigurationQuery take
                                            // precedence. Manufacturer is assigned only on this
                                            // path, so it stays unset whenever configSuccess was
                                            // true.
                                            try { if (string.IsNullOrEmpty(cameraAttributes.Model)) cameraAttributes.Model = row["Model"]?.ToString() ?? ""; } catch { }
                                            try { if (string.IsNullOrEmpty(cameraAttributes.Resolution)) cameraAttributes.Resolution = row["Resolution"]?.ToString() ?? ""; } catch { }
                                            try { if (string.IsNullOrEmpty(cameraAttributes.Manufacturer)) cameraAttributes.Manufacturer = row["Manufacturer"]?.ToString() ?? ""; } catch { }
                                            
                                            // The log shows the merged Model and Resolution,
                                            // whichever query supplied them.
                                            Console.WriteLine("  EntityConfigurationQuery fallback for " + camera.Name + ": Model=" + cameraAttributes.Model + ", Res=" + cameraAttributes.Resolution);
                                        }
                                    }
                            }
                                catch (Exception fallbackEx)
                                {
                                    Console.WriteLine("  EntityConfigurationQuery fallback failed for " + camera.Name + ": " + fallbackEx.Message);
                                }
                            }

                            // The summary prints the final merged values, with blanks wherever
                            // neither query nor property read supplied data.
                            Console.WriteLine("  [RESULT] Camera: " + cameraAttributes.Name);
                            Console.WriteLine("    Model=" + cameraAttributes.Model + ", Manufacturer=" + cameraAttributes.Manufacturer);
                            Console.WriteLine(string.Format("    Resolution={0}, FPS={1}, Bitrate={2}", cameraAttributes.Resolution, cameraAttributes.FrameRate, cameraAttributes.BitRate));
                            Console.WriteLine(string.Format("    Quality={0}, KFI={1}, VideoFormat={2}", cameraAttributes.ImageQuality, cameraAttributes.KeyFrameInterval, cameraAttributes.VideoFormat));
                            Console.WriteLine("    GPS: Lat=" + cameraAttributes.Latitude + ", Lon=" + cameraAttributes.Longitude);
                            Console.WriteLine("    UnitIP=" + cameraAttributes.UnitIpAddress + ", Firmware=" + cameraAttributes.UnitFirmwareVersion);

                            // Only cameras whose entity resolved reach the list; partially filled
                            // attributes are still added.
                            cameras.Add(cameraAttributes);
                        }
                        else
                        {
                            // A null entity (missing, or not a Camera) is logged and skipped
                            // without adding anything.
                            Console.WriteLine(string.Format("  Camera entity was null for GUID {0}", guid));
                        }
                    }
                    // cameras.Count is the list's total, which includes any entries present before
                    // this call.
                    Console.WriteLine(string.Format("\n=== Cameras_toClass complete: {0} cameras processed, {1} added ===", cameraProcessed, cameras.Count));
                }
                else
                {
                    Console.WriteLine("No cameras or video units found, or query failed.");
                        // Both results are printed so the log shows which of the two conditions
                        // failed.
                        Console.WriteLine(string.Format("  cameraResult: Success={0}, Rows={1}", cameraResult?.Success, cameraResult?.Data?.Rows?.Count ?? 0));
                    Console.WriteLine(string.Format("  unitResult: Success={0}, Rows={1}", unitResult?.Success, unitResult?.Data?.Rows?.Count ?? 0));
                }
            }
            catch (SdkException ex)
            {
                // SdkException is caught first for its own message; every other exception falls
                // through to the generic handler below.
                Console.WriteLine("SDK Exception: " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to generate camera list: " + ex.Message);
            }
        }
        /// <summary>
        /// Rebuilds decoders from AnalogMonitor entities, one DecoderAttributes per monitor that
        /// loads. The list is cleared only after a successful query, so a failed query leaves the
        /// previous contents in place.
        /// </summary>
        private static void AnalogMonitorQuery_toClass()
        {
            try
            {
                Console.WriteLine("Starting AnalogMonitorQuery_toClass for SDK 5.9...");
                
                // For SDK 5.9, we must use EntityConfigurationQuery with EntityTypeFilter
                EntityConfigurationQuery query = sdk.ReportManager.CreateReportQuery(ReportType.Configuration) as EntityConfigurationQuery;

                // A failed cast or creation returns before anything is cleared.
                if (query == null)
                {
                    Console.WriteLine("Failed to create query.");
                    return;
                }

                // CRITICAL: For SDK 5.9, must add EntityTypeFilter
                query.EntityTypeFilter.Add(EntityType.AnalogMonitor, new byte[0]);
                // The filter entry and the type list both name AnalogMonitor.
                query.EntityTypes.Add(EntityType.AnalogMonitor);
                
                Console.WriteLine("Query created for AnalogMonitor entities with EntityTypeFilter");

                // The query runs synchronously on the calling thread.
                QueryCompletedEventArgs result = query.Query();

                // Zero rows still pass this check: the list is cleared and 0 monitors are
                // reported.
                if (result != null && result.Success && result.Data != null)
                {
                    // Clearing here, after the success check, means an empty result empties the
                    // list, while a failed query keeps the old entries.
                    decoders.Clear();
                    int totalMonitors = result.Data.Rows.Count;
                    int processedCount = 0;
                    Console.WriteLine(string.Format("Found {0} analog monitors to process", totalMonitors));

                    foreach (DataRow row in result.Data.Rows)
                    {
                        // processedCount counts monitors added, not rows tried, so rows skipped
                        // earlier do not show in this stop message.
                        if (!EnsureConnectedOrReconnect())
                        {
                            Console.WriteLine(string.Format("Stopping at monitor {0}/{1} - reconnect exhausted.", processedCount, totalMonitors));
                            break;
                        }
                        try
                        {
                            // This is a direct cast, so a Guid column holding any other type
                            // throws InvalidCastException. The per-row catch handles it, skipping
                            // only this row.
                            Guid guid = (Guid)row["Guid"];
                            
                            // Retrieve the actual AnalogMonitor entity to get its properties
                            AnalogMonitor analogMonitor = null;
                            try
                            {
                                // A lookup that throws, or returns something other than an
                                // AnalogMonitor, skips the row with continue. The next row still
                                // gets its reconnect check.
                                analogMonitor = sdk.GetEntity(guid) as AnalogMonitor;
                            }
                            catch (Exception fetchEx)
                            {
                                Console.WriteLine(string.Format("Warning: Could not retrieve AnalogMonitor entity {0}: {1}", guid, fetchEx.Message));
                                continue;
                            }

                            if (analogMonitor == null)
                            {
                                Console.WriteLine(string.Format("Warning: AnalogMonitor entity {0} was null", guid));
                                continue;
                            }

                            VideoUnit unit = null;
                            try
                            {
                                // Guid.Empty marks a monitor with no unit. The lookup is then
                                // skipped and unit stays null.
                                if (analogMonitor.Unit != Guid.Empty)
                                {
                                    Console.WriteLine(string.Format("  Attempting to retrieve VideoUnit for GUID: {0}", analogMonitor.Unit));
                                    unit = sdk.GetEntity(analogMonitor.Unit) as VideoUnit;
                                    if (unit != null)
                                    {
                                        Console.WriteLine(string.Format("  VideoUnit retrieved - IP: {0}, MAC: {1}", unit.IPAddress, unit.MacAddress));
                                    }
                                    else
                                    {
                                        Console.WriteLine(string.Format("  VideoUnit is NULL for Unit GUID: {0}", analogMonitor.Unit));
                                    }
                                }
                                else
                                {
                                    Console.WriteLine("  Monitor.Unit is Guid.Empty for monitor " + analogMonitor.Name);
                                }
                            }
                            catch (Exception unitEx)
                            {
                                Console.WriteLine("Warning: Could not retrieve VideoUnit for monitor " + analogMonitor.Name + ": " + unitEx.Message);
                            }

                            // Defaults seed every field, and IsOnline=true and RunningState
                            // "Unknown" remain if the guarded reads below fail. The unit fields
                            // use ?., so a null unit yields empty strings; for CommandPort the
                            // whole unit?.CommandPort.ToString() chain becomes null and then "".
                            DecoderAttributes decoderAttributes = new DecoderAttributes
                            {
                                Guid = analogMonitor.Guid,
                                Name = analogMonitor.Name ?? "",
                                Description = analogMonitor.Description ?? "",
                                CustomFields = "",
                                IsDisposed = false,
                                IsInMaintenance = false,
                                IsOnline = true,
                                RunningState = "Unknown",
                                IPAddress = unit?.IPAddress ?? "",
                                MacAddress = unit?.MacAddress?.ToString() ?? "",
                                CommandPort = unit?.CommandPort.ToString() ?? "",
                                UnitLong = unit?.Longitude.ToString() ?? "",
                                UnitLat = unit?.Latitude.ToString() ?? "",
                                UdpPort = 0,
                                StreamConnectionType = "",
                                SupportedConnectionTypes = "",
                                VideoSignalRate = "",
                                Unit = analogMonitor.Unit,
                                MonitorGroup = "",
                                CreatedOn = "",
                                ModifiedOn = "",
                                HasConnectedEntity = false,
                                ConnectedEntity = Guid.Empty,
                                ConnectedSequenceCurrentEntity = Guid.Empty
                            };
                            Console.WriteLine(string.Format("[SDK5.9 DEBUG] DecoderAttributes created - Name: {0}, IP: {1}, MAC: {2}, Unit: {3}", 
                                decoderAttributes.Name, decoderAttributes.IPAddress, decoderAttributes.MacAddress, decoderAttributes.Unit));

                            // The basic properties are reread inside a try so that a failure is
                            // logged instead of escaping to the per-row catch.
                            try
                            {
                                decoderAttributes.Name = analogMonitor.Name ?? "";
                                decoderAttributes.Description = analogMonitor.Description ?? "";
                                decoderAttributes.Guid = analogMonitor.Guid;
                            }
                            catch (Exception basicEx)
                            {
                                Console.WriteLine("Warning: Could not access basic properties for monitor: " + basicEx.Message);
                            }

                            // Each direct property read has its own silent try, so a failing one
                            // keeps the default set in the initializer.
                            try { decoderAttributes.IsOnline = analogMonitor.IsOnline; } catch { }
                            try { decoderAttributes.UdpPort = analogMonitor.UdpPort; } catch { }
                            try { decoderAttributes.Unit = analogMonitor.Unit; } catch { }
                            // ConnectedEntity feeds three fields. HasConnectedEntity is true for
                            // any non-empty GUID, and ConnectedSequenceCurrentEntity receives the
                            // same ConnectedEntity value. If reading ConnectedEntity throws, all
                            // three keep their initializer defaults.
                            try
                            {
                                decoderAttributes.ConnectedEntity = analogMonitor.ConnectedEntity;
                                decoderAttributes.HasConnectedEntity = analogMonitor.ConnectedEntity != Guid.Empty;
                                decoderAttributes.ConnectedSequenceCurrentEntity = analogMonitor.ConnectedEntity;
                                // The extra output appears only when debugMode is set. The
                                // monitor's own ConnectedSequenceCurrentEntity property is read
                                // only here, for printing.
                                if (debugMode)
                                {
                                    Console.WriteLine("[ANALOG DEBUG] Monitor " + analogMonitor.Name + ":");
                                    Console.WriteLine(string.Format("[ANALOG DEBUG]   monitor.ConnectedEntity: {0}", analogMonitor.ConnectedEntity));
                                    Console.WriteLine(string.Format("[ANALOG DEBUG]   HasConnectedEntity: {0}", decoderAttributes.HasConnectedEntity));
                                    Console.WriteLine(string.Format("[ANALOG DEBUG]   IsOnline: {0}", analogMonitor.IsOnline));
                                    Console.WriteLine(string.Format("[ANALOG DEBUG]   RunningState: {0}", analogMonitor.RunningState));
                                    // The nested try keeps an error on that one property from
                                    // reaching the outer catch, which would otherwise skip the
                                    // debug print.
                                    try
                                    {
                                        Console.WriteLine(string.Format("[ANALOG DEBUG]   ConnectedSequenceCurrentEntity prop: {0}", analogMonitor.ConnectedSequenceCurrentEntity));
                                    }
                                    catch (Exception csEx)
                                    {
                                        Console.WriteLine("[ANALOG DEBUG]   ConnectedSequenceCurrentEntity error: " + csEx.Message);
                                    }
                                }
                            }
                            catch (Exception connEntityEx)
                            {
                                // Errors reading the connected entity are reported only in debug
                                // mode and are otherwise silent.
                                if (debugMode)
                                {
                                    Console.WriteLine("[ANALOG DEBUG] Error getting connected entity: " + connEntityEx.Message);
                                }
                            }
                            // Enum-valued states are stored as their ToString text.
                            try { decoderAttributes.RunningState = analogMonitor.RunningState.ToString(); } catch { }
                            try { decoderAttributes.StreamConnectionType = analogMonitor.StreamConnectionType.ToString(); } catch { }
                            // SupportedConnectionTypes and StarveMode are read by property name
                            // through SdkReflect.
                            decoderAttributes.SupportedConnectionTypes = SdkReflect.Read(analogMonitor, "SupportedConnectionTypes");
                            decoderAttributes.StarveMode = SdkReflect.Read(analogMonitor, "StarveMode");

                            try { decoderAttributes.MonitorGroup = analogMonitor.MonitorGroup.ToString(); } catch { }
                            // ConnectedAlarmId is requested under three property names through
                            // SdkReflect.ReadGuid, and ConnectedAlarmInstance uses ReadInt.
                            decoderAttributes.ConnectedAlarmId = SdkReflect.ReadGuid(analogMonitor, "ConnectedAlarm", "ConnectedAlarmId", "ConnectedAlarmGuid");
                            decoderAttributes.ConnectedAlarmInstance = SdkReflect.ReadInt(analogMonitor, "ConnectedAlarmInstance");
                            decoderAttributes.ConnectedAlarmState = SdkReflect.Read(analogMonitor, "ConnectedAlarmState");
                            // LastStatusChange is filled from the monitor's ModifiedOn time, as
                            // text.
                            try { decoderAttributes.LastStatusChange = analogMonitor.ModifiedOn.ToString(); } catch { }
                            // Unit (head-end) diagnostics
                            if (unit != null)
                            {
                                // Unit diagnostics run only when the unit lookup succeeded;
                                // otherwise these fields keep whatever a new DecoderAttributes
                                // starts with.
                                decoderAttributes.UnitManufacturer = SdkReflect.Read(unit, "Manufacturer");
                                // Three property names are passed for the model, and the value
                                // stored is whatever SdkReflect returns for them.
                                decoderAttributes.UnitModel = SdkReflect.Read(unit, "ProductType", "Model", "DeviceType");
                                decoderAttributes.UnitFirmwareVersion = SdkReflect.Read(unit, "FirmwareVersion");
                                decoderAttributes.UnitHardwareVersion = SdkReflect.Read(unit, "HardwareVersion");
                                decoderAttributes.UnitSerialNumber = SdkReflect.Read(unit, "SerialNumber");
                                try { decoderAttributes.UnitRunningState = unit.RunningState.ToString(); } catch { }
                                // UnitIsRunning compares the running-state text to "Running"
                                // ignoring case, so "running" counts and "Stopped" does not.
                                decoderAttributes.UnitIsRunning = string.Equals(decoderAttributes.UnitRunningState, "Running", StringComparison.OrdinalIgnoreCase);
                            }

                            // Debug output
                            System.Console.WriteLine("[DEBUG] Before adding to decoders list:");
                            System.Console.WriteLine("  Monitor: " + decoderAttributes.Name);
                            System.Console.WriteLine("  IP: " + decoderAttributes.IPAddress);
                            System.Console.WriteLine("  MAC: " + decoderAttributes.MacAddress);
                            System.Console.WriteLine(string.Format("  Unit: {0}", decoderAttributes.Unit));
                            System.Console.WriteLine("  UnitModel: " + decoderAttributes.UnitModel + "  FW: " + decoderAttributes.UnitFirmwareVersion + "  SN: " + decoderAttributes.UnitSerialNumber);

                            // The add and the count happen only after every field is filled. An
                            // exception earlier in the row goes to the per-row catch and nothing
                            // is added.
                            decoders.Add(decoderAttributes);
                            processedCount++;
                            Console.WriteLine(string.Format("Processing AnalogMonitor {0} of {1}: {2}", processedCount, totalMonitors, decoderAttributes.Name));
                        }
                        catch (Exception ex)
                        {
                            // A failure in one row is logged and the loop moves on to the next
                            // row.
                            Console.WriteLine("Error processing monitor row: " + ex.Message);
                        }
                    }

                    // The reported total is the number added, which can be less than the row
                    // count.
                    Console.WriteLine(string.Format("Successfully processed {0} analog monitors", processedCount));
                }
                else
                {
                    // Reached when the query result is null, unsuccessful, or has no data table.
                    // The existing decoders list is left untouched.
                    Console.WriteLine("Failed to fetch Analog Monitors - query returned no data.");
                }
            }
            catch (Exception ex)
            {
                // Errors outside the row loop, such as a failure while building or running the
                // query, print both the message and the stack trace.
                Console.WriteLine("Failed to fetch Analog Monitors: " + ex.Message);
                Console.WriteLine("Stack trace: " + ex.StackTrace);
            }
        }
    }
}
