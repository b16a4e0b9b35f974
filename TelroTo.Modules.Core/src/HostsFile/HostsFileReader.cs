/*
 * Finds the IP addresses a hosts file lists for one host name by scanning every line on each call.
 * Nothing is cached, so an edit to the file shows on the next call. The default path is chosen by
 * the platform's directory separator, and any other path can be given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace TelroTo.Modules.Core.HostsFile
{
    /// <summary>
    /// Reads the machine's hosts file (the Windows one, or /etc/hosts): the addresses it gives a host name.
    /// </summary>
    public class HostsFileReader
    {
        private readonly string _path;

        public HostsFileReader()
            : this(Path.DirectorySeparatorChar == '\\'
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), @"drivers\etc\hosts")
                : "/etc/hosts")
        {
        }

        public HostsFileReader(string path)
        {
            _path = path;
        }

        public IList<IPAddress> GetAddresses(string hostName)
        {
            var addresses = new List<IPAddress>();
            // A missing file gives an empty list, not an exception.
            if (!File.Exists(_path))
            {
                return addresses;
            }

            foreach (var rawLine in File.ReadAllLines(_path))
            {
                var line = rawLine.Split('#')[0];
                var fields = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length >= 2 && IPAddress.TryParse(fields[0], out var address) &&
                    fields.Skip(1).Any(name => string.Equals(name, hostName, StringComparison.OrdinalIgnoreCase)))
                {
                    addresses.Add(address);
                }
            }
            return addresses;
        }
    }
}
