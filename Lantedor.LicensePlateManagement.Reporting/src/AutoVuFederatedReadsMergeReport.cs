/*
 * Merges license plate reads from several query sources into one report, and adds two UTC
 * timestamp fields, protect and unprotect commands, and a default ascending sort by event time.
 * Each source's answer goes through MergeQueryResult. In full mode its reads table is merged into
 * the shared result under a lock. In count-only mode only TotalCount is summed, taken from a
 * statistics row or from a row count. BuildField is static and builds the two timestamp fields
 * itself, and CreateField falls back to the base instance method when BuildField yields null.
 */
namespace Lantedor.Synergis.Reporting.AutoVu
{
    using System;
    using System.Data;
    using System.ComponentModel;
    using System.Windows;

    using Lantedor.Diagnostics.Logging;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Synergis.Common.Interfaces;
    using Lantedor.Synergis.Common.Interfaces.Reporting;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.Factories;
    using Lantedor.Synergis.Reporting.Templates;
    using Lantedor.Synergis.Windows.Data.Converters;
    using Lantedor.Synergis.Windows.Data.Fields;
    using Lantedor.Sentinel.Resources;
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    using Lantedor.Sentinel.Common.Config;
    using Lantedor.Sentinel.Common.Enumerations;

    using Lantedor.Sentinel.Common.DataSet;
    using Lantedor.LicensePlateManagement.Common.Enumerations;
    using Lantedor.LicensePlateManagement.Common.FeatureFlags;
    using Lantedor.LicensePlateManagement.Common;
    using Lantedor.LicensePlateManagement.Interfaces;

    public abstract class AutoVuFederatedReadsMergeReport : AutoVuReport
    {
        protected static readonly ILogger Logger = GlobalLogManager.GetClassLogger(typeof(AutoVuFederatedReadsMergeReport));

        /// <summary>
        /// Serializes every merge into the shared Result, so reads from different sources are never
        /// merged into it at the same time.
        /// </summary>
        private readonly object m_mergeLock = new object();

        public override bool CanShowStatisticsReport => true;

        /// <summary>
        /// By default, image loading is allowed.
        /// </summary>
        protected override bool SupportsImages => true;

        /// <summary>
        /// Build an overriden field if necessary
        /// </summary>
        public static Lantedor.Synergis.Common.Interfaces.Reporting.IField BuildField(IWorkspace workspace, string fieldName)
        {
            Field field;
            // Only these two names get a DateTime field whose printed value goes through the
            // UTC-to-string converter; every other name is left to AutoVuReport.BuildField.
            switch (fieldName)
            {
                case "LprTimestampUtcImported":
                    GenericReportingDataTemplate<DateTimeTemplateCtl> lprTimestampUtcImportedDataTemplate = new GenericReportingDataTemplate<DateTimeTemplateCtl>(workspace, fieldName);

                    field = new Field(fieldName, typeof(DateTime), true, ETextResID.MEANINGFUL_LABEL_TIME, lprTimestampUtcImportedDataTemplate)
                    {
                        PrintValueConverter = new UtcTimeToStringConverter(workspace, fieldName)
                    };

                    break;

                case "EventTimestamp":

                    DataTemplate eventTimeStampDataTemplate = new GenericReportingDataTemplate<DateTimeTemplateCtl>(workspace, "EventTimestamp");
                    field = new Field("EventTimestamp", typeof(DateTime), true, ETextResID.MEANINGFUL_LABEL_TIMESTAMP, eventTimeStampDataTemplate)
                    {
                        PrintValueConverter = new UtcTimeToStringConverter(workspace, "EventTimestamp")
                    };
                    break;

                default:
                    // The `as` cast gives null when the base returns null or an IField that is not
                    // a Field, and CreateField then falls back to base.CreateField.
                    field = AutoVuReport.BuildField(workspace, fieldName) as Field;
                    break;
            }

            return field;
        }

        /// <summary>
        /// Create a Field for the ReportResult. Can throw an exception.
        /// </summary>
        /// <param name="fieldName">The name of the field</param>
        /// <returns>Returns an AutoVuField if found, otherwise throws an exception</returns>
        public override Lantedor.Synergis.Common.Interfaces.Reporting.IField CreateField(string fieldName)
        {
            var field = BuildField(Workspace, fieldName);
            // Fallback order: a field from BuildField if it is non-null, otherwise the base
            // instance method, which the summary says can throw for an unknown name.
            return field ?? base.CreateField(fieldName);
        }

        /// <summary>
        /// Create a report result
        /// </summary>
        /// <returns>An report result</returns>
        protected override ReportResultBase CreateReportResult()
        {
            // Each new result gets its own image loader factory bound to the current workspace,
            // along with the report's current Fields.
            var lprImageLoaderFactory = new ReadsImageLoaderFactory(Workspace);
            return new AutoVuFederatedReadsMergeReportResult(lprImageLoaderFactory, Fields);
        }

        /// <summary>
        /// Insert default commands that are not part of the base group
        /// </summary>
        protected override void InsertDefaultCommands()
        {
            base.InsertDefaultCommands();

            // Availability of the protect and unprotect commands is decided by their CanExecute
            // handlers, and their work is done in the Executed handlers.
            var command = new ReportCommand(
                    this,
                    ImageProvider.GetImageSource(Images.SmallImage.ImageAdd),
                    TLanguage.GetString(ETextResID.PROTECT_READS_BUTTON_TOOLTIP));
            command.EvaluateCanExecute += OnCommandProtectCanExecute;
            command.Executed += OnCommandProtectExecuted;
            AddCommand(command);

            var unprotectCommand = new ReportCommand(
                this,
                ImageProvider.GetImageSource(Images.SmallImage.MinusSmall),
                TLanguage.GetString(ETextResID.UNPROTECT_READS_BUTTON_TOOLTIP));
            unprotectCommand.EvaluateCanExecute += OnCommandUnprotectCanExecute;
            unprotectCommand.Executed += OnCommandUnprotectExecuted;
            AddCommand(unprotectCommand);
        }

        /// <summary>
        /// Insert default fields that are not part of the base group
        /// </summary>
        protected override void InsertDefaultFields()
        {
            // Set before the base field insertion runs, so that call already runs with the license
            // plate report type in place.
            ReportType = MetadataType.LicensePlateReport;

            base.InsertDefaultFields();

            this.InsertField(LotName, false);
            this.InsertField(InventoryLocation, false);
            this.InsertField("LprRuleName", true);
            this.InsertField("IsManualEntry", true);
            this.InsertField("IsHit", false);

            this.InsertField(PermitCategoryId, false);
            this.InsertField(PermitCategoryName, false);
            this.InsertField("LprTimestampUtcImported", false);

            // Hidden only if the base fields include it; a missing field is skipped.
            var imageField = GetField("LprTireImage");
            if (imageField != null)
            {
                imageField.IsVisible = false;
            }

            // When the flag is on, four vehicle metadata columns are shown by default; `_x0020_`
            // is the XML name encoding of a space.
            if (LicensePlateManagementFeatureFlags.EnhancedSharpAnalyticsInReports.EnhancedSharpAnalyticsInReportsEnabled)
            {
                MakeFieldVisibleByDefault("MD_Vehicle_x0020_Color");
                MakeFieldVisibleByDefault("MD_Vehicle_x0020_Type");
                MakeFieldVisibleByDefault("MD_Vehicle_x0020_Make");
                MakeFieldVisibleByDefault("MD_Speed");
            }

            // Rows are ordered by EventTimestamp, oldest first, unless the user changes the sort.
            Result.SortDescriptions.Add(new SortDescription("EventTimestamp", ListSortDirection.Ascending));
        }

        protected override void MergeQueryResult(ReportQueryResultReceivedEventArgs e)
        {
            // A direct cast, so a result of any other type throws InvalidCastException.
            var autoVuDataSet = (AutoVuDataSet)e.Result;

            if (!IsReportCountOnly)
            {
                // In full mode the count is cleared on every merge, so a total from an earlier
                // count-only query is not kept.
                TotalCount = null;
                var reads = autoVuDataSet.Reads;
                if (reads != null)
                {
                    // Resolves the role that answered; it is null when the source id matches no
                    // known role.
                    var role = Proxy.EntityManager.GetEntity<IBORole>(e.QueryResultSource);

                    lock (m_mergeLock)
                    {
                        if (Result is AutoVuFederatedReadsMergeReportResult federatedReport)
                        {
                            // No need to hold results when it's a LPM role because they're always encrypted and do not have any properties which are changed on the client.
                            federatedReport.PreserveChanges = role == null || !role.RoleType.Equals(Lantedor.Sentinel.Common.Config.Define.RoleGuids.LicensePlateManagement);
                            federatedReport.MergeResult(reads);
                        }
                    }

                    // Disposed after the lock is released, whether or not Result was a federated
                    // result.
                    reads.Dispose();
                }
            }
            else
            {
                // Count-only mode prefers the statistics table and reads its first cell of the
                // first row.
                var statistics = autoVuDataSet.Statistics;
                if (statistics != null && statistics.Count > 0)
                {
                    var statRow = statistics.Rows[0];
                    // A null count cell leaves the running total untouched.
                    if (statRow.IsNull(0))
                    {
                        return;
                    }

                    // Example: TotalCount is null and a server reports 120, giving 120; a second
                    // server reporting 30 brings it to 150. The (int) unboxing throws if the cell
                    // holds any other type.
                    TotalCount = (TotalCount ?? 0) + (int)statRow[0];
                    return;
                }

                // Reached when the statistics table is null or empty; the number of read rows is
                // used as this server's count instead.
                var reads = autoVuDataSet.Reads;
                if (reads != null)
                {
                    // A null total is treated as 0, so this server's row count is added to it.
                    TotalCount = (TotalCount ?? 0) + reads.Count;
                    reads.Dispose();
                    return;
                }

                // A response with neither statistics nor reads adds nothing and, as a null count
                // cell does, leaves the total summed from other servers as it is.
            }
        }

        /// <summary>
        /// Looks a field up by name and makes it visible. A name that matches no field is ignored,
        /// so a column missing from the schema does not fail.
        /// </summary>
        private void MakeFieldVisibleByDefault(string friendlyName)
        {
            var field = GetField(friendlyName);
            if (field != null)
            {
                field.IsVisible = true;
            }
        }
    }
}
