// The VertX unit stand-in's own configuration: one "Key=Value" a line, read from the file given on the command line.
// The unit's address, identity, accounts and shared seed come from here; nothing names a fixed address.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace VertXUnit
{
    public sealed class UnitConfiguration
    {
        private readonly Dictionary<string, string> m_values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public UnitConfiguration(IEnumerable<string> lines)
        {
            foreach (var line in lines)
            {
                int equal = line.IndexOf('=');
                if (equal > 0 && !line.TrimStart().StartsWith("#"))
                    m_values[line.Substring(0, equal).Trim()] = line.Substring(equal + 1).Trim();
            }
        }

        public static UnitConfiguration Load(string path) => new UnitConfiguration(File.ReadAllLines(path));

        public string this[string key]
        {
            get => m_values.TryGetValue(key, out var value) ? value : null;
            set => m_values[key] = value;
        }

        /// <summary>All settings, as the web portal shows them.</summary>
        public IDictionary<string, string> Values => m_values;

        private string Get(string key, string fallback) => this[key] ?? fallback;

        public IPAddress Address => IPAddress.Parse(this["Address"] ?? throw new InvalidDataException("The unit's configuration names no Address"));
        public string MacAddress => Get("Mac", "00:06:8E:00:00:01").ToUpperInvariant();
        public string Name => Get("Name", "VertX");
        public int Ident => int.Parse(Get("Ident", "1"));
        public string BoardType => Get("BoardType", "V2000");
        public string Firmware => Get("Firmware", "3.5.1.1483");
        public string SharedSeed => this["SharedSeed"];
        /// <summary>The interface boards the unit finds, as its discovery reports them ("interface status id type:" each; by
        /// default one reader interface, interface 0, its id from the MAC).</summary>
        public string Interfaces => Get("Interfaces", "0 1 " + MacAddress.Replace(":", "").Substring(4).ToLowerInvariant() + " a:");
        /// <summary>The boards of Interfaces, each "interface status id type" in its words.</summary>
        public IEnumerable<string[]> Boards => Interfaces.Split(':').Select(b => b.Trim().Split(' ')).Where(w => w.Length == 4);
        /// <summary>With a shared seed and Encrypted=yes the unit greets with 1043 and encrypts the session.</summary>
        public bool Encrypted => !string.IsNullOrEmpty(SharedSeed) && string.Equals(Get("Encrypted", "yes"), "yes", StringComparison.OrdinalIgnoreCase);
        public string Username => Get("Username", "root");
        public string Password => Get("Password", "pass");
        public int HereIAmSeconds => int.Parse(Get("HereIAmSeconds", "0"));
        public string Folder => Get("Folder", Path.Combine(Path.GetTempPath(), "vertx-" + MacAddress.Replace(":", "")));
    }
}
