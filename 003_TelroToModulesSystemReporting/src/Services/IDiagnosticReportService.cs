using AutoMapper;
using TelroTo.Common.Logging;
using TelroTo.Modules.Core.Extensions;
using TelroTo.Modules.Core.Models;
using TelroTo.Modules.Core.Providers;
using TelroTo.Modules.SystemReporting.Business;
using TelroTo.Modules.SystemReporting.Business.Models;
using TelroTo.Modules.SystemReporting.Proxies;
using TelroTo.Modules.SystemReporting.Proxies.Model;
using TelroTo.Modules.SystemReporting.Proxies.Model.Role;
using TelroTo.Modules.SystemReporting.Toolbox;
using Models = TelroTo.Modules.SystemReporting.Proxies.Model;

namespace TelroTo.Modules.SystemReporting.Services
{
    /// <summary>
    /// Background service that gathers diagnostic entries and sends them as one report.
    /// </summary>
    public interface IDiagnosticReportService : IService
    {
        void SendDiagnosticsReport();
    }
}
