/*
 * Holds the merged multi-region hits. It adds a boolean IsPostMatched column derived from each
 * hit's ProcessedFlag bitmask. Rows are merged one by one, and rows that raise a
 * ConstraintException, such as duplicates of hits already merged from another region, are skipped.
 */
using System.Data;
using System.Linq;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.AutoVu;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Synergis.Windows.Data.Fields;
using HitsDataTable = Lantedor.Sentinel.Common.DataSet.AutoVuDataSet.HitsDataTable;
using HitsRow = Lantedor.Sentinel.Common.DataSet.AutoVuDataSet.HitsRow;

namespace Lantedor.Synergis.Reporting.AutoVu.PatternAnalysis
{
    /// <summary>
    /// Represents a MultiRegionHit Report result.
    /// </summary>
    public class MultiRegionHitsReportResult : LprHitsReportResult
    {
        /// <summary>
        /// When the ProcessedFlag column is merged, an IsPostMatched column is inserted. Each row's
        /// value is true when its flags include PostProcessed, for example when the flag value
        /// combines PostProcessed with other workflow bits.
        /// </summary>
        protected override bool MergeAssociatedColumns(DataTable dataTable, DataColumn dataColumn)
        {
            var hitsTable = (HitsDataTable) dataTable;
            var returnedValue = base.MergeAssociatedColumns(dataTable, dataColumn);
           
            if (dataColumn.ColumnName == hitsTable.ProcessedFlagColumn.ColumnName)
            {
                var associatedColumn = InsertColumn(dataTable, "IsPostMatched",
                    typeof (bool));

                foreach (var hit in hitsTable.Rows.Cast<HitsRow>())
                {
                    var flags = (ProcessedWorkflowIds) hit.ProcessedFlag;
                    hit[associatedColumn.Ordinal] = flags.HasFlag(ProcessedWorkflowIds.PostProcessed);
                }
            }
            return returnedValue;
        }

        /// <summary>
        /// Sets m_isMergingRows for the whole import and clears it in finally, then invalidates the
        /// data view even if an import throws something other than a constraint violation.
        /// </summary>
        protected override void MergeRows(DataTable dt)
        {
            try
            {
                m_isMergingRows = true;

                foreach (DataRow row in dt.Rows)
                {
                    try
                    {
                        Data.ImportRow(row);
                    }
                    catch (ConstraintException)
                    {
                        // ignore duplicated entry
                    }
                }
            }
            finally
            {
                m_isMergingRows = false;
                InvalidateDataView();
            }
        }
    }
}
