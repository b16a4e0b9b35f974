/*
 * Finds other running instances of a named process whose command line contains a given text and,
 * depending on the flags passed, dumps their memory, kills them, or both. DelayedCheckForDuplicate
 * first waits a caller-given delay, then scans processes by name and skips the known-valid PID. It
 * reads each remaining process's command line through a WMI query and applies the actions to the
 * matches. Dispose and pending checks share one cancellation source, so a check still waiting on
 * its delay returns without scanning once the object is disposed. A debug entry point runs an
 * immediate check against the current process.
 */
using Lantedor.Configuration;
using Lantedor.Configuration.Settings.Sections;
using Lantedor.Diagnostics.Logging;
using System;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Threading;

using Lantedor.Diagnostics.Dump;
using static Lantedor.Diagnostics.Logging.GlobalLogManager;

namespace Lantedor.Archiver.Common.Utilities
{
    public class ProcessInstanceCleaner : Disposable
    {
        /// <summary>
        /// Cancellation token source used to prevent re-checks when disposing of this class
        /// </summary>
        private CancellationTokenSource CancellationTokenSource { get; }

        /// <summary>
        /// Internal logger
        /// </summary>
        private IInstanceLogger Logger { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="friendlyName">Friendly name used by the logger. Will be automatically prefixed by the type name.</param>
        public ProcessInstanceCleaner(string friendlyName)
        {
            Logger = CreateInstanceLogger(this, friendlyName);
            CancellationTokenSource = new CancellationTokenSource();
        }

        protected override void OnDispose()
        {
            // Cancel must come before disposing the source: pending delays then see the
            // cancellation, and calling Cancel on a disposed source would throw
            // ObjectDisposedException.
            CancellationTokenSource.Cancel();
            Logger.Dispose();
            CancellationTokenSource.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// Suggest performing subsequent actions in a caller-defined delay.
        /// The delay mechanism is to allow early instances to finish their tasks cleaning-up before the check is done.
        /// </summary>
        /// <param name="processName">Name of the process to verify</param>
        /// <param name="processArgumentsSubstring">The check should detect and work on processes with that arg</param>
        /// <param name="validProcessId">Process ID of the known instance. C.F. <see cref="Process.Id"/></param>
        /// <param name="actions">Various actions this class is allowed to take on other instances</param>
        /// <param name="delay">Time to wait before checking for duplicates</param>
        public async void DelayedCheckForDuplicate(string processName, string processArgumentsSubstring, int validProcessId, ProcessCleanerActions actions, TimeSpan delay)
        {
            // The token is captured before the delay so that a later Dispose can end this wait.
            var cancellationToken = CancellationTokenSource.Token;
            // The method is async void, so callers cannot await it or observe failures; every
            // exception inside is caught and logged instead.
            try
            {
                Logger.Info?.Trace($"Will be checking for duplicate of {processName} with arguments:{processArgumentsSubstring} in {delay.TotalSeconds} seconds. ValidProcessId:{validProcessId} Actions: {actions.ToString()}");
                try
                {
                    // Cancellation from OnDispose ends the check quietly; a zero delay lets the
                    // scan start right away.
                    await System.Threading.Tasks.Task.Delay(delay, cancellationToken);
                }
                catch (System.Threading.Tasks.TaskCanceledException)
                {
                    return;
                }

                Logger.Info?.Trace($"Checking for duplicate of {processName} with arguments:{processArgumentsSubstring}");

                foreach (var process in Process.GetProcessesByName(processName))
                {
                    // Every process with the name other than the valid PID is a candidate, so a
                    // valid instance never acts on itself.
                    if (process.Id != validProcessId)
                    {
                        string processArguments;
                        try
                        {
                            // If the query fails, the error is logged and the arguments are
                            // treated as unknown, which keeps the loop going over the other
                            // processes.
                            processArguments = GetProcessCommandLineArguments(process.Id);
                        }
                        catch (Exception e)
                        {
                            Logger.Warning?.Trace(e, $"Failed to get command line arguments of {processName} with PID {process.Id}");
                            processArguments = null;
                        }

                        // An empty substring matches every other process with that name. Otherwise
                        // the command line must contain the substring, ignoring case, and a
                        // process whose arguments could not be read is left alone. Example: "-role
                        // a" matches "app.exe -ROLE A" but not "app.exe -role b".
                        if (string.IsNullOrEmpty(processArgumentsSubstring) || processArguments != null && processArguments.Contains(processArgumentsSubstring, StringComparison.InvariantCultureIgnoreCase))
                        {
                            Logger.Warning?.Trace($"Another identical instance of {processName} appears to be running. Taking actions: {actions.ToString()} on PID {process.Id}");

                            // The dump is taken before the kill so memory is captured while the
                            // process still runs; each action has its own try, so a failed dump
                            // doesn't prevent the kill.
                            if (actions.HasFlag(ProcessCleanerActions.Dump))
                            {
                                try
                                {
                                    GlobalConfigurationManager.GetConfigurationSection<ErrorHandlingSection>("GeneralSettings");
                                    // If CreateManualDump returns null, dumpLocation is null and
                                    // the log line shows an empty location.
                                    var dumpLocation = MemoryDumpManager.DefaultManager.CreateManualDump(process, "")?.OutputFileOrFolder;
                                    Logger.Error?.Trace($"A duplicate instance of {processName} has been found with PID {process.Id}. A memory dump was saved to {dumpLocation}");
                                }
                                catch (Exception e)
                                {
                                    Logger.Warning?.Trace(e, $"Failed to create memory dump of {processName} with PID {process.Id}");
                                }
                            }

                            if (actions.HasFlag(ProcessCleanerActions.Kill))
                            {
                                try
                                {
                                    Logger.Error?.Trace($"A duplicate instance of {processName} has been found with PID {process.Id}. That process will be terminated.");
                                    // A failed kill is logged and the loop goes on to the next
                                    // matching process.
                                    process.Kill();
                                }
                                catch (Exception e)
                                {
                                    Logger.Error?.Trace(e, $"Attempt to terminate process with PID {process.Id} failed");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Warning?.Trace(e, "Unexpected error in DelayedCheckForDuplicate");
            }
        }

        private static string GetProcessCommandLineArguments(int processId)
        {
            // Asks WMI Win32_Process for the row with that PID and returns its CommandLine, or
            // null if that value is not a string; First throws if no row matches.
            using (var searcher = new ManagementObjectSearcher($"SELECT CommandLine FROM Win32_Process WHERE ProcessId = {processId}"))
            {
                var managementObject = searcher.Get().Cast<ManagementObject>().First();
                return managementObject["CommandLine"] as string;
            }
        }

        [DebugMethod]
        private void ProcessCleaner_ManualCheck(string target, string arguments)
        {
            // Runs only when the current process name contains the target text, ignoring case. The
            // check then treats the current process as the valid instance, kills and dumps
            // matching duplicates, and uses no delay.
            if (Process.GetCurrentProcess().ProcessName.Contains(target, StringComparison.InvariantCultureIgnoreCase))
            {
                DelayedCheckForDuplicate(Process.GetCurrentProcess().ProcessName, arguments, Process.GetCurrentProcess().Id, ProcessCleanerActions.Kill | ProcessCleanerActions.Dump, TimeSpan.Zero);
            }
        }
    }
}
