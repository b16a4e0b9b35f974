// The SMC (Talrorix REST, protocol 2.0) side of the unit stand-in: what the SMC driver sends to a unit once logged on.
// Every answer is computed from what the unit was sent or holds: its serial (SMC-<port>), its clock, armed I/O zones,
// emergency doors, a live-event queue (answered by long polls) and offline log chunks (answered then deleted); for
// the driver's connection: its platform, discovery port, devices on one onboard interface (their state as set), health
// reports of its interfaces, the stores' owner, the firmware it carries pushed to its interface module; for synchronisation: numbered sync sessions and each section the host
// sent (the XML kept as sent, a delayed deletion marks the section deleted).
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
        private readonly Dictionary<string, bool> m_inputsActive = new Dictionary<string, bool> { ["Inputs/1"] = false, ["Inputs/2"] = false };
        private readonly Dictionary<string, string> m_sections = new Dictionary<string, string>();
        private readonly Dictionary<int, bool> m_syncs = new Dictionary<int, bool>();
        private int m_discoveryPort;
        private string m_storesOwner;
        private string m_timeZone;
        private string m_decisionTakingMode;
        private byte[] m_package;
        private readonly Dictionary<string, byte[]> m_interfaceFirmware = new Dictionary<string, byte[]>();

        /// <summary>The interface module every device of the unit hangs on.</summary>
        public const string OnboardInterface = "Interfaces/Onboard";

        public SmcProtocol(int port, string firmwareVersion)
        {
            Port = port;
            FirmwareVersion = firmwareVersion;
        }

        public int Port { get; }

        public string Serial => "SMC-" + Port.ToString(CultureInfo.InvariantCulture);

        public string FirmwareVersion { get; }

        /// <summary>How many cardholders the unit's stores take.</summary>
        public int MaximumCardholders => 50000;

        /// <summary>The platform the unit reports (a development machine: this stand-in).</summary>
        public string HardwarePlatform => "DevMachine";

        /// <summary>The UDP port the unit says it answers discovery on.</summary>
        public int DiscoveryPort { get { lock (m_lock) return m_discoveryPort; } set { lock (m_lock) m_discoveryPort = value; } }

        /// <summary>The role that took over the unit's stores (null until one did).</summary>
        public string StoresOwner { get { lock (m_lock) return m_storesOwner; } }

        /// <summary>The time zone the host last sent (its XML), null until then.</summary>
        public string TimeZone { get { lock (m_lock) return m_timeZone; } }

        /// <summary>The decision-taking mode the host last set.</summary>
        public string DecisionTakingMode { get { lock (m_lock) return m_decisionTakingMode; } }

        /// <summary>The unit takes a firmware package (POST /Update/set): the firmware it carries from then on.</summary>
        public void PackageReceived(byte[] package) { lock (m_lock) m_package = package; }

        /// <summary>The firmware the unit last pushed to that interface module (POST /Update/Downstream), null when none.</summary>
        public byte[] InterfaceFirmware(string pointer) { lock (m_lock) return m_interfaceFirmware.TryGetValue(pointer, out var f) ? f : null; }

        /// <summary>Sets an input of the unit active or not (what its next hardware inquiry reports).</summary>
        public void SetInput(string href, bool active) { lock (m_lock) m_inputsActive[href] = active; }

        /// <summary>The XML of a section the host synchronised ("Schedules", "Doors", ...), "deleted" after a
        /// delayed deletion, null when never sent.</summary>
        public string Section(string name) { lock (m_lock) return m_sections.TryGetValue(name, out var xml) ? xml : null; }

        /// <summary>The sync sessions opened, with whether each was finalized.</summary>
        public IReadOnlyDictionary<int, bool> Syncs { get { lock (m_lock) return new Dictionary<int, bool>(m_syncs); } }

        /// <summary>The clock the host last set (UTC), null until then.</summary>
        public DateTime? ClockUtc { get { lock (m_lock) return m_clockUtc; } }

        /// <summary>"Armed" or "Disarmed" for each I/O zone the host commanded.</summary>
        public string ZoneState(Guid zone) { lock (m_lock) return m_zones.TryGetValue(zone.ToString("D"), out var s) ? s : null; }

        /// <summary>The emergency door commands received, as "door/command".</summary>
        public IReadOnlyList<string> DoorCommands { get { lock (m_lock) return m_doorCommands.ToList(); } }

        /// <summary>A live event for the next poll (its element: kind and data, as the unit reports it).</summary>
        public void RaiseLiveEvent(XElement @event)
        {
            lock (m_lock)
            {
                m_liveEvents.Enqueue(Live(DateTime.UtcNow, @event));
                System.Threading.Monitor.PulseAll(m_lock);
            }
        }

        /// <summary>How long the unit holds a long poll that has no event to answer.</summary>
        public TimeSpan PollHold { get; set; } = TimeSpan.FromSeconds(2);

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
            => TryAnswer(method, path, query, string.Empty, out status, out xml);

        /// <summary>As above, with the request's body (the XML a synchronisation or setting carries).</summary>
        public bool TryAnswer(string method, string path, IReadOnlyDictionary<string, string> query, string body, out int status, out string xml)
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
                else if (method == "GET" && path == "/Controller/HardwarePlatform")
                    xml = new XElement("HardwarePlatform", HardwarePlatform).ToString();
                else if (method == "GET" && path == "/Controller/SecurityRollupVersion")
                    xml = new XElement("SecurityRollupVersion", FirmwareVersion).ToString();
                else if (method == "GET" && path == "/Network/DiscoveryPort")
                    xml = new XElement("DiscoveryPort", m_discoveryPort).ToString();
                else if (method == "PUT" && path == "/Network/DiscoveryPort/Set")
                    m_discoveryPort = int.Parse(query["value"], CultureInfo.InvariantCulture);
                else if (method == "GET" && path == "/Network/Dhcp")
                    xml = new XElement("Dhcp", "false").ToString();
                else if (method == "GET" && (path == "/CustomFields/Features" || path == "/CustomFields/ToSync"))
                    xml = new XElement("CustomFields").ToString();
                else if (method == "GET" && path == "/Features/Elevators")
                    xml = new XElement("Elevators", m_sections.ContainsKey("Elevators") ? "true" : "false").ToString();
                else if (method == "GET" && path == "/Devices")
                    xml = Devices().ToString();
                else if (method == "GET" && path == "/Interfaces")
                    xml = new XElement("Interfaces", new XElement("Interface", new XElement("Pointer", OnboardInterface), new XElement("Type", "Onboard"),
                        new XElement("FirmwareVersion", FirmwareVersion), new XElement("Manufacturer", "Talrorix"), new XElement("Model", HardwarePlatform),
                        new XElement("IsOnline", "true"), new XElement("Syncing", m_syncs.Values.Any(done => !done) ? "true" : "false"))).ToString();
                else if (method == "GET" && (path == "/Zones" || path == "/IoZones"))
                    xml = new XElement("Zones", m_zones.Select(z => new XElement("Zone", new XElement("EntityGuid", z.Key), new XElement("State", z.Value)))).ToString();
                else if (method == "GET" && path == "/HealthReports")
                    xml = new XElement("HealthReports", new XElement("HealthReport", new XElement("Pointer", OnboardInterface), new XElement("VerificationResultItems"))).ToString();
                else if (method == "POST" && path == "/Stores/TakeOver")
                    m_storesOwner = query["owner"];
                else if (method == "PUT" && path == "/Controller/TimeZone")
                    m_timeZone = body;
                else if (method == "PUT" && path == "/Controller/DecisionTakingMode/Set")
                    m_decisionTakingMode = query["value"];
                else if (method == "POST" && path == "/Sync/Initiate")
                {
                    int id = m_syncs.Count + 1;
                    m_syncs[id] = false;
                    xml = new XElement("SyncId", id).ToString();
                }
                else if (method == "GET" && path == "/Sync/Status" && SyncOf(query, out int statusOf))
                    xml = new XElement("SyncStatus", new XElement("InProgress", m_syncs[statusOf] ? "false" : "true"), new XElement("Success", m_syncs[statusOf] ? "true" : "false"), new XElement("Errors")).ToString();
                else if (method == "POST" && path == "/Sync/Finalize" && SyncOf(query, out int finalized))
                    m_syncs[finalized] = true;
                else if ((m = Regex.Match(path, "^/([A-Za-z]+(?:/[A-Za-z]+)?)/Sync$")).Success && method != "GET" && SyncOf(query, out _))
                    m_sections[m.Groups[1].Value] = method == "DELETE" && query.TryGetValue("delayed", out var delayed) && delayed == "true" ? "deleted" : body;
                else if (method == "GET" && path == "/Capacity/MaximumCardholders")
                    xml = new XElement("MaximumCardholders", MaximumCardholders).ToString();
                else if (method == "GET" && path == "/Capacity/CurrentCredentials")
                    xml = new XElement("CurrentCredentials", 0).ToString();
                else if (method == "GET" && (m = Regex.Match(path, "^/Stores/([0-9a-fA-F-]+)/(.+)$")).Success && string.Equals(m.Groups[1].Value, m_storesOwner, StringComparison.OrdinalIgnoreCase))
                {
                    // The stores hold no page until the host sends one: no credential bit count, no guard.
                    if (m.Groups[2].Value == "Credentials/BitCounts")
                        xml = new XElement("BitCounts").ToString();
                    else if (m.Groups[2].Value == "CardholderParents/Guards")
                        xml = new XElement("Guards", Enumerable.Repeat(0, int.Parse(query["capacity"], CultureInfo.InvariantCulture)).Select(g => new XElement("Guard", g))).ToString();
                    else if (m.Groups[2].Value.EndsWith("/Guards", StringComparison.Ordinal))
                        xml = new XElement("Guards").ToString();
                    else
                        return false;
                }
                else if ((method == "PUT" || method == "DELETE") && Regex.IsMatch(path, "^/Stores/[A-Za-z]+(/[0-9]+)?/Pages$") && m_storesOwner != null)
                    m_sections[path.Substring(1)] = method == "DELETE" ? "deleted" : body;
                else if (method == "POST" && path == "/Stores/CardholderParents/Commit" && m_storesOwner != null)
                    m_sections["Stores/CardholderParents/Pages"] = "committed";
                else if ((method == "PUT" || method == "PATCH") && ConfigurationPaths.Contains(path))
                    m_sections[path.Substring(1)] = body;
                else if (method == "POST" && RestartPaths.Contains(path) && SyncOf(query, out _))
                    m_sections[path.Substring(1)] = "done";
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
                    // A long poll: the unit holds it until an event comes, or answers none after its hold time.
                    if (m_liveEvents.Count == 0)
                        System.Threading.Monitor.Wait(m_lock, PollHold);
                    var events = new XElement("Events");
                    while (m_liveEvents.Count > 0)
                        events.Add(m_liveEvents.Dequeue());
                    xml = events.ToString();
                }
                else if (method == "POST" && path == "/Update/Downstream")
                {
                    // The unit pushes the firmware it carries to its interface modules; with none it has nothing to push.
                    if (m_package != null)
                        m_interfaceFirmware[OnboardInterface] = m_package;
                    xml = new XElement("FirmwareUpgrade", new XElement("IsSuccess", m_package != null ? "true" : "false"), new XElement("Result", m_package != null ? "Installed" : "InvalidFile")).ToString();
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

        /// <summary>Settings the host sends outside the per-section synchronisation; kept as sent, under their path.</summary>
        private static readonly HashSet<string> ConfigurationPaths = new HashSet<string>
            { "/Interfaces/HostOwned", "/Devices/Properties", "/Devices/CustomProperties", "/Cardholders/Freebies", "/HostPeers" };

        /// <summary>Restarts the host asks of the unit's logic after a synchronisation; marked "done" under their path.</summary>
        private static readonly HashSet<string> RestartPaths = new HashSet<string> { "/Zones/Refresh", "/Logical/Restart", "/Schedules/Restart" };

        /// <summary>The sync session a request names (syncId), when the unit opened it; a request sent outside a session
        /// (no syncId) is taken as its own.</summary>
        private bool SyncOf(IReadOnlyDictionary<string, string> query, out int id)
        {
            if (!query.TryGetValue("syncId", out var text))
            {
                id = -1;
                return true;
            }
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out id) && m_syncs.ContainsKey(id);
        }

        /// <summary>The unit's devices: two inputs, an output and a reader on the onboard interface.</summary>
        private XElement Devices()
        {
            XElement Device(string kind, string href, params object[] state)
                => new XElement(kind, new XElement("Href", href), new XElement("FriendlyName", href.Replace('/', ' ')), new XElement("InterfaceHref", OnboardInterface),
                    new XElement("Manufacturer", "Talrorix"), new XElement("Licensed", "true"), new XElement("OriginallyOnline", "true"), state);
            return new XElement("Devices",
                new XElement("Inputs", m_inputsActive.Select(i => Device("Input", i.Key, new XElement("IsActive", i.Value ? "true" : "false"), new XElement("IsSupervised", "false")))),
                new XElement("Outputs", Device("Output", "Outputs/1")),
                new XElement("Readers", Device("Reader", "Readers/1")));
        }
    }
}
