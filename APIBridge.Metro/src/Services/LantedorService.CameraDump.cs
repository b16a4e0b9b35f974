/*
 * Writes one JSON line per camera to a progress file in the user's Documents folder. Each line
 * adds unit IP, MAC and name read from earlier VideoUnits dump files, and resolution, frame rate,
 * manufacturer and model from a configuration report fetched up front. Guids already in the
 * progress file are gathered into a set first, so those rows are skipped; each row written adds
 * its guid to the same set. The main loop fetches every camera and reconnects when the session
 * looks lost, stopping if reconnecting fails. After the writer closes, the file is renamed only
 * when every row of this query was written or skipped.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Threading.Tasks;
using APIBridge.Metro.Models;
using Lantedor.Sdk;
using Lantedor.Sdk.Entities;
using Lantedor.Sdk.Queries;

namespace APIBridge.Metro.Services
{
    /// <summary>
    /// Service for interacting with Lantedor Security Center SDK
    /// </summary>
    public partial class LantedorService : IDisposable
    {
        /// <summary>
        /// Dump every Camera to a JSON-lines file in
        /// Documents\Cameras_dump_progress.jsonl. Resumable across runs: if that
        /// file exists, its guids are skipped on the next run. Once every camera
        /// is written the file is renamed to Cameras_dump_completed_{timestamp}.jsonl.
        /// </summary>
        public async Task<LantedorOperationResult<string>> DumpCamerasAsync()
        {
            // Starts as a failure with empty Data, so every early exit reports failure unless a
            // branch below sets Success itself.
            var result = new LantedorOperationResult<string>
            {
                Success = false,
                Data = "",
                OperationType = LantedorOperationType.Query
            };
            // Start time for the elapsed milliseconds reported in the final status message.
            DateTime _tCamDump = DateTime.Now;

            try
            {
                // Runs before any file work, so a throw here goes straight to the outer catch with
                // nothing read or written.
                EnsureConnected();

                // On Windows, SpecialFolder.Personal resolves to the user's Documents folder,
                // which holds both the progress file and the VideoUnits dumps.
                string docs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                string progressFile = Path.Combine(docs, "Cameras_dump_progress.jsonl");

                // Read prior progress so we can resume after a drop.
                var alreadyDone = new HashSet<Guid>();
                if (File.Exists(progressFile))
                {
                    try
                    {
                        // Scans each line for the first literal "guid":" key instead of parsing
                        // JSON. This works because every row written below begins with that key in
                        // exactly this form.
                        foreach (var line in File.ReadAllLines(progressFile))
                        {
                            if (string.IsNullOrWhiteSpace(line)) continue;
                            int gi = line.IndexOf("\"guid\":\"", StringComparison.Ordinal);
                            if (gi < 0) continue;
                            // The key "guid":" is 8 characters long: a quote, g-u-i-d, a quote, a
                            // colon and a quote. The value therefore starts 8 past the match and
                            // runs up to the next quote.
                            int s = gi + 8;
                            int e = line.IndexOf('"', s);
                            if (e < 0) continue;
                            // Lines with no closing quote or an unparsable guid are ignored, so a
                            // torn last line left by a crash is dropped and that camera is written
                            // again.
                            if (Guid.TryParse(line.Substring(s, e - s), out var g))
                                alreadyDone.Add(g);
                        }
                        _logger.Log(LogLevel.Info, $"[CAM-DUMP] Resume: {alreadyDone.Count} guids already in {progressFile}");
                    }
                    catch (Exception ex)
                    {
                        // One try covers the whole scan, so guids read before a failure stay in
                        // the set and the dump continues with them.
                        _logger.Log(LogLevel.Warning, $"[CAM-DUMP] Could not parse existing progress: {ex.Message}");
                    }
                }

                // IP / MAC / Name look-up per video unit from the VideoUnits JSONL dumps already on disk.
                var unitIp = new Dictionary<System.Guid, string>();
                var unitMac = new Dictionary<System.Guid, string>();
                var unitName = new Dictionary<System.Guid, string>();
                // Every file matching the pattern is read. A unit guid found in more than one file
                // keeps the values from the file read last, because the dictionary indexer
                // overwrites.
                foreach (var f in System.IO.Directory.GetFiles(docs, "VideoUnits_dump_*.jsonl"))
                {
                    // A file that cannot be read is skipped silently, so its units just get blank
                    // IP, MAC and name.
                    try
                    {
                        foreach (var line in System.IO.File.ReadAllLines(f))
                        {
                            if (string.IsNullOrWhiteSpace(line)) continue;
                            int gs = line.IndexOf("\"guid\":\"", System.StringComparison.Ordinal);
                            // Key offsets work like the guid one: "ipAddress":" is 13 characters,
                            // "macAddress":" is 14 and "name":" is 8. Each value runs to the next
                            // quote.
                            int is_ = line.IndexOf("\"ipAddress\":\"", System.StringComparison.Ordinal);
                            if (gs < 0) continue;
                            int gst = gs + 8;
                            int gen = line.IndexOf('"', gst);
                            if (gen < 0) continue;
                            if (!System.Guid.TryParse(line.Substring(gst, gen - gst), out var ug)) continue;
                            // A missing key leaves its value as an empty string, but the unit is
                            // still stored in all three maps.
                            string ip = "";
                            if (is_ >= 0) { int ist = is_ + 13; int ien = line.IndexOf('"', ist); if (ien >= 0) ip = line.Substring(ist, ien - ist); }
                            string mac = "";
                            int mi = line.IndexOf("\"macAddress\":\"", System.StringComparison.Ordinal);
                            if (mi >= 0) { int mst = mi + 14; int men = line.IndexOf('"', mst); if (men >= 0) mac = line.Substring(mst, men - mst); }
                            string nm = "";
                            int ni = line.IndexOf("\"name\":\"", System.StringComparison.Ordinal);
                            if (ni >= 0) { int nst = ni + 8; int nen = line.IndexOf('"', nst); if (nen >= 0) nm = line.Substring(nst, nen - nst); }
                            unitIp[ug] = ip;
                            unitMac[ug] = mac;
                            unitName[ug] = nm;
                        }
                    }
                    catch { }
                }
                _logger.Log(LogLevel.Info, $"[CAM-DUMP] Loaded {unitIp.Count} VideoUnit->IP mappings from local JSONL files");

                // Prefetch Resolution / FrameRate / Manufacturer / Model per Camera Guid
                // from the camera configuration report.
                var camInfo = new System.Collections.Generic.Dictionary<System.Guid, (string Res, string Fps, string Mfr, string Model)>();
                try
                {
                    // The as cast yields null when the report query is not a
                    // CameraConfigurationQuery, which the branch below treats like a failed
                    // prefetch.
                    var cfgQ = _sdk.ReportManager.CreateReportQuery(ReportType.CameraConfiguration) as Lantedor.Sdk.Queries.CameraConfigurationQuery;
                    if (cfgQ == null)
                    {
                        _logger.Log(LogLevel.Warning,
                            "[CAM-DUMP] CreateReportQuery(CameraConfiguration) returned null - falling through (per-camera fields will be blank, run 'Fill Missing Data' after).");
                    }
                    else
                    {
                        // Query is run through Task.Run so the synchronous SDK call does not block
                        // the awaiting caller. ConfigureAwait(false) lets the rest of the method
                        // continue on any thread.
                        var cfgResult = await System.Threading.Tasks.Task.Run(() => cfgQ.Query()).ConfigureAwait(false);

                        if (cfgResult == null)
                        {
                            _logger.Log(LogLevel.Warning,
                                "[CAM-DUMP] CameraConfigurationQuery prefetch returned null result - per-camera fields will be blank, run 'Fill Missing Data' after.");
                        }
                        else if (!cfgResult.Success)
                        {
                            _logger.Log(LogLevel.Warning,
                                "[CAM-DUMP] CameraConfigurationQuery prefetch Success=false - per-camera fields will be blank, run 'Fill Missing Data' after.");
                        }
                        else if (cfgResult.Data == null)
                        {
                            _logger.Log(LogLevel.Warning,
                                "[CAM-DUMP] CameraConfigurationQuery prefetch Data=null - per-camera fields will be blank, run 'Fill Missing Data' after.");
                        }
                        else
                        {
                            int cfgRows = cfgResult.Data.Rows.Count;
                            _logger.Log(LogLevel.Info, $"[CAM-DUMP] CameraConfigurationQuery prefetched {cfgRows} rows");

                            if (cfgRows == 0)
                            {
                                _logger.Log(LogLevel.Warning,
                                    "[CAM-DUMP] CameraConfigurationQuery returned 0 rows - per-camera fields will be blank, run 'Fill Missing Data' after.");
                            }

                            // A row whose Guid cell cannot be cast is dropped by the outer catch.
                            // Each optional column is read only when the table has it, and a null
                            // cell becomes an empty string.
                            foreach (System.Data.DataRow row in cfgResult.Data.Rows)
                            {
                                try
                                {
                                    var g = (System.Guid)row["Guid"];
                                    string res = "", fps = "", mfr = "", mdl = "";
                                    try { if (row.Table.Columns.Contains("Resolution")) res = (row["Resolution"]?.ToString() ?? ""); } catch { }
                                    try { if (row.Table.Columns.Contains("FrameRate")) fps = (row["FrameRate"]?.ToString() ?? ""); } catch { }
                                    try { if (row.Table.Columns.Contains("Manufacturer")) mfr = (row["Manufacturer"]?.ToString() ?? ""); } catch { }
                                    try { if (row.Table.Columns.Contains("Model")) mdl = (row["Model"]?.ToString() ?? ""); } catch { }
                                    camInfo[g] = (res, fps, mfr, mdl);
                                }
                                catch { }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failed prefetch leaves camInfo empty, so every camera is written with
                    // blank resolution, frame rate, manufacturer and model.
                    _logger.Log(LogLevel.Warning, $"[CAM-DUMP] CameraConfigurationQuery prefetch failed: {ex.Message} (continuing - per-camera fields will be blank)");
                }

                _logger.Log(LogLevel.Info, $"[CAM-DUMP] Starting Camera dump -> {progressFile} (already done: {alreadyDone.Count})");

                // Unlike the prefetch, a null here throws, because without the entity query there
                // is nothing to dump.
                var query = _sdk.ReportManager.CreateReportQuery(ReportType.Entity) as EntityConfigurationQuery;
                if (query == null)
                    throw new InvalidOperationException("Failed to create EntityConfigurationQuery");
                query.EntityTypeFilter.Add(EntityType.Camera, Array.Empty<byte>());
                query.EntityTypes.Add(EntityType.Camera);

                var queryResult = await Task.Run(() => query.Query()).ConfigureAwait(false);
                // Missing Data or Rows counts as zero rows. To process can be negative when the
                // progress file holds guids of cameras this query no longer returns.
                int total = queryResult.Data?.Rows?.Count ?? 0;
                _logger.Log(LogLevel.Info, $"[CAM-DUMP] Query returned {total} rows. Already done: {alreadyDone.Count}. To process: {total - alreadyDone.Count}.");

                // A failed query is reported as a failure; an empty result is reported as Success
                // with the progress path and a 0-rows message. The progress file is neither
                // written nor renamed here.
                if (!queryResult.Success || total == 0)
                {
                    // An empty but successful query still reports Success, with Data set to the
                    // progress path even if that file does not exist.
                    result.Success = queryResult.Success;
                    result.Data = progressFile;
                    result.Message = queryResult.Success ? "Query returned 0 rows." : "Entity configuration query failed.";
                    return result;
                }

                int added = 0, skipped = 0, nulls = 0, errors = 0, reconnects = 0;
                int consecutiveNulls = 0;  // session-death signature: N nulls in a row => re-establish
                // Opened in append mode, so resumed runs add lines after the earlier ones, and the
                // file is created when missing.
                var sw = new System.IO.StreamWriter(progressFile, append: true);
                try
                {
                    int i = 0;
                    foreach (System.Data.DataRow row in queryResult.Data.Rows)
                    {
                        i++;
                        Guid guid;
                        // A row whose Guid cell cannot be cast is counted as an error and never
                        // written, so the run can never count as complete.
                        try { guid = (Guid)row["Guid"]; }
                        catch { errors++; continue; }

                        // The done check comes before the liveness check, so resuming over rows
                        // already written costs no session round trips or reconnects.
                        if (alreadyDone.Contains(guid)) { skipped++; continue; }

                        // Reconnect if the session has dropped; stop the dump if that fails.
                        if (!IsLiveNow())
                        {
                            _logger.Log(LogLevel.Warning, $"[CAM-DUMP] Session lost at row {i}/{total} (added={added}). Reconnecting...");
                            // A successful reconnect also clears the null streak, so the nulls
                            // that came before the drop do not trigger a second reconnect.
                            if (await TryReconnectAsync(60).ConfigureAwait(false))
                            {
                                reconnects++;
                                consecutiveNulls = 0;
                            }
                            else
                            {
                                _logger.Log(LogLevel.Error, $"[CAM-DUMP] Reconnect failed - stopping (added={added}).");
                                // Breaking still reaches the completeness check and the rename
                                // below. Because rows remain unvisited, the file stays in place as
                                // a partial dump.
                                break;
                            }
                        }

                        // Safety net for the narrower case where the health check passes on the
                        // active client but GetEntity still starts returning null.
                        if (consecutiveNulls >= 3)
                        {
                            _logger.Log(LogLevel.Warning, $"[CAM-DUMP] {consecutiveNulls} consecutive nulls at row {i}/{total}. Reconnecting...");
                            if (await TryReconnectAsync(60).ConfigureAwait(false))
                            {
                                reconnects++;
                                consecutiveNulls = 0;
                            }
                            else
                            {
                                _logger.Log(LogLevel.Error, $"[CAM-DUMP] Reconnect failed - stopping (added={added}).");
                                break;
                            }
                        }

                        try
                        {
                            var entity = _sdk.GetEntity(guid);
                            // A null entity is not added to the done set, so that camera is tried
                            // again on the next run. Any streak of three triggers the reconnect
                            // check on the next row.
                            if (entity == null) { nulls++; consecutiveNulls++; continue; }
                            consecutiveNulls = 0;

                            var cam = entity as Lantedor.Sdk.Entities.Camera;
                            // An entity that is not a Camera counts as an error and, like a null,
                            // stays out of the done set.
                            if (cam == null) { errors++; continue; }

                            string name = SafeStr(() => cam.Name);
                            string desc = SafeStr(() => cam.Description);
                            bool isOnline = SafeBool(() => cam.IsOnline);
                            var unitGuid = SafeGuid(() => cam.Unit);
                            string lat = SafeStr(() => cam.GeographicalLocation?.Latitude.ToString());
                            string lon = SafeStr(() => cam.GeographicalLocation?.Longitude.ToString());
                            string runningState = SafeStr(() => cam.RunningState.ToString());
                            string signalState = SafeStr(() => cam.CurrentSignalState.ToString());
                            bool isBlocked = SafeBool(() => cam.IsBlocked);
                            bool isInMaint = SafeBool(() => cam.IsInMaintenance);
                            string encryption = GetSdkProperty(cam, "EncryptionType");
                            string timeZone = GetSdkProperty(cam, "TimeZone");

                            // A unit missing from the VideoUnits maps gets empty IP, MAC and name.
                            string ip = unitIp.TryGetValue(unitGuid, out var mip) ? mip : "";
                            string mac = unitMac.TryGetValue(unitGuid, out var mmac) ? mmac : "";
                            string unitNm = unitName.TryGetValue(unitGuid, out var mnm) ? mnm : "";

                            string resolution = "", frameRate = "", manufacturer = "", model = "";
                            if (camInfo.TryGetValue(guid, out var info))
                            {
                                resolution = info.Res;
                                frameRate = info.Fps;
                                manufacturer = info.Mfr;
                                model = info.Model;
                            }

                            // The row is built by hand. The guid must come first as "guid":" with
                            // no space, because the resume scan above depends on that exact form.
                            // JsonEscape output is written with no quotes around it, so it must
                            // supply its own.
                            sw.Write("{");
                            sw.Write($"\"guid\":\"{guid}\",");
                            sw.Write($"\"name\":{JsonEscape(name)},");
                            sw.Write($"\"description\":{JsonEscape(desc)},");
                            sw.Write($"\"isOnline\":{(isOnline ? "true" : "false")},");
                            sw.Write($"\"unitGuid\":\"{unitGuid}\",");
                            sw.Write($"\"unitIp\":{JsonEscape(ip)},");
                            sw.Write($"\"unitMac\":{JsonEscape(mac)},");
                            sw.Write($"\"unitName\":{JsonEscape(unitNm)},");
                            sw.Write($"\"latitude\":{JsonEscape(lat)},");
                            sw.Write($"\"longitude\":{JsonEscape(lon)},");
                            sw.Write($"\"resolution\":{JsonEscape(resolution)},");
                            sw.Write($"\"frameRate\":{JsonEscape(frameRate)},");
                            sw.Write($"\"manufacturer\":{JsonEscape(manufacturer)},");
                            sw.Write($"\"model\":{JsonEscape(model)},");
                            sw.Write($"\"runningState\":{JsonEscape(runningState)},");
                            sw.Write($"\"currentSignalState\":{JsonEscape(signalState)},");
                            sw.Write($"\"isBlocked\":{(isBlocked ? "true" : "false")},");
                            sw.Write($"\"isInMaintenance\":{(isInMaint ? "true" : "false")},");
                            sw.Write($"\"encryptionType\":{JsonEscape(encryption)},");
                            sw.Write($"\"timeZone\":{JsonEscape(timeZone)}");
                            // An explicit \n ends each record, so one object sits on each line as
                            // the line-based reader expects.
                            sw.Write("}\n");
                            sw.Flush();  // flush every row - survives crashes mid-run

                            // Adding the guid here keeps the done-set count equal to the rows in
                            // the file, which the progress messages report as the total in the
                            // file.
                            alreadyDone.Add(guid);
                            added++;

                            // Reports on every 25th new row, for example at added = 25, 50 and 75.
                            // An exception thrown by the progress callback is swallowed so the
                            // dump keeps going.
                            if (added % 25 == 0)
                            {
                                _logger.Log(LogLevel.Info, $"[CAM-DUMP] Progress: row {i}/{total}, added this run={added}, total in file={alreadyDone.Count}, nulls={nulls}, reconnects={reconnects}");
                                try { CurrentStream?.OnProgress?.Invoke(alreadyDone.Count, total, $"CamDump {alreadyDone.Count}/{total} (this run +{added})"); } catch { }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The failed row is not marked done. After a successful reconnect the
                            // loop moves on to the next row, so this camera waits for the next
                            // run.
                            errors++;
                            // Only reconnect when the exception points at a dead connection.
                            bool looksDead = (ex.Message?.Contains("not connected") ?? false) || !IsLiveNow();
                            // Errors that do not point to a dead connection just skip the row,
                            // with no reconnect attempt.
                            if (!looksDead) continue;

                            if (await TryReconnectAsync(60).ConfigureAwait(false))
                                reconnects++;
                            else
                                break;
                        }
                    }
                }
                finally
                {
                    // Closing the writer here releases the file before it is renamed below, even
                    // when the loop exits by break.
                    sw.Dispose();
                }

                // Completion example: with 100 rows, 40 skipped and 60 added, the 100 needed is
                // reached. With 2 null entities instead, only 98 is reached and the file keeps its
                // progress name.
                var elapsed = (DateTime.Now - _tCamDump).TotalMilliseconds;
                // Counts only rows of the current query found done (skipped) or written this run,
                // so guids of cameras removed since an earlier run do not count.
                bool complete = skipped + added >= total;

                // Rename finished files so file-presence-based pickers in the UI show OPEN not RESUME.
                var finalPath = progressFile;
                if (complete)
                {
                    // The timestamp uses yyyyMMdd_HHmmss, so completed dumps from different runs
                    // get distinct names and sort by time.
                    var finalName = System.IO.Path.Combine(docs, $"Cameras_dump_completed_{DateTime.Now:yyyyMMdd_HHmmss}.jsonl");
                    // If the rename fails, the result still points at the progress file, and the
                    // next run would find every guid in it already done.
                    try { System.IO.File.Move(progressFile, finalName); finalPath = finalName; }
                    catch (Exception ex) { _logger.Log(LogLevel.Warning, $"[CAM-DUMP] Rename failed: {ex.Message}"); }
                }

                var status = $"This run +{added}, skipped {skipped}, total {alreadyDone.Count}/{total}. nulls={nulls}, errors={errors}, reconnects={reconnects}, ip-mapped via VU JSONL. {(complete ? "DONE" : "PARTIAL - re-click to resume")}. Elapsed {elapsed:F0}ms.";
                _logger.Log(complete ? LogLevel.Info : LogLevel.Warning, $"[CAM-DUMP] {(complete ? "COMPLETE" : "PAUSED")}: {status}");
                // Success is true for complete and partial runs alike, including runs stopped by a
                // failed reconnect. Whether the dump finished shows only in the path and the
                // message.
                result.Success = true;
                result.Data = finalPath;
                result.Message = status;
                result.OperationType = LantedorOperationType.Query;
            }
            catch (Exception ex)
            {
                // Reached from EnsureConnected, from a null entity query, or from any other
                // unhandled throw. Data is cleared so callers get no path on failure.
                _logger.Log(LogLevel.Error, $"[CAM-DUMP] Failed: {ex.Message}");
                result.Success = false;
                result.Data = "";
                result.Message = ex.Message;
                result.Exception = ex;
                result.OperationType = LantedorOperationType.Query;
            }

            return result;
        }
    }
}
