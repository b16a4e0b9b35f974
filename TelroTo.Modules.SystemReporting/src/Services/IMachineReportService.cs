/*
 * Service contract extending IService with a single call that sends the machine report.
 */
using AutoMapper;
using TelroTo.Common.Logging;
using TelroTo.Modules.SystemReporting.Business;
using TelroTo.Modules.SystemReporting.Business.Models;

namespace TelroTo.Modules.SystemReporting.Services
{
    public interface IMachineReportService : IService
    {
        void SendMachineReport();
    }
}
