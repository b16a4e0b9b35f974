// Stand-in for the host platform's crash-dump manager (Lantedor.Diagnostics.Dump.MemoryDumpManager).
// No dump writer exists here: a crash "dump" is the exception's text written to the standard error stream; a
// manual dump of a process is a text file naming the process, in the temporary folder.
using System;
using System.Diagnostics;
using System.IO;

namespace Lantedor.Diagnostics.Dump
{
    public class MemoryDumpManager
    {
        public static MemoryDumpManager DefaultManager { get; } = new MemoryDumpManager();

        /// <summary>Writes a dump of <paramref name="process"/> and tells where it went.</summary>
        public ManualDumpResult CreateManualDump(Process process, string reason)
        {
            var folder = Path.Combine(Path.GetTempPath(), "Dumps");
            Directory.CreateDirectory(folder);
            var file = Path.Combine(folder, $"{process.ProcessName}_{process.Id}_{DateTime.Now:yyyyMMdd_HHmmss}.txt");
            File.WriteAllText(file, $"Process {process.ProcessName} PID {process.Id}{Environment.NewLine}{reason}");
            return new ManualDumpResult(file);
        }

        public static bool IsInitialized { get; private set; }

        /// <summary>Installs the default dump-on-crash behaviour for this process.</summary>
        public static void InitializeDefault()
        {
            IsInitialized = true;
        }

        public static void CreateCrashDump(Exception exception)
        {
            if (!IsInitialized)
                return;
            Console.Error.WriteLine("{0:O} crash dump: {1}", DateTime.Now, exception?.ToString() ?? "[No Exception]");
        }
    }
}
