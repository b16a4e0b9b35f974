using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;

using Lantedor.Diagnostics;
using Lantedor.Diagnostics.Dump;
using Lantedor.Diagnostics.Logging;
using Lantedor.Diagnostics.Logging.Core;
using Lantedor.Utils;

using Microsoft.Win32;

namespace Lantedor.ServiceModel.Host
{
    /// <summary>
    /// Subprocess entry point to assist in cross AppDomain data marshalling.
    /// </summary>
    public class EntryPoint
    {
        private static string? s_serviceDomainId;
        private static ILogger? s_logger;
        private static readonly TaskCompletionSource<bool> s_serviceDomainDisposed = new();

        public static readonly string SubprocessStartupDataEnvKey = "Lantedor_ServiceModel_StartData";

        public static readonly string[] SpecialEnvironmentKeys = { SubprocessStartupDataEnvKey };

        /// <summary>
        /// This configuration item helps to identify any process that’s running within a GVP sandbox.
        /// </summary>
        public static bool IsRunningInGvpSandbox { get; } = KeyExists(RegistryView.Default) || KeyExists(RegistryView.Registry32);

        /// <summary>
        /// Any failure, such as a missing hive view or a value that is not numeric, counts as the
        /// key being absent.
        /// </summary>
        private static bool KeyExists(RegistryView view)
        {
            try
            {
                using RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
                object? value = baseKey.OpenSubKey(@"Software\Lantedor")?.GetValue("IsVideoPlayer");
                return value is not null && Convert.ToInt32(value) == 1;
            }
            catch { return false; }
        }

        /// <summary>
        /// Initializes the service domain create the service bridge.
        /// Used to defer the import of the begginings of the service host code, in order to remove the 
        /// dependency on second pass initialization.
        /// </summary>
        public static void InitializeBridge(ServiceDomainInitializationData handlesFromParent)
        {
            var runDomainName = handlesFromParent.ServiceDomainId;
            // Set before any logger is created so the first log lines already carry the domain
            // name.
            Logger.AppDomainName = runDomainName;
            s_serviceDomainId = runDomainName;

            s_logger = GlobalLogManager.GetClassLogger(typeof(Program));

            // Install dump on crash as soon as possible
            MemoryDumpManager.InitializeDefault();

            // Hooked after the dump manager so a crash dump can be written from the handler.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // Loaded by name at run time so this host has no compile-time reference to the
            // publishing assembly.
            var bridge = Assembly.Load("Lantedor.ServiceModel.Publishing").GetType("Lantedor.ServiceModel.Publishing.Core.Bridges.RemoteServiceDomainBridge")!;
            // The disposal source is handed to the bridge, which is expected to complete it;
            // WaitForServiceDomainDisposal blocks on it.
            object[] p = { handlesFromParent, s_serviceDomainDisposed };
            bridge.InvokeMember(
                "Load",
                BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static,
                null, null, p);
        }

        /// <summary>
        /// Waits for this domain be fully disposed with a timeout.
        /// </summary>
        internal static void WaitForServiceDomainDisposal(int disposeTimeout)
        {
            // Returns after the timeout in milliseconds even if the domain never signals disposal;
            // the result is ignored.
            s_serviceDomainDisposed.Task.Wait(disposeTimeout);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var exception = e.ExceptionObject as Exception;
            if (exception != null)
            {
                // The logger is set in InitializeBridge before this handler is attached, so it is
                // not null here.
                s_logger!.TraceFatal(exception, "UnhandledException ServiceDomain '{0}'.", s_serviceDomainId);
            }
            else
            {
                s_logger!.TraceFatal("UnhandledException ServiceDomain '{0}': [No Exception]", s_serviceDomainId);
            }

            MemoryDumpManager.CreateCrashDump(exception);
        }

        /// <summary>
        /// To be used to report an exception that will crash the process.
        /// </summary>
        public static void TraceFatalException(Exception ex)
        {
            // Logger may still be null if initialization failed early, so the console write is the
            // fallback.
            s_logger?.Error?.Trace(ex, "A fatal exception occurred");
            Console.WriteLine($"Fatal exception: {ex}");
        }
    }
}
