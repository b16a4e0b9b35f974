/*
 * Holds the per-zone rows and footer totals for the reads and hits report. RenameColumn gives the
 * per-rule dataset columns the report's column names. MergeRows folds each arriving batch into
 * Data so that every RuleId has one row whose counts add up across batches, and PostProcess writes
 * a single footer row of totals. m_bufferedRules links each RuleId to its row in Data and is
 * cleared by InitializeDataTable, so a new run does not add to the rows of an earlier one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Lantedor.LicensePlateManagement.Resources.Images;
using Lantedor.Sentinel.Common.DataSet;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    public class ReadsHitsPerZoneReportResult : AutoVuStatsReportResult
    {
        protected override void InitializeFooterTable()
        {
            // Footer columns are typed double, and their names must match the keys that
            // PostProcess writes.
            DataColumn footerTotalReadCount = new DataColumn("FooterTotalReadCount", typeof(double));
            FooterData.Columns.Add(footerTotalReadCount);

            DataColumn footerTotalHitCount = new DataColumn("FooterTotalHitCount", typeof(double));
            FooterData.Columns.Add(footerTotalHitCount);

            DataColumn footerTotalEnforcedHitsCount =
                new DataColumn("FooterTotalEnforcedHitsCount", typeof(double));
            FooterData.Columns.Add(footerTotalEnforcedHitsCount);

            DataColumn footerTotalNotEnforcedHitsCount =
                new DataColumn("FooterTotalNotEnforcedHitsCount", typeof(double));
            FooterData.Columns.Add(footerTotalNotEnforcedHitsCount);

            DataColumn footerTotalRejectedHitsCount =
                new DataColumn("FooterTotalRejectedHitsCount", typeof(double));
            FooterData.Columns.Add(footerTotalRejectedHitsCount);
        }

        public override void PostProcess()
        {
            // Clearing first keeps exactly one footer row however often PostProcess runs.
            FooterData.Rows.Clear();

            DataRow footerRow = FooterData.NewRow();

            DataTable data = Data;
            if (data != null && data.Rows.Count > 0)
            {
                // Each total is a Sum over one column of Data; for example, ReadCount values of 3
                // and 5 give a total read count of 8.
                footerRow["FooterTotalReadCount"] = data.Compute(string.Format("Sum({0})", "ReadCount"), null);
                footerRow["FooterTotalHitCount"] = data.Compute(string.Format("Sum({0})", "HitCount"), null);
                footerRow["FooterTotalEnforcedHitsCount"] =
                    data.Compute(string.Format("Sum({0})", "EnforcedHitsCount"), null);
                footerRow["FooterTotalNotEnforcedHitsCount"] =
                    data.Compute(string.Format("Sum({0})", "NotEnforcedHitsCount"), null);
                footerRow["FooterTotalRejectedHitsCount"] =
                    data.Compute(string.Format("Sum({0})", "RejectedHitsCount"), null);
            }
            else
            {
                // With no rows, the totals are set to zero rather than left empty.
                footerRow["FooterTotalReadCount"] = 0;
                footerRow["FooterTotalHitCount"] = 0;
                footerRow["FooterTotalEnforcedHitsCount"] = 0;
                footerRow["FooterTotalNotEnforcedHitsCount"] = 0;
                footerRow["FooterTotalRejectedHitsCount"] = 0;
            }

            FooterData.Rows.Add(footerRow);

            FooterDataView.Refresh();
        }

        protected override void RenameColumn(DataTable dataTable, DataColumn dataColumn)
        {
            if (dataTable == null)
            {
                throw new ArgumentNullException(nameof(dataTable));
            }

            // Only the per-rule table gets renamed; columns of any other table type keep their
            // names, and the base class is not called for them.
            if (dataTable is AutoVuDataSet.ReadsHitsStatsPerRuleDataTable readsHitsPerRuleTable)
            {
                if (dataColumn == readsHitsPerRuleTable.RuleIdColumn)
                {
                    dataColumn.ColumnName = "ZoneGuid";
                    return;
                }
                if (dataColumn == readsHitsPerRuleTable.NbReadsColumn)
                {
                    dataColumn.ColumnName = "ReadCount";
                    return;
                }
                if (dataColumn == readsHitsPerRuleTable.NbHitsColumn)
                {
                    dataColumn.ColumnName = "HitCount";
                    return;
                }
                if (dataColumn == readsHitsPerRuleTable.NbHitsEnforcedColumn)
                {
                    dataColumn.ColumnName = "EnforcedHitsCount";
                    return;
                }
                if (dataColumn == readsHitsPerRuleTable.NbHitsNotEnforcedColumn)
                {
                    dataColumn.ColumnName = "NotEnforcedHitsCount";
                    return;
                }
                if (dataColumn == readsHitsPerRuleTable.NbHitsRejectedColumn)
                {
                    dataColumn.ColumnName = "RejectedHitsCount";
                    return;
                }

                // Columns of the per-rule table not matched above keep the base class's naming.
                base.RenameColumn(dataTable, dataColumn);
            }
        }

        public override void InitializeDataTable()
        {
            // Cleared before the table is rebuilt so that rows from a previous run are not updated
            // with new counts.
            m_bufferedRules.Clear();
            base.InitializeDataTable();
        }

        protected override void MergeRows(DataTable dt)
        {
            try
            {
                m_isMergingRows = true;
                DataTable data = Data;
                // Each row of the batch is cast to ReadsHitsStatsPerRuleRow, so the batch must
                // come from that table type.
                foreach (AutoVuDataSet.ReadsHitsStatsPerRuleRow row in dt.Rows)
                {
                    Guid key = row.RuleId;
                    // A RuleId already seen has its counts added to its existing row: NbReads of
                    // 10 in one batch and 4 in a later one give a ReadCount of 14. A new RuleId
                    // gets a row copied from the batch by column position, so the columns of Data
                    // must line up with those of the batch table.
                    if (m_bufferedRules.ContainsKey(key))
                    {
                        DataRow dataRow = m_bufferedRules[key];
                        AddCountToDataRow(dataRow, "ReadCount", row.NbReads);
                        AddCountToDataRow(dataRow, "HitCount", row.NbHits);
                        AddCountToDataRow(dataRow, "EnforcedHitsCount", row.NbHitsEnforced);
                        AddCountToDataRow(dataRow, "NotEnforcedHitsCount", row.NbHitsNotEnforced);
                        AddCountToDataRow(dataRow, "RejectedHitsCount", row.NbHitsRejected);
                    }
                    else
                    {
                        DataRow newRow = data.Rows.Add(row.ItemArray);
                        m_bufferedRules.Add(key, newRow);
                    }
                }
            }
            finally
            {
                // The reset and the view invalidation run in finally, so a failing row still
                // clears the flag and refreshes the view.
                m_isMergingRows = false;
                InvalidateDataView();
            }
        }

        private static void AddCountToDataRow(DataRow row, string fieldName, int value)
        { 
            // The field must hold a boxed int; the unboxing cast throws for any other stored
            // value.
            int old = (int)row[fieldName];
            row[fieldName] = old + value;
        }

        private readonly Dictionary<Guid, DataRow> m_bufferedRules = new Dictionary<Guid, DataRow>();
    }
}
