/*
 * Service contract extending IService with a single call that sends the inventory report; it takes
 * no arguments and returns nothing.
 */
using AutoMapper;
using TelroTo.Common.Logging;
using TelroTo.Modules.SystemReporting.Business;
using TelroTo.Modules.SystemReporting.Business.Models;
using Role = TelroTo.Modules.SystemReporting.Business.Models.Role;
using RoleType = TelroTo.Modules.SystemReporting.Business.Models.RoleType;

namespace TelroTo.Modules.SystemReporting.Services
{
    public interface IInventoryReportService : IService
    {
        void SendInventoryReport();
    }
}
