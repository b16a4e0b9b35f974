/*
 * Holds an offline log download outcome: a success flag, log entries and input state log entries.
 */
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using Lantedor.AccessControl.Utils;
using Lantedor.Synergis.Common.Interfaces.DeviceExtension;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public class OfflineLogsDownloadResult
    {
        public bool Success { get; set; }
        public IEnumerable<OfflineLogEntry> LogEntries { get; set; }
        public List<InputStateLog> InputLogEntries { get; set; }

        /// <summary>
        /// The tripled braces emit literal braces around each value, e.g. Success: {True}; both
        /// collections are formatted with EnumerableToString.
        /// </summary>
        public override string ToString() => $"OfflineLogsDownloadResult Success: {{{Success}}} LogEntries: {{{LogEntries.EnumerableToString()}}} InputLogEntries: {{{InputLogEntries.EnumerableToString()}}}";
    }
}
