// Stand-in for the host platform's end point helpers: "host[:port]" text to an end point, and back to its parts.
using System;
using System.Globalization;
using System.Net;

namespace Lantedor.Network
{
    public static class EndPointHelper
    {
        /// <summary>The end point of "host", "host:port", "a.b.c.d:port" or "[v6]:port"; the default port when none is given.</summary>
        public static EndPoint ParseEndpoint(string text, int defaultPort)
        {
            if (string.IsNullOrWhiteSpace(text))
                throw new ArgumentException("No end point", nameof(text));

            string host = text.Trim();
            int port = defaultPort;
            if (host.StartsWith("["))
            {
                int close = host.IndexOf(']');
                string rest = host.Substring(close + 1);
                host = host.Substring(1, close - 1);
                if (rest.StartsWith(":"))
                    port = int.Parse(rest.Substring(1), CultureInfo.InvariantCulture);
            }
            else
            {
                int colon = host.LastIndexOf(':');
                if (colon > 0 && host.IndexOf(':') == colon)
                {
                    port = int.Parse(host.Substring(colon + 1), CultureInfo.InvariantCulture);
                    host = host.Substring(0, colon);
                }
            }

            return IPAddress.TryParse(host, out var address) ? (EndPoint)new IPEndPoint(address, port) : new DnsEndPoint(host, port);
        }

        public static string GetHostname(this EndPoint endPoint)
        {
            switch (endPoint)
            {
                case DnsEndPoint dns: return dns.Host;
                case IPEndPoint ip: return ip.Address.ToString();
                default: return null;
            }
        }

        public static int GetPort(this EndPoint endPoint)
        {
            switch (endPoint)
            {
                case DnsEndPoint dns: return dns.Port;
                case IPEndPoint ip: return ip.Port;
                default: return 0;
            }
        }

        /// <summary>The host and port of "host", "host:port", "a.b.c.d:port" or "[v6]:port"; port 0 when none is given.</summary>
        public static void SplitAddress(string address, out string host, out int port)
        {
            var endPoint = ParseEndpoint(address, 0);
            host = endPoint.GetHostname();
            port = endPoint.GetPort();
        }

        /// <summary>"host:port", with an IPv6 address in brackets.</summary>
        public static string BuildStandardString(string host, int port)
        {
            bool isV6 = IPAddress.TryParse(host, out var address) && address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6;
            return (isV6 ? "[" + host + "]" : host) + ":" + port.ToString(CultureInfo.InvariantCulture);
        }
    }
}
