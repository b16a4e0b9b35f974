// The configuration of one unit as the example host reads it: its request base (scheme, host and port), account and
// pinned certificate (empty: the first certificate the unit presents is pinned).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SMCUnitExample.Host
{
    public sealed class UnitConfiguration
    {
        public string RequestBase { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string PinnedCertificate { get; set; }

        /// <summary>Reads "key=value" lines (RequestBase, Username, Password, PinnedCertificate) of a file.</summary>
        public static UnitConfiguration Load(string path)
        {
            var values = File.ReadAllLines(path).Where(l => l.Contains("=") && !l.TrimStart().StartsWith("#"))
                .Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0].Trim(), p => p[1].Trim());
            string Value(string key) => values.TryGetValue(key, out var v) && v.Length > 0 ? v : null;
            return new UnitConfiguration
            {
                RequestBase = Value(nameof(RequestBase)) ?? throw new InvalidDataException(path + ": no RequestBase"),
                Username = Value(nameof(Username)),
                Password = Value(nameof(Password)),
                PinnedCertificate = Value(nameof(PinnedCertificate)),
            };
        }
    }
}
