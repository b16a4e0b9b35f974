/*
 * Defines a report of licence plate reads that belong to the inventories of a parking rule, and
 * the XML-serializable filter that holds its criteria. Execute turns the filter's source, plate,
 * comparison, location and advanced criteria into filters and an inclusive time range on a reads
 * query, then starts that query and stores the returned cookie. Query results are merged through
 * MergeQueryResult, and OnCompleted marks the result as fully collected. Report columns come from
 * BuildField, with the base report as fallback. The remove command is gated by CanRemoveRead and
 * lets the user either drop rows from the displayed result or send a remove action for one read to
 * the rule's master role.
 */
#region

using Lantedor.Synergis.Common.Interfaces.Query;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using Lantedor.LicensePlateManagement.Common;
using Lantedor.LicensePlateManagement.Common.Enumerations;
using Lantedor.LicensePlateManagement.DataSet;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters;
using Lantedor.LicensePlateManagement.Interfaces;
using Lantedor.LicensePlateManagement.Resources.Images;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Sentinel.Common;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Resources;
using Images = Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Converters;
using Lantedor.Synergis.Reporting.AutoVu.Dialogs;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.Factories;
using Lantedor.Synergis.Reporting.Filters;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.LicensePlateManagement.Routables.Actions;
using Lantedor.Platform.Interfaces.LicensePlateManagement.Enumerations;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Synergis.Reporting.Templates;
using Lantedor.Synergis.Windows.Data.Fields;
#endregion

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// Class definition of Inventory Report.
    /// </summary>
    [Report("{E20964CC-2C6C-41b2-AC36-687310683EDB}", 4813, "{789E8929-5211-47bc-B834-2F27513D332C}",
        Sentinel.Common.Enumerations.Images.SmallImage.ReportsMenu, LargeImage.ParkValidationIconLarge, (int)PrivilegeGroupIndex.Advanced, (int)PrivilegeGroupIndex.LicensePlateManagement, TechnologyType.LicensePlateManagement)]
    [ReportPageLayout(PageLayout.Landscape)]
    [ExportFullReport(true)]
    [FeatureAvailability("CEDE2FB6-22DE-4C6B-BA46-D8CF173F1FC4")] // ManageAutoVu
    [PrivilegeSecurity("e949531f-58ae-432d-b7f5-48b9defa2a62")]   // ReportResults
    [DrillDown(EntityType.LprRule)]
    public sealed class InventoryReport : AutoVuStatsReport
    {
        #region Public Constants

        /// <summary>
        /// Certain report fields have custom names to add context. This constant name is for the field named 'Action'.
        /// </summary>
        public const string Action = "Action";

        /// <summary>
        /// Certain report fields have custom names to add context. This constant name is for the field named 'Arrival'.
        /// </summary>
        public const string Arrival = "Arrival";

        /// <summary>
        /// Certain report fields have custom names to add context. This constant name is for the field named 'ElapsedTime'.
        /// </summary>
        public const string ElapsedTime = "ElapsedTime";

        public const string FooterManualEntries = "FooterManualEntries";

        /// <summary>
        /// The footer names are used only by InsertFooterFields. The manual-entries footer is typed
        /// double and the other four are typed long.
        /// </summary>
        public const string FooterTotalAdded = "FooterTotalAdded";
        public const string FooterTotalManuallyRemoved = "FooterTotalManuallyRemoved";
        public const string FooterTotalMoved = "FooterTotalMoved";
        public const string FooterTotalRemoved = "FooterTotalRemoved";
        /// <summary>
        /// Name of the row column that holds a read's inventory index. A value equal to
        /// UntaggedReadsIndex marks a read that belongs to no inventory.
        /// </summary>
        public const string InventoryIndex = "InventoryIndex";
        public const string IsEdited = "IsEdited";
        public const string IsManuallyRemoved = "IsManuallyRemoved";

        /// <summary>
        /// Default column names.
        /// </summary>
        public const string MlpiRowName = "MlpiRowName";

        public const string MlpiZoneName = "MlpiZoneName";

        public const string TimeSpanParked = "TimeSpanParked";

        /// <summary>
        /// Index 0 stands for the untagged-reads node. Execute uses it as the InventoryId filter
        /// value for the UntaggedReads source, and CanRemoveRead allows removal only for rows with
        /// this index.
        /// </summary>
        internal const short UntaggedReadsIndex = 0;

        #endregion Public Constants

        /// <summary>
        /// Result manager is recreated every time an execute is called with a smaller query range. 
        /// We use this value to expand our query range to capture all the reads we need.
        /// </summary>
        readonly TimeSpan m_queryOffset = TimeSpan.FromMinutes(5);
        #region Protected Properties

        /// <summary>
        /// Parking has images.
        /// </summary>
        protected override bool SupportsImages
        {
            get
            {
                return true;
            }
        }

        #endregion Protected Properties

        /// <summary>
        /// Builds only the inventory-specific columns and returns null for any other name.
        /// CreateField relies on that null to fall back to the base report's fields.
        /// </summary>
        public static Field BuildField(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, string fieldName)
        {
            Field field = null;

            switch (fieldName)
            {
                case Action:
                    // The Action column is shown through the named data template, and its
                    // converter is used only when printing.
                    field = new Field(Action, typeof(MlpiAction), true, (int)StringId.Action, "MlpiActionDataTemplate");
                    field.PrintValueConverter = new MlpiActionToTextConverter();
                    break;
                case Arrival:
                    {
                        // The Arrival column uses one converter for both display and print, built
                        // from the workspace and the field name like the template.
                        var template = new GenericReportingDataTemplate<DateTimeTemplateCtl>(workspace, Arrival);
                        field = new Field(Arrival, typeof(DateTime), true, (int)StringId.ReportColumnTimestamp, template);
                        field.DisplayValueConverter = field.PrintValueConverter = new UtcTimeToStringConverter(workspace, Arrival);
                    }
                    break;
                case ElapsedTime:
                    field = new Field(ElapsedTime, typeof(int), true, (int)StringId.ReportColumnElapsedTime);
                    field.DisplayValueConverter = field.PrintValueConverter = new MlpiElapsedTimeConverter();
                    break;
                case MlpiZoneName:
                    field = new Field(MlpiZoneName, typeof(string), true, (int)StringId.ReportColumnZoneName);
                    break;
                case MlpiRowName:
                    field = new Field(MlpiRowName, typeof(string), true, (int)StringId.ReportColumnRowName);
                    break;
                case IsEdited:
                    field = ReportHelper.BuildBooleanField(IsEdited, true, (int)StringId.ReportColumnIsEdited);
                    break;
                case IsManuallyRemoved:
                    field = ReportHelper.BuildBooleanField(IsManuallyRemoved, true, (int)StringId.ReportColumnIsManuallyRemoved);
                    break;
                case InventoryIndex:
                    // The inventory index column exists but is hidden. CanRemoveRead still needs
                    // the column in each row to decide removability.
                    field = new Field(InventoryIndex, typeof(int), true, (int)StringId.ReportColumnInventoryId) { IsVisible = false };
                    break;
            }

            return field;
        }

        #region Public Methods

        /// <summary>
        /// Creates a field for the report.
        /// </summary>
        public override IField CreateField(string fieldName)
        {
            // Inventory-specific names take precedence, so a name handled by BuildField never
            // reaches the base implementation.
            IField field = BuildField(Workspace, fieldName);

            return field ?? base.CreateField(fieldName);
        }




        /// <summary>
        /// Execute the report.
        /// </summary>
        public override void Execute()
        {
            // The casts below use 'as' and their results are used without null checks. Filter,
            // Result and ReportQuery must therefore be of exactly these types by the time
            // base.Execute returns.
            base.Execute();

            var filter = Filter as InventoryReportFilter;
            var result = Result as InventoryReportResult;
            var rq = ReportQuery as ReadsReportQuery;
            // Stays false until OnCompleted sets it, so consumers of the result can tell a running
            // query from a finished one.
            result.AllDataCollected = false;

            IBOLprMlpiRule boRule = null;
            // If the rule cannot be resolved or has no master role, both bounds keep these
            // local-time defaults. The query window is then a single instant.
            DateTime beginDate = DateTime.Now;
            DateTime endDate = DateTime.Now;
            // Nothing is queried and Cookie is left unchanged when Source is null. The filter's
            // constructor creates a Source, so a new filter always takes this path.
            if (filter.Source != null)
            {
                var source = filter.Source;

                Guid mlpiRuleId = source.MlpiRule;
                boRule = Proxy.EntityManager.GetEntity<IBOLprMlpiRule>(mlpiRuleId);

                // Entity scoping and inventory selection need a rule with a master role. Without
                // one, the plate, location and advanced filters are still added, but the
                // comparison is skipped because it also needs boRule.
                if (boRule != null && boRule.Owners.MasterRole != Guid.Empty)
                {
                    // The latest inventory is computed for every source type because the else
                    // branch below uses its EndDate whenever no inventory is chosen.
                    var latestInventory = GetLatestInventory(boRule);
                    IMlpiInventory inventory = null;

                    switch (source.SourceType)
                    {
                        case InventorySourceType.Latest:
                            inventory = latestInventory;
                            break;
                        case InventorySourceType.Specific:
                            boRule.Inventories.TryGetInventory(source.Inventory, out inventory);
                            break;
                        // Untagged reads filter on index 0 and leave inventory null. The time
                        // window then comes from the else branch: from the end of the latest
                        // complete inventory up to now.
                        case InventorySourceType.UntaggedReads:
                            rq.FilterManager.AddOrUpdateFilter(ReadFilter.InventoryId, UntaggedReadsIndex, ExpressionType.Equal, FieldRangeType.Inclusive);
                            break;
                    }

                    // The query is always scoped to both the MLPI rule and its master role, which
                    // is treated as an external system.
                    rq.AddEntityToQuery(source.MlpiRule, EntityType.MlpiRule);
                    rq.AddEntityToQuery(boRule.Owners.MasterRole, EntityType.ExternalSystem);

                    if (inventory != null)
                    {
                        rq.FilterManager.AddOrUpdateFilter(ReadFilter.InventoryId, inventory.Id, ExpressionType.Equal, FieldRangeType.Inclusive);

                        var start = inventory.StartDate;
                        // If no inventories were taken in this lot, the dates will not be initialized.
                        if (start == DateTime.MinValue)
                        {
                            start = new DateTime(1900, 1, 1);
                        }
                        // The five-minute offset is added on both sides. For an inventory from
                        // 10:00 to 11:00 the query covers 09:55 through 11:05.
                        beginDate = start - m_queryOffset;
                        endDate = inventory.EndDate + m_queryOffset;
                    }
                    else
                    {
                        // With no inventory selected, the window starts where the latest complete
                        // inventory ended, or at DateTime.MinValue when the lot has none. It ends
                        // at the current UTC time, so only reads taken after that inventory are
                        // covered.
                        if (latestInventory != null)
                        {
                            beginDate = latestInventory.EndDate;
                        }
                        else
                        {
                            beginDate = DateTime.MinValue;
                        }
                        endDate = DateTime.UtcNow;
                    }
                }

                if (filter.Plate != null)
                {
                    // The approximate plate text is split on the validator's separators and each
                    // entry is trimmed. For example, "ABC123, XYZ9" becomes "ABC123" and "XYZ9". A
                    // partial plate criterion switches the match to Partial instead of Inclusive.
                    var plateList = PlateValidator.SplitPlateListOnValidSeparators(filter.Plate.GetApproximateStringPlate()).Select(p => p.Trim());
                    rq.FilterManager.AddOrUpdateFilter(ReadFilter.Plate, new System.Collections.ObjectModel.Collection<string>(plateList.ToList()), ExpressionType.Equal,
                        filter.Plate.IsPartial ? FieldRangeType.Partial : FieldRangeType.Inclusive);
                }

                if (filter.Comparison != null)
                {
                    var comparison = filter.Comparison;

                    var inventoryId = comparison.Inventory;
                    IMlpiInventory boInventory;
                    // The comparison is ignored entirely when the rule was not resolved or does
                    // not contain the chosen inventory.
                    if (boRule != null && boRule.Inventories.TryGetInventory(inventoryId, out boInventory))
                    {
                        rq.FilterManager.AddOrUpdateFilter(ReadFilter.InventoryId, inventoryId, ExpressionType.Equal, FieldRangeType.Inclusive);

                        // Make sure to extend the query's time range to capture all reads included in the selected inventories.
                        var boInventoryStart = (boInventory.StartDate == DateTime.MinValue ? new DateTime(1900, 1, 1) : boInventory.StartDate) - m_queryOffset;
                        // The range only ever grows here, so a comparison inventory never narrows
                        // the window chosen by the source. An unset StartDate is handled the same
                        // way as for the source inventory.
                        if (boInventoryStart < beginDate)
                            beginDate = boInventoryStart;
                        // For example, a source window of 09:55–11:05 combined with a comparison
                        // inventory from 08:00 to 09:00 becomes 07:55–11:05. The end stays at
                        // 11:05 because 09:05 is earlier.
                        var boInventoryEnd = boInventory.EndDate + m_queryOffset;
                        if (boInventoryEnd > endDate)
                            endDate = boInventoryEnd;
                    }
                }

                if (filter.Location != null)
                {
                    InventoryLocationCriteria location = filter.Location;
                    // Restricts reads to the lot-structure nodes chosen in the location criteria.
                    rq.FilterManager.AddOrUpdateFilter(ReadFilter.InventoryNodeGuid, location.Locations, ExpressionType.Equal, FieldRangeType.Inclusive);
                }

                // Images are not requested with the query. The result is built with a
                // ReadsImageLoaderFactory in CreateReportResult.
                rq.RetrieveImagesOptions = RetrieveImagesOptions.None;

                if (filter.AdvancedCriterias != null)
                {
                    var advancedCriterias = filter.AdvancedCriterias;
                    // The flag value passed is QueryManuallyRemovedOnly itself, compared for
                    // equality against each read's manually-removed state.
                    rq.FilterManager.AddOrUpdateFilter(ReadFilter.IsManuallyRemoved, advancedCriterias.QueryManuallyRemovedOnly, ExpressionType.Equal, FieldRangeType.Inclusive);
                }

                // Both bounds are inclusive, so reads stamped exactly at beginDate or endDate are
                // returned.
                DataRange<DateTime> timeRange = new DataRange<DateTime>(beginDate, FieldRangeType.GreaterThanOrEqual, endDate, FieldRangeType.LessThanOrEqual);
                rq.TimeRange = timeRange;

                // Starts the query with the report's Timeout and keeps the returned cookie in
                // Cookie.
                Cookie = Proxy.ReportManager.BeginReportQuery(rq, Timeout);
            }
        }

        /// <summary>
        /// Add back dynamic fields.
        /// </summary>
        public override IField GetField(string fieldName)
        {
            IField field;

            // A field already in the report is returned as is. Only names not yet present are
            // created and inserted below, so repeated calls do not insert duplicates.
            if (ContainsField(fieldName))    // Possibly new MlpiRule field.
            {
                field = base.GetField(fieldName);
            }
            else
            {
                // LprRuleName is built here with a fixed "Parking" caption rather than through
                // CreateField.
                if (fieldName == LprRuleName)
                {
                    // This field is not visible, so we do not want to offer it to the designer. However, when loading a report, we need the generic query manager to treat this field as valid.
                    field = new Field(fieldName, typeof(string), true, "Parking");
                }
                else
                {
                    var baseField = base.GetField(fieldName);
                    field = baseField;
                }

                // Inserting the new field makes ContainsField true for this name, so later calls
                // take the first branch. A null from the base is returned without inserting
                // anything.
                if (field != null)
                {
                    InsertField(field);
                }
            }
            return field;
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Create the report's filter.
        /// </summary>
        protected override ReportFilterBase CreateReportFilter()
        {
            return new InventoryReportFilter();
        }

        protected override IQuery CreateReportQuery()
        {
            var query = new ReadsReportQuery(false);
            // -1 means no limit and is passed through unchanged. Any other maximum is raised by
            // one, so a MaximumResultCount of 1000 asks the datastore for 1001 rows.
            query.MaxResultsCount = (MaximumResultCount == -1 ? -1 : MaximumResultCount + 1);
            return query;
        }

        /// <summary>
        /// Create the report's result.
        /// </summary>
        protected override ReportResultBase CreateReportResult()
        {
            // The result receives the report's current Fields collection together with a loader
            // factory for read images.
            return new InventoryReportResult(new ReadsImageLoaderFactory(Workspace), Fields);
        }

        protected override void InsertDefaultFields()
        {
            InsertField(EventTimestamp, false);
            InsertField(LprPlate, true);
            InsertField(LprPlateState, true);
            InsertField(LprPlateImage, false, true);
            InsertField(LprContextImage, false, true);
            InsertField(LprRuleName, false);
            InsertField(MlpiZoneName, true);
            InsertField(MlpiRowName, true);
            InsertField(Action, true);
            InsertField(Arrival, true);
            InsertField(ElapsedTime, true);
            InsertField(IsManualEntry, true);
            InsertField(PatrollerName, false);
            InsertField(IsEdited, false);
            InsertField(IsManuallyRemoved, false);
            // Footer totals are added to FooterFields directly and never go through InsertField.
            InsertFooterFields();
        }

        /// <summary>
        /// Merge Query result into our result set.
        /// </summary>
        protected override void MergeQueryResult(ReportQueryResultReceivedEventArgs e)
        {
            // The direct cast throws InvalidCastException if the query returns anything other than
            // an AutoVuDataSet. Only its Reads table is used.
            var autoVuData = (AutoVuDataSet)e.Result;

            if (autoVuData.Reads != null)
            {
                Result.MergeResult(autoVuData.Reads);
                // The Reads table is disposed as soon as MergeResult returns. The result must not
                // rely on it staying usable after the merge.
                autoVuData.Reads.Dispose();
            }
        }

        private static IMlpiInventory GetLatestInventory(IBOLprMlpiRule boRule)
        {
            // Latest Inventory in a lot is the last valid inventory that was finished (based on the user selected external system).
            var externalSystem = boRule.Owners.MasterRole;
            // Keeps complete, non-partial inventories taken for the rule's current master role and
            // picks the one with the latest EndDate, or null if none qualify. OrderBy is stable,
            // so among equal end dates the one listed last in Inventories wins.
            return boRule.Inventories
                .Where(inventory => inventory.ExternalSystemId == externalSystem &&
                                    inventory.InventoryStatus == InventoryStatus.Complete &&
                                    !inventory.IsPartial)
                .OrderBy(inventory => inventory.EndDate)
                .LastOrDefault();
        }

        /// <summary>
        /// Can currently selected reads be removed from the inventory
        /// </summary>
        bool CanRemoveRead(IEnumerable<DataRow> rows)
        {
            // A null selection cannot be removed. An empty selection falls through the loop and
            // returns true, so callers must check the row count themselves.
            if (rows == null)
            {
                return false;
            }

            foreach (DataRow row in rows)
            {
                // Detached rows are no longer part of a table, so the whole selection is refused.
                if (row.RowState == DataRowState.Detached)
                {
                    return false;
                }

                int processedFlagValue = (int)row["ProcessedFlag"];
                // We cannot delete reads that are not in untagged node otherwise we will have zero count problems.
                Int16 inventoryIndex = Convert.ToInt16(row[InventoryIndex]);
                // A read is already manually removed when the ManuallyRemoved bit is set in
                // ProcessedFlag, whatever the other bits are.
                bool isManuallyRemoved = (processedFlagValue & (int)LprReadProcessedFlags.ManuallyRemoved) == (int)LprReadProcessedFlags.ManuallyRemoved;
                bool isInUntaggedNode = inventoryIndex == UntaggedReadsIndex;
                // Every row must be untagged, not yet removed, and the user must hold the
                // ModifyDeleteInventoryReads privilege. A single failing row blocks the whole
                // selection.
                bool isModifyDeleteInventoryReadGranted = Proxy.SecurityManager.IsPrivilegeGranted(Privilege.ModifyDeleteInventoryReads);
                if (isManuallyRemoved || !isInUntaggedNode || !isModifyDeleteInventoryReadGranted)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Inserts the footer fields.
        /// </summary>
        private void InsertFooterFields()
        {
            IField footerTotalAdded = new Field(FooterTotalAdded, typeof(long), true, (int)StringId.ReportColumnTotalAdded);
            FooterFields.Add(footerTotalAdded);

            IField footerTotalRemoved = new Field(FooterTotalRemoved, typeof(long), true, (int)StringId.ReportColumnTotalRemoved);
            FooterFields.Add(footerTotalRemoved);

            IField footerTotalMoved = new Field(FooterTotalMoved, typeof(long), true, (int)StringId.ReportColumnTotalMoved);
            FooterFields.Add(footerTotalMoved);

            IField footerTotalManuallyRemoved = new Field(FooterTotalManuallyRemoved, typeof(long), true, (int)StringId.ReportColumnTotalManuallyRemoved);
            FooterFields.Add(footerTotalManuallyRemoved);

            // Manual entries is the only footer typed double. The other totals are counts typed
            // long.
            IField footerManualEntries = new Field(FooterManualEntries, typeof(double), true, (int)StringId.ReportColumnManualEntries);
            FooterFields.Add(footerManualEntries);
        }

        /// <summary>
        /// Remove the selected Read from the rule's inventory.
        /// </summary>
        void RemoveRead(DataRow row)
        {
            // A null row is ignored and no action is sent.
            if (row != null)
            {
                // These direct casts require each column to exist and hold a non-null value of the
                // cast type; otherwise an exception is thrown.
                var readId = (Guid)row["LprReadId"];
                var ruleGuid = (Guid)row["LprRuleGuid"];
                var unitGuid = (Guid)row["LprUnitGuid"];
                var plateNumber = (string)row["LprPlate"];
                var plateState = (string)row["LprPlateState"];
                var originalTimestamp = (DateTime)row["EventTimestamp"];

                // If the builder does not return a ModifyMlpiReadAction, nothing is sent.
                var modifyMlpiReadAction = ActionBuilder.Build((Synergis.Common.Enumerations.ActionType.ModifyMlpiRead)) as ModifyMlpiReadAction;
                if (modifyMlpiReadAction != null)
                {
                    var rule = Proxy.EntityManager.GetEntity<IBOLprMlpiRule>(ruleGuid);
                    if (rule != null)
                    {
                        modifyMlpiReadAction.ReadId = readId;
                        modifyMlpiReadAction.PlateNumber = plateNumber;
                        modifyMlpiReadAction.PlateState = plateState;
                        modifyMlpiReadAction.OriginalTimestamp = originalTimestamp;
                        modifyMlpiReadAction.ReadAction = MlpiReadAction.Remove;

                        // The action is addressed to the unit that produced the read. It is sent
                        // through the rule's master role entity, and only if that role can be
                        // resolved.
                        modifyMlpiReadAction.Recipient = unitGuid;
                        var role = Proxy.EntityManager.GetEntity<IBORole>(rule.Owners.MasterRole);
                        if (role != null)
                        {
                            role.SendAction(modifyMlpiReadAction);
                        }
                    }
                }
            }
        }

        #endregion Protected Methods

        #region Event Handlers

        protected override void OnCompleted(ReportCompletedEventArg e)
        {
            ((InventoryReportResult)Result) .AllDataCollected = true;
            base.OnCompleted(e);
        }

        /// <summary>
        /// The command remove context menu can be invoked.
        /// </summary>
        protected override void OnCommandRemoveCanExecute(object sender, ReportCommandCanExecuteEventArgs e)
        {
            // The base check runs only when the inventory rules pass. A false result from
            // CanRemoveRead is therefore final.
            e.CanExecute = CanRemoveRead(e.SelectedRows);
            if (e.CanExecute)
            {
                base.OnCommandRemoveCanExecute(sender, e);
            }
        }

        /// <summary>
        /// The command remove context menu has been invoked.
        /// </summary>
        protected override void OnCommandRemoveExecuted(object sender, ReportCommandExecutedEventArgs e)
        {
            var canRemove = CanRemoveRead(e.SelectedRows);
            // Two separate privileges apply: removing rows from the displayed results, and
            // modifying inventory reads, which CanRemoveRead checks.
            var isRemoveResultGranted = Proxy.SecurityManager.IsPrivilegeGranted(Privilege.RemoveResultsFromReport);

            // An empty selection does nothing, which matters because CanRemoveRead returns true
            // for an empty set.
            if (e.SelectedRows.Count > 0)
            {
                DataRow row = e.SelectedRows[0];

                // When inventory removal is allowed and the user holds the results privilege, the
                // user chooses in the dialog. With only the results privilege, the base remove
                // behaviour applies instead.
                if (canRemove && isRemoveResultGranted)
                {
                    // Only the first selected row's plate appears in the confirmation message.
                    string plateNumber = row[LprPlate] as string;

                    var result = WorkspaceMessageBox.Show(string.Format(TLanguage.GetString(StringId.ReportMlpiRemoveDialogMessage), plateNumber),
                                      string.Empty,
                                      TLanguage.GetString(StringId.ReportMlpiRemoveDialogTitle),
                                      TLanguage.GetString(StringId.CommandOK),
                                      TLanguage.GetString(StringId.ReportMlpiRemoveDialogAction),
                                      global::Lantedor.Windows.Controls.EmoMessageBoxImage.Warning,
                                      global::Lantedor.Windows.Controls.EmoMessageBoxInput.TwoWay);

                    // The default choice removes every selected row from the displayed result
                    // only. The Change choice sends an inventory remove action for the first
                    // selected row alone. Any other input does nothing.
                    if (result.Input == global::Lantedor.Windows.Controls.EmoMessageBoxInput.Default)
                    {
                        Result.RemoveRows(e.SelectedRows);
                    }
                    else if (result.Input == global::Lantedor.Windows.Controls.EmoMessageBoxInput.Change)
                    {
                        RemoveRead(e.SelectedRows[0]);
                    }
                }
                else if (isRemoveResultGranted)
                {
                    base.OnCommandRemoveExecuted(sender, e);
                }
            }
        }

        #endregion Event Handlers
    }

    /// <summary>
    /// This class is used by serialization to store the filter's parameters.
    /// </summary>
    [XmlRoot()]
    public class InventoryReportFilter : AutoVuStatsReportFilter
    {
        /// <summary>
        /// Public constructor used by serialization engine.
        /// </summary>
        public InventoryReportFilter()
        {
            // Source is created here so that Execute finds a non-null Source on a freshly
            // constructed filter. It is also serialized as non-nullable.
            Source = new InventorySourceCriteria();
        }

        /// <summary>
        /// Gets or sets the location filter.
        /// </summary>
        [XmlElementAttribute(IsNullable = true)]
        [ReportFilter((int)StringId.ReportFilterLotStructure, false, typeof(InventoryLocationFilter), 20)]
        public InventoryLocationCriteria Location
        {
            // Holds the lot-structure node selection that Execute passes to the InventoryNodeGuid
            // filter.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the plate filter.
        /// </summary>
        [XmlElementAttribute(IsNullable = true)]
        [ReportFilter((int)StringId.Plate, false, typeof(PlateFilter), 30, true)]
        public PlateCriteria Plate
        {
            // Execute splits the approximate plate text into several plates, and the IsPartial
            // flag selects partial matching.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the advanced search criteria.
        /// </summary>
        [XmlElementAttribute(IsNullable = true)]
        [ReportFilter((int)StringId.AutoVuAdvancedSearch, false, typeof(MlpiAdvancedSearchFilter), 40)]
        public MlpiAdvancedSearchCriteria AdvancedCriterias { get; set; }

        /// <summary>
        /// Gets or sets the inventory the selection of lot and source.
        /// </summary>
        [XmlElementAttribute(IsNullable = false)]
        [ReportFilter((int)StringId.LprInventoryDetails, true, typeof(InventorySourceFilter))]
        public InventorySourceCriteria Source { get; set; }

        /// <summary>
        /// Gets or sets the inventory comparison.
        /// </summary>
        [XmlElementAttribute(IsNullable = true)]
        [ReportFilter((int)StringId.AutoVuReportCompareWithInventory, false, typeof(InventoryComparisonFilter), 10)]
        public InventoryComparisonCriteria Comparison
        {
            // Execute applies the comparison only when the source rule was resolved and contains
            // the chosen inventory. The comparison then widens, but never narrows, the query's
            // time range.
            get;
            set;
        }
    }
}
