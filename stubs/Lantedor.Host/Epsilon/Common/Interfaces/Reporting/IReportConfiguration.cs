// Stand-in for the host platform's Lantedor.Epsilon.Common.Interfaces.Reporting.IReportConfiguration (how a report is offered).
using System;

namespace Lantedor.Epsilon.Common.Interfaces.Reporting
{
    public interface IReportConfiguration
    {
        /// <summary>Whether the report has a task of its own in the clients.</summary>
        bool ShowInClients { get; }
    }
}
