/*
 * Fills in blank stream metadata in the newest completed camera dump by querying the camera
 * configuration report one camera at a time. The method picks the most recently written
 * Cameras_dump_completed_*.jsonl in the user's personal folder and keeps its non-blank lines in
 * memory. It records the row index and guid of each line with an empty resolution, frame rate,
 * manufacturer or model. Each of those cameras is queried in turn, with a reconnect when the
 * session drops, when a query fails with a connection error, or after five empty results in a row.
 * Patched rows replace their originals, and the list is written back through a temporary file.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Sdk;
using Lantedor.Sdk.Entities;
using Lantedor.Sdk.Queries;
using Path = System.IO.Path;
using File = System.IO.File;
using Directory = System.IO.Directory;
using EntityType = Lantedor.Sdk.EntityType;
using APIBridge.Metro.Models;

namespace APIBridge.Metro.Services
{
    /// <summary>
    /// Service for interacting with Lantedor Security Center API
    /// </summary>
    public partial class LantedorService : IDisposable
    {
#region public async Task<LantedorOperationResult<string>> FillMissingCameraDetailsAsync()
        public async Task<LantedorOperationResult<string>> FillMissingCameraDetailsAsync()
{
    DateTime startTime = DateTime.Now;
    try
    {
        // This runs before any file work, and anything it throws is turned into a failed result by
        // the outer catch.
        EnsureConnected();

        // 1. Find the latest COMPLETED dump. If
        //    Cameras_dump_completed_*.jsonl is not found, stop.
        string docs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        string? latest = null;
        DateTime latestTime = DateTime.MinValue;
        // The newest file is chosen by last write time, not by the timestamp in its name. Because
        // the comparison is strict, a tie keeps the file found first.
        foreach (var f in Directory.GetFiles(docs, "Cameras_dump_completed_*.jsonl"))
        {
            DateTime wt = File.GetLastWriteTime(f);
            if (wt > latestTime) { latestTime = wt; latest = f; }
        }

        if (latest == null)
        {
            return new LantedorOperationResult<string>
            {
                Success = false,
                Data = "",
                Message = "No Cameras_dump_completed_*.jsonl found - run the camera dump first.",
                OperationType = LantedorOperationType.Query
            };
        }

        _logger.Log(LogLevel.Info, $"[CAM-FILL] Using {Path.GetFileName(latest)}");

        // 2. Load file into memory, find cameras with blank metadata,
        //    and keep their row position so we can patch in place.
        var lines = File.ReadAllLines(latest);
        // Whitespace-only lines are dropped here, so the stored positions index this filtered
        // list, and the rewritten file no longer contains those lines.
        var rows = lines.Where(l => !string.IsNullOrWhiteSpace(l)).ToList();
        _logger.Log(LogLevel.Info, $"[CAM-FILL] Loaded {rows.Count} camera rows");

        var blankPositions = new List<(int pos, Guid guid)>();
        for (int i = 0; i < rows.Count; i++)
        {
            var ln = rows[i];
            // These are plain substring checks, so they only match the compact form "key":"" with
            // no spaces. A row counts as blank if any one of the four fields is empty.
            bool blank = ln.Contains("\"resolution\":\"\"")
                      || ln.Contains("\"frameRate\":\"\"")
                      || ln.Contains("\"manufacturer\":\"\"")
                      || ln.Contains("\"model\":\"\"");
            if (!blank) continue;

            int idx = ln.IndexOf("\"guid\":\"", StringComparison.Ordinal);
            if (idx < 0) continue;
            // The offset 8 is the length of the "guid":" marker. For example, if the marker starts
            // at index 1, the guid text starts at 9 and runs to the next quote. Rows without a
            // parsable guid are skipped silently.
            int start = idx + 8;
            int end = ln.IndexOf('"', start);
            if (end < 0) continue;

            if (Guid.TryParse(ln.Substring(start, end - start), out var g))
                blankPositions.Add((i, g));
        }

        _logger.Log(LogLevel.Info, $"[CAM-FILL] {blankPositions.Count} cameras need stream metadata");

        if (blankPositions.Count == 0)
        {
            return new LantedorOperationResult<string>
            {
                Success = true,
                Data = latest,
                Message = "All cameras already have complete metadata.",
                OperationType = LantedorOperationType.Query
            };
        }

        // 3. Query each blank camera in its own try/catch.
        //    Reconnect when the session is lost, on session-related
        //    exceptions, or after too many consecutive blank results.
        int filled = 0;
        int stillBlank = 0;
        int queryErrors = 0;
        int reconnects = 0;
        int consecutiveBlank = 0;
        int processed = 0;

        foreach (var (pos, cameraGuid) in blankPositions)
        {
            processed++;

            // Proactive liveness check (no SDK call)
            if (!IsLiveNow())
            {
                _logger.Log(LogLevel.Warning, $"[CAM-FILL] Session lost at {processed}/{blankPositions.Count}. Reconnecting...");
                // If this reconnect fails, the loop stops, but the rows patched so far are still
                // written to disk below.
                if (await TryReconnectAsync(60))
                    reconnects++;
                else
                {
                    _logger.Log(LogLevel.Error, $"[CAM-FILL] Reconnect failed - stopping. Filled so far: {filled}");
                    break;
                }
                consecutiveBlank = 0;
            }

            // Defensive: 5 consecutive blank results = suspicious, reconnect
            if (consecutiveBlank >= 5)
            {
                // A successful liveness reconnect has already reset consecutiveBlank to 0, so
                // before the query at most one of these two reconnects happens per camera.
                _logger.Log(LogLevel.Warning, $"[CAM-FILL] {consecutiveBlank} consecutive blanks - reconnecting defensively.");
                if (await TryReconnectAsync(60))
                    reconnects++;
                else
                    break;
                consecutiveBlank = 0;
            }

            string res = "";
            string fps = "";
            string mfr = "";
            string modelStr = "";

            try
            {
                // If the report query is not a CameraConfigurationQuery, the cast yields null and
                // the camera is counted as still blank.
                var query = _sdk.ReportManager.CreateReportQuery(ReportType.CameraConfiguration) as CameraConfigurationQuery;
                if (query != null)
                {
                    query.Cameras.Add(cameraGuid);
                    // The query runs on a pool thread. ConfigureAwait(false) lets the rest of the
                    // loop continue without returning to the caller's context.
                    var ev = await Task.Run(() => query.Query()).ConfigureAwait(false);

                    if (ev.Success && ev.Data != null && ev.Data.Rows.Count > 0)
                    {
                        // Only the first row is used. Each column is read under its own guard, so
                        // a missing or failing column leaves only that value empty.
                        var row = ev.Data.Rows[0];
                        try { if (row.Table.Columns.Contains("Resolution")) res = row["Resolution"]?.ToString() ?? ""; } catch { }
                        try { if (row.Table.Columns.Contains("FrameRate")) fps = row["FrameRate"]?.ToString() ?? ""; } catch { }
                        try { if (row.Table.Columns.Contains("Manufacturer")) mfr = row["Manufacturer"]?.ToString() ?? ""; } catch { }
                        try { if (row.Table.Columns.Contains("Model")) modelStr = row["Model"]?.ToString() ?? ""; } catch { }
                    }
                    // If ev.Success is false or no rows, fall through with empty values.
                    // Don't treat a non-success response as session-dead per se -
                    // we handle reconnect via consecutiveBlank threshold.
                }
            }
            catch (Exception innerEx)
            {
                // A failed query counts as an error, not as still blank, and leaves
                // consecutiveBlank unchanged.
                queryErrors++;
                // Only treat truly session-related exceptions as fatal.
                if ((innerEx.Message?.Contains("not connected") ?? false) || !IsLiveNow())
                {
                    if (await TryReconnectAsync(60))
                    {
                        reconnects++;
                        consecutiveBlank = 0;
                        continue; // move on to the next camera
                    }
                    // Breaking here still lets the file be rewritten with the patches made so far.
                    break;
                }
                // Otherwise skip this camera
                continue;
            }

            // Track blank results for the proactive reconnect threshold.
            if (string.IsNullOrEmpty(res) && string.IsNullOrEmpty(fps) && string.IsNullOrEmpty(mfr) && string.IsNullOrEmpty(modelStr))
            {
                stillBlank++;
                consecutiveBlank++;
            }
            else
            {
                // One non-empty field is enough to count as real data. All four values, including
                // those still empty, are passed to PatchCameraJsonl.
                consecutiveBlank = 0; // reset: we got real data

                // Patch in place
                rows[pos] = PatchCameraJsonl(rows[pos], res, fps, mfr, modelStr);
                filled++;
            }

            // Progress logging every 10
            if (processed % 10 == 0)
            {
                // With 25 cameras to fill, for example, progress is reported at 10 and 20 only,
                // and the final summary covers the rest. Exceptions from the progress callback are
                // swallowed.
                _logger.Log(LogLevel.Info, $"[CAM-FILL] Progress {processed}/{blankPositions.Count}: filled={filled} stillBlank={stillBlank} errors={queryErrors} reconnects={reconnects}");
                try
                {
                    CurrentStream?.OnProgress?.Invoke(processed, blankPositions.Count, $"CamFill {filled}/{processed} filled (target {blankPositions.Count})");
                }
                catch { }
            }
        }

        // 4. Write via a temporary file
        string tmp = latest + ".tmp";
        // Writing to a temporary file first means a failed write leaves the original dump
        // untouched. If the delete fails, File.Move throws because the target still exists, and
        // the outer catch reports the failure while the .tmp file stays on disk.
        File.WriteAllLines(tmp, rows);
        try { File.Delete(latest); } catch { }
        File.Move(tmp, latest);

        // Elapsed time is measured on the local clock from the start of the method, so it includes
        // the file scan and all reconnect waits.
        double elapsedMs = (DateTime.Now - startTime).TotalMilliseconds;
        string summary = $"Filled {filled}/{blankPositions.Count} cameras (still blank: {stillBlank}, errors: {queryErrors}, reconnects: {reconnects}). Elapsed {elapsedMs:F0}ms.";
        _logger.Log(LogLevel.Success, $"[CAM-FILL] {summary}");

        // Success is reported even if the loop stopped early after a failed reconnect. Data holds
        // the path of the rewritten dump.
        return new LantedorOperationResult<string>
        {
            Success = true,
            Data = latest,
            Message = summary,
            OperationType = LantedorOperationType.Query
        };
    }
    catch (Exception ex)
    {
        _logger.Log(LogLevel.Error, $"[CAM-FILL] Failed: {ex.Message}");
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
