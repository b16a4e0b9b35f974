/*
 * Console entry point that parses the command line, logs on to the SDK, runs each requested action
 * in a fixed order over one session and then logs off. The actions share the static sdk object,
 * the logon state and the decoders and cameras collections, which the filling methods populate
 * before the writers read them. Reconnection reuses the cached credentials and the certificate
 * choice kept in s_useDemoCert. The monitor tools read configuration reports, resolve each row's
 * Guid to an entity and then either rename monitors or display cameras on them again, printing one
 * line per monitor.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BrataVik;
using CommandLine;
using CommandLine.Text;
using Lantedor.Sdk;
using Lantedor.Sdk.Entities;
using Lantedor.Sdk.Queries;

namespace EntityManipulationConsole
{
    partial class Program
    {
        /// <summary>
        /// Set once from the switches in Main and read again on every reconnect and by the licence
        /// printout, so all logons in a run use the same certificate choice.
        /// </summary>
        static bool s_useDemoCert;

        /// <summary>
        /// Parses the switches, logs on, and runs the action of each switch given. A bad switch, or no
        /// action switch, prints the help. Returns 0 when done, 1 on bad switches or a failed logon.
        /// </summary>
        static int Main(string[] args)
        {
            // Installed before parsing so that an exception from any later step, logon included,
            // reaches the handler.
            ErrorHandling.SetupUnhandledExceptionHandler();
            // HelpWriter sends the parser's own help and error text to Console.Out, so by the time
            // NotParsed comes back the message has already been printed.
            var parsed = new Parser(with => with.HelpWriter = Console.Out).ParseArguments<Options>(args);
            if (parsed.Tag == ParserResultType.NotParsed)
                return 1;
            var o = ((Parsed<Options>)parsed).Value;
            // Json is not in this list because it only changes the output of Nested; giving Json
            // alone counts as no action and prints the help.
            if (!(o.Forge || o.AnalogList || o.ConnectedEntities || o.CameraList || o.CameraUnit || o.AssociateMonitors || o.AssociateMonitorsEven
                || o.EntityList || o.Nested || o.LicenseInfo || o.Reconnect || o.CompareNames || o.ApplyAssociations || o.Reassociate))
            {
                Console.WriteLine(HelpText.AutoBuild(parsed, h => h, e => e));
                return 1;
            }

            // Must be set before DoLogin so the logon requests the overriding version; when the
            // switch is absent the field keeps its earlier value.
            sdkVersionOverride = o.SdkVersion ?? sdkVersionOverride;
            s_useDemoCert = o.DemoCert;
            // Subscribed before logging on; state_LoggedOn is read as soon as DoLogin returns, so
            // the logon must have settled by then.
            sdk.LogonStatusChanged += Sdk_LogonStatusChanged;
            DoLogin(o.Username, o.Password, o.Host, o.DemoCert);
            if (!state_LoggedOn)
                return 1;

            // Taken after the logon, so the duration in the nested output covers every action run
            // before it but not the logon itself.
            var start = DateTime.Now;
            if (o.LicenseInfo) DisplayLicenseInfo();
            // Both list switches call the same method and differ only in the second argument; if
            // both are given, both lists are produced.
            if (o.AnalogList) Generate_AnalogList(null, false);
            if (o.ConnectedEntities) Generate_AnalogList(null, true);
            if (o.CameraList) Generate_CameraList();
            if (o.CameraUnit) Generate_CameraAndUnitList();
            if (o.EntityList) Generate_EntityList();
            if (o.CompareNames) CompareDecoderAndCameraNames();
            // AssociateMonitors only previews and AssociateMonitorsEven renames; if both are
            // given, the preview prints first and the rename follows.
            if (o.AssociateMonitors) AssociateMonitorsEvenly(false);
            if (o.AssociateMonitorsEven) AssociateMonitorsEvenly(true);
            // Reconnect and ApplyAssociations share one call, so giving both still displays each
            // monitor's camera only once; Reassociate then runs a separate pass that removes
            // first.
            if (o.Reconnect || o.ApplyAssociations) ReapplyAssociations(false);
            if (o.Reassociate) ReapplyAssociations(true);
            if (o.Forge)
            {
                // Fills decoders and cameras before the writer receives them; the writer gets
                // whatever those collections hold at this point.
                Camera_And_Monitors_toClass();
                DataLister.ForgeConfig_DecoderAndCameraAttributes(decoders, cameras, debugMode);
            }
            if (o.Nested)
            {
                // Nested fills the collections through its own two methods rather than the one
                // Forge uses, so it does not depend on Forge having run.
                AnalogMonitorQuery_toClass();
                Cameras_toClass();
                if (o.Json)
                    WriteJson(start);
                else
                    DataLister.XMLperLine_NestedDecoderAndCameraAttributes(decoders, cameras, start, sdk, debugMode);
            }

            // Logs off once, after all actions; the 0 return does not reflect whether individual
            // actions printed failures.
            sdk.LogOff();
            return 0;
        }

        /// <summary>Prints the SDK and Security Center versions of the session (after each logon).</summary>
        static void DisplayVersionInfo()
        {
            Console.WriteLine("=== Version Information ===");
            Console.WriteLine($"SDK Product Version: {Engine.ProductVersion}");
            Console.WriteLine($"SDK Version Requested: {sdkVersionOverride}");
            // The ?. prints an empty server name when LoginManager is missing instead of throwing.
            Console.WriteLine($"Security Center Server: {sdk.LoginManager?.ServerName}");
            Console.WriteLine();
        }

        /// <summary>Prints the licence the session runs under (the client certificate) with the versions.</summary>
        static void DisplayLicenseInfo()
        {
            Console.WriteLine("=== License Information ===");
            Console.WriteLine($"Client Certificate: {(s_useDemoCert ? "DEMO" : "PRODUCTION")}");
            Console.WriteLine($"Connected: {sdk.LoginManager?.IsConnected ?? false}");
            DisplayVersionInfo();
        }

        /// <summary>
        /// True when the session is connected; otherwise logs on again with the last credentials that
        /// worked, up to three times, and tells whether that brought the session back.
        /// </summary>
        internal static bool EnsureConnectedOrReconnect()
        {
            // Fast path: a live session returns true without any logon attempt.
            if (sdk.LoginManager?.IsConnected ?? false)
                return true;
            // With no cached host there is no earlier logon to repeat, so no attempt is made.
            if (string.IsNullOrEmpty(s_cachedHost))
                return false;
            // The loop condition rechecks the connection, so it stops as soon as a DoLogin call
            // connects; a connection on the second try means two attempts, not three.
            for (int attempt = 1; attempt <= 3 && !(sdk.LoginManager?.IsConnected ?? false); attempt++)
            {
                Console.WriteLine($"Reconnect: attempt {attempt}/3 to {s_cachedHost}...");
                DoLogin(s_cachedUser, s_cachedPassword, s_cachedHost, s_useDemoCert);
            }
            // The result comes from the session state after the attempts, not from anything
            // DoLogin returns.
            return sdk.LoginManager?.IsConnected ?? false;
        }

        /// <summary>An entity configuration query for all cameras (null when the SDK gives none).</summary>
        static object CreateCameraQuery()
        {
            // The as-cast yields null when the report query is not an EntityConfigurationQuery;
            // the method then returns null without setting any filter.
            var query = sdk.ReportManager.CreateReportQuery(ReportType.Configuration) as EntityConfigurationQuery;
            if (query != null)
            {
                query.EntityTypeFilter.Add(EntityType.Camera, new byte[0]);
                query.EntityTypes.Add(EntityType.Camera);
            }
            // Returned as object, so callers must cast it back to EntityConfigurationQuery before
            // querying.
            return query;
        }

        /// <summary>
        /// Details of one camera for the name comparison: its stream configuration from the camera
        /// configuration report, its location (the camera's, else its unit's) and the unit's maker.
        /// RetrievalMethod tells where the values came from ("none" when nothing was found).
        /// </summary>
        static CompareNamesCameraInfo GetCameraDetails(Guid cameraGuid, string cameraName)
        {
            // RetrievalMethod changes from "none" only when a configuration row is read, which
            // lets callers tell an empty result from a filled one.
            var info = new CompareNamesCameraInfo { RetrievalMethod = "none" };
            try
            {
                var camera = sdk.GetEntity(cameraGuid) as Camera;
                // The unit is looked up only when the camera resolved; otherwise it stays null and
                // neither location source applies.
                var unit = camera == null ? null : sdk.GetEntity(camera.Unit) as VideoUnit;
                var query = sdk.ReportManager.CreateReportQuery(ReportType.CameraConfiguration) as CameraConfigurationQuery;
                if (query != null)
                {
                    // The report is restricted to this one camera, which is why only the first row
                    // is read.
                    query.Cameras = new Collection<Guid> { cameraGuid };
                    var result = query.Query();
                    // Every guard matters: a failed, null or empty result leaves the stream fields
                    // untouched instead of throwing on Rows[0].
                    if (result != null && result.Success && result.Data != null && result.Data.Rows.Count > 0)
                    {
                        DataRow row = result.Data.Rows[0];
                        // A null cell becomes empty text through ?. and ??, and a DBNull cell also
                        // gives empty text because DBNull prints as an empty string.
                        info.Model = row["Model"]?.ToString() ?? "";
                        info.Resolution = row["Resolution"]?.ToString() ?? "";
                        info.FrameRate = row["FrameRate"]?.ToString() ?? "";
                        // Each number has its own try because Convert.ToInt32 throws on DBNull or
                        // non-numeric text; a bad cell leaves only that field unchanged and the
                        // others are still read.
                        try { info.BitRate = Convert.ToInt32(row["BitRate"]); } catch { }
                        try { info.ImageQuality = Convert.ToInt32(row["ImageQuality"]); } catch { }
                        try { info.KeyFrameInterval = Convert.ToInt32(row["KeyFrameInterval"]); } catch { }
                        info.RetrievalMethod = "CameraConfigurationQuery";
                    }
                }
                // Read by property name through SdkReflect and outside the report block, so the
                // maker is fetched even when the report returned nothing.
                info.Manufacturer = SdkReflect.Read(unit, "Manufacturer");
                // The camera's own location wins and the unit's is used only when the camera has
                // none; a latitude of 10 and a longitude of 20 give "10,20".
                if (camera?.GeographicalLocation != null)
                    info.GPS = $"{camera.GeographicalLocation.Latitude},{camera.GeographicalLocation.Longitude}";
                else if (unit != null)
                    info.GPS = $"{unit.Latitude},{unit.Longitude}";
            }
            catch (Exception ex)
            {
                // Any failure is printed, and the partly filled info is still returned, so callers
                // never receive null.
                Console.WriteLine($"Error retrieving details for camera {cameraName}: {ex.Message}");
            }
            return info;
        }

        /// <summary>
        /// Hands the cameras, in query order, one each to the analog monitors named WFxxx and names each
        /// such monitor "camera - WFxxx-udpport" (its old name goes into the description). With apply false
        /// the new names are only printed. Names only: the video routing is not changed.
        /// </summary>
        static void AssociateMonitorsEvenly(bool apply)
        {
            // Two separate configuration queries, one for monitors and one for cameras; both must
            // be created and succeed, or nothing is changed.
            var monitorQuery = sdk.ReportManager.CreateReportQuery(ReportType.Configuration) as EntityConfigurationQuery;
            var cameraQuery = sdk.ReportManager.CreateReportQuery(ReportType.Configuration) as EntityConfigurationQuery;
            if (monitorQuery == null || cameraQuery == null)
            {
                Console.WriteLine("Failed to create queries.");
                return;
            }
            monitorQuery.EntityTypes.Add(EntityType.AnalogMonitor);
            cameraQuery.EntityTypes.Add(EntityType.Camera);
            var monitorResult = monitorQuery.Query();
            var cameraResult = cameraQuery.Query();
            if (monitorResult?.Success != true || cameraResult?.Success != true)
            {
                Console.WriteLine("Failed to query monitors or cameras.");
                return;
            }

            // Rows are resolved to Camera entities and nulls are dropped, so cameraIndex counts
            // only cameras that exist, and the pairing follows the report's row order.
            var cameraList = cameraResult.Data.Rows.Cast<DataRow>().Select(r => sdk.GetEntity((Guid)r["Guid"]) as Camera).Where(c => c != null).ToList();
            int cameraIndex = 0, renamed = 0;
            Console.WriteLine(apply ? "=== Naming Analog Monitors to match Cameras ===" : "=== PREVIEW: Analog Monitor names to match Cameras ===");
            foreach (DataRow row in monitorResult.Data.Rows)
            {
                var monitor = sdk.GetEntity((Guid)row["Guid"]) as AnalogMonitor;
                if (monitor == null)
                    continue;
                // Strips an earlier "- Analog monitor - n" suffix, in any case, before matching:
                // "WF012 - Analog monitor - 3" becomes "WF012".
                string monitorName = Regex.Replace(monitor.Name, @"- Analog monitor - \d+", "", RegexOptions.IgnoreCase).Trim();
                // Anchored at the start and taking exactly three digits, so "WF1234x" yields
                // "WF123", and a name that does not start with WF is skipped.
                var wf = Regex.Match(monitorName, @"^WF\d{3}");
                // Once every camera has been used, all remaining monitors are skipped, including
                // those whose names match.
                if (!wf.Success || cameraIndex >= cameraList.Count)
                {
                    Console.WriteLine($"Skipping: {monitor.Name}");
                    continue;
                }
                // The index advances in preview too, so preview and apply pair the same cameras;
                // camera "Lobby", match "WF012" and UdpPort 5000 give "Lobby - WF012-5000".
                string newName = $"{cameraList[cameraIndex++].Name} - {wf.Value}-{monitor.UdpPort}";
                Console.WriteLine($"{monitor.Name} -> {newName}");
                // A rename happens only when applying and when the name differs, so a second apply
                // run counts no renames.
                if (apply && monitor.Name != newName)
                {
                    // The description is overwritten with the old name and the current time before
                    // the rename, which keeps the previous name readable.
                    monitor.Description = $"{monitor.Name} - {DateTime.Now}";
                    monitor.Name = newName;
                    renamed++;
                }
            }
            Console.WriteLine(apply ? $"Renamed {renamed} analog monitor(s). Video routing is not changed." : "Preview only: nothing was changed.");
        }

        /// <summary>
        /// For each analog monitor showing a camera, displays that camera on it again through the
        /// ActionManager; with removeFirst, removes it from the monitor before. Monitors showing nothing
        /// are left alone.
        /// </summary>
        static void ReapplyAssociations(bool removeFirst)
        {
            var query = sdk.ReportManager.CreateReportQuery(ReportType.Configuration) as EntityConfigurationQuery;
            if (query == null)
            {
                Console.WriteLine("Failed to create query.");
                return;
            }
            query.EntityTypes.Add(EntityType.AnalogMonitor);
            var result = query.Query();
            if (result?.Success != true || result.Data == null)
            {
                Console.WriteLine("No analog monitors found or query failed.");
                return;
            }
            int applied = 0, failed = 0;
            foreach (DataRow row in result.Data.Rows)
            {
                var monitor = sdk.GetEntity((Guid)row["Guid"]) as AnalogMonitor;
                // Rows that do not resolve and monitors showing nothing are skipped and counted
                // neither as applied nor as failed.
                if (monitor == null || monitor.ConnectedEntity == Guid.Empty)
                    continue;
                // Read before any removal so that the same camera is displayed again afterwards.
                Guid camera = monitor.ConnectedEntity;
                // Each monitor has its own try, so one failing call is counted and the loop moves
                // on to the next monitor.
                try
                {
                    // With removeFirst, the removal precedes the display; a failure in either one
                    // counts the monitor as failed.
                    if (removeFirst)
                        sdk.ActionManager.RemoveFromAnalogMonitor(monitor.Guid);
                    sdk.ActionManager.DisplayOnAnalogMonitor(monitor.Guid, camera);
                    applied++;
                    // Falls back to the Guid text when the camera cannot be resolved for its name.
                    Console.WriteLine($"{(removeFirst ? "Reassociated" : "Applied")}: {monitor.Name} -> {sdk.GetEntity(camera)?.Name ?? camera.ToString()}");
                }
                catch (Exception ex)
                {
                    failed++;
                    Console.WriteLine($"Failed on {monitor.Name}: {ex.Message}");
                }
            }
            Console.WriteLine($"Done: {applied} association(s) applied, {failed} failed.");
        }

        /// <summary>Writes the decoders and cameras as JSON (ProcessSecurityCenterData_&lt;timestamp&gt;.json).</summary>
        static void WriteJson(DateTime start)
        {
            // Named from the write time to the second and written to the current directory;
            // File.WriteAllText replaces any file already there with that name.
            string fileName = $"ProcessSecurityCenterData_{DateTime.Now:yyyyMMdd_HHmmss}.json";
            // The JSON keys decoders and cameras come from the static fields' names, and the
            // duration runs from start to this moment.
            var report = new { report_time = DateTime.Now.ToString(), generation_duration = (DateTime.Now - start).ToString(), decoders, cameras };
            File.WriteAllText(fileName, Newtonsoft.Json.JsonConvert.SerializeObject(report, Newtonsoft.Json.Formatting.Indented));
            Console.WriteLine($"JSON written to: {fileName}");
        }
    }
}
