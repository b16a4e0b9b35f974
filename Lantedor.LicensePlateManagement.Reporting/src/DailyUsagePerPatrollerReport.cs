/*
 * Builds a per-day usage statistics report for one patroller. Field names are matched to typed
 * columns with localized headers in BuildField, while InsertDefaultFields sets the default grid
 * columns and a parallel set of footer average fields. Execute lets the base prepare the query,
 * then copies the patroller and date range from the filter into the daily usage query and starts
 * it asynchronously, keeping the returned cookie. When results arrive, MergeQueryResult copies the
 * daily usage table into the result. The filter, result and query types made by the three Create
 * methods are the ones Execute and MergeQueryResult cast to, so they must change together.
 */
using Lantedor.Synergis.Common.Interfaces.Query;
using System;
using System.Xml.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Reporting;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Resources;
using Images = Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Windows.Data.Fields;


namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// A daily usage statistics report for each patrol vehicle, drilling down into the LPR unit.
    /// </summary>
    [DrillDown(EntityType.LPRUnit)]
    [ReportPageLayout(PageLayout.Portrait)]
    [FeatureAvailability(new[] { "CEDE2FB6-22DE-4C6B-BA46-D8CF173F1FC4" })]
    [ExportFullReport(true)]
    [PrivilegeSecurity(new[] { "{f4536854-85bb-4c7f-a3da-cd2ab5928907}" })]
    [Report("{0BA08363-F3C8-41ca-91AB-D6965732A83A}", 4608, "{789E8929-5211-47bc-B834-2F27513D332C}",
        Sentinel.Common.Enumerations.Images.SmallImage.DailyUsageReport,
        LicensePlateManagement.Resources.Images.LargeImage.DailyUsageReport,
        3660, 7053, TechnologyType.AutoVu)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class DailyUsagePerPatrollerReport : AutoVuStatsReport
    {
        #region Fields

        // These names are the keys that BuildField's switch and InsertDefaultFields share, so
        // renaming one means updating both places.
        public const string OperatingTime = "OperatingTime";
        public const string MaxStopTime = "MaxStopTime";
        public const string MaxStopTimePercent = "MaxStopTimePercent";
        public const string TotalStopTime = "TotalStopTime";
        public const string TotalStopTimePercent = "TotalStopTimePercent";
        public const string Instances = "Instances";
        public const string MaxShutdownTime = "MaxShutdownTime";
        public const string MaxShutdownTimePercent = "MaxShutdownTimePercent";
        public const string TotalShutdownTime = "TotalShutdownTime";
        public const string TotalShutdownTimePercent = "TotalShutdownTimePercent";
        // The footer names appear only in InsertFooterFields, where their fields are built
        // directly and added to FooterFields. BuildField has no case for them, so they reach
        // AutoVuReport.BuildField through the default branch.
        public const string FooterAvgOperatingTime = "FooterAvgOperatingTime";
        public const string FooterAvgMaxStopTime = "FooterAvgMaxStopTime";
        public const string FooterAvgMaxStopTimePercent = "FooterAvgMaxStopTimePercent";
        public const string FooterAvgTotalStopTime = "FooterAvgTotalStopTime";
        public const string FooterAvgTotalStopTimePercent = "FooterAvgTotalStopTimePercent";
        public const string FooterAvgInstances = "FooterAvgInstances";
        public const string FooterAvgMaxShutdownTime = "FooterAvgMaxShutdownTime";
        public const string FooterAvgMaxShutdownTimePercent = "FooterAvgMaxShutdownTimePercent";
        public const string FooterAvgTotalShutdownTime = "FooterAvgTotalShutdownTime";
        public const string FooterAvgTotalShutdownTimePercent = "FooterAvgTotalShutdownTimePercent";

        // These integers are text ids passed to TLanguage.GetString. The minutes and percent words
        // are combined with the measure names to build the headers.
        private const int MinutesText = 2297;
        private const int PercentText = 4718;
        private const int DailyAveragePerPatrollerText = 4719;
        private const int OperatingTimeText = 4622;
        private const int MaxStopTimeText = 4623;
        private const int TotalStopTimeText = 4624;
        private const int InstanceText = 4625;
        private const int MaxShutdownTimeText = 4626;
        private const int TotalShutdownTimeText = 4627;
        #endregion

        // Chart output is turned off for this report.
        public override bool SupportCharts => false;

        // Report-specific field names are resolved first. Any other name falls through to the base
        // factory.
        public override IField CreateField(string fieldName) => BuildField(Workspace, fieldName) ?? base.CreateField(fieldName);

        // The new modifier hides AutoVuReport.BuildField, which the default branch still calls
        // explicitly. For example, "TotalStopTimePercent" yields a double field whose header is
        // the total stop time text followed by the percent text in parentheses.
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public new static IField BuildField(IWorkspace workspace, string fieldName)
        {
            // Every branch of the switch, the default included, assigns this variable before it is
            // returned.
            IField field;

            switch (fieldName)
            {
                // Each duration or percent case follows one pattern: a localized measure name, the
                // unit word in parentheses and a double-typed field.
                case OperatingTime:
                {
                    string headerText = string.Format("{0} ({1})",
                        TLanguage.GetString(OperatingTimeText),
                        TLanguage.GetString(MinutesText));
                    field = new Field(OperatingTime, typeof(double), true, headerText);
                }
                    break;
                case MaxStopTime:
                {
                    string headerText = string.Format("{0} ({1})",
                        TLanguage.GetString(MaxStopTimeText),
                        TLanguage.GetString(MinutesText));
                    field = new Field(MaxStopTime, typeof(double), true, headerText);
                }
                    break;
                case MaxStopTimePercent:
                {
                    string headerText = string.Format("{0} ({1})",
                        TLanguage.GetString(MaxStopTimeText),
                        TLanguage.GetString(PercentText));
                    field = new Field(MaxStopTimePercent, typeof(double), true, headerText);
                }
                    break;
                case TotalStopTime:
                {
                    string headerText = string.Format("{0} ({1})",
                        TLanguage.GetString(TotalStopTimeText),
                        TLanguage.GetString(MinutesText));
                    field = new Field(TotalStopTime, typeof(double), true, headerText);
                }
                    break;
                case TotalStopTimePercent:
                {
                    string headerText = string.Format("{0} ({1})",
                        TLanguage.GetString(TotalStopTimeText),
                        TLanguage.GetString(PercentText));
                    field = new Field(TotalStopTimePercent, typeof(double), true, headerText);
                }
                    break;
                case Instances:
                    // Instances is the only int-typed row field here, and it passes the text id to
                    // Field directly instead of a formatted header string.
                    field = new Field(Instances, typeof(int), true, InstanceText);
                    break;
                case MaxShutdownTime:
                {
                    string headerText = string.Format("{0} ({1})",
                        TLanguage.GetString(MaxShutdownTimeText),
                        TLanguage.GetString(MinutesText));
                    field = new Field(MaxShutdownTime, typeof(double), true, headerText);
                }
                    break;
                case MaxShutdownTimePercent:
                {
                    string headerText = string.Format("{0} ({1})",
                        TLanguage.GetString(MaxShutdownTimeText),
                        TLanguage.GetString(PercentText));
                    field = new Field(MaxShutdownTimePercent, typeof(double), true, headerText);
                }
                    break;
                case TotalShutdownTime:
                {
                    string headerText = string.Format("{0} ({1})",
                        TLanguage.GetString(TotalShutdownTimeText),
                        TLanguage.GetString(MinutesText));
                    field = new Field(TotalShutdownTime, typeof(double), true, headerText);
                }
                    break;
                case TotalShutdownTimePercent:
                {
                    string headerText = string.Format("{0} ({1})",
                        TLanguage.GetString(TotalShutdownTimeText),
                        TLanguage.GetString(PercentText));
                    field = new Field(TotalShutdownTimePercent, typeof(double), true, headerText);
                }
                    break;
                default:
                    // Whatever the AutoVu builder returns is passed on as is. If that is null,
                    // CreateField then falls back to base.CreateField.
                    field = AutoVuReport.BuildField(workspace, fieldName);
                    break;
            }
            return field;
        }

        public override void Execute()
        {
            // The base prepares the query first, and the patroller and date range are then added
            // on top of it.
            base.Execute();

            var filter = Filter as DailyUsagePerPatrollerReportFilter;
            var query = ReportQuery as DailyUsageReportQuery;

            // The filter and query are assumed to be the types that this report creates in
            // CreateReportFilter and CreateReportQuery.
            AddEntityToQuery(filter.Patroller, query);
            // A null DateRange skips both the time range and the relative flag.
            if (filter.DateRange != null)
            {
                // With no date range set, the query's time range is left unchanged.
                query.TimeRange = FlattenTime(filter.DateRange);
                // The flag is the inverse of IsAbsolute, so an absolute range sets it to false and
                // any other range sets it to true.
                query.RelativeTimeRange = !filter.DateRange.IsAbsolute;
            }

            // The cookie identifies this query when its results arrive in MergeQueryResult.
            Cookie = Proxy.ReportManager.BeginReportQuery(query, Timeout);
        }

        // This narrows the base lookup to fields already in the report's collection.
        public override IField GetField(string fieldName)
        {
            // This stays null when ContainsField is false.
            IField field = null;

            // Returns null for fields that this report does not contain, even if the base could
            // build them.
            if (ContainsField(fieldName))
            {
                field = base.GetField(fieldName);
            }

            return field;
        }

        // Execute casts Filter to this type, so changing it also requires changing that cast.
        protected override ReportFilterBase CreateReportFilter() => new DailyUsagePerPatrollerReportFilter();

        // The result created here is the Result that MergeQueryResult merges the daily usage table
        // into.
        protected override ReportResultBase CreateReportResult() => new DailyUsagePerPatrollerReportResult();

        // Times are referenced to the client's local time zone so that daily buckets line up with
        // local days.
        protected override IQuery CreateReportQuery() => new DailyUsageReportQuery(false) { RefTimeZone = TimeZoneInfo.Local };

        // Insertion order sets the default column order. The flag marks whether each column is
        // visible by default.
        protected override void InsertDefaultFields()
        {
            // Date comes from the base report and stays the first column.
            InsertField(Date, true);
            InsertField(OperatingTime, true);
            InsertField(MaxStopTime, true);
            // MaxStopTimePercent and TotalShutdownTimePercent are the only main columns hidden by
            // default.
            InsertField(MaxStopTimePercent, false);
            InsertField(TotalStopTime, true);
            InsertField(TotalStopTimePercent, true);
            InsertField(Instances, true);
            InsertField(MaxShutdownTime, true);
            InsertField(MaxShutdownTimePercent, true);
            InsertField(TotalShutdownTime, true);
            InsertField(TotalShutdownTimePercent, false);
            // Footer columns follow the main columns' order, each with a "daily average" line.
            InsertFooterFields();
        }

        // Appends ten footer fields to FooterFields, one for each main measure column except Date.
        // The daily average text is placed on a second header line through the embedded line
        // break.
        private void InsertFooterFields()
        {
            string headerText = string.Format("{0}\r\n({1})",
                TLanguage.GetString(OperatingTimeText),
                TLanguage.GetString(DailyAveragePerPatrollerText));
            // Footer fields are built here directly rather than through BuildField, so their
            // header layout differs from the row headers.
            IField field = new Field(FooterAvgOperatingTime, typeof(double), true, headerText);
            // This adds to the footer collection exposed by AutoVuStatsReport, not to the main
            // field list that InsertField fills.
            FooterFields.Add(field);

            // The header text has three parts: the measure name, the unit in parentheses, then the
            // daily average text on its own line.
            headerText = string.Format("{0} ({1})\r\n({2})",
                TLanguage.GetString(MaxStopTimeText),
                TLanguage.GetString(MinutesText),
                TLanguage.GetString(DailyAveragePerPatrollerText));
            field = new Field(FooterAvgMaxStopTime, typeof(double), true, headerText);
            FooterFields.Add(field);

            headerText = string.Format("{0} ({1})\r\n({2})",
                TLanguage.GetString(MaxStopTimeText),
                TLanguage.GetString(PercentText),
                TLanguage.GetString(DailyAveragePerPatrollerText));
            field = new Field(FooterAvgMaxStopTimePercent, typeof(double), true, headerText);
            FooterFields.Add(field);

            headerText = string.Format("{0} ({1})\r\n({2})",
                TLanguage.GetString(TotalStopTimeText),
                TLanguage.GetString(MinutesText),
                TLanguage.GetString(DailyAveragePerPatrollerText));
            field = new Field(FooterAvgTotalStopTime, typeof(double), true, headerText);
            FooterFields.Add(field);

            headerText = string.Format("{0} ({1})\r\n({2})",
                TLanguage.GetString(TotalStopTimeText),
                TLanguage.GetString(PercentText),
                TLanguage.GetString(DailyAveragePerPatrollerText));
            field = new Field(FooterAvgTotalStopTimePercent, typeof(double), true, headerText);
            FooterFields.Add(field);

            headerText = string.Format("{0}\r\n({1})",
                TLanguage.GetString(InstanceText),
                TLanguage.GetString(DailyAveragePerPatrollerText));
            // Unlike the integer row column, the average of instances is a double.
            field = new Field(FooterAvgInstances, typeof(double), true, headerText);
            // Like every other footer field, this one is visible by default.
            FooterFields.Add(field);

            headerText = string.Format("{0} ({1})\r\n({2})",
                TLanguage.GetString(MaxShutdownTimeText),
                TLanguage.GetString(MinutesText),
                TLanguage.GetString(DailyAveragePerPatrollerText));
            field = new Field(FooterAvgMaxShutdownTime, typeof(double), true, headerText);
            FooterFields.Add(field);

            headerText = string.Format("{0} ({1})\r\n({2})",
                TLanguage.GetString(MaxShutdownTimeText),
                TLanguage.GetString(PercentText),
                TLanguage.GetString(DailyAveragePerPatrollerText));
            field = new Field(FooterAvgMaxShutdownTimePercent, typeof(double), true, headerText);
            FooterFields.Add(field);

            headerText = string.Format("{0} ({1})\r\n({2})",
                TLanguage.GetString(TotalShutdownTimeText),
                TLanguage.GetString(MinutesText),
                TLanguage.GetString(DailyAveragePerPatrollerText));
            field = new Field(FooterAvgTotalShutdownTime, typeof(double), true, headerText);
            FooterFields.Add(field);

            headerText = string.Format("{0} ({1})\r\n({2})",
                TLanguage.GetString(TotalShutdownTimeText),
                TLanguage.GetString(PercentText),
                TLanguage.GetString(DailyAveragePerPatrollerText));
            // The last footer field matches the last main column, TotalShutdownTimePercent.
            field = new Field(FooterAvgTotalShutdownTimePercent, typeof(double), true, headerText);
            FooterFields.Add(field);
        }

        // This runs when a query result arrives. The base report matches it to the cookie that
        // Execute stored.
        protected override void MergeQueryResult(Synergis.Common.Interfaces.DatastoreProxy.EventArgs.ReportQueryResultReceivedEventArgs e)
        {
            // This cast is direct, so a result that is not an AutoVuDataSet throws
            // InvalidCastException instead of being skipped.
            var autoVuDataSet = (AutoVuDataSet)e.Result;
            // A result without a daily usage table merges nothing and leaves the result rows
            // unchanged.
            if (autoVuDataSet.ReportDailyUsage != null)
            {
                // The merge must finish before the Dispose below, which releases the source table.
                Result.MergeResult(autoVuDataSet.ReportDailyUsage);
                // The daily usage table is disposed once its rows have been merged into the
                // result. Other tables in the data set are ignored here.
                autoVuDataSet.ReportDailyUsage.Dispose();
            }
        }
    }
}
