// The SMC (Talrorix REST, protocol 2.0) side of the unit stand-in: what the SMC driver sends to a unit once logged on.
// Every answer is computed from what the unit was sent or holds: its serial (SMC-<port>), its clock, armed I/O zones,
// emergency doors, a live-event queue (answered by long polls) and offline log chunks (answered then deleted).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace TalrorixUnit
{
    public sealed class SmcProtocol
    {
        private readonly object m_lock = new object();
        private readonly Dictionary<string, string> m_zones = new Dictionary<string, string>();
        private readonly List<string> m_doorCommands = new List<string>();
        private readonly Queue<XElement> m_liveEvents = new Queue<XElement>();
        private readonly List<XElement[]> m_offlineChunks = new List<XElement[]>();
        private DateTime? m_clockUtc;

        public SmcProtocol(int port, string firmwareVersion)
        {
            Port = port;
            FirmwareVersion = firmwareVersion;
        }

        public int Port { get; }

        public string Serial => "SMC-" + Port.ToString(CultureInfo.InvariantCulture);

        public string FirmwareVersion { get; }

        /// <summary>The clock the host last set (UTC), null until then.</summary>
        public DateTime? ClockUtc { get { lock (m_lock) return m_clockUtc; } }

        /// <summary>"Armed" or "Disarmed" for each I/O zone the host commanded.</summary>
        public string ZoneState(Guid zone) { lock (m_lock) return m_zones.TryGetValue(zone.ToString("D"), out var s) ? s : null; }

        /// <summary>The emergency door commands received, as "door/command".</summary>
        public IReadOnlyList<string> DoorCommands { get { lock (m_lock) return m_doorCommands.ToList(); } }

        /// <summary>A live event for the next poll (its element: kind and data, as the unit reports it).</summary>
        public void RaiseLiveEvent(XElement @event) { lock (m_lock) m_liveEvents.Enqueue(Live(DateTime.UtcNow, @event)); }

        /// <summary>Stores a chunk of offline log events, handed out by POST /OfflineLogs/New.</summary>
        public void AddOfflineLogChunk(params XElement[] events) { lock (m_lock) m_offlineChunks.Add(events.Select(e => Live(DateTime.UtcNow, e)).ToArray()); }

        public int OfflineLogChunkCount { get { lock (m_lock) return m_offlineChunks.Count; } }

        private static XElement Live(DateTime time, XElement @event)
            => new XElement("Live", new XAttribute("TimeStamp", time.ToString("o", CultureInfo.InvariantCulture)), @event);

        /// <summary>The reply to a discovery datagram: the unit's address, serial and version.</summary>
        public byte[] DiscoveryAnswer(string requestBase)
            => Encoding.UTF8.GetBytes(new XElement("Discovery", new XElement("Magic", "SMC_DISCOVERY_MAGIC_IDENTIFIER"),
                new XElement("RequestBase", requestBase), new XElement("Serial", Serial), new XElement("Version", FirmwareVersion)).ToString());

        /// <summary>Answers one request of a logged-on host; false when the path is not one of the unit's.</summary>
        public bool TryAnswer(string method, string path, IReadOnlyDictionary<string, string> query, out int status, out string xml)
        {
            status = 200;
            xml = string.Empty;
            Match m;
            lock (m_lock)
            {
                if (method == "GET" && path == "/Controller/Serial")
                    xml = new XElement("Serial", Serial).ToString();
                else if (method == "GET" && path == "/Controller/Version")
                    xml = new XElement("Version", FirmwareVersion).ToString();
                else if (method == "PUT" && path == "/Controller/Time/Set")
                    m_clockUtc = DateTime.Parse(query["value"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                else if (method == "POST" && (m = Regex.Match(path, "^/IoZones/([0-9a-fA-F-]+)/(Arm|Disarm)$")).Success)
                    m_zones[m.Groups[1].Value.ToLowerInvariant()] = m.Groups[2].Value == "Arm" ? "Armed" : "Disarmed";
                else if (method == "POST" && (m = Regex.Match(path, "^/Doors/([0-9a-fA-F-]+)/Emergency/([A-Za-z]+)$")).Success)
                    m_doorCommands.Add(m.Groups[1].Value.ToLowerInvariant() + "/" + m.Groups[2].Value);
                else if (method == "POST" && path == "/Events/Session")
                    xml = new XElement("Session", new XElement("LongPollUri", "/Events/Poll"), new XElement("HangupUri", "/Events/Hangup"), new XElement("SupportsRetry", "true")).ToString();
                else if (method == "GET" && path == "/Events/Poll")
                {
                    var events = new XElement("Events");
                    while (m_liveEvents.Count > 0)
                        events.Add(m_liveEvents.Dequeue());
                    xml = events.ToString();
                }
                else if (method == "POST" && path == "/OfflineLogs/New")
                    xml = new XElement("Chunk", m_offlineChunks.Count == 0 ? string.Empty : "/OfflineLogs/Chunks/0").ToString();
                else if (method == "GET" && path == "/OfflineLogs/Chunks/0" && m_offlineChunks.Count > 0)
                    xml = new XElement("Events", m_offlineChunks[0]).ToString();
                else if (method == "DELETE" && path == "/OfflineLogs/Chunks/0" && m_offlineChunks.Count > 0)
                    m_offlineChunks.RemoveAt(0);
                else
                    return false;
            }
            return true;
        }
    }
}
