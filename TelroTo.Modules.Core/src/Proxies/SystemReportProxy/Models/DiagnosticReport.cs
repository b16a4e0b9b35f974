// Wire model of the online service, in the shape that the modules' own models map to by name.
using System.Collections.Generic;

namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models
{
    public class DiagnosticReport
    {
        public IEnumerable<DiagnosticEntry> DiagnosticEntries { get; set; }
    }
}
