/*
 * Queries the Lantedor configuration reports for analog monitors, cameras and video units, and
 * turns each entity into console output and into records kept in the shared decoders and cameras
 * lists. Monitor fetching runs a synchronous configuration query and hands the result to its
 * completion handler. That handler builds one DecoderAttributes per monitor and follows any
 * connected entity into FetchAndPrintCameraDetails. The camera routines either map a per-camera
 * configuration report (FetchAndPrintCameraDetails, also reached from Generate_CameraList) or, in
 * Generate_CameraAndUnitList, merge entity properties, reflected properties, video-unit
 * coordinates and that report into one CameraAttributes. Both paths that build CameraAttributes
 * append to cameras, and nothing here clears that list; FetchCameraData alone is asynchronous and
 * only prints.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Lantedor.Sdk;
using Lantedor.Sdk.Entities;
using Lantedor.Sdk.Queries;
using BrataVik;

namespace EntityManipulationConsole
{
    partial class Program
    {
        /// <summary>
        /// Formats the collection as "Name: Value" pairs joined by a comma and a space; for
        /// example, fields Zone=A and Floor=3 give "Zone: A, Floor: 3". Null or empty input returns
        /// an empty string rather than null, so the result can be concatenated directly.
        /// </summary>
        static string GetCustomFieldsAsString(Lantedor.Sdk.Entities.CustomFields.CustomFieldValueCollection customFields)
        {
            if (customFields == null || customFields.Count == 0)
            {
                return "";
            }

            System.Collections.Generic.List<string> formattedFields = new System.Collections.Generic.List<string>();
            foreach (var field in customFields)
            {
                // string.Format turns a null Value into nothing, so such a field prints as "Zone:
                // " with an empty value after the colon.
                formattedFields.Add(string.Format("{0}: {1}", field.Name, field.Value));
            }

            return string.Join(", ", formattedFields);
        }
        /// <summary>
        /// Runs the analog-monitor configuration query synchronously and passes the result straight
        /// into AnalogMonitors_QueryCompleted with a null sender. The handler's work, including
        /// every camera lookup it triggers, therefore happens inside this try block. Any exception
        /// thrown there, such as a failed column conversion in FetchAndPrintCameraDetails, stops
        /// all remaining monitors and is reported as this one message.
        /// </summary>
        static void FetchAnalogMonitors()
        {
            try
            {
                // The as-cast yields null instead of throwing if the report manager returns a
                // different query type; the null check just below handles that case.
                EntityConfigurationQuery query = sdk.ReportManager.CreateReportQuery(ReportType.Configuration) as EntityConfigurationQuery;
                if (query == null)
                {
                    Console.WriteLine("Failed to create query.");
                    return;
                }

                query.EntityTypes.Add(EntityType.AnalogMonitor);
                QueryCompletedEventArgs e = query.Query();
                AnalogMonitors_QueryCompleted(null, e);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to fetch Analog Monitors: " + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds decoders from a completed monitor query, one DecoderAttributes per row that
        /// resolves to an AnalogMonitor, and optionally dumps the monitor and its video unit by
        /// reflection when debugMode is set. A failed query leaves decoders untouched, so it keeps
        /// whatever the previous successful run stored.
        /// </summary>
        static void AnalogMonitors_QueryCompleted(object sender, QueryCompletedEventArgs e)
        {
            if (e.Success)
            {
                // Cleared only on success and before the loop, so repeated runs of this handler
                // never duplicate rows; a run that throws midway leaves decoders partly filled.
                decoders.Clear();
                // total counts every returned row, while current advances only for rows that
                // resolve to an AnalogMonitor; with 5 rows of which one does not resolve, the last
                // progress line reads "4 of 5".
                int total = e.Data.Rows.Count;
                int current = 0;
                foreach (DataRow row in e.Data.Rows)
                {
                    // The Guid cell is unboxed directly, so a cell that is not a Guid throws
                    // InvalidCastException; when called from FetchAnalogMonitors, that ends the
                    // whole loop through its catch.
                    Lantedor.Sdk.Entities.AnalogMonitor am = sdk.GetEntity((Guid)row["Guid"]) as Lantedor.Sdk.Entities.AnalogMonitor;
                    if (am != null)
                    {
                        // The unit is looked up from the monitor's Unit GUID and may be null;
                        // every later use of videoUnit tolerates that through the else branch or
                        // null-conditional access.
                        Lantedor.Sdk.Entities.VideoUnit videoUnit = sdk.GetEntity(am.Unit) as Lantedor.Sdk.Entities.VideoUnit;

                        // Both debugMode blocks only write to the console and have no effect on
                        // the DecoderAttributes built afterwards.
                        if (debugMode)
                        {
                            Console.WriteLine("AnalogMonitor Video Unit Properties:");

                            // Print VideoUnit properties if available
                            if (videoUnit != null)
                            {
                                Console.WriteLine("Associated VideoUnit Properties:");
                                Console.WriteLine($"Name: {videoUnit.Name}");
                                Console.WriteLine($"IP MAC: {videoUnit.MacAddress}");
                                Console.WriteLine($"IP Addr: {videoUnit.IPAddress}");
                                Console.WriteLine($"Lat: {videoUnit.Latitude}");
                                Console.WriteLine($"Long: {videoUnit.Longitude}");
                                Console.WriteLine($"Port: {videoUnit.CommandPort}");
                                Console.WriteLine($"Firmware Version: {videoUnit.FirmwareVersion}");
                                Console.WriteLine($"Model: {videoUnit.Model}");

                                // Dumps every public property of the unit by reflection. Like
                                // the monitor dump below, a getter that throws here is caught
                                // per property.
                                var Vtype = videoUnit.GetType();
                                // GetProperties with no arguments returns public instance and
                                // static properties; an indexed property throws on GetValue
                                // without index arguments and ends up in the catch as well.
                                foreach (var prop in Vtype.GetProperties())
                                {
                                    try
                                    {
                                        var vvalue = prop.GetValue(videoUnit);
                                        Console.WriteLine($"{prop.Name} - {vvalue}");
                                    }
                                    catch (Exception ex)
                                    {
                                        Console.WriteLine($"{prop.Name} - Error retrieving value - {ex.Message}");
                                    }
                                }
                                Console.WriteLine();
                            }
                            else
                            {
                                Console.WriteLine("Video Unit is Null.");
                            }
                        }

                        if (debugMode)
                        {
                            Console.WriteLine("AnalogMonitor Properties:");
                            var type = am.GetType();
                            // Known collection types are expanded one item per line below, rather
                            // than printed through ToString as a single value the way the unit
                            // dump prints everything.
                            foreach (var prop in type.GetProperties())
                            {
                                try
                                {
                                    var value = prop.GetValue(am);
                                    // The type tests run in order and the first match wins. A
                                    // value of any other type, including null, falls through to
                                    // the final branch and prints through interpolation, so a null
                                    // value shows as an empty value after the colon.
                                    if (value is System.Collections.ObjectModel.ReadOnlyCollection<Lantedor.Sdk.Resolution> resolutions)
                                    {
                                        Console.WriteLine($"{prop.Name}:");
                                        foreach (Lantedor.Sdk.Resolution res in resolutions)
                                        {
                                            // Each Resolution produces two lines, its X by Y pair
                                            // followed by its XPal by YPal pair.
                                            Console.WriteLine($"  - {res.X}x{res.Y}");
                                            Console.WriteLine($"  - {res.XPal}x{res.YPal}"); // PAL resolution
                                        }
                                    }
                                    else if (value is Lantedor.Sdk.Entities.Behaviors.BehaviorCollection behaviors)
                                    {
                                        Console.WriteLine($"{prop.Name}:");
                                        foreach (var behavior in behaviors)
                                        {
                                            // Behaviors are listed by runtime type name only;
                                            // their settings are not printed.
                                            Console.WriteLine($"  - {behavior.GetType().Name}");
                                        }
                                    }
                                    else if (value is Lantedor.Sdk.Entities.Collections.EventToActionCollection eventToActions)
                                    {
                                        Console.WriteLine($"{prop.Name}:");
                                        foreach (var eventToAction in eventToActions)
                                        {
                                            Console.WriteLine($"  - Event Type: {eventToAction.EventType}, Action: {eventToAction.Action}");
                                        }
                                    }
                                    else if (value is Lantedor.Sdk.Entities.CustomFields.CustomFieldValueCollection customFields)
                                    {
                                        Console.WriteLine($"{prop.Name}:");
                                        foreach (var customField in customFields)
                                        {
                                            Console.WriteLine($"  - {customField.Name}: {customField.Value}");
                                        }
                                    }
                                    else if (value is System.Collections.Generic.List<Lantedor.Sdk.EventType> eventTypeList)
                                    {
                                        Console.WriteLine($"{prop.Name}:");
                                        foreach (var eventType in eventTypeList)
                                        {
                                            Console.WriteLine($"  - {eventType}");
                                        }
                                    }
                                    else
                                    {
                                        Console.WriteLine($"{prop.Name}: {value}");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine($"{prop.Name}: Error retrieving value - {ex.Message}");
                                }
                            }
                            Console.WriteLine();
                        }

                        // Flattens monitor and unit state into plain values: enums and dates
                        // become their ToString text, and SupportedConnectionTypes is joined with
                        // ", ". HasConnectedEntity is true exactly when ConnectedEntity is not
                        // Guid.Empty, and ConnectedSequenceCurrentEntity receives that same GUID.
                        // When videoUnit is null, each ?. chain short-circuits before ToString
                        // runs, so IPAddress, MacAddress, CommandPort, UnitLong and UnitLat all
                        // become empty strings instead of throwing.
                        var decoderAttributes = new DecoderAttributes
                        {
                            // Base Entity attributes
                            Guid = am.Guid,
                            Name = am.Name,
                            Description = am.Description,
                            IsOnline = am.IsOnline,
                            IsDisposed = am.IsDisposed,
                            IsInMaintenance = am.IsInMaintenance,
                            RunningState = am.RunningState.ToString(),

                            // AnalogMonitor (Decoder) Native Properties 
                            HasConnectedEntity = am.ConnectedEntity != Guid.Empty,
                            ConnectedEntity = am.ConnectedEntity,
                            UdpPort = am.UdpPort,
                            StreamConnectionType = am.StreamConnectionType.ToString(),
                            SupportedConnectionTypes = string.Join(", ", am.SupportedConnectionTypes),
                            VideoSignalRate = am.VideoSignalRate.ToString(),
                            Unit = am.Unit,
                            CreatedOn = am.CreatedOn.ToString(),
                            ModifiedOn = am.ModifiedOn.ToString(),

                            // VideoUnit Native Properties 
                            IPAddress = videoUnit?.IPAddress ?? "",
                            MacAddress = videoUnit?.MacAddress?.ToString() ?? "",
                            CommandPort = videoUnit?.CommandPort.ToString() ?? "",
                            UnitLong = videoUnit?.Longitude.ToString() ?? "",
                            UnitLat = videoUnit?.Latitude.ToString() ?? "",

                            // Custom Properties 
                            MonitorGroup = am.MonitorGroup.ToString(),
                            ConnectedSequenceCurrentEntity = am.ConnectedEntity
                        };
                        // Printed for every monitor regardless of debugMode, before the record is
                        // added to decoders.
                        Console.WriteLine($"DEBUG (Non-SDK5.9): Monitor {am.Name} - IP: {decoderAttributes.IPAddress}, MAC: {decoderAttributes.MacAddress}");
                        decoders.Add(decoderAttributes);
                        current++;
                        Console.WriteLine($"Processing AnalogMonitor {current} of {total}");
                        // Check if the connected entity is a valid camera GUID
                        if (am.ConnectedEntity != Guid.Empty && am.ConnectedEntity != Guid.Parse("00000000-0000-0000-0000-000000000000"))
                        {
                            FetchAndPrintCameraDetails(am.ConnectedEntity);
                        }
                        else
                        {
                            Console.WriteLine($"AnalogMonitor: {am.Name} has no connected entity or invalid GUID.");
                        }
                    }
                }
            }
            else
            {
                Console.WriteLine("Failed to fetch Analog Monitors.");
            }
        }
        /// <summary>
        /// Starts an asynchronous camera configuration query and returns immediately; results
        /// arrive later in Query_QueryCompleted, which prints them and stores nothing. Each call
        /// creates a new query object and subscribes the handler to that object only.
        /// </summary>
        static void FetchCameraData()
        {
            EntityConfigurationQuery query = sdk.ReportManager.CreateReportQuery(ReportType.Configuration) as EntityConfigurationQuery;
            if (query != null)
            {
                query.EntityTypes.Add(EntityType.Camera);
                query.QueryCompleted += Query_QueryCompleted;
                query.BeginQuery();
            }
            else
            {
                Console.WriteLine("Failed to create query.");
            }
        }

        /// <summary>
        /// Prints the name, description, GUID, logical ID and creation time for each row that
        /// resolves to a Camera; rows that do not resolve are skipped silently. A successful query
        /// with zero rows prints "Found 0 cameras:" and nothing more, because only failure or null
        /// data reach the else branch.
        /// </summary>
        private static void Query_QueryCompleted(object sender, QueryCompletedEventArgs e)
        {
            if (e.Success && e.Data != null)
            {
                Console.WriteLine($"Found {e.Data.Rows.Count} cameras:");
                foreach (DataRow row in e.Data.Rows)
                {
                    Camera camera = sdk.GetEntity((Guid)row["Guid"]) as Camera;
                    if (camera != null)
                    {
                        Console.WriteLine("Name: " + camera.Name);
                        Console.WriteLine("Description: " + camera.Description);
                        Console.WriteLine($"GUID: {camera.Guid}");
                        Console.WriteLine($"Logical ID: {camera.LogicalId}");
                        Console.WriteLine($"Created On: {camera.CreatedOn}");
                        Console.WriteLine();
                    }
                }
            }
            else
            {
                Console.WriteLine("The query failed or returned no cameras.");
            }
        }

        /// <summary>
        /// Builds a full CameraAttributes for every camera, or for the one given by cameraGuid,
        /// then prints each record and appends it to cameras. The two queries run synchronously one
        /// after the other, and processing starts only if both succeed with at least one row. With
        /// cameras present but no video units, no camera is processed and the failure message
        /// prints.
        /// </summary>
        static void Generate_CameraAndUnitList(Guid? cameraGuid = null)
        {
            try
            {
                // Define the queries for cameras and video units
                EntityConfigurationQuery cameraQuery = sdk.ReportManager.CreateReportQuery(ReportType.Configuration) as EntityConfigurationQuery;
                // The video-unit query gets no GUID filter, so every unit is fetched even when a
                // single camera is requested; its rows serve as an in-memory lookup table for the
                // location fallback below.
                EntityConfigurationQuery videoUnitQuery = sdk.ReportManager.CreateReportQuery(ReportType.Configuration) as EntityConfigurationQuery;

                if (cameraQuery == null || videoUnitQuery == null)
                {
                    Console.WriteLine("Failed to create queries.");
                    return;
                }

                // Add the camera and video unit entity types to their respective queries
                cameraQuery.EntityTypes.Add(EntityType.Camera);
                videoUnitQuery.EntityTypes.Add(EntityType.VideoUnit);

                // Optionally filter by cameraGuid if provided
                if (cameraGuid.HasValue)
                {
                    // The GUID goes into the camera query's EntityGuids filter; with null, no GUID
                    // filter is added and every camera entity is requested.
                    cameraQuery.EntityGuids.Add(cameraGuid.Value);
                }

                // Execute the queries
                QueryCompletedEventArgs cameraQueryResult = cameraQuery.Query();
                QueryCompletedEventArgs videoUnitQueryResult = videoUnitQuery.Query();

                // Check if both queries were successful and contain data
                if (cameraQueryResult != null && cameraQueryResult.Success && cameraQueryResult.Data != null && cameraQueryResult.Data.Rows.Count > 0 &&
                    videoUnitQueryResult != null && videoUnitQueryResult.Success && videoUnitQueryResult.Data != null && videoUnitQueryResult.Data.Rows.Count > 0)
                {
                    // Iterate through each camera entity found
                    foreach (DataRow row in cameraQueryResult.Data.Rows)
                    {
                        // The Guid cell is converted through its string form here, unlike the
                        // direct unboxing in the monitor handler.
                        Guid guid = new Guid(row["Guid"].ToString());
                        Camera camera = sdk.GetEntity(guid) as Camera;
                        if (camera != null)
                        {
                            // Extract attributes from the camera entity
                            CameraAttributes camAttr = new CameraAttributes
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

                            // Extract geographical location (with error handling)
                            try
                            {
                                // A missing GeographicalLocation gives an empty combined string,
                                // and the ?. reads leave Latitude and Longitude null, which
                                // triggers the video-unit fallback. ToString uses the current
                                // culture, so the decimal separator inside the "lat,long" text can
                                // vary between machines.
                                camAttr.GeographicalLocation = camera.GeographicalLocation != null
                                    ? $"{camera.GeographicalLocation.Latitude},{camera.GeographicalLocation.Longitude}"
                                    : "";
                                camAttr.Longitude = camera.GeographicalLocation?.Longitude.ToString();
                                camAttr.Latitude = camera.GeographicalLocation?.Latitude.ToString();
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine($"Error retrieving geographical location for camera {camera.Name}: {ex.Message}");
                            }

                            // If geographical location is still empty, try getting it from the video unit
                            if (string.IsNullOrEmpty(camAttr.Latitude) || string.IsNullOrEmpty(camAttr.Longitude))
                            {
                                // Searches the already fetched unit rows for the one whose Guid
                                // equals camera.Unit, then loads that unit entity. If no row
                                // matches or the entity is not a VideoUnit, Latitude and Longitude
                                // stay null or empty.
                                DataRow associatedVideoUnitRow = videoUnitQueryResult.Data.AsEnumerable()
                                                                .FirstOrDefault(unitRow => unitRow.Field<Guid>("Guid") == camera.Unit);
                                if (associatedVideoUnitRow != null)
                                {
                                    VideoUnit videoUnit = sdk.GetEntity(associatedVideoUnitRow.Field<Guid>("Guid")) as VideoUnit;
                                    if (videoUnit != null)
                                    {
                                        try
                                        {
                                            // Unit coordinates overwrite both values together,
                                            // even when only one of them was empty.
                                            camAttr.Latitude = videoUnit.Latitude.ToString();
                                            camAttr.Longitude = videoUnit.Longitude.ToString();
                                        }
                                        catch (Exception ex)
                                        {
                                            Console.WriteLine($"Error retrieving geographical location from video unit for camera {camera.Name}: {ex.Message}");
                                        }
                                    }
                                }
                            }

                            // Additional Lantedor native fields from base entity
                            try
                            {
                                camAttr.CreatedOn = camera.CreatedOn.ToString() ?? "";
                                camAttr.ModifiedOn = camera.ModifiedOn.ToString() ?? "";
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine($"Error retrieving creation and modification dates for camera {camera.Name}: {ex.Message}");
                            }

                            // Additional properties from camera's base entity and configuration
                            try
                            {
                                // This block adds RunningState and CameraSubType to the values
                                // already set; an exception skips the rest of the block but not
                                // the rest of this camera's processing.
                                camAttr.IsBlocked = camera.IsBlocked;
                                camAttr.IsOnline = camera.IsOnline;
                                camAttr.IsInMaintenance = camera.IsInMaintenance;
                                camAttr.RunningState = camera.RunningState.ToString() ?? "";
                                camAttr.CameraSubType = camera.CameraSubType.ToString() ?? "";
                                camAttr.LogicalId = camera.LogicalId.ToString();
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine($"Error retrieving camera state and properties for camera {camera.Name}: {ex.Message}");
                            }

                            // Additional camera Lantedor Native attributes
                            try { camAttr.CurrentSignalState = camera.CurrentSignalState.ToString() ?? ""; } catch { }
                            // This field and the others read through SdkReflect are looked up by
                            // property name instead of through typed member access on Camera.
                            camAttr.EncryptionType = SdkReflect.Read(camera, "EncryptionType");
                            // IsEncrypted is derived, not read: a null or empty EncryptionType, or
                            // "None" in any letter case, gives false, and any other text gives
                            // true.
                            camAttr.IsEncrypted = !string.IsNullOrEmpty(camAttr.EncryptionType) && !string.Equals(camAttr.EncryptionType, "None", StringComparison.OrdinalIgnoreCase);
                            try { camAttr.RecordingState = camera.RecordingState.ToString() ?? ""; } catch { }
                            try { camAttr.IsPtz = camera.IsPtz; } catch { }
                            try { camAttr.IsDVRInput = camera.IsDVRInput; } catch { }
                            try { camAttr.IsSequence = camera.IsSequence; } catch { }
                            try { camAttr.IsOverlaySupported = camera.IsOverlaySupported; } catch { }
                            try { camAttr.IsPrivacyProtected = camera.IsPrivacyProtected; } catch { }
                            try { camAttr.SupportsLiveStreaming = camera.SupportsLiveStreaming; } catch { }
                            camAttr.TimeZone = SdkReflect.Read(camera, "TimeZone");
                            camAttr.LockingApplicationId = SdkReflect.Read(camera, "LockingApplicationId");
                            camAttr.LockingUserId = SdkReflect.ReadGuid(camera, "LockingUserId");
                            camAttr.HardwareCapabilities = SdkReflect.Read(camera, "HardwareCapabilities");
                            camAttr.PtzCapabilities = SdkReflect.Read(camera, "PtzCapabilities");
                            camAttr.MotionDetectionCapabilities = SdkReflect.Read(camera, "MotionDetectionCapabilities");
                            camAttr.LastSeenTime = SdkReflect.Read(camera, "LastSeenTime", "LastTimeSeen", "LastSeen");
                            camAttr.LastLostTime = SdkReflect.Read(camera, "LastLostTime", "LastTimeOffline", "LastLost");


                            // Try to get the camera's configuration via CameraConfigurationQuery
                            try
                            {
                                // A second configuration query runs for each camera inside the
                                // loop, so N cameras cost N extra synchronous queries. An
                                // exception from it is caught below and leaves the configuration
                                // fields at their defaults.
                                CameraConfigurationQuery cameraInfoQuery = sdk.ReportManager.CreateReportQuery(ReportType.CameraConfiguration) as CameraConfigurationQuery;
                                if (cameraInfoQuery != null)
                                {
                                    cameraInfoQuery.Cameras = new System.Collections.ObjectModel.Collection<Guid> { guid };
                                    QueryCompletedEventArgs cameraInfoResult = cameraInfoQuery.Query();

                                    if (cameraInfoResult != null && cameraInfoResult.Data != null && cameraInfoResult.Data.Rows.Count > 0)
                                    {
                                        // Only the first returned row is mapped. Each column is
                                        // read in its own try, so a missing column, for which the
                                        // DataRow indexer throws ArgumentException, affects only
                                        // that one field.
                                        DataRow cameraConfig = cameraInfoResult.Data.Rows[0];
                                        // Map fields from camera configuration with individual error handling.
                                        try { camAttr.Model = cameraConfig["Model"]?.ToString() ?? ""; } catch { }
                                        try { camAttr.StreamUsage = cameraConfig["StreamUsage"]?.ToString() ?? ""; } catch { }
                                        try { camAttr.VideoFormat = cameraConfig["VideoFormat"]?.ToString() ?? ""; } catch { }
                                        try { camAttr.Resolution = cameraConfig["Resolution"]?.ToString() ?? ""; } catch { }
                                        try { camAttr.RecordingMode = cameraConfig["RecordingMode"]?.ToString() ?? ""; } catch { }
                                        try { camAttr.NetworkSetting = cameraConfig["NetworkSetting"]?.ToString() ?? ""; } catch { }
                                        try { camAttr.MulticastAddress = cameraConfig["MulticastAddress"]?.ToString() ?? ""; } catch { }
                                        try { camAttr.Port = cameraConfig["Port"]?.ToString() ?? ""; } catch { }
                                        try { camAttr.Trickling = cameraConfig["Trickling"]?.ToString() ?? ""; } catch { }
                                        // Convert.ToInt32 converts boxed numbers and numeric
                                        // strings, but throws on DBNull or on a value outside the
                                        // Int32 range; the empty catch then leaves the field
                                        // unchanged.
                                        try { camAttr.BitRate = Convert.ToInt32(cameraConfig["BitRate"]); } catch { }
                                        try { camAttr.ImageQuality = Convert.ToInt32(cameraConfig["ImageQuality"]); } catch { }
                                        try { camAttr.KeyFrameInterval = Convert.ToInt32(cameraConfig["KeyFrameInterval"]); } catch { }
                                        try { camAttr.KeyFrameIntervalUnits = Convert.ToInt32(cameraConfig["KeyFrameIntervalUnits"]); } catch { }
                                        try { camAttr.FrameRate = cameraConfig["FrameRate"]?.ToString() ?? ""; } catch { }
                                        try { camAttr.UnitFirmwareVersion = cameraConfig["UnitFirmwareVersion"]?.ToString() ?? ""; } catch { }
                                        try { camAttr.UnitIpAddress = cameraConfig["UnitIpAddress"]?.ToString() ?? ""; } catch { }
                                        try { camAttr.RetentionPeriod = Convert.ToInt32(cameraConfig["RetentionPeriod"]); } catch { }
                                    }
                                    else
                                    {
                                        Console.WriteLine($"No camera configuration found for camera {camera.Name}.");
                                    }

                                }
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine($"CameraConfigurationQuery error for camera {camera.Name}: {ex.Message}");
                            }
                            // Each camera is printed and appended as soon as it is built, so both
                            // the output and the list follow the query's row order.
                            PrintCameraDetails(camAttr);

                            // Add the camera attributes to the list for later use
                            cameras.Add(camAttr);
                        }
                    }
                }
                else
                {
                    Console.WriteLine("No cameras or video units found, or query failed.");
                }
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                Console.WriteLine("SDK Exception: " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to generate camera and unit list: " + ex.Message);
            }
        }


        /// <summary>
        /// Lists camera GUIDs from the entity query, either all cameras or only cameraGuid, and
        /// delegates each one to FetchAndPrintCameraDetails. An exception thrown inside that method
        /// for one camera, such as a missing configuration column, reaches the catches here and
        /// stops all remaining cameras.
        /// </summary>
        static void Generate_CameraList(Guid? cameraGuid = null)
        {
            try
            {
                EntityConfigurationQuery entityQuery = sdk.ReportManager.CreateReportQuery(ReportType.Configuration) as EntityConfigurationQuery;
                if (entityQuery == null)
                {
                    Console.WriteLine("Failed to create entity query.");
                    return;
                }

                entityQuery.EntityTypes.Add(EntityType.Camera);
                if (cameraGuid.HasValue)
                {
                    entityQuery.EntityGuids.Add(cameraGuid.Value);
                }

                QueryCompletedEventArgs result = entityQuery.Query();

                if (result != null && result.Success && result.Data != null && result.Data.Rows.Count > 0)
                {
                    foreach (DataRow row in result.Data.Rows)
                    {
                        FetchAndPrintCameraDetails(new Guid(row["Guid"].ToString()));
                    }
                }
                else
                {
                    Console.WriteLine("No cameras found or query failed.");
                }
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                Console.WriteLine("SDK Exception: " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to generate camera list: " + ex.Message);
            }
        }

        /// <summary>
        /// For every row of the camera-configuration report, loads the camera entity, maps that
        /// row's columns, adds dates and state from the entity, prints the record and appends it to
        /// cameras. Unlike Generate_CameraAndUnitList, the column mapping has no per-field guard,
        /// so a failure there leaves this method and reaches the caller.
        /// </summary>
        static void FetchAndPrintCameraDetails(Guid cameraGuid)
        {
            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine("===================================================================");
            Console.WriteLine($"Fetching Camera Attributes for: {cameraGuid}");
            Console.WriteLine("===================================================================");
            // The foreground colour is left Blue on return, because nothing in this method
            // restores it; later console output keeps that colour.
            Console.ForegroundColor = ConsoleColor.Blue;

            CameraConfigurationQuery cameraInfoQuery = sdk.ReportManager.CreateReportQuery(ReportType.CameraConfiguration) as CameraConfigurationQuery;
            if (cameraInfoQuery != null)
            {
                // Replacing the Cameras collection limits the query to this single GUID.
                cameraInfoQuery.Cameras = new System.Collections.ObjectModel.Collection<Guid> { cameraGuid };
                QueryCompletedEventArgs cameraInfoResult = cameraInfoQuery.Query();

                if (cameraInfoResult != null && cameraInfoResult.Data != null && cameraInfoResult.Data.Rows.Count > 0)
                {
                    // Every row produces a separate record built from the same camera entity, so a
                    // report that returns two rows for one GUID appends two entries to cameras.
                    foreach (DataRow row in cameraInfoResult.Data.Rows)
                    {
                        // Retrieve camera entity to capture additional Lantedor native attributes.
                        Camera camera = sdk.GetEntity(cameraGuid) as Camera;
                        // If the GUID does not resolve to a Camera, for example a monitor's
                        // connected entity that is not a camera, the row is reported and skipped.
                        if (camera != null)
                        {
                            // In this initializer, a missing column makes the DataRow indexer
                            // throw ArgumentException, and Convert.ToInt32 throws
                            // InvalidCastException on a DBNull cell; neither is caught in this
                            // method.
                            CameraAttributes cameraAttr = new CameraAttributes
                            {
                                Guid = cameraGuid,
                                Name = camera.Name ?? "",
                                Description = camera.Description ?? "",
                                Model = row["Model"].ToString(),
                                StreamUsage = row["StreamUsage"].ToString(),
                                VideoFormat = row["VideoFormat"].ToString(),
                                Resolution = row["Resolution"].ToString(),
                                RecordingMode = row["RecordingMode"].ToString(),
                                NetworkSetting = row["NetworkSetting"].ToString(),
                                MulticastAddress = row["MulticastAddress"].ToString(),
                                Port = row["Port"].ToString(),
                                Trickling = row["Trickling"].ToString(),
                                BitRate = Convert.ToInt32(row["BitRate"]),
                                ImageQuality = Convert.ToInt32(row["ImageQuality"]),
                                KeyFrameInterval = Convert.ToInt32(row["KeyFrameInterval"]),
                                KeyFrameIntervalUnits = Convert.ToInt32(row["KeyFrameIntervalUnits"]),
                                FrameRate = row["FrameRate"].ToString(),
                                UnitFirmwareVersion = row["UnitFirmwareVersion"].ToString(),
                                UnitIpAddress = row["UnitIpAddress"].ToString(),
                                RetentionPeriod = Convert.ToInt32(row["RetentionPeriod"])
                            };

                            // Additional native attributes retrieved from Lantedor's base Entity
                            try
                            {
                                cameraAttr.CreatedOn = camera.CreatedOn.ToString() ?? "";
                                cameraAttr.ModifiedOn = camera.ModifiedOn.ToString() ?? "";
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error retrieving creation and modification dates: " + ex.Message);
                            }

                            // Additional properties from camera's base entity and configuration
                            try
                            {
                                // An exception here skips the rest of the state assignments, but
                                // the record is still printed and stored with whatever was set
                                // before it.
                                cameraAttr.IsBlocked = camera.IsBlocked;
                                cameraAttr.IsOnline = camera.IsOnline;
                                cameraAttr.IsInMaintenance = camera.IsInMaintenance;
                                cameraAttr.RunningState = camera.RunningState.ToString() ?? "";
                                cameraAttr.CameraSubType = camera.CameraSubType.ToString() ?? "";
                                cameraAttr.LogicalId = camera.LogicalId.ToString();
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error retrieving camera state and properties: " + ex.Message);
                            }

                            PrintCameraDetails(cameraAttr);
                            cameras.Add(cameraAttr);
                        }
                        else
                        {
                            Console.WriteLine($"Camera entity not found for GUID: {cameraGuid}");
                        }
                    }
                }
                else
                {
                    Console.WriteLine("No camera configuration found or query failed.");
                }
            }
            else
            {
                Console.WriteLine("Failed to create camera configuration query.");
            }
        }
    }
}
