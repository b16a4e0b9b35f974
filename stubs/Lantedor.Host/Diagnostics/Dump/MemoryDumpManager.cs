// Stand-in for the host platform's crash-dump manager (Lantedor.Diagnostics.Dump.MemoryDumpManager).
// No dump writer exists here: a "dump" is the exception's text written to the standard error stream.
using System;

namespace Lantedor.Diagnostics.Dump
{
    public static class MemoryDumpManager
    {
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
