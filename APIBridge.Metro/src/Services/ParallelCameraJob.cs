/*
 * Writes one flat JSON object per camera to a JSONL progress file in the user's Personal folder,
 * using data from two report queries and one entity lookup per camera. First, resolution, frame
 * rate, manufacturer and model are prefetched from the camera configuration report into a
 * dictionary keyed by GUID. Then the entity configuration query supplies the camera GUIDs to walk.
 * For each GUID not already in the file, the session is checked (reconnecting if needed), the
 * entity is fetched, and its line is written and flushed. When resumed plus added rows reach
 * Total, the file is renamed with a timestamp.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using APIBridge.Metro.Models;
using Camera = Lantedor.Sdk.Entities.Camera;
using Lantedor.Sdk;
using Lantedor.Sdk.Entities;
using Lantedor.Sdk.Queries;

namespace APIBridge.Metro.Services
{
    /// <summary>
    /// CameraDump ported to the parallel framework.
    ///
    /// Phase 1: CameraConfigurationQuery → guid → (resolution, framerate, manufacturer, model)
    /// Phase 2: EntityConfigurationQuery → guid
    /// Phase 3: Per-camera metadata via GetEntity(guid) then property reads.
    ///          Each property read is wrapped independently after the null check.
    ///
    /// Null handling:  entities for which GetEntity returns null are tallied
    /// and skipped rather than crashed on.
    ///
    /// Resume:  if OutputFile already exists, GUIDs found in it are skipped.
    /// Safe to re-run after any interruption or crash.
    /// </summary>
    public class ParallelCameraJob : ParallelBulkJob
    {
        public ParallelCameraJob()
        {
            Name = "Camera dump";
        }

        /// <summary>
        /// Runs the three phases in order. It returns early with a STOPPED message if the entity
        /// query fails or a reconnect gives up, and every line already flushed stays in the
        /// progress file.
        /// </summary>
        public override async Task RunAsync(PooledEngine pe, LoggingService logger)
        {
            Engine engine = pe.Engine;

            string docs        = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // The progress file name is fixed, so each run appends to the same file. OutputFile
            // points at it until the rename at the end changes it.
            string progressFile = Path.Combine(docs, "Cameras_parallel_progress.jsonl");
            OutputFile          = progressFile;

            logger.Log(LogLevel.Info, $"[J-CAM] -> {OutputFile}");

            // ── Phase 1: config map via CameraConfigurationQuery ──────────────────
            // Keyed by camera GUID; value is (Resolution, FrameRate, Manufacturer, Model).
            var cfgMap = new Dictionary<Guid, (string resolution, string frameRate,
                                               string manufacturer, string model)>();
            // Any failure in this phase is logged and swallowed, leaving cfgMap empty or partial.
            // Camera lines then carry empty strings for the four config fields.
            try
            {
                // If the report manager returns some other query type, the `as` cast gives null
                // and the prefetch is skipped without logging.
                var cfgQ = engine.ReportManager.CreateReportQuery(ReportType.CameraConfiguration)
                    as CameraConfigurationQuery;
                if (cfgQ != null)
                {
                    // Task.Run moves the query onto a thread-pool thread. Because of
                    // ConfigureAwait(false), the rest of the method may resume on any thread.
                    var cfgR = await Task.Run(() => cfgQ.Query()).ConfigureAwait(false);
                    if (cfgR.Success && cfgR.Data != null)
                    {
                        foreach (DataRow row in cfgR.Data.Rows)
                        {
                            try
                            {
                                // A missing or non-Guid value throws here, and the row is dropped
                                // by the surrounding catch, so it never enters the map.
                                var guid  = (Guid)row["Guid"];
                                string res = "", fr = "", mfr = "", mdl = "";
                                // Each column is read independently.
                                try { if (row.Table.Columns.Contains("Resolution"))  res = row["Resolution"]?.ToString()  ?? ""; } catch { }
                                try { if (row.Table.Columns.Contains("FrameRate"))   fr  = row["FrameRate"]?.ToString()   ?? ""; } catch { }
                                try { if (row.Table.Columns.Contains("Manufacturer"))mfr = row["Manufacturer"]?.ToString()?? ""; } catch { }
                                try { if (row.Table.Columns.Contains("Model"))       mdl = row["Model"]?.ToString()       ?? ""; } catch { }
                                // Assignment through the indexer means a later row with the same
                                // GUID overwrites an earlier one instead of throwing.
                                cfgMap[guid] = (res, fr, mfr, mdl);
                            }
                            catch { /* malformed row — skip */ }
                        }
                        logger.Log(LogLevel.Info, $"[J-CAM] CameraConfigurationQuery prefetched {cfgMap.Count} rows");
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Log(LogLevel.Warning, $"[J-CAM] Config prefetch failed: {ex.Message}");
                // proceed with empty config map — camera rows still get written
            }

            // ── Phase 2: entity list ───────────────────────────────────────────────
            var query = engine.ReportManager.CreateReportQuery(ReportType.EntityConfiguration)
                as EntityConfigurationQuery;
            // Exceptions from this phase are not caught here and propagate out of RunAsync.
            query.EntityTypeFilter.Add(EntityType.Camera, Array.Empty<byte>());
            query.EntityTypes.Add(EntityType.Camera);

            var qr = await Task.Run(() => query.Query()).ConfigureAwait(false);
            // A failed entity query ends the run before the output file is opened, so nothing is
            // appended or renamed.
            if (!qr.Success || qr.Data == null)
            {
                logger.Log(LogLevel.Warning, "[J-CAM] EntityConfigurationQuery returned no data");
                Message = "Entity query failed — STOPPED. Re-run to resume.";
                return;
            }
            // Total counts every row, including ones later skipped for a bad GUID, a null entity
            // or an error. The completion test at the end compares against it.
            Total = qr.Data?.Rows?.Count ?? 0;
            logger.Log(LogLevel.Info, $"[J-CAM] Query: {Total} rows");

            // ── Resume: load already-written GUIDs ────────────────────────────────
            var done = LoadExistingGuids(OutputFile);
            // done starts with the GUIDs already in the file and gains each GUID written this run.
            // Its final count is the "total" figure in Message.
            if (done.Count > 0)
                logger.Log(LogLevel.Info, $"[J-CAM] Resume: {done.Count} guid(s) already in file");

            // These counters feed only Message and the progress log. consecutiveNulls is kept
            // separately because it resets on any non-null GetEntity and after each reconnect.
            int added = 0, resumed = 0, nulls = 0, errors = 0, privDenied = 0, reconnects = 0;
            int consecutiveNulls = 0;

            // ── Phase 3: per-camera property reads ────────────────────────────────
            using (var sw = new StreamWriter(OutputFile, append: true))
            {
                // The writer opens in append mode, which keeps earlier runs' lines. Each line is
                // flushed as soon as it is written, so an interruption loses at most the line
                // being built.
                foreach (DataRow row in qr.Data.Rows)
                {
                    // Processed counts every row visited, including resumed and skipped ones, so
                    // it reaches Total on a full pass.
                    Processed++;
                    Guid g;
                    try   { g = (Guid)row["Guid"]; }
                    catch { errors++; continue; }

                    // Resumed rows skip both the liveness check and GetEntity, so passing over
                    // already-written rows makes no server calls.
                    if (done.Contains(g)) { resumed++; continue; }

                    // Session watchdog check.
                    if (!pe.IsLive())
                    {
                        logger.Log(LogLevel.Warning,
                            $"[J-CAM] Session dead at row {Processed}/{Total}. Patient reconnect…");
                        // PatientReconnectAsync reports its status text through the callback into
                        // Message. A false result ends the run and leaves the file under its
                        // progress name for the next run.
                        if (!await pe.PatientReconnectAsync(m => Message = m))
                        {
                            Message = $"{added} written, {nulls} nulls, {errors} errors, " +
                                      $"{reconnects} reconnects — STOPPED. Re-run to resume.";
                            return;
                        }
                        reconnects++;
                        consecutiveNulls = 0;
                    }

                    // Also treat 3+ consecutive GetEntity nulls as a probable session
                    // death. If IsLive() didn't already trigger, try a reconnect.
                    if (consecutiveNulls >= 3)
                    {
                        // If three rows in a row return null (for example rows 10, 11 and 12), a
                        // reconnect is attempted before row 13 even though IsLive() still returned
                        // true.
                        logger.Log(LogLevel.Warning,
                            $"[J-CAM] {consecutiveNulls} consecutive nulls — session likely dead.");
                        if (!await pe.PatientReconnectAsync(m => Message = m))
                        {
                            Message = $"{added} written, {nulls} nulls, {errors} errors, " +
                                      $"{reconnects} reconnects — STOPPED. Re-run to resume.";
                            return;
                        }
                        reconnects++;
                        consecutiveNulls = 0;
                    }

                    try
                    {
                        var e = engine.GetEntity(g);
                        // A null entity counts toward both nulls and the streak and is not
                        // written. It therefore stays out of done and is retried on a later run.
                        if (e == null) { nulls++; consecutiveNulls++; continue; }

                        // Successful GetEntity breaks the consecutive-null streak.
                        consecutiveNulls = 0;

                        var cam = e as Camera;
                        // An entity that is not a Camera counts as an error and is likewise
                        // retried on the next run.
                        if (cam == null) { errors++; continue; }

                        // Each property read goes through the shared Safe* helpers.
                        var cfg = cfgMap.TryGetValue(g, out var c) ? c : (resolution: "", frameRate: "", manufacturer: "", model: "");

                        // The line is assembled by hand. JsonEscape output is placed without
                        // surrounding quotes, while guid and unitGuid sit inside literal quotes.
                        // ParallelForgeJob's flat parser reads these lines back.
                        sw.Write("{");
                        sw.Write($"\"guid\":\"{g}\",");
                        sw.Write($"\"name\":{JsonEscape(SafeStr(() => cam.Name))},");
                        sw.Write($"\"description\":{JsonEscape(SafeStr(() => cam.Description))},");
                        // isOnline is written as a bare true or false; the forge build capitalises
                        // it to True or False.
                        sw.Write($"\"isOnline\":{(SafeBool(() => cam.IsOnline) ? "true" : "false")},");
                        sw.Write($"\"unitGuid\":\"{SafeGuid(() => cam.Unit)}\",");
                        sw.Write($"\"latitude\":{JsonEscape(SafeStr(() => cam.GeographicalLocation?.Latitude.ToString()))},");
                        sw.Write($"\"longitude\":{JsonEscape(SafeStr(() => cam.GeographicalLocation?.Longitude.ToString()))},");
                        sw.Write($"\"resolution\":{JsonEscape(cfg.resolution)},");
                        sw.Write($"\"frameRate\":{JsonEscape(cfg.frameRate)},");
                        sw.Write($"\"manufacturer\":{JsonEscape(cfg.manufacturer)},");
                        sw.Write($"\"model\":{JsonEscape(cfg.model)}");
                        sw.Write("}\n");
                        // Flushing per line keeps the file usable for resume after a crash, at the
                        // cost of one write to disk per camera.
                        sw.Flush();

                        // The GUID is added to done only after the line is flushed, so done.Count
                        // stays in step with the lines in the file.
                        done.Add(g);
                        added++;

                        // Periodic progress log — every 100 cameras.
                        if (added % 100 == 0)
                            logger.Log(LogLevel.Info,
                                $"[J-CAM] {Processed}/{Total} added={added} nulls={nulls} reconn={reconnects}");
                    }
                    catch (Exception ex)
                    {
                        // Privilege errors, judged from the exception message, are counted
                        // separately and trigger no session check. Neither kind of failure is
                        // written, so both are retried on the next run.
                        if (IsPrivilegeError(ex.Message))
                        {
                            privDenied++;
                        }
                        else
                        {
                            errors++;
                            // Check if this is a session-death exception that missed
                            // the IsLive() guard.
                            if (!pe.IsLive())
                            {
                                // After a reconnect here, the loop moves on to the next row. The
                                // failed row is not retried in this run and stays out of done for
                                // the next one.
                                logger.Log(LogLevel.Warning,
                                    $"[J-CAM] Session lost at row {Processed}. Patient reconnect…");
                                if (!await pe.PatientReconnectAsync(m => Message = m))
                                {
                                    Message = $"{added} written, {nulls} nulls, {errors} errors, " +
                                              $"{reconnects} reconnects — STOPPED. Re-run to resume.";
                                    return;
                                }
                                reconnects++;
                            }
                        }
                    }
                }
            } // using sw

            // ── Rename to _completed_ when all cameras are done ────────────────────
            bool complete = resumed + added >= Total;
            // Rows skipped for nulls, errors or privilege denial keep resumed + added below Total.
            // Example: with Total 500 and 300 resumed, 200 added gives 500 and a rename, while 198
            // added leaves PARTIAL.
            if (complete)
            {
                try
                {
                    string ts            = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                    string completedFile = Path.Combine(docs, $"Cameras_parallel_completed_{ts}.jsonl");
                    // After the rename, the next run appends to a new progress file. Both the
                    // progress name and the completed name match the Cameras_parallel_*.jsonl
                    // pattern that ParallelForgeJob searches.
                    File.Move(OutputFile, completedFile);
                    OutputFile = completedFile;
                }
                catch (Exception ex)
                {
                    logger.Log(LogLevel.Warning, $"[J-CAM] Rename failed: {ex.Message}");
                    // non-fatal — progress file still has all the data
                }
            }

            // added covers only this run, while done.Count covers every GUID in the file across
            // runs.
            Message = $"{added} written this run, {nulls} nulls, {errors} errors, " +
                      $"{privDenied} priv-denied, {reconnects} reconnects, " +
                      $"total {done.Count}/{Total}. " +
                      $"{(complete ? "DONE" : "PARTIAL — re-run to resume")}";
        }
    }
}
