// Stand-in for the host platform's Lantedor.Synergis.Reporting.ProxyReportFilter (the filter of a report whose query runs through the datastore proxy).
namespace Lantedor.Synergis.Reporting
{
    public abstract class ProxyReportFilter : ReportFilterBase
    {
        /// <summary>The datastore proxy of the report's workspace (null before the filter belongs to a report).</summary>
        protected Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy Proxy => Report?.Proxy;
    }
}
