/*
 * Adds a footer table to statistics report results. Subclasses define its columns in
 * InitializeFooterTable, and its default view is wrapped in a ReportCollectionView sharing
 * m_eventSync.
 */
using System.ComponentModel;
using System.Data;
using Lantedor.Epsilon.Common.Interfaces.Reporting;
using Lantedor.Synergis.Common.Interfaces.Reporting;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    ///     Provides base for the result of all AutoVu Stats reports
    /// </summary>
    public abstract class AutoVuStatsReportResult : AutoVuReportResult, IStatisticsReportResult
    {
        private readonly DataTable m_footerData = new DataTable();
        private readonly ICollectionView m_footerDataView;

        public DataTable FooterData => m_footerData;

        public ICollectionView FooterDataView => m_footerDataView;

        protected AutoVuStatsReportResult()
        {
            // This abstract call runs before any derived constructor body, so overrides must not
            // rely on fields a derived constructor sets.
            InitializeFooterTable();
            m_footerDataView = new ReportCollectionView(m_eventSync, m_footerData.DefaultView);
        }

        public override void InitializeDataTable()
        {
            base.InitializeDataTable();
            // Only the footer rows are cleared, and the columns built by InitializeFooterTable are
            // kept for the next run.
            m_footerData.Rows.Clear();
        }

        protected abstract void InitializeFooterTable();
    }
}
