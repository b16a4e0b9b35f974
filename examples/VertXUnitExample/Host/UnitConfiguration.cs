// The configuration of one VertX unit as the example host reads it: the unit's address, account and shared seed, and
// whether it is driven in secure mode. The unit stand-in's own configuration file has these keys too.
using System.IO;
using System.Linq;
using System.Net;

namespace VertXUnitExample.Host
{
    public sealed class UnitConfiguration
    {
        public IPAddress Address { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        /// <summary>The password of the unit's web administrator (the account's password when the file names none).</summary>
        public string WebAdminPassword { get; set; }
        public string SharedSeed { get; set; }
        public bool Secure { get; set; }
        /// <summary>A card the unit's door grants, as "bit length:raw bits in hex" (e.g. 26:0002C5B7); none when null.</summary>
        public string Card { get; set; }

        /// <summary>Reads "key=value" lines (Address, Username, Password, WebAdminPassword, SharedSeed, Secure=yes, Card) of a file; others are skipped.</summary>
        public static UnitConfiguration Load(string path)
        {
            var values = File.ReadAllLines(path).Where(l => l.Contains("=") && !l.TrimStart().StartsWith("#"))
                .Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0].Trim(), p => p[1].Trim());
            string Value(string key) => values.TryGetValue(key, out var v) && v.Length > 0 ? v : null;
            return new UnitConfiguration
            {
                Address = IPAddress.Parse(Value(nameof(Address)) ?? throw new InvalidDataException(path + ": no Address")),
                Username = Value(nameof(Username)),
                Password = Value(nameof(Password)),
                WebAdminPassword = Value(nameof(WebAdminPassword)) ?? Value(nameof(Password)),
                SharedSeed = Value(nameof(SharedSeed)) ?? string.Empty,
                Secure = Value(nameof(Secure)) == "yes",
                Card = Value(nameof(Card)),
            };
        }
    }
}
