/*
 * Reads the newest JSON-lines dump file for each entity type from the Documents folder and turns
 * each line into a model object or tuple. The results are wrapped in a CacheResult that also
 * records the source path and the file's last write time, so callers can show how old the data is.
 * Every loader finds its file through NewestFile, streams the lines, skips blank lines and lines
 * without a parsable "guid", and pulls fields out with regexes rather than a JSON parser.
 * LoadAnalogMonitors can take the lookup from LoadVideoUnits to copy video-unit address details
 * onto each monitor, so that loader must run first when those details are wanted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using APIBridge.Metro.Models;

namespace APIBridge.Metro.Services
{
    /// <summary>
    /// Loads cached dump results from the newest JSON-lines dump files in the
    /// user's Documents folder.
    /// </summary>
    public static class DumpCacheLoader
    {
        /// <summary>
        /// Matches a quoted key followed by a quoted string value, with an optional leading comma.
        /// Keys may hold only letters and underscores. The value is the raw text up to the next
        /// double quote. Because the whole line is scanned, keys inside nested objects are matched
        /// as well.
        /// </summary>
        private static readonly Regex StringRx =
            new(@",?""(?<k>[a-zA-Z_]+)"":""(?<v>[^""]*)""", RegexOptions.Compiled);
        /// <summary>
        /// Matches an unquoted number with an optional minus sign and an optional fraction, e.g.
        /// "commandPort":8080 gives k=commandPort and v=8080. Exponent forms such as 1e5 do not
        /// match.
        /// </summary>
        private static readonly Regex NumberRx =
            new(@",?""(?<k>[a-zA-Z_]+)"":(?<v>-?\d+(\.\d+)?)", RegexOptions.Compiled);
        /// <summary>
        /// Matches only the unquoted literals true and false, so a quoted "true" is seen by
        /// StringRx instead.
        /// </summary>
        private static readonly Regex BoolRx =
            new(@",?""(?<k>[a-zA-Z_]+)"":(?<v>true|false)", RegexOptions.Compiled);

        /// <summary>
        /// Data stays null when no dump file was found. In that case SourceFile stays empty and
        /// FileWriteTime stays at its default, which is why AgeDisplay checks HasData first.
        /// </summary>
        public class CacheResult<T>
        {
            public T? Data { get; set; }
            public string SourceFile { get; set; } = "";
            public DateTime FileWriteTime { get; set; }
            public bool HasData => Data is not null;
            /// <summary>
            /// Both DateTime.Now and File.GetLastWriteTime use local time, so the subtraction
            /// compares like with like.
            /// </summary>
            public TimeSpan Age => DateTime.Now - FileWriteTime;
            /// <summary>
            /// Truncates the age to the largest whole unit. For example, 1 day 5 hours shows "1d
            /// ago", 90 minutes shows "1h ago", and 59 seconds shows "just now".
            /// </summary>
            public string AgeDisplay
            {
                get
                {
                    if (!HasData) return "(none)";
                    var a = Age;
                    if (a.TotalDays >= 1) return $"{(int)a.TotalDays}d ago";
                    if (a.TotalHours >= 1) return $"{(int)a.TotalHours}h ago";
                    if (a.TotalMinutes >= 1) return $"{(int)a.TotalMinutes}m ago";
                    return "just now";
                }
            }
        }

        /// <summary>Dump files are looked up in %USERPROFILE%\Documents.</summary>
        private static string DocsPath()
        {
            // On Windows, SpecialFolder.Personal resolves to the user's Documents folder.
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        /// <summary>
        /// Returns the matching file with the latest write time. It returns null when nothing
        /// matches, and also when listing the folder throws, because the catch swallows every
        /// exception.
        /// </summary>
        private static string? NewestFile(string pattern)
        {
            try
            {
                var files = Directory.GetFiles(DocsPath(), pattern);
                if (files.Length == 0) return null;
                // OrderByDescending is a stable sort, so when timestamps tie, the file that
                // Directory.GetFiles listed first wins.
                return files.OrderByDescending(f => File.GetLastWriteTime(f)).First();
            }
            catch { return null; }
        }

        // ─── Lightweight projection of video units (IP, MAC, name, command port)
        public static CacheResult<Dictionary<Guid, (string Ip, string MacAddress, string Name, int CommandPort)>> LoadVideoUnits()
        {
            var result = new CacheResult<Dictionary<Guid, (string Ip, string MacAddress, string Name, int CommandPort)>>();
            // Uses the same pattern as LoadVideoUnitInfos, so both loaders read the same newest
            // file.
            var src = NewestFile("VideoUnits_dump_completed_*.jsonl");
            if (src is null) return result;
            result.SourceFile = src;
            result.FileWriteTime = File.GetLastWriteTime(src);

            var dict = new Dictionary<Guid, (string, string, string, int)>();
            foreach (var line in File.ReadLines(src))
            {
                if (string.IsNullOrWhiteSpace(line)) continue;
                // A line whose "guid" is missing or unparsable is dropped, because the dictionary
                // needs a key.
                if (!TryGetGuid(line, "guid", out var g)) continue;
                var ip = GetString(line, "ipAddress");
                var mac = GetString(line, "macAddress");
                var name = GetString(line, "name");
                var cmdPort = GetInt(line, "commandPort");
                // If two lines share a GUID, the later line overwrites the earlier one.
                dict[g] = (ip, mac, name, cmdPort);
            }
            result.Data = dict;
            return result;
        }

        /// <summary>
        /// Loads VideoUnit rows with full metadata (Manufacturer, Model, FirmwareVersion,
        /// RunningState, CameraCount, etc.), keyed by GUID.
        /// </summary>
        public static CacheResult<Dictionary<Guid, VideoUnitInfo>> LoadVideoUnitInfos()
        {
            var result = new CacheResult<Dictionary<Guid, VideoUnitInfo>>();
            var src = NewestFile("VideoUnits_dump_completed_*.jsonl");
            if (src is null) return result;
            result.SourceFile = src;
            result.FileWriteTime = File.GetLastWriteTime(src);

            var dict = new Dictionary<Guid, VideoUnitInfo>();
            foreach (var line in File.ReadLines(src))
            {
                // Blank lines are common at the end of JSON-lines files and are skipped before any
                // regex work.
                if (string.IsNullOrWhiteSpace(line)) continue;
                if (!TryGetGuid(line, "guid", out var g)) continue;
                dict[g] = new VideoUnitInfo
                {
                    Guid = g,
                    Name = GetString(line, "name"),
                    Description = GetString(line, "description"),
                    IsOnline = GetBool(line, "isOnline"),
                    IpAddress = GetString(line, "ipAddress"),
                    MacAddress = GetString(line, "macAddress"),
                    CommandPort = GetInt(line, "commandPort"),
                    Manufacturer = GetString(line, "manufacturer"),
                    Model = GetString(line, "model"),
                    FirmwareVersion = GetString(line, "firmwareVersion"),
                    HardwareVersion = GetString(line, "hardwareVersion"),
                    SerialNumber = GetString(line, "serialNumber"),
                    RunningState = GetString(line, "runningState"),
                    IsRunning = GetBool(line, "isRunning"),
                    Latitude = GetString(line, "latitude"),
                    Longitude = GetString(line, "longitude"),
                    TimeZone = GetString(line, "timeZone"),
                    CameraCount = GetInt(line, "cameraCount"),
                    MonitorCount = GetInt(line, "monitorCount"),
                };
            }
            // Data is set even when no line parsed, so HasData is true with an empty dictionary
            // whenever a file exists.
            result.Data = dict;
            return result;
        }

        // ─── Full loaders ────────────────────────────────────────────────────

        public static CacheResult<List<AnalogMonitor>> LoadAnalogMonitors(
            Dictionary<Guid, (string Ip, string MacAddress, string Name, int CommandPort)>? videoUnits = null)
        {
            var result = new CacheResult<List<AnalogMonitor>>();
            var src = NewestFile("AnalogMonitors_dump_completed_*.jsonl");
            if (src is null) return result;
            result.SourceFile = src;
            result.FileWriteTime = File.GetLastWriteTime(src);

            var list = new List<AnalogMonitor>();
            foreach (var line in File.ReadLines(src))
            {
                if (string.IsNullOrWhiteSpace(line)) continue;
                if (!TryGetGuid(line, "guid", out var g)) continue;
                // The return value is ignored on purpose. If the unit GUID is missing or
                // malformed, unitGuid is left as Guid.Empty, and later steps read that as "no
                // video unit".
                Guid.TryParse(GetString(line, "unitGuid"), out var unitGuid);

                var connectedEntity = GetString(line, "connectedEntity");
                Guid? connectedEntityGuid = null;
                // A missing value, a malformed value, or an all-zero GUID all give null, so the
                // monitor counts as not connected.
                if (!string.IsNullOrEmpty(connectedEntity) && Guid.TryParse(connectedEntity, out var ce) && ce != Guid.Empty)
                    connectedEntityGuid = ce;

                Guid? monitorGroupGuid = null;
                var mgStr = GetString(line, "monitorGroup");
                // Same rule as connectedEntity: an empty string fails TryParse, so no separate
                // empty check is needed here.
                if (Guid.TryParse(mgStr, out var mg) && mg != Guid.Empty) monitorGroupGuid = mg;

                Guid? connectedAlarmId = null;
                var caStr = GetString(line, "connectedAlarm");
                if (Guid.TryParse(caStr, out var ca) && ca != Guid.Empty) connectedAlarmId = ca;

                var m = new AnalogMonitor
                {
                    Guid = g,
                    Name = GetString(line, "name"),
                    Description = GetString(line, "description"),
                    IsOnline = GetBool(line, "isOnline"),
                    UdpPort = GetInt(line, "udpPort"),
                    ConnectedEntityGuid = connectedEntityGuid,
                    VideoUnitGuid = unitGuid == Guid.Empty ? null : unitGuid,
                    RunningState = GetString(line, "runningState"),
                    StreamConnectionType = GetString(line, "streamConnectionType"),
                    SupportedConnectionTypes = GetString(line, "supportedConnectionTypes"),
                    StarveMode = GetString(line, "starveMode"),
                    MonitorGroupGuid = monitorGroupGuid,
                    ConnectedAlarmId = connectedAlarmId,
                    ConnectedAlarmInstance = GetInt(line, "connectedAlarmInstance"),
                    ConnectedAlarmState = GetString(line, "connectedAlarmState"),
                };
                // Enrichment runs only when a lookup was passed in and it contains this unit.
                // Otherwise the VideoUnit* fields keep whatever defaults AnalogMonitor gives them.
                if (videoUnits is not null && unitGuid != Guid.Empty
                    && videoUnits.TryGetValue(unitGuid, out var vu))
                {
                    m.VideoUnitIpAddress = vu.Ip;
                    m.VideoUnitMacAddress = vu.MacAddress;
                    m.VideoUnitName = vu.Name;
                    m.VideoUnitCommandPort = vu.CommandPort;
                }
                // Unlike the dictionary loaders, this list keeps every row, including rows with
                // repeated GUIDs.
                list.Add(m);
            }
            result.Data = list;
            return result;
        }

        public static CacheResult<Dictionary<Guid, Camera>> LoadCameras()
        {
            var result = new CacheResult<Dictionary<Guid, Camera>>();
            var src = NewestFile("Cameras_dump_completed_*.jsonl");
            if (src is null) return result;
            result.SourceFile = src;
            result.FileWriteTime = File.GetLastWriteTime(src);

            var dict = new Dictionary<Guid, Camera>();
            foreach (var line in File.ReadLines(src))
            {
                if (string.IsNullOrWhiteSpace(line)) continue;
                if (!TryGetGuid(line, "guid", out var g)) continue;
                // The camera's IpAddress is read from the "unitIp" key, not from "ipAddress" as in
                // the video-unit loaders.
                var c = new Camera
                {
                    Guid = g,
                    Name = GetString(line, "name"),
                    Description = GetString(line, "description"),
                    IsOnline = GetBool(line, "isOnline"),
                    Resolution = GetString(line, "resolution"),
                    FrameRate = GetString(line, "frameRate"),
                    Manufacturer = GetString(line, "manufacturer"),
                    Model = GetString(line, "model"),
                    IpAddress = GetString(line, "unitIp"),
                    RunningState = GetString(line, "runningState"),
                    CurrentSignalState = GetString(line, "currentSignalState"),
                    IsBlocked = GetBool(line, "isBlocked"),
                    IsInMaintenance = GetBool(line, "isInMaintenance"),
                    Latitude = GetString(line, "latitude"),
                    Longitude = GetString(line, "longitude"),
                    EncryptionType = GetString(line, "encryptionType"),
                    TimeZone = GetString(line, "timeZone"),
                };
                // If two lines share a GUID, the last one in the file wins.
                dict[g] = c;
            }
            result.Data = dict;
            return result;
        }

        // ─── JSON field helpers (no Newtonsoft needed) ──────────────────────

        private static string GetString(string line, string key)
        {
            // Returns the first match for the key in line order. If a nested object earlier on the
            // line has the same key, its value is the one returned. Missing keys give an empty
            // string.
            foreach (Match m in StringRx.Matches(line))
                if (m.Groups["k"].Value == key) return m.Groups["v"].Value;
            return "";
        }

        private static int GetInt(string line, string key)
        {
            // int.TryParse fails for fractions such as 1.5 and for values outside the int range.
            // The loop then moves on to later matches with the same key and returns 0 if none
            // parse.
            foreach (Match m in NumberRx.Matches(line))
                if (m.Groups["k"].Value == key && int.TryParse(m.Groups["v"].Value, out var i))
                    return i;
            return 0;
        }

        private static bool GetBool(string line, string key)
        {
            foreach (Match m in BoolRx.Matches(line))
                if (m.Groups["k"].Value == key) return m.Groups["v"].Value == "true";
            return false;
        }

        /// <summary>
        /// A missing key yields an empty string, which fails to parse, so this returns false and g
        /// is Guid.Empty.
        /// </summary>
        private static bool TryGetGuid(string line, string key, out Guid g)
            => Guid.TryParse(GetString(line, key), out g);
    }
}
