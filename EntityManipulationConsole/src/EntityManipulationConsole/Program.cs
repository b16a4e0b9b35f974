/*
 * Console routines that query the SDK's report manager for analog monitors, look up each monitor's
 * connected camera and video unit, and print or save what they find. CompareDecoderAndCameraNames
 * sorts monitors into matched, mismatched and no-camera lists, fetches details for each distinct
 * camera once through GetCameraDetails, prints summary tables and writes a timestamped XML file.
 * Generate_AnalogList dumps monitor and unit properties and can pass each connected entity to
 * Generate_CameraList. Generate_EntityList sets up the same kind of query but prints its rows from
 * a QueryCompleted handler started by BeginQuery. All of them rely on the shared sdk object, which
 * must already be connected.
 */
using CommandLine;
using Lantedor.Sdk;
using Lantedor.Sdk.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using BrataVik;

namespace EntityManipulationConsole
{
    partial class Program
    {
        /// <summary>
        /// Compare Decoder and Camera Names -- find mismatches where 
        /// names don't make sense (decoder name doesn't contain camera name).
        /// </summary>
        private static void CompareDecoderAndCameraNames()
        {
            // Captured before any SDK work so the reported duration covers querying, camera
            // lookups and console output, but not the XML writing in step 4.
            var scriptStartTime = DateTime.Now;
            try
            {
                Console.WriteLine();
                Console.WriteLine("=== Starting Decoder Name Comparison ===");
                Console.WriteLine($"Start Time: {scriptStartTime}");
                Console.WriteLine($"SDK Version: {sdkVersionOverride}");
                Console.WriteLine();

                // -- STEP 1: Query all Analog Monitors ------------------------
                Console.WriteLine("[1/4] Querying all Analog Monitors...");
                
                // The cast yields null rather than throwing if the report manager returns a
                // different query type, so the null check below is the only guard before the query
                // is configured.
                var reportQuery = sdk.ReportManager.CreateReportQuery(ReportType.EntityConfiguration) 
                    as Lantedor.Sdk.Queries.EntityConfigurationQuery;
                if (reportQuery == null)
                {
                    Console.WriteLine("ERROR: Failed to create query.");
                    return;
                }
                
                // The type filter gets both monitors and video units, but only AnalogMonitor is
                // listed in EntityTypes. Every row is later cast to AnalogMonitor, so any row that
                // does not resolve to a monitor is counted in nullCount instead of reported.
                reportQuery.EntityTypeFilter.Add(EntityType.AnalogMonitor, Array.Empty<byte>());
                reportQuery.EntityTypeFilter.Add(EntityType.VideoUnit, Array.Empty<byte>());
                reportQuery.EntityTypes.Add(EntityType.AnalogMonitor);

                var result = reportQuery.Query();
                // When the query fails or returns nothing, the method exits here and no XML file
                // is written.
                if (result == null || !result.Success || result.Data == null || result.Data.Rows.Count == 0)
                {
                    Console.WriteLine("No analog monitors found.");
                    return;
                }
                
                // Counts every returned row, including rows that later resolve to null, so it can
                // be larger than the total shown in the final report.
                int totalDecoders = result.Data.Rows.Count;
                Console.WriteLine($"       Found {totalDecoders} analog monitor(s) in database.");
                Console.WriteLine();

                // -- STEP 2: Process each decoder to get camera details -------
                Console.WriteLine("[2/4] Processing decoders and comparing names...");

                // Both lists share one tuple shape so they can be concatenated in step 3.
                // CameraInfo stays null until the details are attached after the camera loop.
                var matchedMonitors = new List<(string DecoderName, string CameraName, string NormalizedName, Guid DecoderGuid, Guid CameraGuid, CompareNamesCameraInfo CameraInfo)>();
                var mismatchedMonitors = new List<(string DecoderName, string CameraName, string NormalizedName, Guid DecoderGuid, Guid CameraGuid, CompareNamesCameraInfo CameraInfo)>();
                var noCameraMonitors = new List<(string DecoderName, Guid DecoderGuid)>();

                int processedCount = 0;
                int nullCount = 0;
                
                // Each row ends up in exactly one of three lists, or is counted as null and
                // skipped.
                foreach (DataRow row in result.Data.Rows)
                {
                    processedCount++;
                    Guid monitorGuid = (Guid)row["Guid"];
                    var monitor = sdk.GetEntity(monitorGuid) as Lantedor.Sdk.Entities.AnalogMonitor;
                    
                    if (monitor == null)
                    {
                        nullCount++;
                        // Progress is shown on every 25th row and on the last row, even for null
                        // rows, so the counter always reaches the total. With 60 rows it updates
                        // at 25, 50 and 60. The leading carriage return rewrites the same console
                        // line.
                        if (processedCount % 25 == 0 || processedCount == totalDecoders)
                        {
                            Console.Write($"\r       Processing decoder {processedCount}/{totalDecoders}...  ");
                        }
                        continue;
                    }
                    
                    string decoderName = monitor.Name ?? "";
                    
                    if (processedCount % 25 == 0 || processedCount == totalDecoders)
                    {
                        // PadRight(100) blanks out leftover characters when the previous progress
                        // line held a longer decoder name.
                        Console.Write($"\r       Processing decoder {processedCount}/{totalDecoders}... [{decoderName}]".PadRight(100));
                    }

                    // A monitor with no connected entity goes to the no-camera list without an
                    // extra SDK lookup.
                    if (monitor.ConnectedEntity == Guid.Empty)
                    {
                        noCameraMonitors.Add((decoderName, monitorGuid));
                        continue;
                    }

                    // If the connected entity can't be loaded or has a blank name, it lands in the
                    // same no-camera list as an unconnected monitor, so the report does not tell
                    // the two cases apart.
                    var connectedEntity = sdk.GetEntity(monitor.ConnectedEntity);
                    string cameraName = connectedEntity?.Name ?? "";
                    
                    // No camera name found?
                    if (string.IsNullOrWhiteSpace(cameraName))
                    {
                        noCameraMonitors.Add((decoderName, monitorGuid));
                        continue;
                    }

                    // Normalize decoder name
                    string normalizedName = decoderName;
                    // Removes a leading "VD" prefix and its dash. For example, "VD - Lobby Cam -
                    // WF123-4" becomes "Lobby Cam - WF123-4".
                    normalizedName = System.Text.RegularExpressions.Regex.Replace(
                        normalizedName, @"^VD\s*[-–]\s*", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    // Removes a trailing dash plus "WF", three digits and an optional dash-number
                    // suffix. Continuing the example, "Lobby Cam - WF123-4" becomes "Lobby Cam".
                    // Both hyphen and en dash are accepted.
                    normalizedName = System.Text.RegularExpressions.Regex.Replace(
                        normalizedName, @"\s*[-–]\s*WF\d{3}[-–]?\d*$", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    // Removes a dash plus "Analog Monitor" and a number anywhere in the name. The
                    // pattern doesn't consume the whitespace before the dash, so "Lobby - Analog
                    // Monitor - 2" leaves "Lobby " until Trim runs.
                    normalizedName = System.Text.RegularExpressions.Regex.Replace(
                        normalizedName, @"[-–]\s*Analog\s*[Mm]onitor\s*[-–]\s*\d+", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    normalizedName = normalizedName.Trim();

                    // The match test uses the raw decoder name, not normalizedName, which only
                    // appears in the printed table and the XML. Matching is a case-insensitive
                    // substring check, so "VD - Lobby Cam" matches camera "lobby cam".
                    if (decoderName.IndexOf(cameraName, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        matchedMonitors.Add((decoderName, cameraName, normalizedName, monitorGuid, monitor.ConnectedEntity, (CompareNamesCameraInfo)null));
                    }
                    else
                    {
                        mismatchedMonitors.Add((decoderName, cameraName, normalizedName, monitorGuid, monitor.ConnectedEntity, (CompareNamesCameraInfo)null));
                    }
                }
                
                // Ends the carriage-return progress line so the next output starts on a fresh
                // line.
                Console.WriteLine();
                Console.WriteLine($"       Done. Processed {processedCount} monitors ({nullCount} null/skipped).");
                Console.WriteLine();

                // -- STEP 3: Fetch camera details for ALL unique cameras ------
                var allMonitorsWithCameras = matchedMonitors.Concat(mismatchedMonitors).ToList();
                
                // Get unique camera IDs from rows that will need camera details
                var allCameraGuids = allMonitorsWithCameras.Select(x => x.CameraGuid).Distinct().ToList();
                
                // Cameras are deduplicated by GUID, so a camera shown on several monitors is
                // looked up only once.
                Console.WriteLine($"[3/4] Retrieving camera details for {allCameraGuids.Count} unique camera(s)...");
                var cameraDetailsCache = new Dictionary<Guid, CompareNamesCameraInfo>();
                
                int camCounter = 0;
                
                foreach (var camGuid in allCameraGuids)
                {
                    camCounter++;
                    // The label comes from the first monitor tuple that points at this camera.
                    // This is a linear scan per camera, so cost grows with monitors times cameras.
                    string camName = allMonitorsWithCameras.First(x => x.CameraGuid == camGuid).CameraName;
                    
                    if (camCounter % 10 == 0 || camCounter == allCameraGuids.Count)
                    {
                        Console.Write($"\r       Camera {camCounter}/{allCameraGuids.Count}... [{camName}]".PadRight(100));
                    }
                    
                    // The cache holds one result per camera GUID. Its keys are the same distinct
                    // GUIDs the tuples are later matched against.
                    CompareNamesCameraInfo camInfo = GetCameraDetails(camGuid, camName);
                    cameraDetailsCache[camGuid] = camInfo;
                    
                    // Debug: show retrieval method and actual values for first few
                    if (camCounter <= 5 || (!string.IsNullOrEmpty(camInfo.RetrievalMethod) && camInfo.RetrievalMethod.Contains("none")))
                    {
                        // Detail lines are printed for the first five cameras and for any camera
                        // whose RetrievalMethod contains "none" (case-sensitive). Each one breaks
                        // onto a new line, interrupting the carriage-return progress line.
                        Console.WriteLine();
                        Console.WriteLine($"         {camName}: Model={camInfo.Model}, Res={camInfo.Resolution}, FPS={camInfo.FrameRate}, " +
                            $"Bitrate={camInfo.BitRate}, Quality={camInfo.ImageQuality}, KFI={camInfo.KeyFrameInterval}, " +
                            $"GPS={camInfo.GPS}, via [{camInfo.RetrievalMethod}]");
                    }
                }
                Console.WriteLine();
                Console.WriteLine($"       Done. Retrieved details for {cameraDetailsCache.Count} camera(s).");

                // -- Attach camera details to results -------------------------
                var matchedWithDetails = matchedMonitors.Select(m => (
                    m.DecoderName, m.CameraName, m.NormalizedName,
                    m.DecoderGuid, m.CameraGuid,
                    CameraInfo: cameraDetailsCache.ContainsKey(m.CameraGuid) ? cameraDetailsCache[m.CameraGuid] : new CompareNamesCameraInfo()
                )).ToList();

                // Each tuple is rebuilt with its CameraInfo taken from the cache. A missing entry
                // would get an empty CompareNamesCameraInfo rather than null, so the table and XML
                // formatting below never hit a null CameraInfo.
                var mismatchedWithDetails = mismatchedMonitors.Select(m => (
                    m.DecoderName, m.CameraName, m.NormalizedName,
                    m.DecoderGuid, m.CameraGuid,
                    CameraInfo: cameraDetailsCache.ContainsKey(m.CameraGuid) ? cameraDetailsCache[m.CameraGuid] : new CompareNamesCameraInfo()
                )).ToList();

                Console.WriteLine();
                
                // The total counts only classified monitors and excludes null rows. Example: 80
                // matched, 15 mismatched and 5 with no camera give a total of 100 and percentages
                // of 80.0, 15.0 and 5.0. The zero guard covers a query whose rows all resolved to
                // null.
                int totalDecodersReported = matchedWithDetails.Count + mismatchedWithDetails.Count + noCameraMonitors.Count;
                double matchPercent = totalDecodersReported > 0 ? (double)matchedWithDetails.Count / totalDecodersReported * 100 : 0;
                double mismatchPercent = totalDecodersReported > 0 ? (double)mismatchedWithDetails.Count / totalDecodersReported * 100 : 0;
                double noCameraPercent = totalDecodersReported > 0 ? (double)noCameraMonitors.Count / totalDecodersReported * 100 : 0;

                Console.WriteLine("=== Decoder Name Comparison Report ===");
                Console.WriteLine($"Total Decoders: {totalDecodersReported}");
                Console.WriteLine($"  Matched:    {matchedWithDetails.Count,5}  ({matchPercent:F1}%)");
                Console.WriteLine($"  Mismatched: {mismatchedWithDetails.Count,5}  ({mismatchPercent:F1}%)");
                Console.WriteLine($"  No Camera:  {noCameraMonitors.Count,5}  ({noCameraPercent:F1}%)");

                if (mismatchedWithDetails.Count > 0)
                {
                    Console.WriteLine();
                    Console.WriteLine("=== MISMATCHED DECODERS ===");
                    // Column widths are fixed. Values longer than their width are not truncated,
                    // so those rows push the following columns out of line.
                    Console.WriteLine($"| {"Decoder Name",-45} | {"Connected Camera",-30} | {"Normalized Decoder Name",-35} | {"Model",-15} | {"Resolution",-12} | {"FPS",-6} | {"Bitrate",-8} |");
                    // Each dash run is its column width plus 2, covering the space on each side of
                    // the cell text. For example, 45 + 2 = 47.
                    Console.WriteLine($"|{new string('-', 47)}|{new string('-', 32)}|{new string('-', 37)}|{new string('-', 17)}|{new string('-', 14)}|{new string('-', 8)}|{new string('-', 10)}|");
                    foreach (var tup in mismatchedWithDetails)
                    {
                        Console.WriteLine($"| {tup.DecoderName,-45} | {tup.CameraName,-30} | {tup.NormalizedName,-35} | {tup.CameraInfo.Model,-15} | {tup.CameraInfo.Resolution,-12} | {tup.CameraInfo.FrameRate,-6} | {tup.CameraInfo.BitRate,-8} |");
                    }
                }

                // Monitors with no camera are listed by name only, since they have no camera
                // details to show.
                if (noCameraMonitors.Count > 0)
                {
                    Console.WriteLine();
                    Console.WriteLine("=== DECODERS WITH NO CONNECTED CAMERA ===");
                    Console.WriteLine($"| {"Decoder Name",-45} |");
                    Console.WriteLine($"|{new string('-', 47)}|");
                    foreach (var tup in noCameraMonitors)
                    {
                        Console.WriteLine($"| {tup.DecoderName,-45} |");
                    }
                }
                
                // -- STEP 4: Write XML report ---------------------------------
                Console.WriteLine();
                Console.WriteLine("[4/4] Writing XML report...");
                
                // Only the Hours component is formatted, so a run of a day or more would lose its
                // whole days. Milliseconds are padded to three digits.
                var duration = DateTime.Now - scriptStartTime;
                string durationFormatted = $"{duration.Hours:00}:{duration.Minutes:00}:{duration.Seconds:00}.{duration.Milliseconds:000}";
                
                // The file name has one-second resolution and a relative path. It lands in the
                // current working directory, and a second run in the same second overwrites the
                // earlier file.
                string reportTimestamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                string reportPath = "CompareNames_" + reportTimestamp + ".xml";

                using (var writer = new StreamWriter(reportPath))
                {
                    // StreamWriter writes UTF-8 by default, which matches the declared encoding.
                    writer.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                    // report_time uses DateTime's default culture-dependent string format, so its
                    // layout varies with the machine's regional settings.
                    writer.WriteLine($"<compare_names_report report_time=\"{DateTime.Now}\" generation_duration=\"{durationFormatted}\" sdk_version=\"{sdkVersionOverride}\">");
                    writer.WriteLine($"  <summary total=\"{totalDecodersReported}\" matched=\"{matchedWithDetails.Count}\" mismatched=\"{mismatchedWithDetails.Count}\" no_camera=\"{noCameraMonitors.Count}\" match_percent=\"{matchPercent:F1}\" mismatch_percent=\"{mismatchPercent:F1}\" no_camera_percent=\"{noCameraPercent:F1}\" />");

                    // Matched decoders
                    writer.WriteLine($"  <matched count=\"{matchedWithDetails.Count}\">");
                    foreach (var m in matchedWithDetails)
                    {
                        // GUIDs are written in their default hyphenated form. Names go inside
                        // CDATA sections, so characters such as & or < in entity names need no
                        // escaping there.
                        writer.WriteLine($"    <decoder guid=\"{m.DecoderGuid}\" camera_guid=\"{m.CameraGuid}\">");
                        writer.WriteLine($"      <decoder_name><![CDATA[{m.DecoderName}]]></decoder_name>");
                        writer.WriteLine($"      <camera_name><![CDATA[{m.CameraName}]]></camera_name>");
                        writer.WriteLine($"      <normalized_name><![CDATA[{m.NormalizedName}]]></normalized_name>");
                        // Camera detail values are written as attributes exactly as their ToString
                        // results, including empty values from a default CompareNamesCameraInfo.
                        writer.WriteLine($"      <camera_details model=\"{m.CameraInfo.Model}\" resolution=\"{m.CameraInfo.Resolution}\" fps=\"{m.CameraInfo.FrameRate}\" bitrate=\"{m.CameraInfo.BitRate}\" quality=\"{m.CameraInfo.ImageQuality}\" kfi=\"{m.CameraInfo.KeyFrameInterval}\" gps=\"{m.CameraInfo.GPS}\" retrieval_method=\"{m.CameraInfo.RetrievalMethod}\" />");
                        writer.WriteLine("    </decoder>");
                    }
                    writer.WriteLine("  </matched>");

                    // Mismatched decoders
                    writer.WriteLine($"  <mismatched count=\"{mismatchedWithDetails.Count}\">");
                    foreach (var m in mismatchedWithDetails)
                    {
                        // Mismatched entries use the same element layout as matched ones, so one
                        // reader can handle both sections.
                        writer.WriteLine($"    <decoder guid=\"{m.DecoderGuid}\" camera_guid=\"{m.CameraGuid}\">");
                        writer.WriteLine($"      <decoder_name><![CDATA[{m.DecoderName}]]></decoder_name>");
                        writer.WriteLine($"      <camera_name><![CDATA[{m.CameraName}]]></camera_name>");
                        writer.WriteLine($"      <normalized_name><![CDATA[{m.NormalizedName}]]></normalized_name>");
                        writer.WriteLine($"      <camera_details model=\"{m.CameraInfo.Model}\" resolution=\"{m.CameraInfo.Resolution}\" fps=\"{m.CameraInfo.FrameRate}\" bitrate=\"{m.CameraInfo.BitRate}\" quality=\"{m.CameraInfo.ImageQuality}\" kfi=\"{m.CameraInfo.KeyFrameInterval}\" gps=\"{m.CameraInfo.GPS}\" retrieval_method=\"{m.CameraInfo.RetrievalMethod}\" />");
                        writer.WriteLine("    </decoder>");
                    }
                    writer.WriteLine("  </mismatched>");

                    // Decoders with No Connected Camera
                    writer.WriteLine($"  <no_camera count=\"{noCameraMonitors.Count}\">");
                    foreach (var m in noCameraMonitors)
                    {
                        // No-camera entries have no camera_guid or camera_details, because there
                        // is no connected camera to describe.
                        writer.WriteLine($"    <decoder guid=\"{m.DecoderGuid}\">");
                        writer.WriteLine($"      <decoder_name><![CDATA[{m.DecoderName}]]></decoder_name>");
                        writer.WriteLine("    </decoder>");
                    }
                    writer.WriteLine("  </no_camera>");

                    // The root element is closed inside the using block, so the file is flushed
                    // and closed before the save message is printed.
                    writer.WriteLine("</compare_names_report>");
                }
                
                Console.WriteLine($"       XML report saved to: {reportPath}");
                Console.WriteLine();
                Console.WriteLine($"Comparison complete. Duration: {durationFormatted}");
            }
            catch (Exception ex)
            {
                // Any failure in any step ends the whole comparison here; the method returns
                // normally after printing the message. A failure while writing leaves a partial
                // XML file, since the using block still closes the writer.
                Console.WriteLine($"Error comparing decoder and camera names: {ex.Message}");
                if (ex.InnerException != null)
                {
                    Console.WriteLine($"  Inner: {ex.InnerException.Message}");
                }
            }
        }

        /// <summary>
        /// Lists every analog monitor unless analogGuid narrows the query to one entity. When
        /// getConnectedEntities is false, only the connected entity's GUID is printed and
        /// Generate_CameraList is not called.
        /// </summary>
        private static void Generate_AnalogList(Guid? analogGuid = null, bool getConnectedEntities = true)
        {
            try
            {
                var reportQuery = sdk.ReportManager.CreateReportQuery(ReportType.EntityConfiguration) as Lantedor.Sdk.Queries.EntityConfigurationQuery;
                if (reportQuery == null)
                {
                    Console.WriteLine("Failed to create query.");
                    return;
                }
                // Cameras and analog monitors pass the type filter, but only AnalogMonitor is
                // requested in EntityTypes. Rows that don't resolve to a monitor are reported as
                // invalid below.
                reportQuery.EntityTypeFilter.Add(EntityType.Camera, Array.Empty<byte>());
                reportQuery.EntityTypeFilter.Add(EntityType.AnalogMonitor, Array.Empty<byte>());
                reportQuery.EntityTypes.Add(EntityType.AnalogMonitor);
                
                if (analogGuid.HasValue)
                {
                    // Restricts the query to this single GUID. If it is not an analog monitor, the
                    // query is expected to return nothing and the "No analog monitors found"
                    // branch runs.
                    reportQuery.EntityGuids.Add(analogGuid.Value);
                }
                else
                {
                    // Only a diagnostic message; no filter is added, so all monitors are queried.
                    Console.WriteLine($"Generate_AnalogList: analogGuid.HasValue = false");
                }

                var result = reportQuery.Query();
                if (result != null && result.Success && result.Data != null && result.Data.Rows.Count > 0)
                {
                    Console.WriteLine($"Monitor Row Count: {result.Data.Rows.Count}");

                    foreach (DataRow monitorRow in result.Data.Rows)
                    {
                        // Assumes every row has a "Guid" column holding a Guid. Any other value
                        // makes the cast throw, which lands in the outer catch and stops the whole
                        // listing.
                        Guid monitorGuid = (Guid)monitorRow["Guid"];
                        var monitor = sdk.GetEntity(monitorGuid) as Lantedor.Sdk.Entities.AnalogMonitor;
                        if (monitor == null)
                        {
                            Console.WriteLine("Invalid analog monitor.");
                            continue;
                        }
                        // The try is per monitor, so one monitor's failure is reported and the
                        // loop moves on to the next row.
                        try
                        {
                            // Colours are switched for the header and body. Blue stays set after a
                            // successful monitor; only the unit error path resets the colour to
                            // gray.
                            Console.ForegroundColor = ConsoleColor.Green;
                            Console.WriteLine("==========================================================");
                            Console.WriteLine("Analog Monitor");
                            Console.WriteLine("==========================================================");
                            Console.ForegroundColor = ConsoleColor.Blue;

                            Console.WriteLine("Monitor Name: " + monitor.Name);
                            Console.WriteLine("Monitor Description: " + monitor.Description);
                            Console.WriteLine("Monitor Status: " + (monitor.IsOnline ? "Online" : "Offline"));
                            Console.WriteLine($"Monitor UDP Port: {monitor.UdpPort}");
                            Console.WriteLine("Guid: " + monitor.Guid.ToString());
                            Console.WriteLine("Unit: " + monitor.Unit.ToString());
                            Console.WriteLine("ConnectedEntity: " + monitor.ConnectedEntity.ToString());
                            Console.WriteLine("Created On: " + monitor.CreatedOn.ToString());
                            Console.WriteLine("Display Camera Name: " + monitor.DisplayCameraName.ToString());
                            Console.WriteLine("Entity Type: " + monitor.EntityType.ToString());
                            Console.WriteLine("Entity SubType: " + monitor.EntitySubType.ToString());
                            Console.WriteLine("IsDisposed: " + monitor.IsDisposed.ToString());
                            Console.WriteLine("IsInMaintenance: " + monitor.IsInMaintenance.ToString());
                            Console.WriteLine("IsOnline: " + monitor.IsOnline.ToString());
                            Console.WriteLine("RunningState: " + monitor.RunningState.ToString());
                            Console.WriteLine("Video Signal Rate: " + monitor.VideoSignalRate.ToString());
                            Console.WriteLine("Unit: " + monitor.Unit.ToString());
                            // The unit lookup is skipped for monitors without a unit GUID.
                            if (monitor.Unit != Guid.Empty)
                            {
                                var unit = sdk.GetEntity(monitor.Unit) as Lantedor.Sdk.Entities.VideoUnit;
                                if (unit != null)
                                {
                                    // This nested try means a failure reading unit properties
                                    // loses only the unit section; the connected-entity part below
                                    // still runs.
                                    try
                                    {
                                        Console.ForegroundColor = ConsoleColor.Green;
                                        Console.WriteLine("==========================================================");
                                        Console.WriteLine("Analog Monitor Unit Info");
                                        Console.WriteLine("==========================================================");
                                        Console.ForegroundColor = ConsoleColor.Blue;

                                        Console.WriteLine("Unit Info:");

                                        Console.WriteLine("IP Address: " + unit.IPAddress.ToString());
                                        Console.WriteLine("MAC Address: " + unit.MacAddress.ToString());
                                        Console.WriteLine("Analog Monitors: " + unit.AnalogMonitors.ToString());
                                        Console.WriteLine("Cameras: " + unit.Cameras.ToString());
                                        Console.WriteLine("Command Port: " + unit.CommandPort.ToString());
                                        Console.WriteLine("RunningState: " + unit.RunningState.ToString());
                                        Console.WriteLine("Serial Number: " + unit.SerialNumber.ToString());
                                    }
                                    catch (Exception exd)
                                    {
                                        Console.ForegroundColor = ConsoleColor.Red;
                                        Console.WriteLine("Error getting the Analog Monitor Unit info: " + exd.Message);
                                        Console.ForegroundColor = ConsoleColor.Gray;
                                    }
                                }
                                else
                                {
                                    Console.WriteLine("Invalid video unit.");
                                }
                            }

                            // With getConnectedEntities set, the connected entity's details come
                            // from Generate_CameraList and appear nested inside this monitor's
                            // block.
                            if (monitor.ConnectedEntity != Guid.Empty)
                            {
                                Console.WriteLine($"Connected Entity GUID: {monitor.ConnectedEntity}");
                                if (getConnectedEntities)
                                {
                                    Generate_CameraList(monitor.ConnectedEntity);
                                }
                            }
                            else
                            {
                                Console.WriteLine("No connected entity.");
                            }
                        }
                        catch (Lantedor.Sdk.SdkException ex)
                        {
                            Console.WriteLine("SDK Exception: " + ex.Message);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Error retrieving monitor details: " + ex.Message);
                        }
                        // Printed after every monitor, including ones that failed, so each block
                        // stays visually separated.
                        Console.WriteLine("--------------------------------------------------");
                    }
                }
                else
                {
                    Console.WriteLine("No analog monitors found or query failed.");
                }
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                // This outer handler covers query creation and execution. Once it catches
                // something, no further monitors are printed.
                Console.WriteLine("SDK Exception: " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to fetch Analog Monitors: " + ex.Message);
            }
        }

        /// <summary>
        /// Starts an entity configuration query and prints its rows from the completion event, not
        /// from a returned result.
        /// </summary>
        private static void Generate_EntityList()
        {
            try
            {
                var reportQuery = sdk.ReportManager.CreateReportQuery(ReportType.EntityConfiguration) as Lantedor.Sdk.Queries.EntityConfigurationQuery;
                if (reportQuery == null)
                {
                    Console.WriteLine("Failed to create query.");
                    return;
                }

                // Only EntityTypes is set here, with no EntityTypeFilter, so cameras, NVRs and
                // analog monitors can all come back in one result set.
                reportQuery.EntityTypes.Add(EntityType.Camera);
                reportQuery.EntityTypes.Add(EntityType.NVR);
                reportQuery.EntityTypes.Add(EntityType.AnalogMonitor);

                // The handler is attached before BeginQuery so completion can't be missed. It may
                // run after this method returns, so the surrounding try/catch covers only setup
                // and the BeginQuery call itself.
                reportQuery.QueryCompleted += (sender, e) =>
                {
                    if (e.Success)
                    {
                        // Iterate through the result data and display it
                        foreach (DataRow row in e.Data.Rows)
                        {
                            // This first pass treats every row as an analog monitor. Camera and
                            // NVR rows give null and fall into the else branch, which prints the
                            // message with an empty name.
                            var monitor = sdk.GetEntity((Guid)row["Guid"]) as Lantedor.Sdk.Entities.AnalogMonitor;
                            if (monitor != null && monitor.ConnectedEntity != Guid.Empty)
                            {
                                Console.WriteLine("Monitor Name: " + monitor.Name);
                                Console.WriteLine($"Connected Entity GUID: {monitor.ConnectedEntity}");
                                Console.WriteLine("Monitor Description: " + monitor.Description);
                                Console.WriteLine("Monitor Status: " + (monitor.IsOnline ? "Online" : "Offline"));
                                Console.WriteLine("--------------------------------------------------");
                            }
                            else
                            {
                                Console.WriteLine("AnalogMonitor: " + monitor?.Name + " has no connected entity or invalid GUID.");
                            }
                        }
                    }
                    // This second pass goes over the same rows again, treating each one as a
                    // VideoUnit. Every row is therefore reported twice, once per pass.
                    if (e.Success)
                    {

                        // Iterate through the result data and display it
                        foreach (DataRow row in e.Data.Rows)
                        {
                            // Rows that are not video units, including the monitors printed in the
                            // first pass, fall into the else branch below.
                            var unit = sdk.GetEntity((Guid)row["Guid"]) as Lantedor.Sdk.Entities.VideoUnit;
                            if (unit != null)
                            {
                                Console.WriteLine("Monitor Name: " + unit.Name);
                                Console.WriteLine("Monitor Description: " + unit.Description);
                                Console.WriteLine($"Video AnalogMonitors: {unit.AnalogMonitors}");
                                Console.WriteLine($"VideoUnit Cameras: {unit.Cameras}");
                                Console.WriteLine($"VideoUnit Devices: {unit.Devices}");
                                Console.WriteLine($"VideoUnit GeographicalLocation: {unit.GeographicalLocation}");
                                Console.WriteLine("Monitor Status: " + (unit.IsOnline ? "Online" : "Offline"));
                                Console.WriteLine($"VideoUnit IsDisposed: {unit.IsDisposed}");
                                Console.WriteLine($"VideoUnit IsInMaintenance: {unit.IsInMaintenance}");
                                Console.WriteLine($"VideoUnit IsRunning: {unit.IsRunning}");
                                Console.WriteLine($"VideoUnit Latitude: {unit.Latitude}");
                                Console.WriteLine($"VideoUnit Longitude: {unit.Longitude}");
                                Console.WriteLine($"VideoUnit CommandPort: {unit.CommandPort}");
                                Console.WriteLine("--------------------------------------------------");
                            }
                            else
                            {
                                Console.WriteLine("AnalogMonitor: " + unit?.Name + " has no connected entity or invalid GUID.");
                            }
                        }
                    }
                    else
                    {
                        // This else belongs only to the second Success check. A failed query skips
                        // both passes and prints this message once.
                        Console.WriteLine("Failed to fetch Analog Monitors.");
                    }
                };

                // Completion is reported only through the QueryCompleted handler above.
                reportQuery.BeginQuery();
            }
            catch (Exception ex)
            {
                // Catches failures while building or starting the query, not errors raised later
                // while the handler prints the results.
                Console.WriteLine("Failed to fetch Analog Monitors: " + ex.Message);
            }
        }
    }
}
