/*
 * Writes the configuration of every analog monitor returned by an entity-configuration query to a
 * JSON-lines file in the user's Personal folder, one object per monitor, and can resume a run that
 * stopped early. At start it scans the existing progress file for written "guid" values and skips
 * those rows, so new lines are only appended. Before each entity fetch it checks the session and
 * reconnects when the session is lost, after three null fetches in a row, or after an exception
 * that looks like a lost connection. A failed reconnect ends the loop early. When every current
 * row is either skipped or written, the progress file is renamed with a timestamp and that path is
 * returned.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Sdk;
using Lantedor.Sdk.Entities;
using Lantedor.Sdk.Queries;
using APIBridge.Metro.Models;
using AnalogMonitor = Lantedor.Sdk.Entities.AnalogMonitor;

namespace APIBridge.Metro.Services
{
    public partial class LantedorService : IDisposable
    {

        #region Monitor Dump First Slice

        /// <summary>
        /// Success=true with the file path is returned whenever the loop ends, including an early
        /// stop. Success=false with empty Data is returned only when an exception reaches the outer
        /// catch.
        /// </summary>
        public async Task<LantedorOperationResult<string>> DumpAnalogMonitorsAllAsync()
        {
            var sw = DateTime.Now;
            try
            {
                EnsureConnected();

                // The progress file name is fixed, so each run finds the file the previous run
                // left and resumes from it.
                var documents = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                var outputPath = Path.Combine(documents, "AnalogMonitors_dump_progress.jsonl");

                // Holds the GUIDs already in the file and grows as rows are written; its Count is
                // the "total in file" figure in the logs and summary.
                var doneGuids = new HashSet<Guid>();
                if (File.Exists(outputPath))
                {
                    try
                    {
                        // This is a plain text scan, not a JSON parse, so it only recognises lines
                        // written in the exact format produced below.
                        foreach (var line in File.ReadAllLines(outputPath))
                        {
                            if (string.IsNullOrWhiteSpace(line))
                                continue;

                            var guidStart = line.IndexOf("\"guid\":\"", StringComparison.Ordinal);
                            if (guidStart < 0)
                                continue;

                            // 8 is the length of the marker "guid":" so the index moves to the
                            // first character of the value; for a line starting {"guid":"… the
                            // marker is at 1 and the value starts at 9.
                            guidStart += 8;
                            var guidEnd = line.IndexOf('"', guidStart);
                            // A line with no closing quote or an unparsable GUID is skipped
                            // silently rather than treated as an error.
                            if (guidEnd >= 0 && Guid.TryParse(line.Substring(guidStart, guidEnd - guidStart), out var doneGuid))
                                doneGuids.Add(doneGuid);
                        }

                        _logger.Log(LogLevel.Info, $"[MON-DUMP] Resume: {doneGuids.Count} guids already in {outputPath}");
                    }
                    catch (Exception ex)
                    {
                        // GUIDs collected before the read failed stay in the set.
                        _logger.Log(LogLevel.Warning, $"[MON-DUMP] Could not parse existing progress: {ex.Message} (starting fresh)");
                    }
                }

                _logger.Log(LogLevel.Info, $"[MON-DUMP] Starting AnalogMonitor dump -> {outputPath} (already done: {doneGuids.Count})");

                // The as-cast gives null for any other query class; that case becomes an exception
                // handled by the outer catch.
                var query = _sdk.ReportManager.CreateReportQuery(ReportType.EntityConfiguration)
                    as EntityConfigurationQuery;

                if (query == null)
                    throw new InvalidOperationException("Failed to create query");

                query.EntityTypeFilter.Add(EntityType.AnalogMonitor, Array.Empty<byte>());

                // The blocking query runs on a thread-pool thread, and ConfigureAwait(false) lets
                // the rest of the method, including the file writes, continue without the caller's
                // context.
                var queryResult = await Task.Run(() => query.Query()).ConfigureAwait(false);

                // A null Data or Rows counts as 0 rows. The "To process" figure can be off, or
                // even negative, when the file holds GUIDs the query no longer returns: 100 rows
                // with 110 done logs -10.
                var rows = queryResult.Data?.Rows?.Count ?? 0;
                _logger.Log(LogLevel.Info, $"[MON-DUMP] Query returned {rows} rows in {(DateTime.Now - sw).TotalMilliseconds:F0}ms. Already done: {doneGuids.Count}. To process: {rows - doneGuids.Count}.");

                // A failed query throws and is reported with Success=false; an empty one returns
                // Success=true with the progress path as Data.
                if (!queryResult.Success)
                    throw new InvalidOperationException("Configuration query failed");

                if (rows == 0)
                {
                    return new LantedorOperationResult<string>
                    {
                        Success = true,
                        Data = outputPath,
                        Message = "Query returned 0 rows.",
                        OperationType = LantedorOperationType.Query
                    };
                }

                // exceptionCount also counts rows with an unreadable Guid and entities that are
                // not analog monitors. consecutiveNulls drives the forced reconnect below.
                int wrote = 0;
                int skipped = 0;
                int nullEntity = 0;
                int exceptionCount = 0;
                int reconnectCount = 0;
                int consecutiveNulls = 0;

                // Append mode keeps lines from earlier runs. The using block closes the file
                // before the rename is attempted.
                using (var writer = new StreamWriter(outputPath, append: true))
                {
                    int i = 0;
                    foreach (DataRow row in queryResult.Data.Rows)
                    {
                        i++;

                        Guid guid;
                        // A missing column, DBNull or non-Guid value makes the cast throw; the row
                        // is counted as an error and skipped without a log line.
                        try { guid = (Guid)row["Guid"]; }
                        catch
                        {
                            exceptionCount++;
                            continue;
                        }

                        // This check comes before any session check or fetch, so resumed rows cost
                        // no SDK calls.
                        if (doneGuids.Contains(guid))
                        {
                            skipped++;
                            continue;
                        }

                        // A successful reconnect clears consecutiveNulls, so nulls from before the
                        // reconnect cannot force a second one.
                        if (!IsLiveNow())
                        {
                            _logger.Log(LogLevel.Warning,
                                $"[MON-DUMP] Session lost at row {i}/{rows} (added={wrote}, skipped={skipped}). Reconnecting...");
                            if (await TryReconnectAsync(60))
                            {
                                reconnectCount++;
                                consecutiveNulls = 0;
                            }
                            else
                            {
                                _logger.Log(LogLevel.Error, $"[MON-DUMP] Reconnect failed at row {i}/{rows}. Stopping. Re-click button to resume.");
                                break;
                            }
                        }

                        // Example: nulls at rows 10, 11 and 12 make row 13 reconnect before its
                        // fetch. Any non-null entity resets the count.
                        if (consecutiveNulls >= 3)
                        {
                            _logger.Log(LogLevel.Warning,
                                $"[MON-DUMP] {consecutiveNulls} consecutive nulls at row {i}/{rows}. Reconnecting...");
                            if (await TryReconnectAsync(60))
                            {
                                reconnectCount++;
                                consecutiveNulls = 0;
                            }
                            else
                            {
                                _logger.Log(LogLevel.Error, $"[MON-DUMP] Reconnect failed. Stopping (added={wrote}, skipped={skipped}).");
                                break;
                            }
                        }

                        try
                        {
                            var entity = _sdk.GetEntity(guid);
                            if (entity == null)
                            {
                                // A null entity is neither written nor added to doneGuids, so a
                                // later run tries it again.
                                nullEntity++;
                                consecutiveNulls++;
                                continue;
                            }

                            consecutiveNulls = 0;

                            if (!(entity is AnalogMonitor monitor))
                            {
                                exceptionCount++;
                                continue;
                            }

                            // Every value is read before anything is written, so an exception
                            // while reading leaves no partial line in the file.
                            var name = SafeStr(() => monitor.Name);
                            var desc = SafeStr(() => monitor.Description);
                            var isOnline = SafeBool(() => monitor.IsOnline);
                            var udpPort = SafeInt(() => monitor.UdpPort);
                            var unitGuid = SafeGuid(() => monitor.Unit);
                            var connectedEntity = SafeGuid(() => monitor.ConnectedEntity);
                            var runningState = SafeStr(() => monitor.RunningState.ToString());
                            var streamType = SafeStr(() => monitor.StreamConnectionType.ToString());
                            var supportedConnectionTypes = GetSdkProperty(monitor, "SupportedConnectionTypes");
                            var starveMode = GetSdkProperty(monitor, "StarveMode");
                            var monitorGroup = SafeGuid(() => monitor.MonitorGroup);

                            // Three property names are tried; if none yields a GUID, Guid.Empty is
                            // written.
                            var connectedAlarm =
                                ToNullableGuid(GetSdkProperty(monitor,
                                    "ConnectedAlarm",
                                    "ConnectedAlarmId",
                                    "ConnectedAlarmGuid"))
                                ?? Guid.Empty;

                            // A missing or non-numeric value is written as 0.
                            var connectedAlarmInstance =
                                int.TryParse(
                                    GetSdkProperty(monitor, "ConnectedAlarmInstance"),
                                    out var alarmInstance)
                                    ? alarmInstance
                                    : 0;

                            var connectedAlarmState =
                                GetSdkProperty(monitor, "ConnectedAlarmState");

                            // The line is built by hand. GUIDs and numbers are written without
                            // escaping, and JsonEscape's result is written with no quotes added
                            // around it. The "guid":"value" spelling must stay exactly as it is,
                            // because the resume scan searches for it.
                            writer.Write("{");
                            writer.Write($"\"guid\":\"{guid}\",");
                            writer.Write($"\"name\":{JsonEscape(name)},");
                            writer.Write($"\"description\":{JsonEscape(desc)},");
                            writer.Write($"\"isOnline\":{(isOnline ? "true" : "false")},");
                            writer.Write($"\"udpPort\":{udpPort},");
                            writer.Write($"\"unitGuid\":\"{unitGuid}\",");
                            writer.Write($"\"connectedEntity\":\"{connectedEntity}\",");
                            writer.Write($"\"runningState\":{JsonEscape(runningState)},");
                            writer.Write($"\"streamConnectionType\":{JsonEscape(streamType)},");
                            writer.Write($"\"supportedConnectionTypes\":{JsonEscape(supportedConnectionTypes)},");
                            writer.Write($"\"starveMode\":{JsonEscape(starveMode)},");
                            writer.Write($"\"monitorGroup\":\"{monitorGroup}\",");
                            writer.Write($"\"connectedAlarm\":\"{connectedAlarm}\",");
                            writer.Write($"\"connectedAlarmInstance\":{connectedAlarmInstance},");
                            writer.Write($"\"connectedAlarmState\":{JsonEscape(connectedAlarmState)}");
                            writer.Write("}\n");
                            // Flushing every line puts each finished row in the file before the
                            // next row starts, so a stop loses little.
                            writer.Flush();

                            // The GUID is added only after its line is written, so a row that
                            // failed is retried on the next run.
                            doneGuids.Add(guid);
                            wrote++;

                            // Only written rows count toward this: wrote=25, 50 and so on log and
                            // report, while skipped rows never do.
                            if (wrote % 25 == 0)
                            {
                                _logger.Log(LogLevel.Info, $"[MON-DUMP] Progress: row {i}/{rows}, added this run={wrote}, skipped={skipped} (resume), total in file={doneGuids.Count}, nulls={nullEntity}, reconnects={reconnectCount}");
                                try
                                {
                                    // An exception from the progress callback is swallowed so it
                                    // cannot end the dump.
                                    CurrentStream?.OnProgress?.Invoke(doneGuids.Count, rows, $"MonDump {doneGuids.Count}/{rows} (this run +{wrote})");
                                }
                                catch
                                {
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The failing row is not added to doneGuids. Exceptions that do not
                            // look like a dead session are only counted, and the loop moves on.
                            exceptionCount++;

                            // IMMEDIATE RECONNECT ON DEAD SESSION EXCEPTION
                            if (ex.Message?.Contains("not connected") == true || !IsLiveNow())
                            {
                                _logger.Log(LogLevel.Warning,
                                    $"[MON-DUMP] Exception at row {i}/{rows}: {ex.Message}. Reconnecting...");
                                if (await TryReconnectAsync(60))
                                {
                                    reconnectCount++;
                                }
                                else
                                {
                                    _logger.Log(LogLevel.Error, $"[MON-DUMP] Reconnect failed - stopping (added={wrote}).");
                                    break;
                                }
                            }
                        }
                    }
                }

                // This covers the query and the loop, since sw was taken before both.
                var elapsed = (DateTime.Now - sw).TotalMilliseconds;
                // Counts only rows of the current query found done (skipped) or written this run,
                // so GUIDs of monitors removed since an earlier run do not count.
                var complete = skipped + wrote >= rows;
                // Example: 100 rows with 60 skipped and 40 written is complete. With 3 null
                // fetches instead it reaches 97, stays partial, and a rerun retries those 3.
                var resultPath = outputPath;

                if (complete)
                {
                    // Renaming leaves no progress file behind, so the next run starts from
                    // scratch. If the move fails, the progress file stays, and a later run skips
                    // every row and tries the rename again.
                    var completedPath = Path.Combine(documents, $"AnalogMonitors_dump_completed_{DateTime.Now:yyyyMMdd_HHmmss}.jsonl");
                    try
                    {
                        File.Move(outputPath, completedPath);
                        resultPath = completedPath;
                    }
                    catch (Exception ex)
                    {
                        _logger.Log(LogLevel.Warning, $"[MON-DUMP] Could not rename progress to completed: {ex.Message}");
                    }
                }

                // The summary is both logged and returned as the result Message.
                var summary = $"This run +{wrote}, skipped {skipped} (resume), total in file {doneGuids.Count}/{rows}. nulls={nullEntity}, errors={exceptionCount}, reconnects={reconnectCount}. {(complete ? "DONE" : "PARTIAL - re-click to resume")}. Elapsed {elapsed:F0}ms.";
                _logger.Log(complete ? LogLevel.Success : LogLevel.Info, $"[MON-DUMP] {(complete ? "COMPLETE" : "PAUSED")}: {summary}");

                return new LantedorOperationResult<string>
                {
                    Success = true,
                    Data = resultPath,
                    Message = summary,
                    OperationType = LantedorOperationType.Query
                };
            }
            catch (Exception ex)
            {
                // Failures from EnsureConnected, query creation, a failed query, or opening the
                // writer all end here.
                _logger.Log(LogLevel.Error, $"[MON-DUMP] Failed: {ex.Message}");

                return new LantedorOperationResult<string>
                {
                    Success = false,
                    Data = "",
                    Message = ex.Message,
                    Exception = ex,
                    OperationType = LantedorOperationType.Query
                };
            }
        }
        #endregion
    }
}
