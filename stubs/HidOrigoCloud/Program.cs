// Stand-in for the HID Origo cloud service: runs CloudStandIn on a port of 127.0.0.1 until it is stopped (Ctrl+C or
// kill), or for the given number of seconds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace HidOrigoCloud
{
    internal static class Program
    {
        private const string Usage =
            "Usage: HidOrigoCloud <port> <customer id> <client id> <client secret> [<part number>:<quantity>[:<facility code>] ...] [--seconds N]";

        private static int Main(string[] args)
        {
            var partNumbers = new List<Tuple<string, int, string>>();
            int seconds = -1;
            for (int i = 4; i < args.Length; i++)
            {
                if (args[i] == "--seconds" && i + 1 < args.Length)
                {
                    seconds = int.Parse(args[++i], CultureInfo.InvariantCulture);
                    continue;
                }
                string[] fields = args[i].Split(':');
                if (fields.Length < 2 || !int.TryParse(fields[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out int quantity))
                {
                    Console.Error.WriteLine(Usage);
                    return 2;
                }
                partNumbers.Add(Tuple.Create(fields[0], quantity, fields.Length > 2 ? fields[2] : null));
            }
            if (args.Length < 4 || !int.TryParse(args[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out int port))
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            using (var cloud = new CloudStandIn(port, args[1], args[2], args[3], partNumbers))
            using (var stop = new ManualResetEventSlim())
            {
                cloud.Log += line => Console.WriteLine(line);
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                Console.WriteLine("HID Origo cloud stand-in at {0} for customer {1}", cloud.Url, args[1]);
                stop.Wait(seconds < 0 ? Timeout.Infinite : seconds * 1000);
            }
            return 0;
        }
    }
}
