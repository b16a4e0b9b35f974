// Stand-in for the host platform's Lantedor.Synergis.Reporting.DefaultReportConfiguration (a report shown in the clients, offline or not).
using System;
using Lantedor.Epsilon.Common.Interfaces.Reporting;

namespace Lantedor.Synergis.Reporting
{
    public class DefaultReportConfiguration : IReportConfiguration
    {
        public virtual bool ShowInClients => true;

        /// <summary>Whether the report runs without a connection to the directory.</summary>
        public virtual bool SupportsOffline => false;

        /// <summary>Whether the report's rows can be deleted.</summary>
        public virtual bool SupportsDelete => false;
    }
}
