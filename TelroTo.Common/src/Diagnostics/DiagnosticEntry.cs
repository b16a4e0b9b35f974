/*
 * Holds one diagnostic message with its type, code, context and details, stamped in UTC when the
 * entry is created.
 */
using System;

namespace TelroTo.Common.Diagnostics
{
    public class DiagnosticEntry
    {
        /// <summary>
        /// Timestamp starts as the creation time in UTC, not local time, and callers can overwrite
        /// it through the public setter.
        /// </summary>
        public DiagnosticEntry()
        {
            this.Timestamp = DateTime.UtcNow;
        }

        public DiagnosticType Type { get; set; }

        public DiagnosticCode Code { get; set; }

        public string Message { get; set; }

        public string Context { get; set; }

        public string Details { get; set; }

        public DateTime Timestamp { get; set; }
    }
}
