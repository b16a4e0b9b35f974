// Stand-in for the host platform's startup diagnostics (Lantedor.Diagnostics.StartupDiagnostics):
// writes each startup step with the time since the process started to the standard error stream.
using System;
using System.Diagnostics;

namespace Lantedor.Diagnostics
{
    public static class StartupDiagnostics
    {
        public const string ProcStart = "Process start";

        public static void ReportStep(string step)
        {
            var sinceStart = DateTime.Now - Process.GetCurrentProcess().StartTime;
            Console.Error.WriteLine("[startup +{0:0} ms] {1}", sinceStart.TotalMilliseconds, step);
        }
    }
}
