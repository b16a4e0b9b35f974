/*
 * Holds only a sequence of DiagnosticEntry items, which is null until assigned.
 */
using System.Collections.Generic;

namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class DiagnosticReport
    {
        public IEnumerable<DiagnosticEntry> DiagnosticEntries { get; set; }
    }
}
