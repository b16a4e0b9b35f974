/*
 * Builds the LPR reads-and-hits-per-day report: HitsReadsPerDayReport turns a
 * HitsReadsPerDayReportFilter into a ReadsHitsStatsPerDayReportQuery and starts it asynchronously.
 * Each result batch is handed to HitsReadsPerDayReportResult, which renames the dataset's Nb*
 * columns to report field names. Rows that share a date are folded into one row by summing their
 * counters. After processing, a single footer row holds the column totals. The per-date buffer is
 * cleared whenever the data table is reinitialized, so merging only spans batches of the current
 * table.
 */
namespace Lantedor.Synergis.Reporting.AutoVu
{
    using static Lantedor.Synergis.Reporting.AutoVu.AutoVuReport;
    using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.LicensePlateManagement.Interfaces;
    using Lantedor.LicensePlateManagement.Resources.Images;
    using Lantedor.Platform.Windows.Controls.Filters;
    using Lantedor.Sentinel.Common.DataSet;
    using Lantedor.Sentinel.Common.Enumerations;
    using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
    using Lantedor.Sentinel.Resources;
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    using Lantedor.Synergis.Common.Collections;
    using Lantedor.Synergis.Common.Config.Enumerations;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
    using Lantedor.Synergis.Common.Interfaces.Reporting;
    using Lantedor.Synergis.Reporting.AutoVu.Enumerations;
    using Lantedor.Synergis.Reporting.AutoVu.Filters;
    using Lantedor.Synergis.Reporting.Converters;
    using Lantedor.Synergis.Reporting.Filters;
    using Lantedor.Synergis.Windows.Data.Fields;
    using Lantedor.Synergis.Common.Interfaces.Query;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Xml.Serialization;
    using Contracts = Lantedor.LicensePlateManagement.Contracts;

    [Report("{1FD32764-FE2A-493e-88BA-FDFC84796A1F}", 4643, "{789E8929-5211-47bc-B834-2F27513D332C}", Images.SmallImage.ReportLprsHitsPerDay, LargeImage.ReportLprsHitsPerDay, relativeHelpFileOffset: 3650, helpTopicID: 7055, TechnologyType.AutoVu)]
    [ReportPageLayout(PageLayout.Landscape)]
    [ExportFullReport(false)]
    [PrivilegeSecurity("{494213e6-29c3-40b3-8ad2-7f06f238ba37}")]
    [FeatureAvailability("64436af5-fefd-42f4-a618-9d6c8c564d99")]
    [DrillDown(EntityType.Unit)]
    [DrillDown(EntityType.Role, 4)]
    [DrillDown(EntityType.Vehicle)]
    public class HitsReadsPerDayReport : AutoVuStatsReport
    {
        #region Properties

        /// <summary>
        /// Charts are turned off for this report, so only the grid and footer totals are shown.
        /// </summary>
        public override Boolean SupportCharts => false;

        #endregion Properties

        #region Methods

        public override void Execute()
        {
            // The base setup runs first; the rest of the method only fills in the query created by
            // CreateReportQuery.
            base.Execute();
            var filter = Filter as HitsReadsPerDayReportFilter;
            var query = ReportQuery as ReadsHitsStatsPerDayReportQuery;
            // The query is told whether the range is relative (not absolute), which matches the
            // time-zone flag passed to its constructor.
            query.RelativeTimeRange = !filter.DateRange.IsAbsolute;

            if (filter.DateRange != null)
            {
                query.TimeRange = FlattenDate(filter.DateRange);
            }

            if (filter.HitTypes != null && filter.HitTypes.ItemsList != null)
            {
                foreach (var hitType in filter.HitTypes.ItemsList)
                {
                    // HitTypeConverter returns a nullable value, so UI hit types with no matching
                    // query hit type are dropped rather than added.
                    var sentinelHitType = HitTypeConverter((Enumerations.HitType)hitType);
                    if (sentinelHitType != null)
                    {
                        query.HitTypes.Add(sentinelHitType.Value);
                    }
                }
            }

            if (filter.LprRules != null)
            {
                AddEntityToQuery(filter.LprRules, query);
            }

            if (filter.RejectReason != null && filter.RejectReason.ItemsList.Count > 0)
            {
                // Only the first selected reject reason is sent; any further selections are
                // ignored.
                query.RejectReason = (string)filter.RejectReason.ItemsList[0];
            }

            if (filter.Source != null)
            {
                // When expansion is required, both the included and excluded sets are passed on
                // unresolved, and the query expands them.
                if (filter.Source.RequiresExpansion)
                {
                    query.SetExpansion(filter.Source.IncludedEntities, filter.Source.ExcludedEntities);
                }
                else
                {
                    // Without expansion, only included GUIDs are read; each is resolved through
                    // the entity manager so it is added with its entity type, and GUIDs that
                    // resolve to no entity are skipped.
                    foreach (Guid guid in filter.Source.IncludedEntities)
                    {
                        var entity = Proxy.EntityManager.GetEntity<IBOEntity>(guid);
                        if (entity != null)
                        {
                            query.AddEntityToQuery(guid, entity.Type);
                        }
                    }
                }
            }

            if (filter.CustomFields != null)
            {
                query.CustomFields.AddRange(filter.CustomFields.FilterValues);
            }

            if (filter.Users != null)
            {
                // Users are resolved and added the same way as sources, so both end up in the same
                // entity list of the query.
                foreach (Guid guid in filter.Users.IncludedEntities)
                {
                    var entity = Proxy.EntityManager.GetEntity<IBOEntity>(guid);
                    if (entity != null)
                    {
                        query.AddEntityToQuery(guid, entity.Type);
                    }
                }
            }

            // The returned cookie identifies this running query; its results arrive later through
            // MergeQueryResult.
            Cookie = Proxy.ReportManager.BeginReportQuery(query, Timeout);
        }

        public override IField CreateField(string fieldName)
        {
            // The report-specific builder is tried first, and base.CreateField handles any name
            // for which it returns null.
            return BuildField(Workspace, fieldName) ?? base.CreateField(fieldName);
        }

        private static IField BuildField(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, string fieldName)
        {
            // The Date column gets one DateToStringConverter that is used for both on-screen and
            // printed values.
            if (fieldName == Date)
            {
                var converter = new DateToStringConverter(Date);
                return new Field(Date, typeof(DateTime), true, 2008) { DisplayValueConverter = converter, PrintValueConverter = converter };
            }

            // All other names fall through to the shared AutoVu builder, which may return null.
            return AutoVuReport.BuildField(workspace, fieldName);
        }

        protected override ReportFilterBase CreateReportFilter()
        {
            return new HitsReadsPerDayReportFilter();
        }

        protected override ReportResultBase CreateReportResult()
        {
            return new HitsReadsPerDayReportResult();
        }

        protected override void InsertDefaultFields()
        {
            // Six default columns are inserted, and rows are sorted by date ascending so days
            // appear in order regardless of how batches arrive.
            InsertField(Date, true);
            InsertField(ReadCount, true);
            InsertField(HitCount, true);
            InsertField(EnforcedHitsCount, true);
            InsertField(NotEnforcedHitsCount, true);
            InsertField(RejectedHitsCount, true);
            Result.SortDescriptions.Add(new SortDescription(Date, ListSortDirection.Ascending));
            InsertFooterFields();
        }

        private void InsertFooterFields()
        {
            // Each footer caption puts a localized total label on the first line and a shared
            // localized qualifier in parentheses on the second.
            var caption = $"{TLanguage.GetString(4666)}\r\n({TLanguage.GetString(4664)})";
            IField field = new Field(FooterTotalReadCount, typeof(double), true, caption);
            FooterFields.Add(field);
            caption = $"{TLanguage.GetString(4668)}\r\n({TLanguage.GetString(4664)})";
            field = new Field(FooterTotalHitCount, typeof(double), true, caption);
            FooterFields.Add(field);
            caption = $"{TLanguage.GetString(4605)}\r\n({TLanguage.GetString(4664)})";
            field = new Field(FooterTotalEnforcedHitsCount, typeof(double), true, caption);
            FooterFields.Add(field);
            caption = $"{TLanguage.GetString(4669)}\r\n({TLanguage.GetString(4664)})";
            field = new Field(FooterTotalNotEnforcedHitsCount, typeof(double), true, caption);
            FooterFields.Add(field);
            caption = $"{TLanguage.GetString(4670)}\r\n({TLanguage.GetString(4664)})";
            field = new Field(FooterTotalRejectedHitsCount, typeof(double), true, caption);
            FooterFields.Add(field);
        }

        protected override IQuery CreateReportQuery()
        {
            var filter = Filter as HitsReadsPerDayReportFilter;
            // Device time zones are used only when the current user's setting requests them and
            // the filter holds a relative date range; a missing filter or date range gives false.
            return new ReadsHitsStatsPerDayReportQuery(Proxy.EntityManager.CurrentUser.QueryUsingDeviceTimeZones && filter != null && filter.DateRange != null && !filter.DateRange.IsAbsolute);
        }

        protected override void MergeQueryResult(ReportQueryResultReceivedEventArgs e)
        {
            // Only the per-day table of the returned dataset is merged, and it is disposed
            // afterwards; a result without that table adds nothing.
            var result = (AutoVuDataSet)e.Result;
            if (result.ReadsHitsStatsPerDay != null)
            {
                Result.MergeResult(result.ReadsHitsStatsPerDay);
                result.ReadsHitsStatsPerDay.Dispose();
            }
        }

        #endregion Methods
    }

    /// <summary>
    /// Serializable criteria for the report, each tagged with the filter control and configuration
    /// the UI uses to edit it.
    /// </summary>
    [XmlRoot]
    public class HitsReadsPerDayReportFilter : AutoVuStatsReportFilter
    {
        #region Properties

        [ReportFilter(4691, true, typeof(EntityFilter), typeof(PatrollerLprUnitFilterConfig))]
        [XmlElement(IsNullable = false)]
        public EntityCriteria Source
        {
            get; set;
        }

        [ReportFilter(4562, false, typeof(EnumerationFilter), typeof(AutoVu.Enumerations.HitType))]
        [XmlElement(IsNullable = true)]
        public EnumCriteria<AutoVu.Enumerations.HitType> HitTypes
        {
            get; set;
        }

        /// <summary>
        /// Restricts hits to the listed rule entity types (hotlist, permissions, overrides,
        /// schedule reasons).
        /// </summary>
        [ReportFilter(4239, false, typeof(EntityFilter), typeof(Lantedor.Platform.Windows.Controls.EntityBrowserFlatView), EntityType.HotlistPermission, EntityType.DayOverride, EntityType.ZonePermission, EntityType.PermanentPermission, EntityType.OverrideScheduleReason, default(WarningMode))]
        [XmlElement(IsNullable = true)]
        public EntityCriteria LprRules
        {
            get; set;
        }

        /// <summary>
        /// Offers reject reasons from the permit, hotlist and overtime hit lists in a combo box, so
        /// a single value is expected.
        /// </summary>
        [ReportFilter(4564, false, typeof(RejectReasonFilter), RejectReasonFilter.FilterDisplay.ComboBox, RejectReasonFilter.RejectLists.PermitHit | RejectReasonFilter.RejectLists.HotlistHit | RejectReasonFilter.RejectLists.OvertimeHit)]
        [XmlElement(IsNullable = true)]
        public GenericListFilterCriteria<String> RejectReason
        {
            get; set;
        }

        [ReportFilter(1823, false, typeof(CustomFieldFilter), EntityType.Unit, EntityType.Vehicle)]
        [XmlElement(IsNullable = true)]
        public CustomFieldCriteria CustomFields
        {
            get; set;
        }

        /// <summary>
        /// The date range is the default filter and is marked not nullable in XML.
        /// </summary>
        [ReportFilter(685, true, typeof(DateTimeFilter), typeof(DaysOnlyDateTimeFilterConfig))]
        [DefaultFilter]
        [XmlElement(IsNullable = false)]
        public DateTimeCriteria DateRange
        {
            get; set;
        }

        /// <summary>
        /// Config that reports the date filter as day-based, matching the per-day granularity of
        /// the results.
        /// </summary>
        private sealed class DaysOnlyDateTimeFilterConfig : DateTimeFilterConfig
        {
            #region Properties

            public override Boolean IsDayFilter => true;

            #endregion Properties
        }

        [ReportFilter(106, false, typeof(EntityFilter), EntityType.User, EntityFilter.Flags.ParentFirst | EntityFilter.Flags.WithCustomEntity, default(WarningMode))]
        public EntityCriteria Users
        {
            get; set;
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// DateRange and Source are created here because Execute and SetDefaultFilter use them
        /// directly; the other criteria stay null until set, which is why Execute null-checks them.
        /// </summary>
        public HitsReadsPerDayReportFilter()
        {
            DateRange = new DateTimeCriteria();
            Source = new EntityCriteria();
        }

        #endregion Constructors

        #region Methods

        public override Boolean SetDefaultFilter(object value)
        {
            // A non-empty GUID passed as a default (for example from a drill-down) is added as an
            // included source entity, and true is returned; Guid.Empty and all other values are
            // left to the base class.
            if (value is Guid && (Guid)value != Guid.Empty)
            {
                Source.IncludedEntities.Add((Guid)value);
                return true; // add value to query
            }

            return base.SetDefaultFilter(value);
        }

        #endregion Methods
    }

    public class HitsReadsPerDayReportResult : AutoVuStatsReportResult
    {
        #region Fields

        /// <summary>
        /// Maps each date already present in Data to its row, so later batches for the same date
        /// update that row instead of adding a duplicate.
        /// </summary>
        private readonly Dictionary<DateTime, DataRow> m_bufferedDates = new Dictionary<DateTime, DataRow>();

        #endregion Fields

        #region Methods

        public override void InitializeDataTable()
        {
            // The buffer is cleared before the table is rebuilt so it never holds rows from a
            // previous table.
            m_bufferedDates.Clear();
            base.InitializeDataTable();
        }

        protected override void InitializeFooterTable()
        {
            // Five double columns hold the totals of the five counters.
            var dataColumn = new DataColumn("FooterTotalReadCount", typeof(double));
            FooterData.Columns.Add(dataColumn);
            dataColumn = new DataColumn("FooterTotalHitCount", typeof(double));
            FooterData.Columns.Add(dataColumn);
            dataColumn = new DataColumn("FooterTotalEnforcedHitsCount", typeof(double));
            FooterData.Columns.Add(dataColumn);
            dataColumn = new DataColumn("FooterTotalNotEnforcedHitsCount", typeof(double));
            FooterData.Columns.Add(dataColumn);
            dataColumn = new DataColumn("FooterTotalRejectedHitsCount", typeof(double));
            FooterData.Columns.Add(dataColumn);
        }

        public override void PostProcess()
        {
            // The footer is rebuilt from scratch each time. On empty or null data the row is still
            // added with no values set, so the footer shows blanks instead of zeros.
            FooterData.Rows.Clear();
            var footerRow = FooterData.NewRow();
            var data = Data;
            if (data != null && data.Rows.Count > 0)
            {
                // Each total is a DataTable.Compute Sum over the renamed counter column across all
                // merged rows.
                footerRow["FooterTotalReadCount"] = data.Compute($"Sum({ReadCount})", null);
                footerRow["FooterTotalHitCount"] = data.Compute($"Sum({HitCount})", null);
                footerRow["FooterTotalEnforcedHitsCount"] = data.Compute($"Sum({EnforcedHitsCount})", null);
                footerRow["FooterTotalNotEnforcedHitsCount"] = data.Compute($"Sum({NotEnforcedHitsCount})", null);
                footerRow["FooterTotalRejectedHitsCount"] = data.Compute($"Sum({RejectedHitsCount})", null);
            }

            FooterData.Rows.Add(footerRow);
            FooterDataView.Refresh();
        }

        /// <summary>
        /// Adds value to an existing integer counter in place; the cell must already hold an int,
        /// as rows copied from the per-day table do.
        /// </summary>
        private static void AddCountToDataRow(DataRow row, string fieldName, int value)
        {
            var currentCount = (int)row[fieldName];
            row[fieldName] = currentCount + value;
        }

        protected override void MergeRows(DataTable dt)
        {
            try
            {
                // The merging flag is raised for the whole loop and cleared in finally, so it is
                // reset even if a row fails.
                m_isMergingRows = true;
                var currentData = Data;
                foreach (AutoVuDataSet.ReadsHitsStatsPerDayRow row in dt.Rows)
                {
                    // Rows are keyed by exact DateTime, so two batches only merge when their dates
                    // are identical. For example, if date D arrives with 5 reads and later with 3
                    // reads, the first creates a row and the second turns ReadCount into 8.
                    var key = row.Date;
                    //merge rows
                    if (m_bufferedDates.ContainsKey(key))
                    {
                        // All five counters of the buffered row are incremented, and no new row is
                        // added for this date.
                        var sr = m_bufferedDates[key];
                        AddCountToDataRow(sr, "ReadCount", row.NbReads);
                        AddCountToDataRow(sr, "HitCount", row.NbHits);
                        AddCountToDataRow(sr, "EnforcedHitsCount", row.NbHitsEnforced);
                        AddCountToDataRow(sr, "NotEnforcedHitsCount", row.NbHitsNotEnforced);
                        AddCountToDataRow(sr, "RejectedHitsCount", row.NbHitsRejected);
                        continue;
                    }

                    //insert new row
                    var newRow = currentData.Rows.Add(row.ItemArray);
                    // The newly added Data row, not the incoming row, is buffered so later
                    // increments change what the report shows.
                    m_bufferedDates.Add(key, newRow);
                }
            }
            finally
            {
                m_isMergingRows = false;
                // The view is invalidated after every merge, including one that ended in an
                // exception.
                InvalidateDataView();
            }
        }

        protected override void RenameColumn(DataTable dataTable, DataColumn dataColumn)
        {
            if (dataTable == null)
            {
                throw new ArgumentNullException("dataTable");
            }

            // Maps the dataset's Nb* counter columns to the report's field names so InsertField,
            // sorting and footer sums find them; unknown columns are renamed by the base class.
            switch (dataColumn.ColumnName)
            {
                case "NbReads":
                    dataColumn.ColumnName = ReadCount;
                    break;

                case "NbHits":
                    dataColumn.ColumnName = HitCount;
                    break;

                case "NbHitsEnforced":
                    dataColumn.ColumnName = EnforcedHitsCount;
                    break;

                case "NbHitsNotEnforced":
                    dataColumn.ColumnName = NotEnforcedHitsCount;
                    break;

                case "NbHitsRejected":
                    dataColumn.ColumnName = RejectedHitsCount;
                    break;
                default:
                    base.RenameColumn(dataTable, dataColumn);
                    break;
            }
        }

        #endregion Methods
    }
}
