/*
 * Reads every analog monitor from the Security Center session into the app's AnalogMonitor model,
 * in one of two ways. GetAnalogMonitorsAsync runs a configuration query without related data, then
 * resolves each returned Guid one at a time in batches of five, checking the session before each
 * batch and reconnecting if it has dropped. GetAnalogMonitorsBulkAsync asks the query to download
 * related data first, then walks the rows once and stops early after 25 null lookups in a row.
 * Both read CurrentStream once per call: Guids already in its AlreadyCollectedMonitorGuids are
 * skipped, and each new monitor and progress step is reported through its callbacks. Both turn any
 * escaping exception into a result with Success=false and an empty list instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using Lantedor.Sdk;
using Lantedor.Sdk.Queries;
using Lantedor.Sdk.Entities;
using Entity = Lantedor.Sdk.Entities.Entity;
using Camera = Lantedor.Sdk.Entities.Camera;
using AnalogMonitor = APIBridge.Metro.Models.AnalogMonitor;
using VideoUnit = Lantedor.Sdk.Entities.VideoUnit;
using APIBridge.Metro.Models;

namespace APIBridge.Metro.Services
{
    /// <summary>
    /// Lantedor Security Center SDK service wrapper that handles all SDK operations
    /// Provides abstraction layer between the UI and Lantedor SDK
    /// </summary>
    public partial class LantedorService : IDisposable
    {
        /// <summary>
        /// Retrieves all Analog Monitor entities from Security Center
        /// </summary>
        public async Task<LantedorOperationResult<List<AnalogMonitor>>> GetAnalogMonitorsAsync()
        {
            // Everything below runs inside this try, so a failure in setup, the query or the Guid
            // extraction ends in the catch at the bottom and produces a failed result.
            try
            {
                EnsureConnected();
                _logger.Log(LogLevel.Info, "Retrieving analog monitors...");

                // The `as` cast gives null if the report manager returns a different query type;
                // that case is turned into an exception just below.
                var query = _sdk.ReportManager.CreateReportQuery(Lantedor.Sdk.ReportType.Configuration)
                    as Lantedor.Sdk.Queries.EntityConfigurationQuery;

                if (query == null)
                {
                    throw new InvalidOperationException("Failed to create monitor query");
                }

                // Only analog monitors are requested, and related data is not downloaded. The
                // query runs on the thread pool through Task.Run, and ConfigureAwait(false) lets
                // the rest of the method continue off the caller's context.
                query.EntityTypeFilter.Add(EntityType.AnalogMonitor);
                // Do NOT set DownloadAllRelatedData=true here.
                var result        = await Task.Run(() => query.Query()).ConfigureAwait(false);

                if (!result.Success)
                    throw new InvalidOperationException("Monitor query failed");

                // Falls back to 0 when Data or Rows is null, so the logging below never
                // dereferences a missing table.
                int rows = result.Data?.Rows?.Count ?? 0;
                // Taken after the query has finished, so every elapsed time logged later measures
                // row processing and reconnects, not the query itself.
                var queryStartedAt = DateTime.Now;

                // ── Diagnostic: how many rows did the query actually return? ─
                _logger.Log(LogLevel.Info,
                    $"[MON-TRACE] AnalogMonitor query returned {rows} raw rows. " +
                    $"LoginManager.IsConnected immediately after query = {_sdk?.LoginManager?.IsConnected ?? false}");
                // Rows[0] would throw on an empty table, so the column list and the first-row dump
                // are logged only when there is at least one row.
                if (rows > 0)
                {
                    var firstCols = string.Join(",", result.Data.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                    _logger.Log(LogLevel.Info, $"[MON-TRACE] DataTable columns: {firstCols}");
                    var firstRow = result.Data.Rows[0];
                    var firstDump = string.Join(", ", result.Data.Columns.Cast<DataColumn>()
                        .Select(c => $"{c.ColumnName}={firstRow[c]?.ToString() ?? "<null>"}"));
                    _logger.Log(LogLevel.Info, $"[MON-TRACE] First row dump: {firstDump}");
                }

                // These counters only feed the log lines; the returned result carries just the
                // monitor list and a count in its message.
                var monitors = new List<AnalogMonitor>();
                int nullEntityCount  = 0;
                int castFailCount    = 0;
                int perRowExceptions = 0;
                int added            = 0;
                int reconnectCount   = 0;
                int reconnectFailures = 0;
                int skippedByCheckpoint = 0;

                // Cache the stream + total once before the batch loop.
                var _streamSnap   = CurrentStream;
                // The raw row count, skipped rows included, is the denominator for every progress
                // report.
                int _streamTotal  = rows;
                // An empty table is still treated as success: the batch loop never runs and an
                // empty list is returned.
                if (rows == 0)
                {
                    _logger.Log(LogLevel.Warning,
                        "[MON-TRACE] Query reported success but DataTable has 0 rows.");
                }

                // All Guids are copied out before any entity lookup, so a reconnect can resume
                // from the same list. A cell that is not a Guid throws here, outside the per-row
                // handler, and fails the whole call.
                var rowList = result.Data.Rows.Cast<DataRow>()
                    .Select(r => (Guid)r["Guid"])
                    .ToList();

                // Steps five Guids at a time; with 12 rows the batches cover indexes 0-4, 5-9 and
                // 10-11, and progress is reported as 5, 10 and 12.
                for (int batchStart = 0; batchStart < rowList.Count; batchStart += 5)
                {
                    // Ensure the session is alive before each batch. If it died,
                    // reconnect and resume. To avoid re-doing the heavy cross-reference
                    // query, we just continue with the same Guid list.
                    if (!IsLiveNow())
                    {
                        // Measured from queryStartedAt, so this is the time spent on processing
                        // since the query returned.
                        var elapsedMs = (DateTime.Now - queryStartedAt).TotalMilliseconds;
                        _logger.Log(LogLevel.Warning,
                            $"[MON-TRACE] Session dead before batch starting at row {batchStart + 1}/{rowList.Count} " +
                            $"(after {elapsedMs:F0}ms). Attempting reconnect...");
                        // On success the batch goes ahead with the same Guid list; rows handled
                        // before the drop are not fetched again.
                        var ok = await TryReconnectAsync(60);
                        if (ok) reconnectCount++;
                        else
                        {
                            reconnectFailures++;
                            _logger.Log(LogLevel.Error,
                                $"[MON-TRACE] Reconnect failed - aborting at row {batchStart + 1}/{rowList.Count}. " +
                                $"Returning {added} monitors collected so far.");
                            // Leaves the batch loop, so the method still returns Success=true with
                            // the monitors gathered so far.
                            break;
                        }
                    }

                    // Clamps the last batch to the list end, for example batchStart 10 with 12
                    // rows gives batchEnd 12.
                    int batchEnd = Math.Min(batchStart + 5, rowList.Count);
                    for (int i = batchStart; i < batchEnd; i++)
                    {
                        // A Guid found in the stream's checkpoint set is counted and skipped,
                        // which lets a resumed run avoid re-reporting monitors it already
                        // collected.
                        Guid guid = rowList[i];

                        // Streaming: checkpoint enables resume after abort
                        if (_streamSnap != null && _streamSnap.AlreadyCollectedMonitorGuids.Contains(guid))
                        {
                            skippedByCheckpoint++;
                            continue;
                        }

                        // The per-row try keeps one failing entity from stopping the rest of the
                        // batch; the failure is counted and logged in the catch below.
                        try
                        {
                            var entity = _sdk.GetEntity(guid);
                            if (entity == null)
                            {
                                nullEntityCount++;
                                // Only the first three null lookups are logged, which keeps the
                                // log short when many entities are missing.
                                if (nullEntityCount <= 3)
                                    _logger.Log(LogLevel.Warning,
                                        $"[MON-TRACE] Row {i + 1}/{rowList.Count}: GetEntity returned null for Guid={guid} (connected={IsLiveNow()})");
                                continue;
                            }

                            // An entity of another type is counted as a cast failure and skipped,
                            // not mapped.
                            var monitor = entity as Lantedor.Sdk.Entities.AnalogMonitor;
                            if (monitor == null)
                            {
                                castFailCount++;
                                _logger.Log(LogLevel.Warning,
                                    $"[MON-TRACE] Entity {guid} is type {entity.GetType().FullName}, not AnalogMonitor - cast failed");
                                continue;
                            }

                            // A failed or absent unit lookup leaves videoUnit null; the mapping
                            // below then falls back to empty strings and port 5500.
                            VideoUnit? videoUnit = null;
                            try
                            {
                                // Guid.Empty means the monitor has no unit, so no lookup is made.
                                videoUnit = monitor.Unit != Guid.Empty
                                    ? _sdk.GetEntity(monitor.Unit) as VideoUnit
                                    : null;
                            }
                            catch (Exception ve)
                            {
                                _logger.Log(LogLevel.Warning, $"[MON-TRACE] VideoUnit lookup threw for monitor {monitor.Name}: {ve.Message}");
                            }

                            // The connected entity is kept only if it is a Camera; any other type
                            // leaves ConnectedCameraName empty.
                            Camera? ex = null;
                            try
                            {
                                ex = monitor.ConnectedEntity != Guid.Empty
                                    ? _sdk.GetEntity(monitor.ConnectedEntity) as Camera
                                    : null;
                            }
                            catch (Exception ce)
                            {
                                _logger.Log(LogLevel.Warning, $"[MON-TRACE] ConnectedEntity lookup threw for monitor {monitor.Name}: {ce.Message}");
                            }

                            // These values are read by name through GetSdkProperty; the two Guid
                            // ones pass through ToNullableGuid and the alarm instance through
                            // int.TryParse below.
                            var groupProp    = GetSdkProperty(monitor, "MonitorGroup");
                            var alarmIdProp  = GetSdkProperty(monitor, "ConnectedAlarm", "ConnectedAlarmId", "ConnectedAlarmGuid");
                            var connAlmInstr = GetSdkProperty(monitor, "ConnectedAlarmInstance");

                            // Guid.Empty references become null Guids, and an alarm instance that
                            // does not parse becomes 0, so "3" maps to 3 and an empty string to 0.
                            var monitorInfo = new AnalogMonitor
                            {
                                Guid        = monitor.Guid,
                                Name        = monitor.Name,
                                Description = monitor.Description,
                                IsOnline    = monitor.IsOnline,

                                // VideoUnit context — use null-safe navigation so a cold cache
                                // (where videoUnit might be null if related data wasn't downloaded)
                                // doesn't abort processing of the whole batch.
                                VideoUnitName        = videoUnit?.Name ?? "",
                                VideoUnitIpAddress   = videoUnit?.IPAddress ?? "",
                                VideoUnitMacAddress  = videoUnit?.MacAddress?.ToString() ?? "",
                                VideoUnitCommandPort = videoUnit?.CommandPort ?? 5500,

                                // Connected camera (null-safe)
                                ConnectedCameraName = ex?.Name ?? "",

                                // Network settings
                                UdpPort = monitor.UdpPort,
                                ConnectedEntityGuid = monitor.ConnectedEntity != Guid.Empty
                                    ? monitor.ConnectedEntity : null,
                                VideoUnitGuid = monitor.Unit != Guid.Empty ? monitor.Unit : null,

                                // Metadata
                                RunningState     = SafeStr(() => monitor.RunningState.ToString()),
                                StreamConnectionType = SafeStr(() => monitor.StreamConnectionType.ToString()),
                                SupportedConnectionTypes = GetSdkProperty(monitor, "SupportedConnectionTypes"),
                                StarveMode        = GetSdkProperty(monitor, "StarveMode"),
                                MonitorGroupGuid  = ToNullableGuid(groupProp),
                                ConnectedAlarmId  = ToNullableGuid(alarmIdProp),
                                ConnectedAlarmInstance = int.TryParse(connAlmInstr, out var alarmInstance) ? alarmInstance : 0,
                                ConnectedAlarmState = GetSdkProperty(monitor, "ConnectedAlarmState"),
                                LogicalId         = SafeStr(() => monitor.LogicalId.ToString())
                            };

                            // added mirrors monitors.Count and is used in the batch and summary
                            // logs.
                            monitors.Add(monitorInfo);
                            added++;

                            // A throwing subscriber is logged and ignored; the monitor stays in
                            // the returned list.
                            if (_streamSnap?.OnMonitorCollected != null)
                            {
                                try { _streamSnap.OnMonitorCollected(monitorInfo); }
                                catch (Exception cbEx) { _logger.Log(LogLevel.Warning, $"[MON-TRACE] Stream callback threw for {monitorInfo.Name}: {cbEx.Message}"); }
                            }
                        }
                        catch (Exception rowEx)
                        {
                            // The row's monitor is not added, but the batch continues with the
                            // next Guid.
                            perRowExceptions++;
                            _logger.Log(LogLevel.Error,
                                $"[MON-TRACE] Exception processing row {i + 1} Guid={guid}: {rowEx.GetType().Name}: {rowEx.Message}");
                        }
                    }  // end inner for
                        // Logged after every batch; the batch number is batchStart / 5 + 1, so
                        // batchStart 10 is batch 3.
                        _logger.Log(LogLevel.Info,
                            $"[MON-TRACE] Batch {batchStart / 5 + 1} done: rows {batchStart + 1}-{batchEnd}, " +
                            $"added so far={added}, loginMgr={_sdk?.LoginManager?.IsConnected ?? false}, _isConnected={_isConnected}");

                        // Streaming: notify live-update subscribers after each chunk
                        try { _streamSnap?.OnProgress?.Invoke(batchEnd, _streamTotal, $"AnalogMonitor {batchEnd}/{_streamTotal} (added={added})"); }
                        catch { }

                    } // end batch for-loop

                // Checked once more so the summary shows whether the session survived the whole
                // pass.
                bool connectedAtEnd = IsLiveNow();
                var elapsed = (DateTime.Now - queryStartedAt).TotalMilliseconds;
                _logger.Log(LogLevel.Info,
                    $"[MON-TRACE] Result: raw={rows}, added={added}, nullEntity={nullEntityCount}, " +
                    $"castFail={castFailCount}, perRowExceptions={perRowExceptions}, " +
                    $"reconnects={reconnectCount}, reconnectFailures={reconnectFailures}, " +
                    $"connectedAtEnd={connectedAtEnd}, elapsed={elapsed:F0}ms");

                // Returned as success even when a failed reconnect cut the loop short; the count
                // in Message is the only sign of a partial list.
                return new LantedorOperationResult<List<AnalogMonitor>>
                {
                    Success = true,
                    Data = monitors,
                    Message = $"Retrieved {monitors.Count} monitors",
                    OperationType = LantedorOperationType.Query
                };


            }
            catch (Exception ex)
            {
                // The exception message is both logged and returned in Message, and the exception
                // is also passed to SentryReport.
                string message = $"Error retrieving monitors: {ex.Message}";
                _logger.Log(LogLevel.Error, message);
                SentryReport.Capture(ex);

                // Data is an empty list rather than null, so callers can iterate it without a null
                // check.
                return new LantedorOperationResult<List<AnalogMonitor>>
                {
                    Success = false,
                    Data = new List<AnalogMonitor>(),
                    Message = message,
                    Exception = ex,
                    OperationType = LantedorOperationType.Query
                };
            }
        }

        /// <summary>
        /// Bulk pre-fetch AnalogMonitors with DownloadAllRelatedData=true. Populates the
        /// engine cache so subsequent GetEntity() calls return cached data.
        /// On success returns the same list shape as GetAnalogMonitorsAsync.
        /// On failure returns Success=false so the caller can fall back to the per-row pass.
        /// </summary>
        public async Task<LantedorOperationResult<List<AnalogMonitor>>> GetAnalogMonitorsBulkAsync()
        {
            // Any exception escaping the row loop's handler, including one from setup or the
            // query, lands in the outer catch and yields Success=false.
            try
            {
                EnsureConnected();
                _logger.Log(LogLevel.Info, "[BULK-MON] Starting bulk AnalogMonitor pre-fetch (DownloadAllRelatedData=true)");

                var query = _sdk.ReportManager.CreateReportQuery(Lantedor.Sdk.ReportType.Configuration)
                    as Lantedor.Sdk.Queries.EntityConfigurationQuery;
                if (query == null)
                    throw new InvalidOperationException("Failed to create monitor query");

                query.EntityTypeFilter.Add(EntityType.AnalogMonitor);
                // Related data is downloaded with the query, and StrictResults is set as well,
                // unlike the per-row method.
                query.DownloadAllRelatedData = true;
                query.StrictResults = true;

                // Start time taken before the query, so queryMs covers the query and download
                // while totalMs later covers the whole method.
                var sw = DateTime.Now;
                var result = await Task.Run(() => query.Query()).ConfigureAwait(false);
                var queryMs = (DateTime.Now - sw).TotalMilliseconds;

                // The row count is computed and logged before Success is checked, so a failed
                // query still logs its row count.
                int rows = result.Data?.Rows?.Count ?? 0;
                _logger.Log(LogLevel.Info,
                    $"[BULK-MON] Query+download complete: {rows} rows in {queryMs:F0}ms. Engine cache populated.");

                if (!result.Success)
                    throw new InvalidOperationException("Monitor query failed");

                var monitors = new List<AnalogMonitor>();
                // Each row ends in one of these counters or is added; the abort message later sums
                // them to report its position.
                int added = 0, skippedByCheckpoint = 0, nullEntity = 0, errors = 0, permissionDenied = 0;
                // Counts null lookups since the last real entity; a permission error also resets
                // it.
                int consecutiveNulls = 0;
                bool aborted = false;
                // Read once, so callbacks and the checkpoint set stay the same for the whole pass.
                var _streamSnap = CurrentStream;

                // Unlike GetAnalogMonitorsAsync, this loop neither checks the session nor
                // reconnects; the null-streak guard is its only early stop.
                foreach (DataRow row in result.Data.Rows)
                {
                    // ── Cascade guard: null-entity drop detector ───────────────
                    // Many consecutive null GetEntity results end the bulk pass.
                    if (consecutiveNulls >= 25)
                    {
                        // Checked at the top of the next row, so the pass stops only if another
                        // row follows the 25th null; if the last 25 rows are all null, aborted
                        // stays false.
                        aborted = true;
                        break;
                    }
                    try
                    {
                        // Here the Guid cast is inside the per-row try, so a bad cell counts as a
                        // row error instead of failing the call.
                        var guid = (Guid)row["Guid"];

                        if (_streamSnap != null && _streamSnap.AlreadyCollectedMonitorGuids.Contains(guid))
                        {
                            skippedByCheckpoint++;
                            continue;
                        }

                        // The `as` cast folds both missing entities and entities of other types
                        // into the null count and the streak.
                        var entity = _sdk.GetEntity(guid) as Lantedor.Sdk.Entities.AnalogMonitor;
                        if (entity == null)
                        {
                            nullEntity++;
                            consecutiveNulls++;
                            continue;
                        }
                        // Got a real entity → reset the drop streak.
                        consecutiveNulls = 0;

                        VideoUnit? videoUnit = null;
                        // Lookup failures are ignored silently here, leaving videoUnit null and
                        // the defaults below in place.
                        try { if (entity.Unit != Guid.Empty) videoUnit = _sdk.GetEntity(entity.Unit) as VideoUnit; }
                        catch { }

                        Camera? connectedEntity = null;
                        try { if (entity.ConnectedEntity != Guid.Empty) connectedEntity = _sdk.GetEntity(entity.ConnectedEntity) as Camera; }
                        catch { }

                        // Fewer fields are mapped than in the per-row method; the group, alarm,
                        // state and connection-type fields keep the model's defaults.
                        var monitorInfo = new AnalogMonitor
                        {
                            Guid        = entity.Guid,
                            Name        = entity.Name,
                            Description = entity.Description,
                            IsOnline    = entity.IsOnline,

                            VideoUnitName        = videoUnit?.Name ?? "",
                            VideoUnitIpAddress   = videoUnit?.IPAddress ?? "",
                            VideoUnitMacAddress  = videoUnit?.MacAddress?.ToString() ?? "",
                            VideoUnitCommandPort = videoUnit?.CommandPort ?? 5500,

                            ConnectedCameraName = connectedEntity?.Name ?? "",

                            UdpPort = entity.UdpPort,
                            ConnectedEntityGuid = entity.ConnectedEntity != Guid.Empty ? entity.ConnectedEntity : null,
                            VideoUnitGuid       = entity.Unit != Guid.Empty ? entity.Unit : null,

                            LogicalId = SafeStr(() => entity.LogicalId.ToString())
                        };

                        monitors.Add(monitorInfo);
                        added++;

                        // A throwing subscriber is ignored without logging.
                        try { _streamSnap?.OnMonitorCollected?.Invoke(monitorInfo); } catch { }

                        // Progress fires on every 100th added monitor; with 250 added, reports go
                        // out at 100 and 200 only, and the total is the raw row count including
                        // skipped rows.
                        if (added % 100 == 0)
                        {
                            try { _streamSnap?.OnProgress?.Invoke(added, rows, $"Bulk {added}/{rows}"); } catch { }
                            _logger.Log(LogLevel.Info, $"[BULK-MON] Progress: {added}/{rows} processed");
                        }
                    }
                    catch (Exception rowEx)
                    {
                        // Permission errors per-monitor (user lacks AnalogMonitorPropertiesView for specific ones)
                        if (rowEx.Message != null && (
                               rowEx.Message.IndexOf("privilege", StringComparison.OrdinalIgnoreCase) >= 0 ||
                               rowEx.Message.IndexOf("sufficient", StringComparison.OrdinalIgnoreCase) >= 0 ||
                               rowEx.Message.IndexOf("not authorized", StringComparison.OrdinalIgnoreCase) >= 0))
                        {
                            // Detected only by words in the exception message; such rows are
                            // counted apart and reset the null streak, so they never trigger the
                            // abort.
                            permissionDenied++;
                            if (permissionDenied <= 3)
                                _logger.Log(LogLevel.Warning, $"[BULK-MON] Permission denied for one monitor (SDK user lacks 'View analog monitor properties'). Counting and continuing.");
                            // Don't abort - this is per-row, not a session wedge.
                            consecutiveNulls = 0;
                        }
                        else
                        {
                            // Other errors are counted, with only the first three logged, and
                            // leave the null streak unchanged.
                            errors++;
                            if (errors <= 3) _logger.Log(LogLevel.Warning, $"[BULK-MON] Row error: {rowEx.Message}");
                        }
                    }
                }

                // Uses the same start time as queryMs, so this includes the query plus all row
                // processing.
                var totalMs = (DateTime.Now - sw).TotalMilliseconds;
                // The abort position adds added, null, error and permission-denied counts, so rows
                // skipped by checkpoint are not counted in it.
                _logger.Log(LogLevel.Info,
                    $"[BULK-MON] DONE: added={added}, skipped={skippedByCheckpoint}, nullEntity={nullEntity}, privDenied={permissionDenied}, errors={errors}, total={totalMs:F0}ms" +
                    $"{(aborted ? $" — ABORTED on null cascade at row {added + nullEntity + errors + permissionDenied}/{rows}" : "")}");

                // Logged once with the count and the current user name rather than once per row.
                if (permissionDenied > 0)
                    _logger.Log(LogLevel.Warning, $"[BULK-MON] {permissionDenied} monitor(s) skipped due to insufficient SDK user privileges. Have a Security Center admin grant 'View analog monitor properties' to user {_currentUsername}.");

                // An abort on the null streak still returns Success=true; it shows only in
                // Message, together with any permission-denied count.
                return new LantedorOperationResult<List<AnalogMonitor>>
                {
                    Success = true,
                    Data = monitors,
                    Message = $"Bulk: {monitors.Count} monitors in {totalMs:F0}ms" + (permissionDenied > 0 ? $" ({permissionDenied} permission-denied)" : "") + (aborted ? " — aborted on null cascade" : ""),
                    OperationType = LantedorOperationType.Query
                };
            }
            catch (Exception ex)
            {
                // Success=false here signals that the bulk pass failed as a whole, with an empty
                // list in Data.
                _logger.Log(LogLevel.Error, $"[BULK-MON] Failed: {ex.Message}");
                SentryReport.Capture(ex);
                return new LantedorOperationResult<List<AnalogMonitor>>
                {
                    Success = false,
                    Data = new List<AnalogMonitor>(),
                    Message = $"Bulk monitor fetch failed: {ex.Message}",
                    Exception = ex,
                    OperationType = LantedorOperationType.Query
                };
            }
        }
    }
}
