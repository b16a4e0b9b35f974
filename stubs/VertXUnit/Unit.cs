// Stand-in for a VertX door controller: what the unit keeps (files under its folder, EEPROM bytes of each interface,
// card records, firmware version, clock) and its answers to the host commands of the drivers' protocol
// ("CCCC;LLLL;fields;": the reply to command N is code 1000 + N, its first field the result, 0 for success).
// Listeners for each channel are started by Program (or a test); alarms go to every open host session.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace VertXUnit
{
    public sealed class Unit
    {
        private readonly object m_lock = new object();
        private readonly Dictionary<int, byte[]> m_eeprom = new Dictionary<int, byte[]>();
        private readonly List<CommandSession> m_sessions = new List<CommandSession>();
        private readonly LocalInputs m_localInputs = new LocalInputs();
        private TimeSpan m_clockOffset = TimeSpan.Zero;
        private int m_alarmId;

        public Unit(UnitConfiguration configuration)
        {
            Configuration = configuration;
            Directory.CreateDirectory(configuration.Folder);
            Firmware = VersionOf(LocalPath(InstalledPackage)) ?? configuration.Firmware;
            WriteInternalId();
            WriteFactoryFiles();
        }

        public UnitConfiguration Configuration { get; }
        public string Firmware { get; private set; }
        public string ShortMac => Configuration.MacAddress.Substring(9);
        public event Action<string> Log;

        internal void Trace(string line) => Log?.Invoke(line);

        /// <summary>The local file that stands for a path on the unit.</summary>
        public string LocalPath(string unitPath)
        {
            var relative = unitPath.Replace('\\', '/').TrimStart('/');
            if (relative.Split('/').Contains(".."))
                throw new UnauthorizedAccessException(unitPath);
            return Path.Combine(Configuration.Folder, relative);
        }

        /// <summary>The EEPROM of one interface (0 is the unit's own board): 64 KiB, erased to 0xFF.</summary>
        public byte[] Eeprom(int target)
        {
            lock (m_lock)
            {
                if (!m_eeprom.TryGetValue(target, out var bytes))
                {
                    bytes = Enumerable.Repeat((byte)0xFF, 0x10000).ToArray();
                    m_eeprom[target] = bytes;
                }
                return bytes;
            }
        }

        internal void Attach(CommandSession session) { lock (m_sessions) m_sessions.Add(session); }
        internal void Detach(CommandSession session) { lock (m_sessions) m_sessions.Remove(session); }

        /// <summary>Number of host sessions past their handshake.</summary>
        public int Sessions { get { lock (m_sessions) return m_sessions.Count; } }

        /// <summary>Sends an alarm to every host session, as a bundle of one entry: "id;type;class;task;event;priority;time;MAC;details".</summary>
        public void RaiseAlarm(int type, int classCode, int task, int eventCode, string details)
        {
            var now = Now;
            var alarm = string.Format(CultureInfo.InvariantCulture, "1060;{0:d6};{1};{2};{3};{4};220;{5:HH:mm:ss} UTC {5:MM/dd/yyyy};{6};{7}^",
                System.Threading.Interlocked.Increment(ref m_alarmId), type, classCode, task, eventCode, now, Configuration.MacAddress, details);
            CommandSession[] sessions;
            lock (m_sessions) sessions = m_sessions.ToArray();
            foreach (var session in sessions)
                session.Send(Format(1065, alarm));
        }

        /// <summary>A card (its raw bits in hex, as the card records hold it) presented at the unit's reader: granted or denied by the unit.</summary>
        public void PresentCard(string cardNumber, int bitLength = 26) => Cards.Present(this, cardNumber, bitLength);

        /// <summary>An input of the unit's board changing state.</summary>
        public void SetInput(int input, bool active) => RaiseAlarm(19, 20, 4, 20, "0;0;" + input + ";" + (active ? 1 : 0));

        /// <summary>The unit's clock, as the host set it.</summary>
        internal DateTime Now => DateTime.UtcNow + m_clockOffset;

        public static string Format(int code, string body) => string.Format(CultureInfo.InvariantCulture, "{0:d4};{1:d4};{2}", code, body.Length + 10, body);

        /// <summary>The reply to one host message, or null when the message is an acknowledgement that gets none.</summary>
        public string Answer(string message)
        {
            if (message.Length < 10 || !int.TryParse(message.Substring(0, 4), out int code))
                return Format(9910, "0;");
            var fields = message.Substring(10).Split(';');
            switch (code)
            {
                case 67: case 69: case 70: case 73: case 80: case 101: case 9990:
                    return null;
                case 79:
                    return Format(1079, string.Join(";", Configuration.MacAddress, Configuration.Address, Configuration.Name, Configuration.Ident,
                        Configuration.BoardType, Firmware, Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)) + ";");
                case 19:
                    return Format(1019, Now.ToString("0;MM;dd;yyyy;HH;mm;ss;", CultureInfo.InvariantCulture));
                case 18:
                    return Format(1018, SetClock(fields) ? "0;" : "-1;");
                case 6:
                    return Format(1006, ReadMemory(fields));
                case 7:
                    return Format(1007, WriteMemory(fields) + ";");
                case 24:
                    return Format(1024, Cards.Save(this, fields) + ";");
                case 25:
                    return Format(1025, Cards.Find(this, fields[0]));
                case 22:
                    return Format(1022, Cards.Delete(this, fields[0]) + ";");
                case 52:
                    return Format(1052, Cards.Changeover(this) + ";");
                case 60:
                    return Format(1062, "0;");
                case 92:
                    // The boards are on RS-485 chain 0; another chain's probe finds none.
                    return Format(1092, "0;" + (fields[0] == "0" || fields[0].Length == 0 ? Configuration.Interfaces : "0 -1 00000000 ?:") + ";");
                case 29: case 30: case 33:
                    return Format(1000 + code, UnitFiles.Answer(this, code, fields));
                case 54: case 55: case 83: case 84:
                    return Format(1000 + code, m_localInputs.Answer(code, fields));
                case 12: case 13:
                    // Each configuration file is read when it is used, so a task restarted or stopped has nothing to reload.
                    Trace((code == 12 ? "Task restarted: " : "Task stopped: ") + fields[0]);
                    return Format(1000 + code, "0;");
                case 88:
                    // The time zone the host sets is kept where the unit's system reads it.
                    File.WriteAllText(LocalPath("/etc/TZ"), fields[0] + "\n");
                    return Format(1088, "0;");
                default:
                    // A command the stand-in does not carry out is answered as one the unit does not know.
                    Trace("Unknown command " + code);
                    return Format(9910, "0;");
            }
        }

        /// <summary>Sets the clock from "MM;dd;yyyy;HH;mm;ss" (the order the unit reports it in).</summary>
        private bool SetClock(string[] fields)
        {
            if (fields.Length < 6 || !DateTime.TryParseExact(string.Join(";", fields, 0, 6), "M;d;yyyy;H;m;s", CultureInfo.InvariantCulture,
                    DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var time))
                return false;
            m_clockOffset = time - DateTime.UtcNow;
            return true;
        }

        /// <summary>"target;memory type;address;bytes;d" (the address a decimal number) → "0;hex of the bytes, in memory order;".</summary>
        private string ReadMemory(string[] fields)
        {
            if (fields.Length < 4 || !int.TryParse(fields[0], out int target) || !int.TryParse(fields[2], out int address)
                || !int.TryParse(fields[3], out int count) || count < 0 || address + count > 0x10000)
                return "-1;";
            var eeprom = Eeprom(target);
            lock (m_lock)
                return "0;" + string.Concat(eeprom.Skip(address).Take(count).Select(b => b.ToString("X2"))) + ";";
        }

        /// <summary>"target;address;bytes;value;commit": address and value decimal numbers, the value's bytes kept least
        /// significant first (as the driver reads a word back).</summary>
        private int WriteMemory(string[] fields)
        {
            if (fields.Length < 4 || !int.TryParse(fields[0], out int target) || !int.TryParse(fields[1], out int address)
                || !int.TryParse(fields[2], out int count) || count < 1 || count > 8 || address + count > 0x10000
                || !ulong.TryParse(fields[3], NumberStyles.None, CultureInfo.InvariantCulture, out ulong value))
                return -1;
            var eeprom = Eeprom(target);
            lock (m_lock)
                for (int i = 0; i < count; i++, value >>= 8)
                    eeprom[address + i] = (byte)value;
            return 0;
        }

        /// <summary>The unit's /mnt/flash/InternalID: its id (INTID, as the host last wrote it, else the configured one) and the
        /// firmware version running (APPVERS).</summary>
        private void WriteInternalId()
        {
            var file = LocalPath("/mnt/flash/InternalID");
            var id = File.Exists(file) ? Regex.Match(File.ReadAllText(file), "INTID=(.*)").Groups[1].Value.Trim() : string.Empty;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "INTID=" + (id.Length > 0 ? id : Configuration.Ident.ToString(CultureInfo.InvariantCulture)) + "\nAPPVERS=" + Firmware + "\n");
        }

        /// <summary>The files a unit leaves the factory with, where absent: /mnt/flash/CfgFile (where each configuration file is kept:
        /// /mnt/data/config/, the stand-in's own layout), the configuration files the host reads at its connection (empty but for a
        /// comment), no host in CommHosts, CommCfg's communication settings, and the network file with the unit's address.</summary>
        private void WriteFactoryFiles()
        {
            void Factory(string path, string contents)
            {
                var file = LocalPath(path);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                if (!File.Exists(file))
                    File.WriteAllText(file, contents);
            }
            var ids = new[] { "Ident", "Access", "NewIdent", "NewAccess", "AccessLvls", "CardSets", "CommCfg", "CommHosts", "DoorGroups", "Elevator",
                "EventLog", "EventMsg", "Fmts", "Heartbeat", "HereIAm", "Holidays", "InterfaceBoards", "IoLinkerRules", "Keypads", "MsgPriority",
                "PinReaders", "Readers", "Schedules" };
            Factory("/mnt/flash/CfgFile", "# id path\n" + string.Concat(ids.Select(id => id.ToLowerInvariant() + " " + ConfigFolder + id + "\n")));
            foreach (var id in new[] { "AccessLvls", "DoorGroups", "Readers", "Elevator", "IoLinkerRules", "Keypads" })
                Factory(ConfigFolder + id, "# " + id + "\n");
            Factory(ConfigFolder + "owner", "# owner\n");
            Factory(ConfigFolder + "InterfaceBoards", "# interface board firmware speed\n" + string.Concat(Configuration.Boards
                .Where(w => "aio".Contains(w[3])).Select(w => w[0] + " " + w[3] + " /mnt/apps/firmware/" + w[3] + ".hex 38400\n")));
            Factory("/etc/sysconfig/network-scripts/ifcfg-eth0", "DEVICE=eth0\nBOOTPROTO=static\nIPADDR=" + Configuration.Address + "\nNETMASK=255.0.0.0\nGATEWAY=" + Configuration.Address + "\n");
            Factory(ConfigFolder + "CommHosts", "# cmd wait pings user script host channel rfu seed\n");
            Factory(ConfigFolder + "CommCfg", "connect_on_start 0\nmaintain_host_connection 1\nconnection_port 4070\nlisten_port 4050\nreconnect_interval 15\n" +
                "timeout 60\nuse_encryption " + (Configuration.Encrypted ? "1" : "0") + "\nmessage_response_time 10\n");
        }

        /// <summary>The unit's tasks: the service script that starts each, and its program (the stand-in's own names).</summary>
        private static readonly string[][] s_tasks =
        {
            new[] { "logger", "eventlogger" }, new[] { "rs4850", "rs485_0" }, new[] { "rs4851", "rs485_1" }, new[] { "ident", "identtask" },
            new[] { "linker", "io_linker" }, new[] { "local", "localio" }, new[] { "comm", "commtask" }, new[] { "access", "accesstask" },
            new[] { "pap", "pap" }, new[] { "mon", "monitor" },
        };
        private readonly Dictionary<string, int> m_pids = new Dictionary<string, int>();
        private int m_lastPid = 100;

        /// <summary>The running tasks as ps lists them ("PID USER VSZ STAT COMMAND"); each task started at the first listing.</summary>
        internal string ProcessList()
        {
            lock (m_pids)
                return string.Join("\n", s_tasks.Select(t => string.Format(CultureInfo.InvariantCulture, "{0,5} root       2412 S   /mnt/apps/bin/{1}",
                    m_pids.TryGetValue(t[0], out var pid) ? pid : m_pids[t[0]] = ++m_lastPid, t[1])));
        }

        /// <summary>Runs a service script: start and restart give its task a new process id.</summary>
        internal string RunService(string script, string action)
        {
            lock (m_pids)
            {
                if (!s_tasks.Any(t => t[0] == script))
                    return "sh: /etc/init.d/" + script + ": not found";
                if (action != "stop")
                    m_pids[script] = ++m_lastPid;
                else
                    m_pids.Remove(script);
            }
            Trace("Service " + script + " " + action);
            return action + "ing " + script + ": OK";
        }

        internal const string ConfigFolder = "/mnt/data/config/";

        private const string InstalledPackage = "/mnt/flash/firmware/update.rpm";

        /// <summary>The version a firmware package names in its "Version=a.b.c.d" line; null without one.</summary>
        private static string VersionOf(string package)
        {
            var version = File.Exists(package) ? Regex.Match(File.ReadAllText(package, Encoding.ASCII), @"Version=(\d+\.\d+\.\d+\.\d+)") : Match.Empty;
            return version.Success ? version.Groups[1].Value : null;
        }

        /// <summary>Installs the firmware package the host left at /mnt/transfer/update.rpm: kept under /mnt/flash/firmware, where
        /// the unit starts it from after the changeover.</summary>
        internal string InstallFirmware()
        {
            var package = LocalPath("/mnt/transfer/update.rpm");
            if (!File.Exists(package))
                return "error: open of /mnt/transfer/update.rpm failed: No such file or directory";
            var installed = LocalPath(InstalledPackage);
            Directory.CreateDirectory(Path.GetDirectoryName(installed));
            File.Copy(package, installed, true);
            Trace("Firmware package installed: " + (VersionOf(installed) ?? "no version"));
            return "rpm_post_install: complete.";
        }

        /// <summary>The changeover to the installed firmware: the unit restarts, its host sessions end, and it runs the installed
        /// package's version (its "Version=a.b.c.d" line, when it has one) from then on.</summary>
        internal string Changeover()
        {
            Firmware = VersionOf(LocalPath(InstalledPackage)) ?? Firmware;
            WriteInternalId();
            CommandSession[] sessions;
            lock (m_sessions) sessions = m_sessions.ToArray();
            foreach (var session in sessions)
                session.End();
            Trace("Restarted, firmware " + Firmware);
            return string.Empty;
        }
    }
}
