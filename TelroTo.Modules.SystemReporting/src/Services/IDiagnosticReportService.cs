/*
 * Service contract extending IService with a single call that sends the diagnostics report; it
 * takes no arguments and returns nothing.
 */
using AutoMapper;
using TelroTo.Common.Logging;
using TelroTo.Modules.Core.Extensions;
using TelroTo.Modules.Core.Models;
using TelroTo.Modules.Core.Providers;
using TelroTo.Modules.SystemReporting.Business;
using TelroTo.Modules.SystemReporting.Business.Models;

namespace TelroTo.Modules.SystemReporting.Services
{
    public interface IDiagnosticReportService : IService
    {
        void SendDiagnosticsReport();
    }
}
