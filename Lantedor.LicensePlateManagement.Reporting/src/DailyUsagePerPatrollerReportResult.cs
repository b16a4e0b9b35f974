using System.Data;
using System.Linq;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// Result of the daily usage per patroller report: one row per patroller and day, and a footer with the daily average
    /// of each column.
    /// </summary>
    public class DailyUsagePerPatrollerReportResult : AutoVuStatsReportResult
    {
        /// <summary>The data columns, each with the footer column that holds its daily average.</summary>
        private static readonly (string Column, string Footer)[] s_averagedColumns =
        {
            (DailyUsagePerPatrollerReport.OperatingTime, DailyUsagePerPatrollerReport.FooterAvgOperatingTime),
            (DailyUsagePerPatrollerReport.MaxStopTime, DailyUsagePerPatrollerReport.FooterAvgMaxStopTime),
            (DailyUsagePerPatrollerReport.MaxStopTimePercent, DailyUsagePerPatrollerReport.FooterAvgMaxStopTimePercent),
            (DailyUsagePerPatrollerReport.TotalStopTime, DailyUsagePerPatrollerReport.FooterAvgTotalStopTime),
            (DailyUsagePerPatrollerReport.TotalStopTimePercent, DailyUsagePerPatrollerReport.FooterAvgTotalStopTimePercent),
            (DailyUsagePerPatrollerReport.Instances, DailyUsagePerPatrollerReport.FooterAvgInstances),
            (DailyUsagePerPatrollerReport.MaxShutdownTime, DailyUsagePerPatrollerReport.FooterAvgMaxShutdownTime),
            (DailyUsagePerPatrollerReport.MaxShutdownTimePercent, DailyUsagePerPatrollerReport.FooterAvgMaxShutdownTimePercent),
            (DailyUsagePerPatrollerReport.TotalShutdownTime, DailyUsagePerPatrollerReport.FooterAvgTotalShutdownTime),
            (DailyUsagePerPatrollerReport.TotalShutdownTimePercent, DailyUsagePerPatrollerReport.FooterAvgTotalShutdownTimePercent),
        };

        protected override void InitializeFooterTable()
        {
            foreach (var (_, footer) in s_averagedColumns)
            {
                FooterData.Columns.Add(new DataColumn(footer, typeof(double)));
            }
        }

        /// <summary>
        /// Fills the footer with the average of each column over the rows (0 without rows or when the column is
        /// missing).
        /// </summary>
        public override void PostProcess()
        {
            // Cleared first so repeated post-processing keeps a single averages row.
            FooterData.Rows.Clear();

            DataRow footerRow = FooterData.NewRow();
            DataTable data = Data;
            foreach (var (column, footer) in s_averagedColumns)
            {
                var values = data == null || !data.Columns.Contains(column)
                    ? Enumerable.Empty<double>()
                    : data.Rows.Cast<DataRow>().Where(row => !row.IsNull(column)).Select(row => System.Convert.ToDouble(row[column]));
                footerRow[footer] = values.DefaultIfEmpty(0).Average();
            }

            FooterData.Rows.Add(footerRow);

            FooterDataView.Refresh();
        }
    }
}
