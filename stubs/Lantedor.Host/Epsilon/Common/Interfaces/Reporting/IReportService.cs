// Stand-in for the host workspace's report service (opens reports, checks their privileges).
using System;
using Lantedor.Workspace.Services;

namespace Lantedor.Epsilon.Common.Interfaces.Reporting
{
    public interface IReportService : IService
    {
        bool CreateReport(Guid reportType);

        bool HasPrivilege(Guid reportType);

        bool HasCustomSecurityClearance(Guid reportType);
    }
}
