/*
 * Entries live in a concurrent dictionary keyed by code, so Collect may be called from several
 * threads. GetEntries copies the values into a new list ordered by each code's integer value.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using TelroTo.Common.Diagnostics;

namespace TelroTo.Modules.Core.DiagnosticsCollector
{
    /// <summary>
    /// Collects diagnostic entries, the latest per code; entries are stamped when they come without a time.
    /// </summary>
    public class DiagnosticsCollector
    {
        private readonly ConcurrentDictionary<DiagnosticCode, DiagnosticEntry> _entries = new ConcurrentDictionary<DiagnosticCode, DiagnosticEntry>();

        public void Collect(DiagnosticEntry entry)
        {
            if (entry == null)
            {
                throw new ArgumentNullException(nameof(entry));
            }

            if (entry.Timestamp == default(DateTime))
            {
                // The caller's entry object itself is changed, so the caller's instance carries
                // the stamp too.
                entry.Timestamp = DateTime.UtcNow;
            }
            // The last call wins, not the latest Timestamp: an older entry collected later
            // replaces a newer one.
            _entries[entry.Code] = entry;
        }

        public IList<DiagnosticEntry> GetEntries()
        {
            return _entries.Values.OrderBy(e => (int)e.Code).ToList();
        }
    }
}
