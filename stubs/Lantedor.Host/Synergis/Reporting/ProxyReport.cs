// Stand-in for the host platform's Lantedor.Synergis.Reporting.ProxyReport (a report whose query runs through the datastore proxy).
namespace Lantedor.Synergis.Reporting
{
    public abstract class ProxyReport : ReportBase
    {
        /// <summary>Called when the proxy has sent every answer of the query.</summary>
        protected virtual void OnProxyReportQueryCompleted(object sender, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.ReportQueryCompletedEventArgs e)
        {
            OnCompleted(true, false);
        }
    }
}
