using System;
using System.Collections.Generic;

namespace TelroTo.Common.Helpers
{
    public interface IProcessManager
    {
        /// <summary>
        /// Returns true if any process with the given name exists & false if not.
        /// Good for checking that an executable is finished before moving on.
        /// </summary>
        /// <param name="processName">Does NOT include the ".exe" extension, just the process name.</param>
        bool IsProcessRunning(string processName);

        /// <summary>
        /// Hide window parameter applies to consoles process only.
        /// </summary>
        bool BeginStartProcess(string path, string arguments = null, bool hideWindow = true);

        /// <summary>
        /// Start a process with several options.
        /// </summary>
        /// <param name="path">Path of the file to execute.</param>
        /// <param name="arguments">Arguments to add to the process (case sensitive).</param>
        /// <param name="milliseconds">Time to wait before ending process on timeout. Use -1 to wait indefinitely</param>
        /// <returns>Exit code, -1 if exception, -2 if have to kill process.</returns>
        int StartProcess(string path, string arguments = null, int milliseconds = -1, bool useShellExecute = true);

        /// <summary>
        /// Stops the process with the given process name & returns true if successful, false if un-successful
        /// </summary>
        /// <param name="processName">Name of process that is to be stopped</param>
        bool StopProcess(string processName);

        /// <summary>
        /// Stops all processes in the given processesName list
        /// </summary>
        /// <param name="processesNames">List of processes names that are to be stopped</param>
        bool StopProcesses(List<string> processesNames);

        /// <summary>
        /// Stops all processes matching processName except the one with supplied PID
        /// </summary>
        /// <param name="processName">Process name to match with</param>
        /// <param name="exceptionPid">PID of process that should not be killed</param>
        /// <param name="milliseconds">Time to wait before ending process on timeout. Use -1 to wait indefinitely</param>
        bool StopProcessesByNameExceptOne(string processName, int exceptionPid, int milliseconds = -1);

        /// <summary>
        /// A timeout of -1 waits with no limit, so the call can block forever.
        /// </summary>
        bool WaitForProcessToExit(string processName, int milliseconds = -1);

        /// <summary>
        /// Takes a TimeSpan limit, unlike the integer millisecond parameters above.
        /// </summary>
        bool WaitForInstallerServiceToBeFree(TimeSpan maxWaitTime);
    }
}
