// Stand-in for a VertX door controller on this machine: runs the unit described by a configuration file (address,
// MAC, name, board, firmware, shared seed, accounts, folder) until Ctrl+C or the given number of seconds.
// Lines on standard input act on the unit: "card <raw bits in hex> [bit length]" presents a card, "input <n> <0|1>" changes an input.
using System;
using System.Globalization;
using System.Threading;

namespace VertXUnit
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: VertXUnit <unit.conf> [--discovery P] [--command P] [--tls P] [--telnet P] [--ftp P] [--web P] [--seconds N]  (port 0: channel off)");
                return 2;
            }
            var ports = new UnitPorts();
            int seconds = -1;
            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                int value = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
                switch (args[i])
                {
                    case "--discovery": ports.Discovery = value; break;
                    case "--command": ports.Command = value; break;
                    case "--tls": ports.Tls = value; break;
                    case "--telnet": ports.Telnet = value; break;
                    case "--ftp": ports.Ftp = value; break;
                    case "--web": ports.Web = value; break;
                    case "--seconds": seconds = value; break;
                    default: Console.Error.WriteLine("Unknown option " + args[i]); return 2;
                }
            }
            var unit = new Unit(UnitConfiguration.Load(args[0]));
            unit.Log += line => Console.WriteLine(line);
            using (var channels = new UnitChannels(unit, ports))
            using (var stop = new ManualResetEventSlim())
            {
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                Console.WriteLine("VertX unit {0} ({1}) on {2}: discovery {3}, commands {4}, TLS {5}, telnet {6}, FTP {7}, web {9}; folder {8}",
                    unit.Configuration.Name, unit.Configuration.MacAddress, unit.Configuration.Address, ports.Discovery, ports.Command, ports.Tls,
                    ports.Telnet, ports.Ftp, unit.Configuration.Folder, ports.Web);
                new Thread(() =>
                {
                    string line;
                    while ((line = Console.ReadLine()) != null)
                    {
                        var words = line.Split(' ');
                        if (words[0] == "card" && words.Length > 1)
                            unit.PresentCard(words[1], words.Length > 2 ? int.Parse(words[2], CultureInfo.InvariantCulture) : 26);
                        else if (words[0] == "input" && words.Length > 2)
                            unit.SetInput(int.Parse(words[1], CultureInfo.InvariantCulture), words[2] == "1");
                    }
                }) { IsBackground = true }.Start();
                stop.Wait(seconds < 0 ? Timeout.Infinite : seconds * 1000);
            }
            return 0;
        }
    }
}
