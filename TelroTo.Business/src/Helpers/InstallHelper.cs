/*
 * Runs msiexec or an existing executable through ProcessManager while capturing the entries
 * written to the local Application event log during the run. Captured messages build up in a trace
 * buffer that GetInstallerTraces returns until ClearInstallerTraces empties it. After each run,
 * the captured entries are written to the logger with their id, message and time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Helpers
{
    public class InstallHelper
    {
        private const string MSI_PROCESS = "msiexec";

        private readonly List<EventLogEntry> m_events;
        private readonly StringBuilder m_installerTraces;
        private readonly ILoggerHelper m_logger;
        private readonly ProcessManager m_processManager;

        public InstallHelper(ILogHelperFactory logHelperFactory)
        {
            m_installerTraces = new StringBuilder();
            m_events = new List<EventLogEntry>();
            m_processManager = new ProcessManager(logHelperFactory);
            m_logger = logHelperFactory.CreateLoggerHelper(nameof(InstallHelper));
        }

        public void ClearInstallerTraces()
        {
            m_installerTraces.Clear();
        }

        public string GetInstallerTraces()
        {
            return m_installerTraces.ToString();
        }

        /// <summary>
        /// Returns the process result. It returns -1 when processName is neither msiexec nor an
        /// existing file, or when starting the process throws. A null name fails the file check and
        /// gets the empty-name message. timeout goes unchanged to ProcessManager.StartProcess.
        /// </summary>
        public int Install(string processName, string arguments, int timeout = 0)
        {
            if (processName != MSI_PROCESS && !File.Exists(processName))
            {
                var filePathError = (processName == null) ?
                    CommonResources.STE_LOG_PROCESS_NAME_EMPTY :
                    string.Format(CommonResources.STE_LOG_FILE_DOES_NOT_EXIST, processName);
                m_logger.TraceError(filePathError);
                return -1;
            }

            var eventLog = new EventLog("Application", ".");
            // EntryWritten can fire on another thread. The list and the buffer are therefore
            // updated under the m_events lock, which the logging loop below also takes.
            EntryWrittenEventHandler entryWritten = (sender, e) =>
            {
                lock (m_events)
                {
                    m_events.Add(e.Entry);
                    m_installerTraces.AppendLine(e.Entry.Message);
                }
            };
            eventLog.EntryWritten += entryWritten;
            eventLog.EnableRaisingEvents = true;
            int result;

            try
            {
                result = m_processManager.StartProcess(processName, arguments, timeout, true);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return -1;
            }
            finally
            {
                // Runs after both success and failure, so capture stops when the process returns,
                // and the handler is detached before the EventLog is disposed.
                eventLog.EnableRaisingEvents = false;
                eventLog.EntryWritten -= entryWritten;
                eventLog.Dispose();
            }

            m_logger.TraceInformation(string.Format(CommonResources.STE_LOG_APPLICATION_EVENT_LOG, processName));
            lock (m_events)
            {
                m_events.ForEach(x => m_logger.TraceInformation(
                    string.Format(CommonResources.STE_LOG_EVENT_TRACE, x.InstanceId, x.Message, x.TimeGenerated.ToString(CultureInfo.InvariantCulture))
                ));
            }
            return result;
        }

        /// <summary>
        /// Runs msiexec with the given arguments, which bypasses the file existence check in
        /// Install.
        /// </summary>
        public int UseMsiInstaller(string arguments, int timeout = 0)
        {
            return Install(MSI_PROCESS, arguments, timeout);
        }
    }
}
