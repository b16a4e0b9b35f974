/*
 * Defines a zone occupation report for the AutoVu reporting framework. It builds a query from its
 * filter, starts it through the report manager, and merges the zone occupation table of each
 * returned data set into its result. The factory overrides supply the filter, query and result
 * objects that Execute and MergeQueryResult later cast back to their concrete types, so those
 * overrides and the casts must stay in step. The string constants drive both the column
 * definitions in BuildField and the default columns set in InsertDefaultFields, and one footer
 * field is titled as a vehicle average.
 */
using Lantedor.Synergis.Common.Interfaces.Query;
using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Resources;
using Images = Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu;
using Lantedor.Synergis.Reporting.Converters;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Synergis.Windows.Data.Fields;
using System.Data;
using Lantedor.LicensePlateManagement.Resources.Images;
using Lantedor.Sentinel.Common.Enumerations;
using EntityType = Lantedor.Synergis.Common.Enumerations.EntityType;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    [DrillDown(EntityType.ZoneOccupationReport)]
    [FeatureAvailability(new string[] { "CEDE2FB6-22DE-4C6B-BA46-D8CF173F1FC4" })]
    [PrivilegeSecurity(new string[] { "{f16a4577-9c4b-48c0-a303-eceae4454edf}" })]
    [ReportPageLayout(PageLayout.Landscape)]
    [ExportFullReport(true)]
    [Report("{A2226F6A-D31F-4fa8-9487-77C4F78A9AA8}", 4641, "{789E8929-5211-47bc-B834-2F27513D332C}",
        Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.ZoneOccupationReport, LargeImage.ZoneOccupationReport,
        3640, 7057, TechnologyType.AutoVu)]
    public class ZoneOccupationReport : AutoVuStatsReport
    {
        #region Public Fields

        // These keys are shared by BuildField, InsertDefaultFields and the footer, so renaming one
        // changes which case of BuildField matches it.
        public const string FromDate = "FromDate";
        public const string Vehicles = "Vehicles";
        public const string ToDate = "ToDate";
        public const string Capacity = "Capacity";
        public const string OccupationPercent = "OccupationPercent";
        public const string FooterTotalVehicles = "FooterTotalVehicles";

        #endregion

        #region Public Properties

        /// <summary>
        /// <para> Should indicate if report instance supports usage of charts. </para>
        /// <para> The proper constructor should be used. </para>
        /// </summary>
        public override bool SupportCharts => false;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Executes report query. Subclass should read selected report filter property to build the query.
        /// </summary>
        public override void Execute()
        {
            base.Execute();

            // Both casts rely on CreateReportFilter and CreateReportQuery returning these concrete
            // types; with any other type the as-casts yield null and the next line throws.
            var filter = Filter as ZoneOccupationReportFilter;
            var query = ReportQuery as ZoneOccupationReportQuery;
            AddEntityToQuery(filter.Patrollers, query);

            // The filter constructor sets TimeRange, but a filter whose TimeRange was later set to
            // null gets no time range assigned to the query.
            if (filter.TimeRange != null)
            {
                query.TimeRange = FlattenTime(filter.TimeRange);
            }

            // Add lpr rules.
            AddEntityToQuery(filter.LprRules, query);

            // The query is complete before it is started; the cookie returned by BeginReportQuery
            // is stored on the report, and result rows are handled later in MergeQueryResult.
            Cookie = Proxy.ReportManager.BeginReportQuery(query, Timeout);
        }

        /// <summary>
        /// Builds the specified active report fields from a provided field name.
        /// </summary>
        /// <param name="workspace">The workspace used to access the configuration client</param>
        /// <param name="fieldName">The field name to retrieve</param>
        /// <returns>The active report field associated with the name specified</returns>
        public static IField BuildField(IWorkspace workspace, string fieldName)
        {
            #region variables

            IField field;

            #endregion

            // Only the zone occupation names are handled here; any other name falls through to
            // AutoVuReport.BuildField, so shared columns keep their common definitions.
            switch (fieldName)
            {
                
                case Vehicles:
                    // The Vehicles case builds a field named ReadCount rather than Vehicles,
                    // labelled with the vehicle token.
                    field = new Field(ReadCount, typeof(string), true, (int)TokenCRC.ReportsVehicle);
                    break;
                case FromDate:
                    // The converter gets the workspace and the field name, and one instance serves
                    // both display and print, so both renderings of FromDate match; ToDate below
                    // follows the same pattern.
                    UtcTimeToStringConverter fromConverter = new UtcTimeToStringConverter(workspace, FromDate, true);
                    field = new Field(FromDate, typeof(DateTime), true, (int)TokenCRC.ReportsFromDate)
                    {
                        DisplayValueConverter = fromConverter,
                        PrintValueConverter = fromConverter
                    };
                    break;
                case ToDate:
                    UtcTimeToStringConverter toConverter = new UtcTimeToStringConverter(workspace, ToDate, true);
                    field = new Field(ToDate, typeof(DateTime), true, (int)TokenCRC.ReportsToDate)
                    {
                        DisplayValueConverter = toConverter,
                        PrintValueConverter = toConverter
                    };
                    break;
                case Capacity:
                    field = new Field(Capacity, typeof(int), true, (int)TokenCRC.ReportsCapacity);
                    break;
                case OccupationPercent:
                    // OccupationPercent is held as a double and turned into text by
                    // DoubleToStringConverter, both on screen and in print.
                    DoubleToStringConverter converter = new DoubleToStringConverter();
                    field = new Field(OccupationPercent, typeof(double), true, (int)TokenCRC.ReportsOccupiedPercentage)
                    {
                        DisplayValueConverter = converter,
                        PrintValueConverter = converter
                    };
                    break;
                default:
                    field = AutoVuReport.BuildField(workspace, fieldName);
                    break;
            }

            return field;
        }

        /// <summary>
        /// Return a report field by name.
        /// </summary>
        /// <param name="fieldName">Field identity.</param>
        /// <returns>Report field.</returns>
        public override IField GetField(string fieldName)
        {
            // Only names the report contains reach base.GetField; any other name yields null.
            IField field = null;
            if (ContainsField(fieldName))
            {
                field = base.GetField(fieldName);
            }
            return field;
        }

        #endregion

        #region Methods

        protected override ReportFilterBase CreateReportFilter()
        {
            return new ZoneOccupationReportFilter();
        }

        protected override ReportResultBase CreateReportResult()
        {
            return new ZoneOccupationReportResult();
        }

        protected override IQuery CreateReportQuery()
        {
            var currentFilter = Filter as ZoneOccupationReportFilter;
            // The flag passed to the query is true only when the current user queries with device
            // time zones and the filter holds an absolute time range; a relative range, a null
            // range or a filter of another type all give false.
            return new ZoneOccupationReportQuery(
                Proxy.EntityManager.CurrentUser.QueryUsingDeviceTimeZones 
                && currentFilter != null
                && currentFilter.TimeRange != null 
                && currentFilter.TimeRange.IsAbsolute);
        }

        /// <summary>
        /// Defines fields that should be shown by default in the Flex report viewer.
        /// </summary>
        protected override void InsertDefaultFields()
        {
            // ZoneName and LotName are not declared in this class and resolve through the
            // inherited definitions; the rest are this report's constants.
            InsertField(ZoneName, true);
            InsertField(LotName, true);
            InsertField(Vehicles, true);
            InsertField(FromDate, true);
            InsertField(ToDate, true);
            InsertField(Capacity, true);
            InsertField(OccupationPercent, true);
            InsertFooterFields();
        }

        private void InsertFooterFields()
        {
            // The footer title is two localized lines: the vehicle label, then the average label
            // in parentheses.
            var footerTitle = string.Format("{0}\r\n({1})", TLanguage.GetString((int)TokenCRC.ReportsVehicle),
                TLanguage.GetString((int)TokenCRC.ReportsAverage));
            // Unlike the other fields, this one gets a literal, already localized title instead of
            // a token id, and it is typed double.
            var footerTotalVehiclesField = new Field(FooterTotalVehicles, typeof(double), true, footerTitle);
            FooterFields.Add(footerTotalVehiclesField);
        }

        /// <summary>
        /// Creates a field definition built from a field name.
        /// </summary>
        /// <param name="fieldName">Field name to create.</param>
        /// <returns>The fields indicated.</returns>
        public override IField CreateField(string fieldName)
        {
            // BuildField already falls back to AutoVuReport.BuildField, so base.CreateField is
            // reached only when that chain returns null.
            return BuildField(Workspace, fieldName) ?? base.CreateField(fieldName);
        }

        /// <summary>
        /// Merges table to report result.
        /// </summary>
        /// <param name="e">Query result event. It must not be null.</param>
        protected override void MergeQueryResult(ReportQueryResultReceivedEventArgs e)
        {
            // The cast assumes each result for this report is an AutoVuDataSet; a data set without
            // the zone occupation table is skipped.
            AutoVuDataSet data = (AutoVuDataSet) e.Result;
            if (data.ReportZoneOccupation == null)
            {
                return;
            }

            Result.MergeResult(data.ReportZoneOccupation);

            // The table is disposed only after MergeResult has run; moving this above the merge
            // would hand a disposed table to Result.
            data.ReportZoneOccupation.Dispose();
        }

        #endregion
    }
}
