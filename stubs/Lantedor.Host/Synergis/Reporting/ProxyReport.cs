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

        /// <summary>The fields every proxy report offers (none in the stand-in beyond those the report builds): null for any other name.</summary>
        public static Lantedor.Synergis.Common.Interfaces.Reporting.IField BuildField(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, string fieldName) => null;
    }
}
