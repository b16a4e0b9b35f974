/*
 * Starts, finds, waits on and kills local processes, working through System.Diagnostics.Process.
 * Lookups by name go through Process.GetProcessesByName, so names are given without the .exe
 * extension. Most methods report their outcome as a boolean or an exit code. StopProcesses runs
 * StopProcess in parallel and folds the results. The logger is the only instance state, and it is
 * used only while waiting for the Windows Installer mutex.
 */
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.AccessControl;
using System.Threading;
using System.Threading.Tasks;

namespace TelroTo.Common.Helpers
{
    public class ProcessManager : IProcessManager
    {
        private readonly ILoggerHelper m_logger;

        public ProcessManager(ILogHelperFactory logHelperFactory)
        {
            m_logger = logHelperFactory.CreateLoggerHelper(nameof(ProcessManager));
        }

        public bool BeginStartProcess(string path, string arguments = null, bool hideWindow = true)
        {
            // Disposing the Process releases only this object's handle; the started program keeps
            // running. The return value is Start's, which is false when no new process was
            // started.
            using (Process process = new Process())
            {
                process.StartInfo.FileName = path;
                process.StartInfo.Arguments = arguments ?? string.Empty;
                if (hideWindow)
                {
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                }

                return process.Start();
            }
        }

        public bool IsProcessRunning(string processName)
        {
            Process[] processes = Process.GetProcessesByName(processName);
            return processes.Where(x => !x.HasExited).ToArray().Length > 0;
        }

        public int StartProcess(string path, string arguments = null, int milliseconds = -1, bool useShellExecute = true)
        {
            using (Process process = new Process())
            {
                process.StartInfo.FileName = path;
                process.StartInfo.Arguments = arguments ?? string.Empty;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                process.StartInfo.UseShellExecute = useShellExecute;
                process.Start();
                // With the default of -1 this blocks until the child exits. With a finite timeout,
                // a child that is still running is left running and -1 is returned.
                process.WaitForExit(milliseconds);

                return process.HasExited ? process.ExitCode : -1;
            }
        }

        public bool StopProcess(string processName)
        {
            try
            {
                Process[] processes = Process.GetProcessesByName(processName);
                // Only the first process with this name is killed. An empty lookup falls through
                // to return true, so a process that isn't running counts as stopped.
                if (processes.Length > 0)
                {
                    using (Process process = processes[0])
                    {
                        if (!process.HasExited)
                        {
                            process.Kill();
                            // Waits up to 60 seconds for the kill to take effect; the result of
                            // the wait is not checked.
                            process.WaitForExit(60000);
                        }

                        process.Close();
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from the lookup, the kill or the wait turns into false.
                return false;
            }

            return true;
        }

        public bool StopProcesses(List<string> processesNames)
        {
            bool processesClosed = true;
            object processClosedLock = new object();

            // Each name is stopped on a thread-pool thread. The lock guards the shared flag, and
            // the non-short-circuit & means a single false makes the total false: results true,
            // false, true give false. An empty list returns true.
            Parallel.ForEach(processesNames, (processName) =>
            {
                bool processClosed = StopProcess(processName);

                lock (processClosedLock)
                {
                    processesClosed = processClosed & processesClosed;
                }
            });

            return processesClosed;
        }

        public bool StopProcessesByNameExceptOne(string processName, int exceptionPid, int milliseconds = -1)
        {
            // Every instance except exceptionPid is killed, and each is waited on in turn for up
            // to milliseconds.
            Process[] processes = Process.GetProcessesByName(processName).Where(process => process.Id != exceptionPid).ToArray();

            foreach (Process process in processes)
            {
                if (!process.HasExited)
                {
                    process.Kill();
                    process.WaitForExit(milliseconds);
                }
            }

            // Queries the name again and succeeds when at most one instance remains. The count
            // includes the spared process, and it also includes killed processes that had not yet
            // gone when a short wait ended.
            return Process.GetProcessesByName(processName).Length <= 1;
        }

        public bool WaitForProcessToExit(string processName, int milliseconds = -1)
        {
            // Waits on all matches in parallel, each with its own timeout. All is true only if
            // every one exited in time, and it is also true when no process has that name.
            return Process.GetProcessesByName(processName).AsParallel().All(x => x.WaitForExit(milliseconds));
        }

        [ExcludeFromCodeCoverage]
        public bool WaitForInstallerServiceToBeFree(TimeSpan maxWaitTime)
        {
            Mutex msiMutex = null;
            bool serviceFree = false;
            try
            {
                // Opens the system-wide Windows Installer execution mutex with wait rights only.
                // If the mutex doesn't exist this throws, which is taken to mean no installation
                // holds it.
                msiMutex = Mutex.OpenExisting("Global\\_MSIExecute", MutexRights.Synchronize);
                m_logger.TraceInformation(CommonResources.STE_LOG_STARTING_DETECTION_OF_INSTALLATION);
                // Blocks for up to maxWaitTime; true means this thread now owns the mutex.
                serviceFree = msiMutex.WaitOne(maxWaitTime);
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                //Do not need to do anything as this only occurs if the mutex is not valid.
                serviceFree = true;
            }
            catch (ObjectDisposedException)
            {
                //This could technically happen via our machines in the past
                serviceFree = true;
            }
            finally
            {
                // The release runs only after a successful WaitOne, because releasing a mutex this
                // thread doesn't own throws. When the mutex was never opened, msiMutex is null and
                // nothing is released.
                if (msiMutex != null && serviceFree)
                {
                    msiMutex.ReleaseMutex();
                }
            }

            return serviceFree;
        }
    }
}
