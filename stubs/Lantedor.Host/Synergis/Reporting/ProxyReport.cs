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

        private Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IReportManager m_reportManager;

        /// <summary>Also listens to the proxy's report answers: those of this report's queries are merged, their end completes the run.</summary>
        public override void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            base.Initialize(workspace);
            m_reportManager = workspace.Proxy?.ReportManager;
            if (m_reportManager != null)
            {
                m_reportManager.QueryResultReceived += OnProxyQueryResultReceived;
                m_reportManager.QueryCompleted += OnProxyQueryCompleted;
            }
        }

        private void OnProxyQueryResultReceived(object sender, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.ReportQueryResultReceivedEventArgs e)
        {
            if (VerifyCookie(e.MessageId))
            {
                MergeQueryResult(e);
            }
        }

        private void OnProxyQueryCompleted(object sender, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.ReportQueryCompletedEventArgs e)
        {
            if (VerifyCookie(e.MessageId))
            {
                OnProxyReportQueryCompleted(sender, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_reportManager != null)
            {
                m_reportManager.QueryResultReceived -= OnProxyQueryResultReceived;
                m_reportManager.QueryCompleted -= OnProxyQueryCompleted;
                m_reportManager = null;
            }
            base.Dispose(disposing);
        }
    

        /// <summary>The names of the AutoVu master columns the proxied reports show.</summary>
        public const string EventTimestamp = ReportsConstants.EventTimestamp;

        public const string LprPlate = ReportsConstants.LprPlate;

        public const string LprPlateState = ReportsConstants.LprPlateState;

        public const string LprPlateImage = ReportsConstants.LprPlateImage;

        public const string LprContextImage = ReportsConstants.LprContextImage;

        public const string LprRuleName = ReportsConstants.LprRuleName;

        public const string IsManualEntry = ReportsConstants.IsManualEntry;

        public const string PatrollerName = Lantedor.Sentinel.Common.DataSet.AutoVuDataSetMasterColumns.PatrollerName;
    }
}
