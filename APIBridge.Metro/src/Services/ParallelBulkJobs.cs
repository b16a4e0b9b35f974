/*
 * Runs bulk exports of directory entities on a pooled Engine, writing one JSON object per line and
 * exposing progress through change-notifying properties. The abstract base holds that progress
 * state plus helpers for parsing, escaping and guarded reads. The monitor and video unit jobs each
 * run one configuration query, walk its rows, fetch each entity by GUID and append it to a fixed
 * progress file in the user's Documents folder. Rows whose GUID is already in the file are
 * skipped, so running a stopped job again resumes it. A dead session, or three null fetches in a
 * row, triggers a patient reconnect, and a failed reconnect stops the job. When every queried row
 * is in the file, the file is renamed to a timestamped completed name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using APIBridge.Metro.Models;
using AnalogMonitor = Lantedor.Sdk.Entities.AnalogMonitor;
using Lantedor.Sdk;
using Lantedor.Sdk.Entities;
using Lantedor.Sdk.Queries;

namespace APIBridge.Metro.Services
{
    /// <summary>
    /// Base type for a job that runs on a pooled Engine slot.
    /// Fields are written from the worker thread and read from the UI
    /// thread via INotifyPropertyChanged.
    /// </summary>
    public abstract class ParallelBulkJob : INotifyPropertyChanged
    {
        #region Public surface

        public string Name { get; protected set; }

        /// <summary>
        /// Each setter below raises PropertyChanged on every assignment, even when the value does
        /// not change.
        /// </summary>
        private string _status = "Pending";
        public string Status
        {
            get => _status;
            set { _status = value; OnChange(); }
        }

        private string _message = "";
        public string Message
        {
            get => _message;
            set { _message = value; OnChange(); }
        }

        /// <summary>
        /// -1 means no Engine slot is assigned. EngineLabel is derived from this value, so its
        /// change is raised as well.
        /// </summary>
        private int _engineIndex = -1;
        public int EngineIndex
        {
            get => _engineIndex;
            set { _engineIndex = value; OnChange(); OnChange(nameof(EngineLabel)); }
        }

        /// <summary>
        /// Example: index 2 shows "#2", and the default -1 shows a dash.
        /// </summary>
        public string EngineLabel => _engineIndex >= 0 ? $"#{_engineIndex}" : "—";

        private int _total;
        public int Total
        {
            get => _total;
            // Percent depends on both Total and Processed, so each of their setters also raises
            // its change.
            set { _total = value; OnChange(); OnChange(nameof(Percent)); }
        }

        private int _processed;
        public int Processed
        {
            get => _processed;
            set { _processed = value; OnChange(); OnChange(nameof(Percent)); }
        }

        /// <summary>
        /// Example: 37 processed of 200 gives 18.5, shown as "18.5%" with the current culture's
        /// decimal separator. A Total of 0 shows a dash instead of dividing by zero.
        /// </summary>
        public string Percent => Total > 0 ? $"{(double)Processed * 100 / Total:F1}%" : "—";

        /// <summary>
        /// These two properties raise no change notification, so Elapsed refreshes only when
        /// something reads it again.
        /// </summary>
        public DateTime? StartedAt { get; set; }
        public DateTime? FinishedAt { get; set; }

        /// <summary>
        /// While FinishedAt is unset, the span runs to the current time, so a running job shows its
        /// time so far.
        /// </summary>
        public string Elapsed => StartedAt.HasValue
            ? ((FinishedAt ?? DateTime.Now) - StartedAt.Value).ToString(@"hh\:mm\:ss")
            : "—";

        private string _outputFile = "";
        public string OutputFile
        {
            get => _outputFile;
            set { _outputFile = value; OnChange(); }
        }

        /// <summary>
        /// Run the job, using <paramref name="pe"/> as its Engine handle.
        /// Implementations must not call any other Engine.
        /// </summary>
        public abstract Task RunAsync(PooledEngine pe, LoggingService logger);

        #endregion

        #region Shared helpers

        /// <summary>
        /// True if the exception message looks like an RBAC privilege denial —
        /// a structural failure we want to count separately from connection-lost.
        /// </summary>
        protected static bool IsPrivilegeError(string msg) =>
            !string.IsNullOrEmpty(msg) && (
                msg.IndexOf("privilege", StringComparison.OrdinalIgnoreCase) >= 0 ||
                msg.IndexOf("sufficient", StringComparison.OrdinalIgnoreCase) >= 0 ||
                msg.IndexOf("not authorized", StringComparison.OrdinalIgnoreCase) >= 0);

        /// <summary>
        /// Read every Guid already present in <paramref name="path"/> (JSONL).
        /// Each line begins with {"guid":"..."}. Silent on missing file.
        /// </summary>
        protected static HashSet<Guid> LoadExistingGuids(string path)
        {
            // Duplicate GUIDs collapse in the set, so Count is the number of distinct GUIDs in the
            // file.
            var set = new HashSet<Guid>();
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return set;
            try
            {
                foreach (var line in File.ReadAllLines(path))
                {
                    if (string.IsNullOrWhiteSpace(line)) continue;
                    // Matches the exact text "guid":" with no spaces, which is how both jobs write
                    // it. A line written with other spacing is skipped.
                    var i = line.IndexOf("\"guid\":\"", StringComparison.Ordinal);
                    if (i < 0) continue;
                    // 8 is the length of the "guid":" marker, so start points at the first
                    // character of the value.
                    var start = i + 8;
                    var end = line.IndexOf('"', start);
                    if (end < 0) continue;
                    // Text that is not a valid GUID is skipped rather than failing the whole load.
                    if (Guid.TryParse(line.Substring(start, end - start), out var g))
                        set.Add(g);
                }
            }
            catch { /* unreadable file: return what was read so far */ }
            return set;
        }

        /// <summary>
        /// Each guarded read turns any exception from an entity property into a default value, so
        /// one unreadable property still lets the row be written. SafeStr also maps null to an
        /// empty string, so JsonEscape writes "" instead of null.
        /// </summary>
        protected static string SafeStr(Func<string> f) { try { return f() ?? ""; } catch { return ""; } }
        protected static bool SafeBool(Func<bool> f) { try { return f(); } catch { return false; } }
        protected static int SafeInt(Func<int> f) { try { return f(); } catch { return 0; } }
        protected static Guid SafeGuid(Func<Guid> f) { try { return f(); } catch { return Guid.Empty; } }

        /// <summary>
        /// Quote and escape a string as a JSON literal; null becomes null.
        /// </summary>
        protected static string JsonEscape(string s)
        {
            if (s == null) return "null";
            var sb = new StringBuilder("\"");
            foreach (var c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < 0x20) sb.AppendFormat("\\u{0:x4}", (int)c);
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
            return sb.ToString();
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the calling property's name, so setters can call OnChange()
        /// with no argument.
        /// </summary>
        protected void OnChange([CallerMemberName] string name = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        #endregion
    }

    /// <summary>
    /// Enumerate every AnalogMonitor in the directory.
    /// </summary>
    public class ParallelMonitorJob : ParallelBulkJob
    {
        public ParallelMonitorJob() { Name = "AnalogMonitor dump"; }

        public override async Task RunAsync(PooledEngine pe, LoggingService logger)
        {
            var engine = pe.Engine;
            // The progress file name is fixed, so a rerun finds the same file and resumes from it.
            var docs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            OutputFile = Path.Combine(docs, "AnalogMonitors_parallel_progress.jsonl");
            logger.Log(LogLevel.Info, $"[J-MON] -> {OutputFile}");

            var query = engine.ReportManager.CreateReportQuery(ReportType.Configuration)
                        as EntityConfigurationQuery;
            query.EntityTypeFilter.Add(EntityType.AnalogMonitor);
            // Query runs on a thread-pool thread. With ConfigureAwait(false) the rest of the job
            // also continues off the calling thread, so the setters raise PropertyChanged from
            // there.
            var result = await Task.Run(() => query.Query()).ConfigureAwait(false);
            if (!result.Success || result.Data == null)
            {
                logger.Log(LogLevel.Warning, "[J-MON] EntityConfigurationQuery returned no data");
                Message = "Entity query failed — STOPPED. Re-run to resume.";
                return;
            }
            // Total counts every queried row, including rows already written by an earlier run.
            Total = result.Data?.Rows?.Count ?? 0;
            logger.Log(LogLevel.Info, $"[J-MON] Query: {Total} rows");

            // done starts from the file's contents and grows as lines are written, so its Count
            // stays equal to the number of distinct GUIDs in the file.
            var done = LoadExistingGuids(OutputFile);
            var skipped = done.Count;
            if (skipped > 0)
                logger.Log(LogLevel.Info, $"[J-MON] Resume: {skipped} guid(s) already in file, will skip");

            int added = 0, resumed = 0, nulls = 0, errors = 0, privDenied = 0, reconnects = 0;
            int consecutiveNulls = 0;

            // Appending keeps the lines from earlier runs. The writer is disposed at the end of
            // this block, so the file is closed before the rename below.
            using (var sw = new StreamWriter(OutputFile, append: true))
            {
                foreach (DataRow row in result.Data.Rows)
                {
                    // Processed counts every row walked, including skipped and failed ones, so
                    // Percent shows rows visited rather than rows written.
                    Processed++;
                    Guid g;
                    try { g = (Guid)row["Guid"]; }
                    catch { errors++; continue; }
                    if (done.Contains(g)) { resumed++; continue; }

                    if (!pe.IsLive())
                    {
                        logger.Log(LogLevel.Warning, $"[J-MON] Session dead at row {Processed}/{Total}. Patient reconnect…");
                        // The callback lets the reconnect routine show its status in Message. A
                        // false result stops the job, and every flushed line stays in the file for
                        // the next run to skip.
                        if (!await pe.PatientReconnectAsync(s => Message = s))
                        {
                            Message = $"{added} written, {nulls} nulls, {errors} errors, {privDenied} priv-denied, {reconnects} reconnects — STOPPED (reconnect exhausted at {Processed}/{Total}). Re-run to resume.";
                            return;
                        }
                        reconnects++;
                        consecutiveNulls = 0;
                    }

                    // Three null fetches in a row are treated as a dead session even when IsLive
                    // reports true. Example: if rows 10, 11 and 12 return null, the job reconnects
                    // before row 13. Rows 10 to 12 are not written this run, so the job ends
                    // PARTIAL and a rerun fetches them again.
                    if (consecutiveNulls >= 3)
                    {
                        logger.Log(LogLevel.Warning, $"[J-MON] {consecutiveNulls} consecutive nulls at row {Processed}/{Total} — session likely dead, reconnecting.");
                        if (!await pe.PatientReconnectAsync(s => Message = s))
                        {
                            Message = $"{added} written, {nulls} nulls, {errors} errors, {privDenied} priv-denied, {reconnects} reconnects — STOPPED. Re-run to resume.";
                            return;
                        }
                        reconnects++;
                        consecutiveNulls = 0;
                    }

                    Lantedor.Sdk.Entities.Entity e;
                    try
                    {
                        e = engine.GetEntity(g);
                        // Null results are not added to done, so those rows remain eligible on a
                        // rerun.
                        if (e == null) { nulls++; consecutiveNulls++; continue; }
                        consecutiveNulls = 0;
                        var mon = e as AnalogMonitor;
                        if (mon == null) { errors++; continue; }

                        // The guid key comes first, with no spaces, in the exact form
                        // LoadExistingGuids searches for. Guid's default text form parses back
                        // with TryParse.
                        sw.Write("{");
                        sw.Write($"\"guid\":\"{g}\",");
                        sw.Write("\"name\":" + JsonEscape(SafeStr(() => mon.Name)) + ",");
                        sw.Write("\"description\":" + JsonEscape(SafeStr(() => mon.Description)) + ",");
                        sw.Write("\"isOnline\":" + (SafeBool(() => mon.IsOnline) ? "true" : "false") + ",");
                        sw.Write($"\"udpPort\":{SafeInt(() => mon.UdpPort)},");
                        sw.Write($"\"unitGuid\":\"{SafeGuid(() => mon.Unit)}\",");
                        sw.Write($"\"connectedEntity\":\"{SafeGuid(() => mon.ConnectedEntity)}\"");
                        sw.Write("}\n");
                        // Flushing after each line means a stop or crash loses at most the current
                        // row, and a resume sees every line written before it.
                        sw.Flush();
                        done.Add(g);
                        added++;
                        if (added % 100 == 0)
                            logger.Log(LogLevel.Info, $"[J-MON] {Processed}/{Total} added={added} nulls={nulls} reconn={reconnects} priv-denied={privDenied}");
                    }
                    catch (Exception ex)
                    {
                        // Privilege denials are counted and skipped without a reconnect. They
                        // never reach the file, so the job stays PARTIAL and a rerun tries those
                        // rows again.
                        if (IsPrivilegeError(ex.Message))
                        {
                            privDenied++;
                            continue;
                        }
                        // Other exceptions count as errors. A reconnect is attempted only when the
                        // session is no longer live; otherwise the loop moves on.
                        errors++;
                        if (!pe.IsLive())
                        {
                            logger.Log(LogLevel.Warning, $"[J-MON] Session lost at row {Processed} ({ex.Message}). Patient reconnect…");
                            if (!await pe.PatientReconnectAsync(s => Message = s))
                            {
                                Message = $"{added} written, {nulls} nulls, {errors} errors, {privDenied} priv-denied, {reconnects} reconnects — STOPPED. Re-run to resume.";
                                return;
                            }
                            // The row that failed is not retried in this run. It stays out of the
                            // file and is picked up by a rerun.
                            reconnects++;
                        }
                    }
                }
            }

            // Complete when every row of the query is in the file; earlier runs count toward this.
            var isComplete = resumed + added >= Total;
            // Example: Total 500 with 300 rows resumed and 200 added is complete. Any null, error
            // or denied row leaves the sum short, and the file keeps its progress name.
            if (isComplete)
            {
                try
                {
                    // The timestamp gives each completed file a distinct name per second. Once the
                    // progress file is moved, the next run finds no progress file and starts a
                    // full dump again.
                    var tag = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                    var completedFile = Path.Combine(docs, "AnalogMonitors_parallel_completed_" + tag + ".jsonl");
                    // If the move throws, the failure is only logged and OutputFile keeps the
                    // progress path.
                    File.Move(OutputFile, completedFile);
                    OutputFile = completedFile;
                }
                catch (Exception ex) { logger.Log(LogLevel.Warning, $"[J-MON] Rename progress→completed failed: {ex.Message}"); }
            }
            // done.Count is the number of distinct GUIDs now in the file, including those from
            // earlier runs.
            Message = $"{added} written this run, {nulls} nulls, {errors} errors, {privDenied} priv-denied, {reconnects} reconnects, total in file {done.Count}/{Total}. " + (isComplete ? "DONE" : "PARTIAL — re-run to resume");
        }
    }

    /// <summary>
    /// Enumerate every VideoUnit in the directory. Identity/network fields only.
    /// </summary>
    public class ParallelVideoUnitJob : ParallelBulkJob
    {
        public ParallelVideoUnitJob() { Name = "VideoUnit dump"; }

        /// <summary>
        /// Follows the same resumable walk as the monitor job, writing to its own progress file.
        /// </summary>
        public override async Task RunAsync(PooledEngine pe, LoggingService logger)
        {
            var engine = pe.Engine;
            var docs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            OutputFile = Path.Combine(docs, "VideoUnits_parallel_progress.jsonl");
            logger.Log(LogLevel.Info, $"[J-VU] -> {OutputFile}");

            // Direct filter plus EntityTypes.Add(VideoUnit). No hierarchy filter.
            var query = engine.ReportManager.CreateReportQuery(ReportType.Configuration)
                        as EntityConfigurationQuery;
            query.EntityTypeFilter.Add(EntityType.VideoUnit);
            query.EntityTypes.Add(EntityType.VideoUnit);
            var result = await Task.Run(() => query.Query()).ConfigureAwait(false);
            if (!result.Success || result.Data == null)
            {
                logger.Log(LogLevel.Warning, "[J-VU] EntityConfigurationQuery returned no data");
                Message = "Entity query failed — STOPPED. Re-run to resume.";
                return;
            }
            Total = result.Data?.Rows?.Count ?? 0;
            logger.Log(LogLevel.Info, $"[J-VU] Query: {Total} rows");

            var done = LoadExistingGuids(OutputFile);
            if (done.Count > 0)
                logger.Log(LogLevel.Info, $"[J-VU] Resume: {done.Count} guid(s) already in file");

            int added = 0, resumed = 0, nulls = 0, errors = 0, privDenied = 0, reconnects = 0;
            int consecutiveNulls = 0;

            using (var sw = new StreamWriter(OutputFile, append: true))
            {
                foreach (DataRow row in result.Data.Rows)
                {
                    Processed++;
                    Guid g;
                    try { g = (Guid)row["Guid"]; }
                    catch { errors++; continue; }
                    if (done.Contains(g)) { resumed++; continue; }

                    // The same two reconnect triggers as the monitor job: first a session that is
                    // not live, then three null fetches in a row. Each successful reconnect resets
                    // the null streak.
                    if (!pe.IsLive()) {
                        if (!await pe.PatientReconnectAsync(s => Message = s)) { Message = $"{added} written, {nulls} nulls, {errors} errors, {reconnects} reconnects — STOPPED. Re-run to resume."; return; }
                        reconnects++; consecutiveNulls = 0;
                    }
                    if (consecutiveNulls >= 3) {
                        if (!await pe.PatientReconnectAsync(s => Message = s)) { Message = $"{added} written, {nulls} nulls, {errors} errors, {reconnects} reconnects — STOPPED. Re-run to resume."; return; }
                        reconnects++; consecutiveNulls = 0;
                    }

                    Lantedor.Sdk.Entities.Entity e;
                    try
                    {
                        e = engine.GetEntity(g);
                        // Null results stay out of done and are fetched again on a rerun.
                        if (e == null) { nulls++; consecutiveNulls++; continue; }
                        consecutiveNulls = 0;
                        var vu = e as VideoUnit;
                        // An entity that is not a VideoUnit counts as an error and is not written.
                        if (vu == null) { errors++; continue; }

                        sw.Write("{");
                        sw.Write($"\"guid\":\"{g}\",");
                        // Name, description and online state are read through the base Entity;
                        // only the address fields need the VideoUnit cast.
                        sw.Write("\"name\":" + JsonEscape(SafeStr(() => e.Name)) + ",");
                        sw.Write("\"description\":" + JsonEscape(SafeStr(() => e.Description)) + ",");
                        sw.Write("\"isOnline\":" + (SafeBool(() => e.IsOnline) ? "true" : "false") + ",");
                        sw.Write("\"ipAddress\":" + JsonEscape(SafeStr(() => vu.IPAddress)) + ",");
                        // A null MAC address becomes an empty string through the null-conditional
                        // and SafeStr, so "" is written rather than null.
                        sw.Write("\"macAddress\":" + JsonEscape(SafeStr(() => vu.MacAddress?.ToString())) + ",");
                        sw.Write($"\"commandPort\":{SafeInt(() => vu.CommandPort)}");
                        sw.Write("}\n");
                        sw.Flush();
                        done.Add(g);
                        added++;
                        if (added % 100 == 0)
                            logger.Log(LogLevel.Info, $"[J-VU] {Processed}/{Total} added={added} nulls={nulls} reconn={reconnects}");
                    }
                    catch (Exception ex)
                    {
                        // Privilege denials skip the row without reconnecting, which leaves the
                        // job PARTIAL so that a rerun retries them.
                        if (IsPrivilegeError(ex.Message)) { privDenied++; continue; }
                        errors++;
                        if (!pe.IsLive()) {
                            if (!await pe.PatientReconnectAsync(s => Message = s)) { Message = $"{added} written, {nulls} nulls, {errors} errors, {reconnects} reconnects — STOPPED. Re-run to resume."; return; }
                            reconnects++;
                        }
                    }
                }
            }

            // The job is complete when rows skipped as already written plus rows added this run
            // reach Total.
            var isComplete = resumed + added >= Total;
            if (isComplete)
            {
                try {
                    var tag = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                    var completedFile = System.IO.Path.Combine(docs, "VideoUnits_parallel_completed_" + tag + ".jsonl");
                    // If the move throws, the failure is only logged and OutputFile keeps the
                    // progress path.
                    System.IO.File.Move(OutputFile, completedFile);
                    OutputFile = completedFile;
                } catch (Exception ex) { logger.Log(LogLevel.Warning, $"[J-VU] Rename failed: {ex.Message}"); }
            }
            Message = $"{added} written this run, {nulls} nulls, {errors} errors, {privDenied} priv-denied, {reconnects} reconnects, total {done.Count}/{Total}. " +
                      (isComplete ? "DONE" : "PARTIAL — re-run to resume");
        }
    }
}
