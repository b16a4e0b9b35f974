/*
 * Builds self-update commands for tests, swapping in a service manager that only records stop and
 * start requests and a process manager that records each installer launch before handing it to the
 * real ProcessManager. Both recorders append to the one Steps list, so a test can assert the exact
 * order of stop, wait, install and start. Installer writes a shell script into a per-rig temp
 * folder that saves its arguments to a file and exits with a chosen code. Arguments builds the
 * matching command line. Dispose deletes the folder, so each rig must be disposed after its test.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Lantedor.AutoUpdate.Business.Commands;
using TelroTo.Common;
using TelroTo.Common.CommandStructure;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;

namespace Lantedor.AutoUpdate.Business.Tests
{
    /// <summary>
    /// Builds self-update commands as SelfUpdaterCommandManager does, but with the Windows service
    /// calls recorded (ServiceController is not implemented under Mono) and the installer run by the
    /// real ProcessManager on a shell script that records its arguments and exits with a given code.
    /// </summary>
    public sealed class SelfUpdateRig : ISelfUpdaterCommandManager, IDisposable
    {
        /// <summary>
        /// Shared ordered log. The constructor hands this same list instance to both recorders, so
        /// their entries interleave in call order.
        /// </summary>
        public List<string> Steps { get; } = new List<string>();

        public RecordingServiceManager Services { get; }

        public RecordingProcessManager Processes { get; }

        /// <summary>
        /// A GUID formatted without hyphens makes the folder unique per rig, so two rigs do not
        /// share installer or argument files.
        /// </summary>
        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "selfupdate-" + Guid.NewGuid().ToString("N"));

        public SelfUpdateRig()
        {
            // The folder has to exist before Installer writes the script into it.
            Directory.CreateDirectory(Folder);
            // Both recorders receive Steps itself rather than a copy, which is what lets one
            // assertion check service and installer calls together.
            Services = new RecordingServiceManager(Steps);
            Processes = new RecordingProcessManager(Steps);
        }

        public IBusinessCommand CreateSelfUpdateCommand()
        {
            // The business layer calls this through ISelfUpdaterCommandManager. Each call builds a
            // fresh command with real parameter and registry managers but with the rig's two
            // recorders.
            return new SelfUpdateCommand(new CommandParameterManager(), Processes, new RegistryManager(), Services);
        }

        /// <summary>Writes an executable installer that saves its arguments and exits with the code.</summary>
        public string Installer(int exitCode)
        {
            string path = Path.Combine(Folder, "LorleTroSetup.sh");
            // The script writes all of its arguments ("$@") to InstallerArgumentsFile, so a test
            // can check what reached the installer; if that file is absent, the installer never
            // ran. For example, Installer(1) writes a script that ends with "exit 1".
            File.WriteAllText(path, "#!/bin/sh\necho \"$@\" > \"" + InstallerArgumentsFile + "\"\nexit " + exitCode + "\n");
            // ProcessManager can only start the script directly once it is executable. Waiting for
            // chmod ensures the mode is set before the path is returned.
            using (var chmod = Process.Start("chmod", "+x \"" + path + "\""))
            {
                chmod.WaitForExit();
            }

            return path;
        }

        public string InstallerArgumentsFile => Path.Combine(Folder, "arguments.txt");

        /// <summary>
        /// Builds the command line as flag and value pairs, with the installer path after -l and
        /// the installer arguments after -a. Tests remove one pair to simulate a missing option,
        /// and the default installer arguments apply when none are given.
        /// </summary>
        public static string[] Arguments(string installer, string installerArguments = "/s /v/qn")
        {
            return new[] { "-l", installer, "-a", installerArguments, "-x", "LorleTro.exe", "-s", "LorleTro", "-n", "Lantedor Update Service" };
        }

        public void Dispose()
        {
            // The recursive delete removes the script and the arguments file together with the
            // folder.
            Directory.Delete(Folder, true);
        }
    }

    public sealed class RecordingServiceManager : IServiceManager
    {
        private readonly List<string> m_steps;

        public RecordingServiceManager(List<string> steps)
        {
            m_steps = steps;
        }

        /// <summary>
        /// Value returned by StopService. Setting it to false simulates a service that refuses to
        /// stop.
        /// </summary>
        public bool Stops { get; set; } = true;

        /// <summary>
        /// Value returned by StartService. Setting it to false simulates a service that cannot be
        /// restarted.
        /// </summary>
        public bool Starts { get; set; } = true;

        /// <summary>What ServiceController throws under Mono.</summary>
        public Exception StopThrows { get; set; }

        public bool StopService(string serviceName)
        {
            // The stop is recorded before any throw, so a stop that faults still appears in the
            // steps.
            m_steps.Add("stop " + serviceName);
            if (StopThrows != null)
            {
                // StopThrows is checked before Stops, so when it is set it wins even if Stops is
                // false.
                throw StopThrows;
            }

            return Stops;
        }

        public bool StartService(string serviceName)
        {
            m_steps.Add("start " + serviceName);
            return Starts;
        }

        public StartupType GetStartupType(string serviceName) => throw new NotSupportedException();

        public bool IsServiceRunning(string serviceName) => throw new NotSupportedException();

        public string GetDatabaseServiceName() => throw new NotSupportedException();
    }

    /// <summary>Records the installer steps and hands them to the real ProcessManager.</summary>
    public sealed class RecordingProcessManager : IProcessManager
    {
        private readonly List<string> m_steps;
        /// <summary>
        /// The real process manager performs the actual Windows Installer check and the launch of
        /// the script.
        /// </summary>
        private readonly ProcessManager m_processManager = new ProcessManager(new LogHelperFactory());

        public RecordingProcessManager(List<string> steps)
        {
            m_steps = steps;
        }

        /// <summary>False: another installation holds Windows Installer for the whole wait.</summary>
        public bool InstallerFree { get; set; } = true;

        /// <summary>The shell-execute start fails as it can on Windows (Win32Exception).</summary>
        public bool ShellExecuteFails { get; set; }

        /// <summary>
        /// The requested maxWaitTime only shapes the step text: a five-minute TimeSpan records
        /// "wait for installer 00:05:00".
        /// </summary>
        public bool WaitForInstallerServiceToBeFree(TimeSpan maxWaitTime)
        {
            m_steps.Add("wait for installer " + maxWaitTime);
            // The real check runs with a zero wait so tests never block, and its result is also
            // gated by InstallerFree.
            return m_processManager.WaitForInstallerServiceToBeFree(TimeSpan.Zero) && InstallerFree;
        }

        public int StartProcess(string path, string arguments = null, int milliseconds = -1, bool useShellExecute = true)
        {
            // The step text carries the file name, the shell mode and the timeout, for example
            // "install setup.txt no shell 1200000" (1200000 ms is 20 minutes).
            m_steps.Add("install " + Path.GetFileName(path) + (useShellExecute ? " shell" : " no shell") + " " + milliseconds);
            // Only the shell-execute attempt fails, so a retry with useShellExecute false still
            // reaches the real ProcessManager.
            if (useShellExecute && ShellExecuteFails)
            {
                throw new Win32Exception(5);
            }

            return m_processManager.StartProcess(path, arguments, milliseconds, useShellExecute);
        }

        /// <summary>
        /// Members the self-update command is not expected to call throw instead of answering.
        /// </summary>
        public bool IsProcessRunning(string processName) => throw new NotSupportedException();

        public bool BeginStartProcess(string path, string arguments = null, bool hideWindow = true) => throw new NotSupportedException();

        public bool StopProcess(string processName) => throw new NotSupportedException();

        public bool StopProcesses(List<string> processesNames) => throw new NotSupportedException();

        public bool StopProcessesByNameExceptOne(string processName, int exceptionPid, int milliseconds = -1) => throw new NotSupportedException();

        public bool WaitForProcessToExit(string processName, int milliseconds = -1) => throw new NotSupportedException();
    }
}
