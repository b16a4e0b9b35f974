/*
 * DiagnosticService keeps one entry per DiagnosticCode. Setting a code again replaces its earlier
 * entry, and GetDiagnostics returns the entries ordered by code, not by the order they were set
 * in.
 */
using System.Collections.Generic;
using System.Linq;
using TelroTo.Common.Diagnostics;
using TelroTo.Modules.Core.Diagnostics;
using Xunit;

namespace TelroTo.Modules.Core.Tests
{
    public class DiagnosticServiceTests
    {
        [Fact]
        public void The_latest_entry_of_each_code_is_kept_in_code_order()
        {
            var service = new DiagnosticService();

            service.SetDiagnostic(new DiagnosticEntry { Code = DiagnosticCode.MachineReport, Type = DiagnosticType.Error });
            service.SetDiagnostic(new DiagnosticEntry { Code = DiagnosticCode.DiskSpace, Type = DiagnosticType.Success });
            service.SetDiagnostic(new DiagnosticEntry { Code = DiagnosticCode.MachineReport, Type = DiagnosticType.Success });

            var entries = service.GetDiagnostics().ToList();
            // Three calls leave two entries, and DiskSpace, which was set second, comes first.
            Assert.Equal(new List<DiagnosticCode> { DiagnosticCode.DiskSpace, DiagnosticCode.MachineReport }, entries.Select(e => e.Code).ToList());
            // The MachineReport entry that is kept is the later one, of type Success.
            Assert.Equal(DiagnosticType.Success, entries[1].Type);
        }
    }
}
