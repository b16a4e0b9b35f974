/*
 * Builds an XML report offline from the newest VideoUnits, AnalogMonitors and Cameras JSONL dumps
 * in the Personal folder. Each line is parsed by a small flat-object parser into a
 * string-to-string dictionary. Video units are grouped by IP address into devices and ordered by
 * command port. Monitors are grouped under their unit GUID and ordered by UDP port. Each monitor's
 * connected entity is looked up among the camera rows to nest camera details. Total is the monitor
 * count, and Processed is set to it only after the file is closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using APIBridge.Metro.Models;

namespace APIBridge.Metro.Services
{
    /// <summary>
    /// ForgeXmlJob ported to the parallel framework.
    ///
    /// Reads VideoUnits, AnalogMonitors and Cameras JSONL dumps and assembles
    /// the full forge XML offline — no SC connection required.
    ///
    /// Output file naming: LantedorForge_PARALLEL_{timestamp}.xml
    ///
    /// Dump pickup: picks the newest _parallel_ JSONL for each kind.
    /// </summary>
    public class ParallelForgeJob : ParallelBulkJob
    {
        private readonly Func<IList<ParallelBulkJob>> _siblingsAccessor;

        public ParallelForgeJob(Func<IList<ParallelBulkJob>> siblings)
        {
            Name              = "Forge XML build";
            _siblingsAccessor = siblings;
        }

        /// <summary>
        /// pe is never read, since no session is needed. Task.Yield hands control back to the
        /// caller before the file work, which then runs without further awaits.
        /// </summary>
        public override async Task RunAsync(PooledEngine pe, LoggingService logger)
        {
            logger.Log(LogLevel.Info, "[J-FORGE] Assembling from JSONL dumps");
            string docs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            await Task.Yield();

            // ── find dump files ───────────────────────────────────────────────────
            string pickup(string prefix) =>
                Directory.GetFiles(docs, prefix + "_parallel_*.jsonl")
                         .OrderByDescending(f => File.GetLastWriteTime(f))
                         .FirstOrDefault();

            // pickup returns the most recently written file matching the pattern, or null if there
            // is none. For cameras this may be either the progress file or a completed file,
            // whichever was written last.
            string vuFile  = pickup("VideoUnits");
            string monFile = pickup("AnalogMonitors");
            string camFile = pickup("Cameras");

            // All three dumps are required. If one is missing, Message is set and an exception is
            // thrown before any output file is created.
            if (vuFile == null || monFile == null || camFile == null)
            {
                Message = $"Missing dump files (vu={vuFile!=null}, mon={monFile!=null}, cam={camFile!=null})";
                throw new InvalidOperationException(Message);
            }
            logger.Log(LogLevel.Info,
                $"[J-FORGE] vu={Path.GetFileName(vuFile)} mon={Path.GetFileName(monFile)} cam={Path.GetFileName(camFile)}");
            Message = "Assembling forge XML from dumps...";

            var vu  = ReadJsonl(vuFile );
            var mon = ReadJsonl(monFile);
            // Camera rows are keyed by their guid text. ToDictionary throws if a row lacks guid or
            // if two rows share one.
            var cam = ReadJsonl(camFile).ToDictionary(r => r["guid"]);

            Total = mon.Count;
            // A decoder counts as connected only if connectedEntity is present, non-empty and not
            // the zero GUID text, which is the same test WriteDecoder applies.
            int connectedCount = mon.Count(m =>
                m.TryGetValue("connectedEntity", out var ce)
                && ce != null && ce != "" && ce != "00000000-0000-0000-0000-000000000000");

            var unitsByVu    = vu.ToDictionary(v => v["guid"], v => v);
            // Monitors without unitGuid are grouped under the empty string. They are written only
            // if some video unit's guid equals that key.
            var decodersByVu = mon.GroupBy(m => m.TryGetValue("unitGuid", out var vu_) ? vu_ : "")
                                  .ToDictionary(g => g.Key, g => g.ToList());
            // Units with a missing or empty ipAddress are left out of the output entirely. Within
            // one IP, units sort by commandPort as an int, with missing or non-numeric values
            // counting as 0; for example 5501, abc, 5500 sorts as abc, 5500, 5501.
            var groupedDevices = vu
                .GroupBy(v => v.TryGetValue("ipAddress", out var ip) ? ip : "")
                .Where(g => !string.IsNullOrEmpty(g.Key))
                .ToDictionary(g => g.Key,
                              g => g.OrderBy(v => { int p; return int.TryParse(
                                  v.TryGetValue("commandPort", out var cp) ? cp : "0", out p) ? p : 0; })
                                    .ToList());

            // The timestamp has one-second resolution, so two builds within the same second target
            // the same file name, and StreamWriter overwrites it.
            OutputFile = Path.Combine(docs,
                $"LantedorForge_PARALLEL_{DateTime.Now:yyyyMMdd_HHmmss}.xml");
            using (var w = new StreamWriter(OutputFile))
            {
                // The "tt" designator and the date text follow the current culture.
                // generation_duration is a fixed value.
                string rt = DateTime.Now.ToString("M/d/yyyy h:mm:ss tt");
                w.WriteLine($"<wink report_time=\"{rt}\" generation_duration=\"00:00:00.000\">");
                // decoder_count counts every monitor row, including ones not written because their
                // unit has no IP or no matching guid.
                w.WriteLine($"  <monitors decoder_count=\"{mon.Count}\" camera_count=\"{connectedCount}\">");

                foreach (var dev in groupedDevices.OrderBy(kv => kv.Key))
                {
                    // The first unit after the port sort, the one with the lowest parsed
                    // commandPort, supplies the device's MAC address and guid attribute.
                    var cnf = dev.Value.First();
                    string ip  = dev.Key;
                    string mac = cnf.TryGetValue("macAddress", out var mc) ? mc : "";
                    string dg  = cnf["guid"];
                    w.WriteLine($"    <monitor_device ipaddress=\"{Esc(ip)}\" macaddress=\"{Esc(mac)}\" guid=\"{Esc(dg)}\">");

                    foreach (var vu_ in dev.Value)
                    {
                        // A missing commandPort is written as 5500 here, although the sort above
                        // treated it as 0.
                        string cp = vu_.TryGetValue("commandPort", out var c) ? c : "5500";
                        w.WriteLine($"      <monitor_unit commandport=\"{Esc(cp)}\">");
                        // vu_["guid"] throws if a unit row has no guid key.
                        if (decodersByVu.TryGetValue(vu_["guid"], out var decs))
                        {
                            // Decoders under a unit sort by udpPort parsed as an int, with missing
                            // or non-numeric values counting as 0.
                            foreach (var m in decs.OrderBy(x =>
                            { int i; return int.TryParse(x.TryGetValue("udpPort", out var p) ? p : "0", out i) ? i : 0; }))
                                WriteDecoder(w, m, cam);
                        }
                        w.WriteLine("      </monitor_unit>");
                    }
                    w.WriteLine("    </monitor_device>");
                }

                w.WriteLine("  </monitors>");
                w.WriteLine("</wink>");
            }
            Processed = Total;
            Message = $"Wrote forge XML: {Path.GetFileName(OutputFile)} " +
                      $"({mon.Count} decoders, {connectedCount} connected)";
        }

        private static List<Dictionary<string, string>> ReadJsonl(string path)
        {
            var rows = new List<Dictionary<string, string>>();
            // The whole file is read into memory. Blank lines are skipped, and lines with no '{'
            // give null and are dropped.
            foreach (string line in File.ReadAllLines(path))
            {
                if (string.IsNullOrWhiteSpace(line)) continue;
                var obj = ParseFlatJsonObject(line);
                if (obj != null) rows.Add(obj);
            }
            return rows;
        }

        // Minimal parser for a single-level JSON object with string or bare values.
        private static Dictionary<string, string> ParseFlatJsonObject(string s)
        {
            // The parser scans by index. It skips to the first '{', then repeatedly reads a quoted
            // key, skips spaces and colons, and reads a value. A value is either a quoted string
            // with escapes decoded, or a bare token up to the next comma or '}', trimmed. Parsing
            // stops at the closing brace or at the first key not starting with a quote, and
            // returns the pairs read so far.
            var result = new Dictionary<string, string>();
            int i = 0;
            while (i < s.Length && s[i] != '{') i++;
            if (i >= s.Length) return null;
            i++;

            while (i < s.Length && s[i] != '}')
            {
                while (i < s.Length && (s[i] == ' ' || s[i] == ',')) i++;
                if (i >= s.Length || s[i] != '"') break;

                // key
                i++;
                int keyStart = i;
                while (i < s.Length && s[i] != '"')
                {
                    // A backslash only stops an escaped quote from ending the key. The key text
                    // itself keeps the backslash as it is.
                    if (s[i] == '\\') i++;
                    i++;
                }
                if (i >= s.Length) break;
                string key = s.Substring(keyStart, i - keyStart);
                i++;

                while (i < s.Length && (s[i] == ' ' || s[i] == ':')) i++;

                // value
                string value;
                if (i < s.Length && s[i] == '"')
                {
                    i++;
                    var sb = new StringBuilder();
                    while (i < s.Length && s[i] != '"')
                    {
                        if (s[i] == '\\' && i + 1 < s.Length)
                        {
                            char esc = s[i + 1];
                            switch (esc)
                            {
                                case 'n':  sb.Append('\n'); break;
                                case 'r':  sb.Append('\r'); break;
                                case 't':  sb.Append('\t'); break;
                                case '"':  sb.Append('"');  break;
                                case '\\': sb.Append('\\'); break;
                                default:   sb.Append(esc);  break;
                            }
                            i += 2;
                        }
                        else
                        {
                            sb.Append(s[i]);
                            i++;
                        }
                    }
                    value = sb.ToString();
                    // Steps past the closing quote. If the string ran to the end of the line, i
                    // simply ends beyond the length and the loop exits.
                    i++;
                }
                else
                {
                    int valueStart = i;
                    while (i < s.Length && s[i] != ',' && s[i] != '}') i++;
                    // Bare values keep their raw text, so "isOnline":true} gives "true" and null
                    // gives "null".
                    value = s.Substring(valueStart, i - valueStart).Trim();
                }
                // A repeated key overwrites the earlier value.
                result[key] = value;
            }
            return result;
        }

        /// <summary>
        /// &amp; is replaced first so the entities added by later replacements are not escaped
        /// again; for example a&lt;b becomes a&amp;lt;b, not a&amp;amp;lt;b. Null becomes an empty
        /// string.
        /// </summary>
        private static string Esc(string s) =>
            s == null
                ? ""
                : s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");

        /// <summary>
        /// Each ]]&gt; is split across two CDATA sections, so a]]&gt;b becomes
        /// &lt;![CDATA[a]]]]&gt;&lt;![CDATA[&gt;b]]&gt;.
        /// </summary>
        private static string CData(string s) =>
            "<![CDATA[" + (s ?? "").Replace("]]>", "]]]]><![CDATA[>") + "]]>";

        private static void WriteDecoder(StreamWriter w, Dictionary<string, string> m,
                                         Dictionary<string, Dictionary<string, string>> cams)
        {
            // Cap upper-cases only the first character, so the camera dump's true becomes True.
            // Null or empty values pass through unchanged.
            string Cap(string v) =>
                string.IsNullOrEmpty(v) ? v : v.Substring(0, 1).ToUpper() + v.Substring(1);

            string guid        = m.TryGetValue("guid", out var gv) ? gv : "";
            string name        = m.TryGetValue("name", out var nv) ? nv : "";
            string description = m.TryGetValue("description", out var dv) ? dv : "";
            // Missing keys fall back to fixed defaults: False for isOnline and 0 for udpPort.
            string isOnline    = m.TryGetValue("isOnline", out var ov) ? ov : "False";
            string udpPort     = m.TryGetValue("udpPort", out var uv) ? uv : "0";
            string connected   = m.TryGetValue("connectedEntity", out var cv) ? cv : "";
            bool hasConnected  = !string.IsNullOrEmpty(connected) && connected != "00000000-0000-0000-0000-000000000000";
            // camRow is null when the decoder has no connection or the connected GUID is not among
            // the camera rows. Either case writes None for connectedcamera.
            var camRow         = hasConnected && cams.TryGetValue(connected, out var cr) ? cr : null;

            w.WriteLine("        <decoder>");
            w.WriteLine($"          <guid>{Esc(guid)}</guid>");
            w.WriteLine($"          <name>{CData(name)}</name>");
            w.WriteLine($"          <description>{CData(description)}</description>");
            // The fields written as literals here have no source in the dumps and get the same
            // fixed value for every decoder.
            w.WriteLine("          <custom_fields><![CDATA[]]></custom_fields>");
            w.WriteLine($"          <isonline>{Cap(isOnline)}</isonline>");
            w.WriteLine("          <isdisposed>False</isdisposed>");
            w.WriteLine("          <isinmaintenance>False</isinmaintenance>");
            w.WriteLine("          <runningstate>Unknown</runningstate>");
            w.WriteLine($"          <hasconnectedentity>{(hasConnected ? "True" : "False")}</hasconnectedentity>");
            w.WriteLine($"          <udpport>{Esc(udpPort)}</udpport>");
            w.WriteLine("          <streamconnectiontype></streamconnectiontype>");
            w.WriteLine("          <supportedconnectiontypes></supportedconnectiontypes>");
            w.WriteLine("          <videosignalrate></videosignalrate>");
            w.WriteLine("          <longitude></longitude>");
            w.WriteLine("          <latitude></latitude>");
            w.WriteLine("          <monitorgroup></monitorgroup>");
            w.WriteLine($"          <connectedentity>{(hasConnected ? Esc(connected) : "")}</connectedentity>");
            w.WriteLine($"          <connectedsequencecurrententity>{(hasConnected ? Esc(connected) : "")}</connectedsequencecurrententity>");
            w.WriteLine("          <createdon></createdon>");
            w.WriteLine("          <modifiedon></modifiedon>");
            if (camRow != null)
            {
                w.WriteLine("          <connectedcamera>");
                w.WriteLine($"            <guid>{Esc(camRow.TryGetValue("guid", out var cg) ? cg : "")}</guid>");
                w.WriteLine($"            <name>{CData(camRow.TryGetValue("name", out var cn) ? cn : "")}</name>");
                w.WriteLine($"            <description>{CData(camRow.TryGetValue("description", out var cd) ? cd : "")}</description>");
                w.WriteLine("            <isblocked>False</isblocked>");
                // A camera row without isOnline defaults to True, unlike the decoder's default of
                // False.
                w.WriteLine($"            <isonline>{Cap(camRow.TryGetValue("isOnline", out var co) ? co : "True")}</isonline>");
                w.WriteLine("            <isinmaintenance>False</isinmaintenance>");
                w.WriteLine($"            <resolution>{Esc(camRow.TryGetValue("resolution", out var cres) ? cres : "")}</resolution>");
                w.WriteLine("            <bitrate>0</bitrate>");
                w.WriteLine("            <imagequality></imagequality>");
                w.WriteLine($"            <framerate>{Esc(camRow.TryGetValue("frameRate", out var cfr) ? cfr : "")}</framerate>");
                w.WriteLine("            <keyframeinterval></keyframeinterval>");
                w.WriteLine("            <keyframeintervalunits></keyframeintervalunits>");
                w.WriteLine("            <streams></streams>");
                w.WriteLine("            <streamusage></streamusage>");
                w.WriteLine("            <videoformat></videoformat>");
                w.WriteLine("            <recordingmode></recordingmode>");
                w.WriteLine($"            <unitipaddress>{Esc(camRow.TryGetValue("unitIp", out var cip) ? cip : "")}</unitipaddress>");
                w.WriteLine("          </connectedcamera>");
            }
            else
            {
                w.WriteLine("          <connectedcamera>None</connectedcamera>");
            }
            w.WriteLine("        </decoder>");
        }
    }
}
