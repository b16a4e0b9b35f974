// Stand-in for the host platform's global definitions: plug-in files are looked up beside the running program.
using System;
using System.Collections.Generic;
using System.IO;

namespace Lantedor.Sentinel.Common.Config.Define
{
    public static class GlobalDefinitions
    {
        /// <summary>The folder plug-ins are searched in; the program's own folder unless set.</summary>
        public static string PluginFolder { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>Files of the plug-in folder matching <paramref name="pattern"/>.</summary>
        public static IEnumerable<string> RetrievePluginAssemblies(string pattern)
            => Directory.Exists(PluginFolder) ? Directory.GetFiles(PluginFolder, pattern) : new string[0];

        /// <summary>The product's legacy command line key. The real constant is not in this tree and none is made up:
        /// it has no value, so the legacy decryption path fails.</summary>
        public static string CryptoKey => null;

        /// <summary>The product's legacy command line vector; no value, like <see cref="CryptoKey"/>.</summary>
        public static string CryptoVector => null;

        /// <summary>The names of the custom fields the product keeps read-only. The product's list is not in this tree: none.</summary>
        public static ICollection<string> ReadOnlyCustomFields { get; } = new HashSet<string>();

        /// <summary>The licence web services' vector; not in this tree and none is made up, like <see cref="CryptoKey"/>.</summary>
        public static string LicenseServicesVector => null;

        /// <summary>The licence web services' key; not in this tree and none is made up, like <see cref="CryptoKey"/>.</summary>
        public static string LicenseServicesKey => null;

        /// <summary>
        /// The endpoint as "host:port": the default port is added when the endpoint has none, a bracketed IPv6 host is kept as
        /// written. With <paramref name="ipv4Only"/>, an IPv6 loopback host is written as the IPv4 loopback.
        /// </summary>
        public static string NormalizeDirectoryEndpoint(string endpoint, int defaultPort, bool ipv4Only)
        {
            if (string.IsNullOrWhiteSpace(endpoint))
            {
                return endpoint;
            }
            string host = endpoint.Trim();
            string port = defaultPort.ToString(System.Globalization.CultureInfo.InvariantCulture);
            int closing = host.LastIndexOf(']');
            int colon = host.LastIndexOf(':');
            if (host.StartsWith("[", StringComparison.Ordinal) && closing > 0)
            {
                if (colon > closing)
                {
                    port = host.Substring(colon + 1);
                }
                host = host.Substring(0, closing + 1);
            }
            else if (colon > 0 && host.IndexOf(':') == colon)
            {
                port = host.Substring(colon + 1);
                host = host.Substring(0, colon);
            }
            if (ipv4Only && (host == "[::1]" || host == "::1"))
            {
                host = "127.0.0.1";
            }
            return host + ":" + port;
        }
    }
}
