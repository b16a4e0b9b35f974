// Stand-in for Talrorix units: runs UnitStandIn on the given ports of 127.0.0.1 until it is stopped (Ctrl+C or kill),
// or for the given number of seconds; with --discovery the first unit answers SMC discovery datagrams on that UDP port;
// with --tls the first unit also answers HTTPS on that port, with a self-signed certificate made at start (printed,
// base64 of its raw data, as a host pins it).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace TalrorixUnit
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var ports = new List<int>();
            int seconds = -1;
            int discoveryPort = 0;
            int tlsPort = 0;
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "--discovery" && i + 1 < args.Length)
                {
                    discoveryPort = int.Parse(args[++i], CultureInfo.InvariantCulture);
                }
                else if (args[i] == "--tls" && i + 1 < args.Length)
                {
                    tlsPort = int.Parse(args[++i], CultureInfo.InvariantCulture);
                }
                else if (args[i] == "--seconds" && i + 1 < args.Length)
                {
                    seconds = int.Parse(args[++i], CultureInfo.InvariantCulture);
                }
                else
                {
                    ports.Add(int.Parse(args[i], CultureInfo.InvariantCulture));
                }
            }
            if (args.Length < 2 || ports.Count == 0)
            {
                Console.Error.WriteLine("Usage: TalrorixUnit <output folder> <port> [<port> ...] [--discovery <udp port>] [--tls <port>] [--seconds N]");
                return 2;
            }

            using (var units = new UnitStandIn(args[0], ports, "admin", "talrorix", "10.2.0.0", discoveryPort))
            using (var tls = tlsPort == 0 ? null : new TlsFront(tlsPort, ports[0], TlsFront.SelfSigned("SMC-" + ports[0])))
            using (var stop = new ManualResetEventSlim())
            {
                if (tls != null)
                    Console.WriteLine("HTTPS of unit {0} on port {1}, certificate {2}", ports[0], tlsPort, Convert.ToBase64String(tls.Certificate.RawData));
                units.Log += line => Console.WriteLine(line);
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                Console.WriteLine("Talrorix unit stand-in on 127.0.0.1 port(s) {0}", string.Join(", ", ports));
                stop.Wait(seconds < 0 ? Timeout.Infinite : seconds * 1000);
            }
            return 0;
        }
    }
}
