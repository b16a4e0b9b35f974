// Stand-in for the online report, GUS web and download center services: runs ReportServiceStandIn on the given
// prefix until Enter is pressed (or for the given number of seconds).
using System;
using System.IO;
using System.Threading;

namespace ReportService
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://localhost:4591/";
            var uploadFolder = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "ReportServiceUploads");
            var seconds = args.Length > 3 && args[2] == "--seconds" ? int.Parse(args[3]) : -1;
            using (var standIn = new ReportServiceStandIn(prefix, uploadFolder))
            {
                standIn.Start();
                Console.WriteLine("Report service stand-in listening on " + standIn.Prefix + ", uploads in " + uploadFolder);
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
