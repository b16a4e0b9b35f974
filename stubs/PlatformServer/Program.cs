// Stand-in for the Security Center platform server: runs PlatformServerStandIn on the given prefix with the
// directory described by the given JSON file, until Enter is pressed (or for the given number of seconds).
using System;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace PlatformServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: PlatformServer <prefix, e.g. http://localhost:4590/> <directory.json> [--seconds N]");
                return 1;
            }

            var seconds = args.Length > 3 && args[2] == "--seconds" ? int.Parse(args[3]) : -1;
            using (var standIn = new PlatformServerStandIn(args[0], JObject.Parse(File.ReadAllText(args[1]))))
            {
                standIn.Start();
                Console.WriteLine("Platform server stand-in listening on " + standIn.Prefix);
                if (seconds >= 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(seconds));
                }
                else
                {
                    Console.ReadLine();
                }
            }
            return 0;
        }
    }
}
