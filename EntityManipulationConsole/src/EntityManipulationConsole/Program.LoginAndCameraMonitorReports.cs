/*
 * Logs the console on to the SDK server, then copies the system's cameras and analog monitors into
 * the shared cameras and decoders lists. DoLogin takes credentials from its arguments or from
 * app.config, picks a client certificate, calls LogOn and polls the login manager until it
 * connects or three minutes pass. The result goes into state_LoggedOn, and a success also caches
 * the credentials in the s_cached fields. Camera_And_Monitors_toClass uses the same sdk object to
 * run entity configuration reports and turns each returned entity into a CameraAttributes or
 * DecoderAttributes record. Both methods log each step to the console.
 */
using System;
using System.Runtime.InteropServices;
using System.Linq;
using System.IO;
using System.Net;
using System.Threading;
using CommandLine;
using BrataVik;
using System.Data.SqlClient;
using Lantedor.Sdk.Entities;
using Lantedor.Sdk.Queries;
using Lantedor.Sdk;
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.Configuration;
using System.Linq.Expressions;


namespace EntityManipulationConsole
{
    partial class Program
    {
        /// <summary>
        /// Reports its outcome only through state_LoggedOn, never by returning or throwing, because
        /// the two catch blocks below catch any exception. Callers check state_LoggedOn afterwards,
        /// and on success the host, user and password are also left in the s_cached fields.
        /// </summary>
        static void DoLogin(string username = "", string password = "", string host = "", bool useDemoCert = false)
    {
        // Only the username decides the source: when it is null or empty, host and password are
        // also replaced from app.config even if they were passed in. A missing config key falls
        // back to its literal default, so in that case none of the three values ends up null.
        if (String.IsNullOrEmpty(username)) { Console.WriteLine("Logon: No overload logon credentials. Using app.config parameters."); username = ConfigurationManager.AppSettings["Username"] ?? "defaultUsername"; password = ConfigurationManager.AppSettings["Password"] ?? "defaultPassword"; host = ConfigurationManager.AppSettings["Security_Center_Host"] ?? "defaultHost"; }
        // A failure in the diagnostics, certificate selection, LogOn or the wait below is reported
        // through the two catch blocks rather than escaping to the caller.
        try
        {
            // DEBUG: Print detailed login information
            if (debugMode)
            {
                Console.ForegroundColor = ConsoleColor.Cyan;
                Console.WriteLine("=== DEBUG: Login Process Starting ===");
                Console.WriteLine($"Host: {host}");
                Console.WriteLine($"Username: {username}");
                // The password text itself is never written out; a null password shows as length
                // 0.
                Console.WriteLine($"Password length: {password?.Length ?? 0} characters");
                Console.WriteLine($"SDK Version: {Lantedor.Sdk.Engine.ProductVersion}");
                // sdk and LoginManager are read through null-conditionals, so this prints False
                // rather than throwing when either is not yet available.
                Console.WriteLine($"SDK LoginManager Connected: {sdk?.LoginManager?.IsConnected ?? false}");

                // Try to resolve host to IP
                try
                {
                    // Name resolution here is diagnostic only: a failure is printed by the catch
                    // and the logon still goes ahead. A host given with a port suffix is passed as
                    // is, so resolution of that form can fail even when the bare name resolves.
                    var hostEntry = System.Net.Dns.GetHostEntry(host);
                            Console.WriteLine($"DEBUG: Host resolved to IP(s): {string.Join(", ", hostEntry.AddressList.Select(ip => ip.ToString()))}");
                    }
                    catch (Exception dnsEx)
                    {
                        Console.WriteLine($"DEBUG: DNS resolution failed: {dnsEx.Message}");
                    }

                    // Check if port is specified, if not suggest adding it
                    if (!host.Contains(":"))
                    {
                        // Reached when the host string contains no colon; these lines only advise,
                        // and the host is still passed to LogOn unchanged.
                        Console.WriteLine($"DEBUG: No port specified in host string");
                        Console.WriteLine($"DEBUG: Lantedor SDK typically uses port 5500 for Directory connections");
                        Console.WriteLine($"DEBUG: You may need to specify: directory-server.example:5500");
                    }
                    else
                    {
                        Console.WriteLine($"DEBUG: Using host with port: {host}");
                    }
                // Restores the default colour so that later output is not left tinted cyan.
                Console.ResetColor();
            }

            // Select the client certificate (production by default)
            if (useDemoCert)
            {
                // The certificate is assigned before LogOn is called below; useDemoCert selects
                // the demo value, and without it the production value is used.
                sdk.ClientCertificate = "YOUR_DEMO_CLIENT_CERTIFICATE";
                if (debugMode) Console.WriteLine("DEBUG: Using DEMO certificate (--democert specified)");
            }
            else
            {
                sdk.ClientCertificate = "YOUR_PRODUCTION_CLIENT_CERTIFICATE";
                if (debugMode) Console.WriteLine("DEBUG: Using PRODUCTION certificate (default)");
            }

            if (debugMode)
            {
                Console.ForegroundColor = ConsoleColor.Yellow;
                Console.WriteLine("DEBUG: Client certificate set");
                // Only a label for the certificate kind is printed, not the full value assigned to
                // ClientCertificate.
                string certType = useDemoCert ? "YOUR_DEMO_CLIENT... (DEMO)" : "YOUR_PRODUCTION_CLIENT... (PRODUCTION)";
                Console.WriteLine($"Certificate: {certType}");
                Console.ResetColor();
            }

            Console.WriteLine("Logon: Attempting to log on to " + host + " with username " + username + "...");

            if (debugMode)
            {
                Console.ForegroundColor = ConsoleColor.Yellow;
                Console.WriteLine("DEBUG: Calling sdk.LogOn()...");
                Console.ResetColor();
            }

            // Success is not judged by this call returning; it is judged only by
            // LoginManager.IsConnected in the polling loop below.
            sdk.LogOn(host, username, password);

            Console.WriteLine("Logon: Waiting for connection (timeout: 3 minutes)...");

            // Wait up to 3 minutes for connection with progress indicator
            int elapsed = 0;
            // Interval and limit together allow at most 180000 / 500 = 360 checks. The progress
            // test below needs elapsed to land on multiples of 5000; with an interval of 700, for
            // example, elapsed first hits one at 35000, so progress would print only every 35
            // seconds.
            int checkInterval = 500; // Check connection every 500ms
            int maxWaitTime = 180000; // MASSIVE TIMEOUT: 3 minutes for slow networks
            bool connected = false;

            // The first check comes only after one sleep, so even a session that is already
            // connected waits at least 500 ms here.
            while (elapsed < maxWaitTime)
            {
                Thread.Sleep(checkInterval);
                elapsed += checkInterval;

                // Check connection status
                if (sdk.LoginManager?.IsConnected ?? false)
                {
                    // The connection check runs before the progress check, so the iteration on
                    // which the connection appears prints no progress line.
                    connected = true;
                    break;
                }

                // Progress indicator every 5 seconds
                if (elapsed % 5000 == 0)
                {
                    // With the 500 ms interval this prints at 5, 10, 15 and so on seconds, on
                    // every tenth check; elapsed / 1000 is integer division and is exact here
                    // because elapsed is a multiple of 5000.
                    Console.WriteLine($"Logon: Still waiting... ({elapsed / 1000} seconds elapsed)");
                }
            }

            // connected is true only if the loop saw IsConnected; leaving the loop because elapsed
            // reached 180000 keeps it false.
            if (connected)
            {
                Console.WriteLine("Logon: Logged on successfully.");

                // Display version information for diagnostics
                DisplayVersionInfo();

                // Credentials are cached only after a confirmed connection, so a failed or
                // timed-out attempt leaves any previously cached values untouched.
                state_LoggedOn = true;
                // Cache credentials for retries
                s_cachedHost = host; s_cachedUser = username; s_cachedPassword = password;
            }
            else
            {
                Console.ForegroundColor = ConsoleColor.Red;
                // maxWaitTime / 1000 reports 180 seconds here.
                Console.WriteLine($"Logon: Connection timeout after {maxWaitTime / 1000} seconds. Check status messages above for details.");
                Console.ResetColor();
                state_LoggedOn = false;
            }

            // DEBUG: Show final connection state
            if (debugMode)
            {
                Console.ForegroundColor = ConsoleColor.Green;
                // IsConnected is read again rather than reusing connected, so after a timeout this
                // can show a connection that arrived after the last check.
                Console.WriteLine($"DEBUG: Is connected: {sdk.LoginManager?.IsConnected ?? false}");
                Console.WriteLine("=== DEBUG: Login Process Complete ===");
                Console.ResetColor();
            }
        }
        catch (Lantedor.Sdk.SdkException esdk)
        {
            // SdkException must be caught before the general Exception handler, since C# rejects a
            // more specific catch after a general one; this handler only adds the SDK label and
            // stack trace.
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine("Logon: SDK Exception: " + esdk.Message);

            // DEBUG: Detailed SDK error info
            if (debugMode)
            {
                Console.WriteLine($"DEBUG: SDK Error Message: {esdk.Message}");
                Console.WriteLine($"DEBUG: Stack Trace: {esdk.StackTrace}");
            }

            Console.ResetColor();
            // Every failure path clears state_LoggedOn, so a flag left true by an earlier
            // successful logon does not survive a failed retry.
            state_LoggedOn = false;
        }
        catch (Exception e)
        {
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine("Logon: Exception: " + e.Message);

            // DEBUG: Detailed generic error info
            if (debugMode)
            {
                // The full type name is printed because the generic message alone does not show
                // which kind of exception reached this handler.
                Console.WriteLine($"DEBUG: Exception Type: {e.GetType().FullName}");
                Console.WriteLine($"DEBUG: Stack Trace: {e.StackTrace}");
                // Only one level of inner exception is shown; deeper nesting is not followed.
                if (e.InnerException != null)
                {
                    Console.WriteLine($"DEBUG: Inner Exception: {e.InnerException.Message}");
                }
            }

            Console.ResetColor();
            state_LoggedOn = false;
        }
        }

        /// <summary>
        /// Rebuilds the cameras and decoders lists from two entity configuration reports, one
        /// filtered to cameras and one to analog monitors, and adds a per-camera configuration
        /// report to each camera record. Nothing is returned: the results exist only in the two
        /// lists and the console output, and any exception outside the per-item try blocks ends in
        /// the catch at the bottom.
        /// </summary>
        static void Camera_And_Monitors_toClass()
        {
            try
            {
                Console.WriteLine("Starting Camera_And_Monitors_toClass method.");

                // Query for cameras
                Console.WriteLine("Creating camera query.");
                // CreateReportQuery returns a general query object; the as cast yields null if it
                // is not an EntityConfigurationQuery, and the method then returns before either
                // list is touched.
                var cameraQueryObj = sdk.ReportManager.CreateReportQuery(ReportType.EntityConfiguration);
                var cameraQuery = cameraQueryObj as EntityConfigurationQuery;
                if (cameraQuery == null)
                {
                    Console.WriteLine("Failed to create camera query.");
                    return;
                }
                // Adding Camera to EntityTypes limits this report to camera entities; the monitor
                // report below is built separately with its own type.
                cameraQuery.EntityTypes.Add(EntityType.Camera);
                Console.WriteLine("Executing camera query.");
                // Both reports run before either result is checked, so the monitor query is
                // executed even when the camera query has failed.
                var cameraResult = cameraQuery.Query();

                // Query for analog monitors
                Console.WriteLine("Creating analog monitor query.");
                var analogMonitorQueryObj = sdk.ReportManager.CreateReportQuery(ReportType.EntityConfiguration);
                var analogMonitorQuery = analogMonitorQueryObj as EntityConfigurationQuery;
                // A failed cast here also returns early, after the camera query has already run
                // but still before any list is cleared.
                if (analogMonitorQuery == null)
                {
                    Console.WriteLine("Failed to create analog monitor query.");
                    return;
                }
                analogMonitorQuery.EntityTypes.Add(EntityType.AnalogMonitor);
                Console.WriteLine("Executing analog monitor query.");
                var analogMonitorResult = analogMonitorQuery.Query();

                // The null-conditionals let these summaries print blanks instead of throwing when
                // a result or its table is missing.
                Console.WriteLine($"Camera query result: Success={cameraResult?.Success}, Data={cameraResult?.Data}, Rows={cameraResult?.Data?.Rows?.Count}");
                Console.WriteLine($"Analog monitor query result: Success={analogMonitorResult?.Success}, Data={analogMonitorResult?.Data}, Rows={analogMonitorResult?.Data?.Rows?.Count}");

                // Both queries must succeed and the camera query must return at least one row
                // before anything changes. An empty analog monitor result is allowed. If either
                // query fails or no cameras are returned, the existing cameras and decoders lists
                // are left as they were.
                if (cameraResult != null && cameraResult.Success && cameraResult.Data != null && cameraResult.Data.Rows.Count > 0 &&
                    analogMonitorResult != null && analogMonitorResult.Success && analogMonitorResult.Data != null)
                {
                    // Both lists are cleared together, only after the gate above passes, so in
                    // this call they are refilled from the same pair of query results.
                    Console.WriteLine("Clearing existing camera and decoder lists.");
                    cameras.Clear();
                    decoders.Clear();

                    // totalCameras counts report rows, while processedCameras counts only rows
                    // whose entity resolves to a Camera, so the final "Processed n of m" line can
                    // end with n below m.
                    int totalCameras = cameraResult.Data.Rows.Count;
                    int processedCameras = 0;

                    Console.WriteLine($"Starting to process {totalCameras} cameras.");

                    // Process cameras
                    foreach (DataRow row in cameraResult.Data.Rows)
                    {
                        // Field<Guid> throws if the Guid column is missing or holds DBNull; that
                        // is not caught per row and ends the whole method in the outer catch, with
                        // the lists partly rebuilt.
                        Console.WriteLine($"Retrieving camera entity for GUID: {row.Field<Guid>("Guid")}");
                        // GetEntity with the as cast gives null when the Guid does not resolve to
                        // a Camera; such rows are logged in the else branch and skipped.
                        var camera = sdk.GetEntity(row.Field<Guid>("Guid")) as Camera;
                        if (camera != null)
                        {
                            Console.WriteLine($"Processing camera: {camera.Name}");

                            VideoUnit? videoUnit = null;
                            // The video unit lookup has its own try, so a camera whose unit cannot
                            // be fetched is still recorded, with videoUnit left null.
                            try
                            {
                                Console.WriteLine($"Retrieving video unit for camera: {camera.Name}");
                                videoUnit = sdk.GetEntity(camera.Unit) as VideoUnit;
                                Console.WriteLine($"Video unit retrieved for camera: {camera.Name}");
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine($"Error retrieving video unit for camera {camera.Name}: {ex.Message}");
                            }

                            // Latitude and Longitude prefer the camera's own location, then its
                            // video unit's, then an empty string, while GeographicalLocation uses
                            // the camera alone. For example, a camera with no location on a unit
                            // at latitude 45.5 gets Latitude "45.5" but GeographicalLocation "".
                            // Null names and descriptions become empty strings.
                            CameraAttributes cameraAttributes = new CameraAttributes
                            {
                                Guid = camera.Guid,
                                Name = camera.Name ?? "",
                                Description = camera.Description ?? "",
                                IsBlocked = camera.IsBlocked,
                                IsInMaintenance = camera.IsInMaintenance,
                                IsOnline = camera.IsOnline,
                                IsGhostCamera = camera.IsGhostCamera,
                                LogicalId = camera.LogicalId.ToString(),
                                GeographicalLocation = camera.GeographicalLocation != null ? $"{camera.GeographicalLocation.Latitude},{camera.GeographicalLocation.Longitude}" : "",
                                Longitude = camera.GeographicalLocation?.Longitude.ToString() ?? videoUnit?.Longitude.ToString() ?? "",
                                Latitude = camera.GeographicalLocation?.Latitude.ToString() ?? videoUnit?.Latitude.ToString() ?? "",
                                CreatedOn = camera.CreatedOn.ToString() ?? "",
                                ModifiedOn = camera.ModifiedOn.ToString() ?? "",
                                RunningState = camera.RunningState.ToString() ?? "",
                                CameraSubType = camera.CameraSubType.ToString() ?? ""
                            };

                            // Echo camera attributes to the console
                            Console.WriteLine($"Camera Attributes for {camera.Name}:");
                            Console.WriteLine($"  Guid: {cameraAttributes.Guid}");
                            Console.WriteLine($"  Name: {cameraAttributes.Name}");
                            Console.WriteLine($"  Description: {cameraAttributes.Description}");
                            Console.WriteLine($"  IsBlocked: {cameraAttributes.IsBlocked}");
                            Console.WriteLine($"  IsInMaintenance: {cameraAttributes.IsInMaintenance}");
                            Console.WriteLine($"  IsOnline: {cameraAttributes.IsOnline}");
                            Console.WriteLine($"  IsGhostCamera: {cameraAttributes.IsGhostCamera}");
                            Console.WriteLine($"  LogicalId: {cameraAttributes.LogicalId}");
                            Console.WriteLine($"  GeographicalLocation: {cameraAttributes.GeographicalLocation}");
                            Console.WriteLine($"  Longitude: {cameraAttributes.Longitude}");
                            Console.WriteLine($"  Latitude: {cameraAttributes.Latitude}");
                            Console.WriteLine($"  CreatedOn: {cameraAttributes.CreatedOn}");
                            Console.WriteLine($"  ModifiedOn: {cameraAttributes.ModifiedOn}");
                            Console.WriteLine($"  RunningState: {cameraAttributes.RunningState}");
                            Console.WriteLine($"  CameraSubType: {cameraAttributes.CameraSubType}");

                            // Retrieve configuration parameters via CameraConfigurationQuery
                            try
                            {
                                // A separate configuration report is built for each camera. Any
                                // failure in it is caught below and only leaves the configuration
                                // fields at their defaults, so the camera is still added.
                                var configQueryObj = sdk.ReportManager.CreateReportQuery(ReportType.CameraConfiguration);
                                var configQuery = configQueryObj as CameraConfigurationQuery;
                                if (configQuery != null)
                                {
                                    // Limiting Cameras to this one Guid makes the report describe
                                    // only the current camera, and only its first row is read.
                                    configQuery.Cameras = new System.Collections.ObjectModel.Collection<Guid> { camera.Guid };
                                    var configResult = configQuery.Query();

                                    if (configResult != null && configResult.Data != null && configResult.Data.Rows.Count > 0)
                                    {
                                        var configRow = configResult.Data.Rows[0];

                                        // String properties
                                        try { cameraAttributes.Model = configRow["Model"]?.ToString() ?? ""; } catch { }
                                        // Each column is read in its own try, so a missing column
                                        // or a bad value skips just that field while the rest
                                        // still fill; a DBNull cell's ToString gives an empty
                                        // string.
                                        try { cameraAttributes.StreamUsage = configRow["StreamUsage"]?.ToString() ?? ""; } catch { }
                                        try { cameraAttributes.VideoFormat = configRow["VideoFormat"]?.ToString() ?? ""; } catch { }
                                        try { cameraAttributes.Resolution = configRow["Resolution"]?.ToString() ?? ""; } catch { }
                                        try { cameraAttributes.RecordingMode = configRow["RecordingMode"]?.ToString() ?? ""; } catch { }
                                        try { cameraAttributes.NetworkSetting = configRow["NetworkSetting"]?.ToString() ?? ""; } catch { }
                                        try { cameraAttributes.MulticastAddress = configRow["MulticastAddress"]?.ToString() ?? ""; } catch { }
                                        try { cameraAttributes.Port = configRow["Port"]?.ToString() ?? ""; } catch { }
                                        try { cameraAttributes.Trickling = configRow["Trickling"]?.ToString() ?? ""; } catch { }

                                        // Integer properties
                                        try { cameraAttributes.BitRate = Convert.ToInt32(configRow["BitRate"]); } catch { }
                                        // Convert.ToInt32 throws on DBNull or on text such as
                                        // "12.5", and the empty catch keeps the field's previous
                                        // value. A numeric 12.5 is instead rounded to the nearest
                                        // even integer, giving 12.
                                        try { cameraAttributes.ImageQuality = Convert.ToInt32(configRow["ImageQuality"]); } catch { }
                                        try { cameraAttributes.KeyFrameInterval = Convert.ToInt32(configRow["KeyFrameInterval"]); } catch { }
                                        try { cameraAttributes.KeyFrameIntervalUnits = Convert.ToInt32(configRow["KeyFrameIntervalUnits"]); } catch { }

                                        // String properties for frame rate, firmware version, and IP address
                                        try { cameraAttributes.FrameRate = configRow["FrameRate"]?.ToString() ?? ""; } catch { }
                                        try { cameraAttributes.UnitFirmwareVersion = configRow["UnitFirmwareVersion"]?.ToString() ?? ""; } catch { }
                                        try { cameraAttributes.UnitIpAddress = configRow["UnitIpAddress"]?.ToString() ?? ""; } catch { }

                                        // Retention period
                                        try { cameraAttributes.RetentionPeriod = Convert.ToInt32(configRow["RetentionPeriod"]); } catch { }
                                    }
                                    else
                                    {
                                        // An empty or missing configuration result only logs this
                                        // message; the camera is still added with its
                                        // configuration fields unset.
                                        Console.WriteLine($"No camera configuration found or query failed for camera {camera.Name}.");
                                    }
                                }
                                else
                                {
                                    Console.WriteLine($"Failed to create camera configuration query for camera {camera.Name}.");
                                }
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine($"CameraConfigurationQuery error for camera {camera.Name}: {ex.Message}");
                            }

                            Console.WriteLine($"Adding camera attributes for {camera.Name} to the cameras list.");
                            // The record is added whether or not the video unit and configuration
                            // lookups succeeded.
                            cameras.Add(cameraAttributes);

                            processedCameras++;
                            Console.WriteLine($"Processed camera {processedCameras} of {totalCameras}");
                        }
                        else
                        {
                            Console.WriteLine($"Failed to retrieve camera entity for GUID: {row.Field<Guid>("Guid")}");
                        }
                    }

                    // The monitor loop runs even when the monitor report returned no rows, which
                    // leaves decoders empty while cameras is filled.
                    int totalMonitors = analogMonitorResult.Data.Rows.Count;
                    int processedMonitors = 0;

                    Console.WriteLine($"Starting to process {totalMonitors} analog monitors.");

                    // Process analog monitors
                    foreach (DataRow row in analogMonitorResult.Data.Rows)
                    {
                        Console.WriteLine($"Retrieving analog monitor entity for GUID: {row.Field<Guid>("Guid")}");
                        var analogMonitor = sdk.GetEntity(row.Field<Guid>("Guid")) as AnalogMonitor;
                        if (analogMonitor != null)
                        {
                            Console.WriteLine($"Processing analog monitor: {analogMonitor.Name}");

                            // As for cameras, a failed unit lookup is logged and the monitor is
                            // still recorded with videoUnit null.
                            VideoUnit? videoUnit = null;
                            try
                            {
                                Console.WriteLine($"Retrieving video unit for analog monitor: {analogMonitor.Name}");
                                videoUnit = sdk.GetEntity(analogMonitor.Unit) as VideoUnit;
                                Console.WriteLine($"Video unit retrieved for analog monitor: {analogMonitor.Name}");
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine($"Error retrieving video unit for analog monitor {analogMonitor.Name}: {ex.Message}");
                            }

                            DecoderAttributes decoderAttributes = new DecoderAttributes();
                            decoderAttributes.Guid = analogMonitor.Guid;
                            decoderAttributes.Name = analogMonitor.Name;
                            decoderAttributes.Description = analogMonitor.Description;
                            decoderAttributes.CustomFields = GetCustomFieldsAsString(analogMonitor.CustomFields);
                            decoderAttributes.IsDisposed = analogMonitor.IsDisposed;
                            decoderAttributes.IsInMaintenance = analogMonitor.IsInMaintenance;
                            decoderAttributes.IsOnline = analogMonitor.IsOnline;
                            decoderAttributes.RunningState = analogMonitor.RunningState.ToString();

                            // Unit-derived fields fall back to "N/A" when videoUnit is null,
                            // whereas the camera record uses empty strings for missing values.
                            decoderAttributes.IPAddress = videoUnit?.IPAddress ?? "N/A";
                            decoderAttributes.MacAddress = videoUnit?.MacAddress?.ToString() ?? "N/A";
                            decoderAttributes.CommandPort = videoUnit?.CommandPort.ToString() ?? "N/A";
                            decoderAttributes.UnitLong = videoUnit?.Longitude.ToString() ?? "N/A";
                            decoderAttributes.UnitLat = videoUnit?.Latitude.ToString() ?? "N/A";

                            // HasConnectedEntity is true whenever ConnectedEntity holds any Guid
                            // other than Guid.Empty.
                            decoderAttributes.HasConnectedEntity = analogMonitor.ConnectedEntity != Guid.Empty;
                            decoderAttributes.UdpPort = analogMonitor.UdpPort;
                            decoderAttributes.StreamConnectionType = analogMonitor.StreamConnectionType.ToString();
                            // The supported connection types are joined with ", ", so an empty
                            // collection yields an empty string.
                            decoderAttributes.SupportedConnectionTypes = string.Join(", ", analogMonitor.SupportedConnectionTypes);
                            decoderAttributes.VideoSignalRate = analogMonitor.VideoSignalRate.ToString();
                            decoderAttributes.Unit = analogMonitor.Unit;

                            decoderAttributes.CreatedOn = analogMonitor.CreatedOn.ToString();
                            decoderAttributes.ModifiedOn = analogMonitor.ModifiedOn.ToString();

                            // AnalogMonitor does not have ConnectedSequenceCurrentEntity
                            decoderAttributes.ConnectedSequenceCurrentEntity = analogMonitor.ConnectedEntity;
                            // This and ConnectedSequenceCurrentEntity receive the same Guid, so
                            // the two are always equal in records built here.
                            decoderAttributes.ConnectedEntity = analogMonitor.ConnectedEntity;

                            // Echo decoder attributes to the console
                            Console.WriteLine($"Decoder Attributes for {analogMonitor.Name}:");
                            Console.WriteLine($"  Guid: {decoderAttributes.Guid}");
                            Console.WriteLine($"  Name: {decoderAttributes.Name}");
                            Console.WriteLine($"  Description: {decoderAttributes.Description}");
                            Console.WriteLine($"  CustomFields: {decoderAttributes.CustomFields}");
                            Console.WriteLine($"  IsDisposed: {decoderAttributes.IsDisposed}");
                            Console.WriteLine($"  IsInMaintenance: {decoderAttributes.IsInMaintenance}");
                            Console.WriteLine($"  IsOnline: {decoderAttributes.IsOnline}");
                            Console.WriteLine($"  RunningState: {decoderAttributes.RunningState}");
                            Console.WriteLine($"  IPAddress: {decoderAttributes.IPAddress}");
                            Console.WriteLine($"  MacAddress: {decoderAttributes.MacAddress}");
                            Console.WriteLine($"  CommandPort: {decoderAttributes.CommandPort}");
                            Console.WriteLine($"  UnitLong: {decoderAttributes.UnitLong}");
                            Console.WriteLine($"  UnitLat: {decoderAttributes.UnitLat}");
                            Console.WriteLine($"  HasConnectedEntity: {decoderAttributes.HasConnectedEntity}");
                            Console.WriteLine($"  UdpPort: {decoderAttributes.UdpPort}");
                            Console.WriteLine($"  StreamConnectionType: {decoderAttributes.StreamConnectionType}");
                            Console.WriteLine($"  SupportedConnectionTypes: {decoderAttributes.SupportedConnectionTypes}");
                            Console.WriteLine($"  VideoSignalRate: {decoderAttributes.VideoSignalRate}");
                            Console.WriteLine($"  Unit: {decoderAttributes.Unit}");
                            Console.WriteLine($"  MonitorGroup: {decoderAttributes.MonitorGroup}");
                            Console.WriteLine($"  CreatedOn: {decoderAttributes.CreatedOn}");
                            Console.WriteLine($"  ModifiedOn: {decoderAttributes.ModifiedOn}");
                            Console.WriteLine($"  ConnectedSequenceCurrentEntity: {decoderAttributes.ConnectedSequenceCurrentEntity}");
                            Console.WriteLine($"  ConnectedEntity: {decoderAttributes.ConnectedEntity}");

                            Console.WriteLine($"Adding decoder attributes for {analogMonitor.Name} to the decoders list.");
                            // As with cameras, the record is added whatever the outcome of the
                            // video unit lookup.
                            decoders.Add(decoderAttributes);

                            processedMonitors++;
                            Console.WriteLine($"Processed analog monitor {processedMonitors} of {totalMonitors}");
                        }
                        else
                        {
                            Console.WriteLine($"Failed to retrieve analog monitor entity for GUID: {row.Field<Guid>("Guid")}");
                        }
                    }
                }
                else
                {
                    // The same message covers a failed camera report, a camera report with no rows
                    // and a failed monitor report, so it does not say which condition was hit.
                    Console.WriteLine("No cameras or analog monitors found, or query failed.");
                }
                Console.WriteLine("Camera_And_Monitors_toClass method completed.");
            }
            catch (Exception ex)
            {
                // Only the message is printed. If the failure came partway through a loop, the
                // lists keep the items added before it.
                Console.WriteLine($"Failed to fetch cameras and analog monitors: {ex.Message}");
            }
        }
    }
}
