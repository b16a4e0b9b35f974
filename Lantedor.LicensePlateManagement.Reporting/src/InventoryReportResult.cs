/*
 * Builds the result grid for the inventory report, which compares two inventories of plate reads
 * and marks each vehicle as added, removed, moved or unchanged. As data arrives, MergeResult lines
 * up image columns and RenameColumn gives known columns the names that MergeAssociatedColumns then
 * matches to derive zone and row names, arrival times and the edited and manually-removed flags.
 * Once AllDataCollected is set, PostProcess runs CompareInventories, which splits rows by
 * inventory index, drops duplicates and filtered actions, and fills a single footer row of totals.
 * A lazy image loader and an image export manager, both built from the constructor's factory,
 * supply images for display and printing, and are released in Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ComponentModel;
using Lantedor.Epsilon.Common.Interfaces.Reporting;
using Lantedor.LicensePlateManagement.DataSet;
using Lantedor.LicensePlateManagement.BusinessObjects;
using Lantedor.Platform.Common;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Exporting;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.Factories;
using Lantedor.Synergis.Windows.Data.Fields;
using Lantedor.Threading.Tasks;
using Lantedor.Synergis.Common.Interfaces.AutoVu;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Reporting.AutoVu.Filters;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    ///     Inventory report result class.
    /// </summary>
    public class InventoryReportResult : AutoVuStatsReportResult, ILazyImageLoadReportResult, ILazyImageLoadReportResultData
    {
        #region Nested Types

        /// <summary>
        /// Matches reads by plate, treating a missing state as matching any state, so reads of the
        /// same vehicle line up across inventories.
        /// </summary>
        private sealed class RowKey
        {
            private readonly DataRow m_row;

            /// <summary>
            /// The cast throws if the LprPlate cell is DBNull or not a string.
            /// </summary>
            public string Plate => (string)m_row["LprPlate"];

            public string PlateState
            {
                get
                {
                    var plateState = m_row["LprPlateState"];
                    // A DBNull or any other non-string state reads as null.
                    return plateState is string ? (string)plateState : null;
                }
            }

            public RowKey(DataRow row)
            {
                m_row = row;
            }

            /// <summary>
            /// Equal when plates match and the states match or either state is empty or "-". For
            /// example "ABC123"/"QC" equals "ABC123"/"-" but not "ABC123"/"ON".
            /// </summary>
            public override bool Equals(object obj)
            {
                var key = obj as RowKey;
                if (key is null)
                {
                    return false;
                }

                if (key.Plate != Plate)
                {
                    return false;
                }

                // Only define as different if both states are different and not empty.
                if (key.PlateState == PlateState || PlateState == string.Empty || PlateState == "-" || key.PlateState == string.Empty || key.PlateState == "-")
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Hashes only the plate, since Equals can treat reads with different states as equal
            /// and equal keys must hash alike.
            /// </summary>
            public override int GetHashCode()
            {
                return Plate.GetHashCode();
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Fills images into rows for print and export. Its image set is registered in the
        /// constructor.
        /// </summary>
        protected readonly ILprImageExportManager ImageExportManager;

        #endregion

        #region Constructors

        public InventoryReportResult(ILprImageLoaderFactory imageLoaderFactory, IFieldCollection reportFields)
        {
            Lantedor.Guard.ArgumentNotNull(imageLoaderFactory, nameof(imageLoaderFactory));
            Lantedor.Guard.ArgumentNotNull(reportFields, nameof(reportFields));

            // Both helpers get this result and the report fields. The image set registered on each
            // one names the read column and the plate and context image columns.
            ImageLoader = imageLoaderFactory.CreateImageLoader(this, reportFields);
            ImageExportManager = imageLoaderFactory.CreateExportManager(this, reportFields);

            ImageLoader.DataIsMergingChanged += OnIsMergingChanged;
            ImageLoader.RegisterImageSet(nameof(ReadsBase.PlateRead1), nameof(ReadsBase.LprPlateImage),
                nameof(ReadsBase.LprContextImage));

            ImageExportManager.RegisterImageSet(nameof(ReadsBase.PlateRead1), nameof(ReadsBase.LprPlateImage),
                nameof(ReadsBase.LprContextImage));
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribes before disposing the loader, so no merge notification reaches this
            // object after that.
            if (disposing)
            {
                ImageLoader.DataIsMergingChanged -= OnIsMergingChanged;
                ImageLoader.Dispose();
                ImageExportManager.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set once all query data has arrived. PostProcess reads it and resets it, so the
        /// comparison runs once per collection.
        /// </summary>
        public bool AllDataCollected { get; set; }

        public ILazyImageLoader ImageLoader { get; }

        public bool IsFullExport => Report.IsExportFullReport;

        #endregion

        #region AutoVuStatsReportResult Overrides

        /// <summary>
        ///     Trigger the merge of the compared inventories.
        /// </summary>
        public override void PostProcess()
        {
            // Comparing inventories is a better place then in OnReportEnded.
            // Keeping it here allow events like CancelRunningQuery to restore accepting the merged datatable.
            if (AllDataCollected)
            {
                // Cleared before comparing, so a later PostProcess call does not compare the
                // already-merged table again.
                AllDataCollected = false;
                CompareInventories();
            }
        }

        protected override void ConvertRowsForPrinting(IList<ReportResultBase.RowConversion> rows, ReportPrintSettings settings)
        {
            base.ConvertRowsForPrinting(rows, settings);
            // Blocks until every row has its images, so printing starts with them in place.
            // Full-size images are used only when the print settings ask for them.
            TaskEx.WaitSilent(ImageExportManager.SetImagesAsync(rows, settings.PrintFullImages));
        }

        /// <summary>
        ///     Add additional columns to footer data.
        /// </summary>
        protected override void InitializeFooterTable()
        {
            // Adds one footer column for each total that CompareInventories writes into its single
            // footer row.
            DataColumn column = new DataColumn("FooterTotalAdded", typeof(long));
            FooterData.Columns.Add(column);
            column = new DataColumn("FooterTotalRemoved", typeof(long));
            FooterData.Columns.Add(column);
            column = new DataColumn("FooterTotalMoved", typeof(long));
            FooterData.Columns.Add(column);
            column = new DataColumn("FooterTotalManuallyRemoved", typeof(long));
            FooterData.Columns.Add(column);
            column = new DataColumn("FooterManualEntries", typeof(double));
            FooterData.Columns.Add(column);
        }

        /// <summary>
        ///     Override custom columns.
        /// </summary>
        /// <param name="dataTable"></param>
        /// <param name="dataColumn"></param>
        protected override bool MergeAssociatedColumns(DataTable dataTable, DataColumn dataColumn)
        {
            // Returns true for the three columns handled here. Any other column goes to the base
            // class.
            if (dataColumn == null)
            {
                throw new ArgumentNullException(nameof(dataColumn));
            }

            var columnName = dataColumn.ColumnName;

            switch (columnName)
            {
                // Compose zone and row names from zone guid and row guid
                case "LotGuid":
                    {
                        // Zone and row names stay DBNull on rows without a rule, an entity, a
                        // location or at least two location tokens.
                        DataColumn zoneColumn = InsertColumn(dataTable, "MlpiRowName", typeof(string));
                        DataColumn rowColumn = InsertColumn(dataTable, "MlpiZoneName", typeof(string));

                        foreach (DataRow dataRow in dataTable.Rows)
                        {
                            var value = dataRow["LprRuleGuid"];
                            if (value is Guid rule)
                            {
                                // The rule is looked up by the row's LprRuleGuid, and the lot guid
                                // in this column is resolved through that rule's locations.
                                IBOLprMlpiRule mlpi = Proxy.EntityManager.GetEntity<IBOLprMlpiRule>(rule);
                                if (mlpi != null)
                                {
                                    value = dataRow[dataColumn.Ordinal];
                                    if (value is Guid guid)
                                    {
                                        if (mlpi.Locations.TryGetLocation(guid, out IMlpiLocation location))
                                        {
                                            // Needs two tokens. The first is written to rowColumn
                                            // and the second to zoneColumn.
                                            if (location.Tokens.Count > 1)
                                            {
                                                dataRow[rowColumn] = location.Tokens[0];
                                                dataRow[zoneColumn] = location.Tokens[1];
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    }
                // Compute inventory arrival form timestamp and parked time.
                case "ElapsedTime":
                    {
                        // Arrival is the read time minus the parked seconds. For example, an
                        // EventTimestamp of 10:00:00 with 900 seconds gives 09:45:00.
                        DataColumn arrivalColumn = InsertColumn(dataTable, "Arrival", typeof(DateTime));

                        foreach (DataRow dataRow in dataTable.Rows)
                        {
                            // Only compute arrival for inventories with a positive index.
                            var value = dataRow["InventoryIndex"];
                            if (value is short index && index > 0)
                            {
                                value = dataRow["EventTimestamp"];
                                if (value is DateTime date)
                                {
                                    value = dataRow[dataColumn];
                                    if (value is int parkedTime)
                                    {
                                        var span = TimeSpan.FromSeconds(parkedTime);
                                        dataRow[arrivalColumn] = date - span;
                                    }
                                }
                            }
                        }
                        break;
                    }
                case "ProcessedFlag":
                    {
                        DataColumn isAddedColumn = InsertColumn(dataTable, "IsEdited", typeof(bool));
                        DataColumn isRemovedColumn = InsertColumn(dataTable, "IsManuallyRemoved", typeof(bool));

                        foreach (DataRow dataRow in dataTable.Rows)
                        {
                            var value = dataRow[dataColumn];
                            if (value is int bitmask)
                            {
                                // Bit 16 sets IsEdited and bit 32 sets IsManuallyRemoved. For
                                // example, 48 sets both and 16 sets only IsEdited.
                                dataRow[isAddedColumn] = (bitmask & 16) == 16;
                                dataRow[isRemovedColumn] = (bitmask & 32) == 32;
                            }
                        }
                        break;
                    }
                default:
                    return base.MergeAssociatedColumns(dataTable, dataColumn);
            }

            return true;
        }

        /// <summary>
        /// The names produced here, LotGuid and ElapsedTime, are the ones that
        /// MergeAssociatedColumns and CompareInventories look for.
        /// </summary>
        protected override void RenameColumn(DataTable dataTable, DataColumn dataColumn)
        {
            if (dataTable == null)
            {
                throw new ArgumentNullException(nameof(dataTable));
            }

            // Tables other than the reads table keep the base naming.
            var reads = dataTable as AutoVuDataSet.ReadsDataTable;
            if (reads == null)
            {
                base.RenameColumn(dataTable, dataColumn);
                return;
            }

            var oldColumnName = dataColumn.ColumnName;
            if (oldColumnName == reads.LotIdColumn.ColumnName)
            {
                dataColumn.ColumnName = "LotGuid";
                return;
            }
            if (oldColumnName == reads.TimeSpanParkedColumn.ColumnName)
            {
                dataColumn.ColumnName = "ElapsedTime";
                return;
            }

            // Any other reads column is named by the shared helper.
            AutoVuReportHelper.RenameColumn(reads, dataColumn);
        }

        #endregion

        #region ILazyImageLoadReportResultData Members

        /// <summary>
        /// Exposes the grid view to the lazy image loader through the interface.
        /// </summary>
        ICollectionView ILazyImageLoadReportResultData.DataView => DataView;

        #endregion

        #region Private Methods

        /// <summary>
        ///     This method will compare two dataset containing reads, to find reads that are the same.
        /// </summary>
        private void CompareInventories()
        {
            // The finally block resets the merging and processing flags even if the comparison
            // throws.
            try
            {
                var dataTable = Data;

                IsProcessingData = true;
                m_isMergingRows = true;

                // The cast throws if the report's filter is not an inventory filter.
                var reportfilter = (InventoryReportFilter)Report.Filter;

                // Holds the actions the user chose to see. Without a comparison inventory, every
                // action is allowed.
                var actions = new List<MlpiAction>();

                DataColumn actionColumn = InsertColumn(dataTable, "Action", typeof(MlpiAction));

                if (reportfilter.Comparison != null)
                {
                    actions = new List<MlpiAction>(reportfilter.Comparison.Actions);
                }
                else
                {
                    actions.AddRange(Enum.GetValues(typeof(MlpiAction)).Cast<MlpiAction>());
                }

                // If the user chose advanced filters.
                bool queryManuallyRemovedOnly = false;
                if (reportfilter.AdvancedCriterias != null)
                {
                    queryManuallyRemovedOnly = reportfilter.AdvancedCriterias.QueryManuallyRemovedOnly;
                }
                // For the untagged reads source, every row counts toward the manual totals and
                // manually removed rows are kept.
                var isUntaggedReadsReport = reportfilter.Source.SourceType == InventorySourceType.UntaggedReads;

                // Indexed by the integer value of each action. It counts the rows kept for each
                // action.
                var actionCount = new int[Enum.GetValues(typeof(MlpiAction)).Length];

                var manualEntriesCount = 0;
                var manuallyRemovedCount = 0;

                var dataRowCount = dataTable.Rows.Count;

                // Each dictionary gets half the row count as a starting capacity, assuming two
                // inventories of similar size.
                Dictionary<RowKey, DataRow> rowsA = new Dictionary<RowKey, DataRow>(dataRowCount / 2);
                Dictionary<RowKey, DataRow> rowsB = new Dictionary<RowKey, DataRow>(dataRowCount / 2);

                int firstIndex = 0;
                int secondIndex = 0;

                // We need to split the rows by sources.
                if (dataRowCount > 0)
                {
                    // The first source is composed of all the entities with the inventory index of the first row.
                    firstIndex = (short)dataTable.Rows[0]["InventoryIndex"];

                    // Rows of the first index go to rowsA. The first other index seen becomes
                    // secondIndex and its rows go to rowsB. Duplicate keys and rows of any further
                    // index are deleted.
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        var inventoryIndex = (short)dataRow["InventoryIndex"];

                        RowKey key = new RowKey(dataRow);

                        if (inventoryIndex == firstIndex)
                        {
                            if (!rowsA.ContainsKey(key))
                            {
                                rowsA.Add(key, dataRow);
                            }
                            else
                            {
                                dataRow.Delete();
                            }
                        }
                        else
                        {
                            if (secondIndex == 0)
                            {
                                secondIndex = inventoryIndex;
                            }

                            if (!rowsB.ContainsKey(key) && inventoryIndex == secondIndex)
                            {
                                rowsB.Add(key, dataRow);
                            }
                            else
                            {
                                dataRow.Delete();
                            }
                        }
                    }
                    // Commits the deletions so the deleted rows leave the table before it is
                    // scanned again.
                    dataTable.AcceptChanges();

                    // If the report returned a single read, set the second index
                    // to the other inventory of the filter.
                    if (dataRowCount == 1)
                    {
                        if (reportfilter.Source != null && reportfilter.Comparison != null)
                        {
                            // Takes whichever of the filter's two inventories the single row does
                            // not belong to, so left and right can still be told apart.
                            secondIndex = firstIndex == reportfilter.Source.Inventory ? reportfilter.Comparison.Inventory : reportfilter.Source.Inventory; 
                        }
                    }
                }

                // We need a consistant way to navigate the source and comparison rows.
                Dictionary<RowKey, DataRow> leftRows;
                Dictionary<RowKey, DataRow> rightRows;
                // The inventory with the higher index becomes the left (source) side, and the
                // lower one becomes the right (comparison) side. When only one inventory is
                // present, secondIndex stays 0, so with a positive first index the right side is
                // empty.
                if (firstIndex < secondIndex)
                {
                    leftRows = rowsB;
                    rightRows = rowsA;
                }
                else
                {
                    leftRows = rowsA;
                    rightRows = rowsB;
                }

                // Lists both sides so manually removed rows can be pruned from each.
                var allRows = new List<Dictionary<RowKey, DataRow>>
                {
                    rightRows,
                    leftRows
                };

                // Typed as IEnumerable so that it can hold either the dictionary values or the
                // table's row collection.
                var allDataRows = (IEnumerable)leftRows.Values;

                if (isUntaggedReadsReport)
                {
                    allDataRows = dataTable.Rows;
                }

                // Count manual entries.
                foreach (DataRow currentRow in allDataRows)
                {
                    if ((bool)currentRow["IsManualEntry"])
                    {
                        manualEntriesCount++;
                    }

                    if ((bool)currentRow["IsManuallyRemoved"])
                    {
                        manuallyRemovedCount++;
                    }
                }

                // If we don't consider manually removed reads, remove them now before comparison
                if (!queryManuallyRemovedOnly && !isUntaggedReadsReport)
                {
                    foreach (var leftorRight in allRows)
                    {
                        // Iterates over a snapshot because rows are removed from the dictionary
                        // inside the loop.
                        foreach (var currentRow in leftorRight.Values.ToArray())
                        {
                            if ((bool)currentRow["IsManuallyRemoved"])
                            {
                                leftorRight.Remove(new RowKey(currentRow));
                                // The row is deleted from the table as well as from its side, so
                                // it gets no action and no count.
                                currentRow.Delete();
                            }
                        }
                    }
                    dataTable.AcceptChanges();
                }

                var elapsedTimeColumn = dataTable.Columns["ElapsedTime"];

                // A set, because a matched comparison row is reached once from each row of the
                // pair and must be deleted only once.
                var rowsToDelete = new HashSet<DataRow>();
                // For each row in source, check if it is new, moved or missing in comparison.
                foreach (DataRow currentRow in dataTable.Rows)
                {
                    var key = new RowKey(currentRow);
                    DataRow rightRow, leftRow;

                    // Check in the comparison rows
                    rightRows.TryGetValue(key, out rightRow);

                    // Check in the source rows
                    leftRows.TryGetValue(key, out leftRow);

                    MlpiAction? action = null;

                    // With no comparison rows, no row gets an action and nothing is counted.
                    if(rightRows.Count == 0)
                    {
                        // No inventory comparison provided
                        currentRow[actionColumn] = DBNull.Value;
                    }
                    else if (rightRow != null && leftRow == null)
                    {
                        // Found in the comparison rows but not in the source rows, it means the current row is missing in source inventory.
                        action = MlpiAction.Removed;
                        currentRow[actionColumn] = action;

                        // Reset the elapsed time of this read
                        currentRow[elapsedTimeColumn] = 0;
                    }
                    else if (rightRow == null && leftRow != null)
                    {
                        // Found in the source rows but not in the comparison rows, it means the current row is new in source inventory
                        action = MlpiAction.Added;
                        currentRow[actionColumn] = action;
                    }
                    else
                    {
                        // For a matched pair the comparison row is dropped and the source row
                        // stays to carry the action.
                        rowsToDelete.Add(rightRow); // Mark as duplicate read.
                        rightRow[actionColumn] = DBNull.Value;

                        // A DBNull zone or row name reads as empty;
                        // MergeAssociatedColumns leaves the names unset when the rule or location
                        // can't be resolved.
                        var zone1 = (rightRow["MlpiZoneName"] as string) + "|" + (rightRow["MlpiRowName"] as string);
                        var zone2 = (leftRow["MlpiZoneName"] as string) + "|" + (leftRow["MlpiRowName"] as string);
                        if (zone1 == zone2)
                        {
                            var elapsedSource = (int)leftRow["ElapsedTime"];
                            var arrivalSource = (DateTime)rightRow["Timestamp"];

                            // Seconds between the comparison read and the source read. If the
                            // source's reported parked time is shorter than this gap by more than
                            // 2 seconds, the vehicle left and came back.
                            var currentDuration = (int)((DateTime)leftRow["Timestamp"] - arrivalSource).TotalSeconds;

                            // If the difference is larger than 2 seconds, detect as moved.
                            if (currentDuration - elapsedSource > 2)
                            {
                                action = MlpiAction.Moved;
                                leftRow[actionColumn] = action;
                            }
                            else
                            {
                                action = MlpiAction.NoAction;
                                leftRow[actionColumn] = action;
                            }
                        }
                        else
                        {
                            // Found in another zone or row means the vehicle moved.
                            action = MlpiAction.Moved;
                            leftRow[actionColumn] = action;
                        }
                    }

                    if (action != null)
                    {
                        // Remove generated rows that should not appears in the result grid.
                        if (!actions.Contains((MlpiAction)action))
                        {
                            rowsToDelete.Add(currentRow);
                        }
                        else
                        {
                            actionCount[(int)action]++;
                        }
                    }
                }

                // Deletions wait until after the scan so the collection being enumerated is not
                // changed.
                foreach (DataRow rowToDelete in rowsToDelete)
                {
                    rowToDelete.Delete();
                }
                dataTable.AcceptChanges();

                // The view is refreshed only after AcceptChanges, so it shows the committed rows.
                DataView.Refresh();

                var footerRow = FooterData.NewRow();
                footerRow["FooterTotalAdded"] = actionCount[(int)MlpiAction.Added];
                footerRow["FooterTotalRemoved"] = actionCount[(int)MlpiAction.Removed];
                // Halved because each matched pair is visited twice and counted as moved both
                // times.
                footerRow["FooterTotalMoved"] = actionCount[(int)MlpiAction.Moved] / 2;
                footerRow["FooterManualEntries"] = manualEntriesCount;
                footerRow["FooterTotalManuallyRemoved"] = manuallyRemovedCount;

                // The table is cleared first, so the footer always holds exactly one row of
                // totals.
                FooterData.Rows.Clear();
                FooterData.Rows.Add(footerRow);

                FooterDataView.Refresh();
            }
            finally
            {
                m_isMergingRows = false;
                IsProcessingData = false;
            }
        }

        /// <summary>
        /// Image loads queued by an earlier run are dropped when a new run starts.
        /// </summary>
        protected override void OnReportStarted(object sender, EventArgs eventArgs)
        {
            base.OnReportStarted(sender, eventArgs);
            ImageLoader.ClearPendingLoads();
        }

        public override void ApplySorting()
        {
            base.ApplySorting();
            // Sorting changes which rows are visible, so their images are reloaded without waiting
            // for the load to finish.
            ImageLoader.ReloadCurrentRangeAsync().FireAndForget();
        }

        public override void InitializeDataTable()
        {
            base.InitializeDataTable();
            // Clears the footer along with the data table, so totals from an earlier run are not
            // shown.
            FooterData.Rows.Clear();
            FooterDataView.Refresh();
        }

        #endregion

        #region AutoVuReportResult Overrides

        /// <summary>
        ///     This methods synchronizes the image columns and appends the custom columns before the data is merged.
        /// </summary>
        public override bool MergeResult(DataTable dt)
        {
            if (dt != null)
            {
                var data = dt as AutoVuDataSet.ReadsDataTable;

                // Make sure images are assigned to the right rows before filtering
                // Note that we need to do this with the columns that contain the thumbnail BYTE ARRAYS, and NOT the NotificationImage objects 
                // as these are only retrieved for the current page (and therefore could be null).
                if (data != null)
                {
                    // Each call pairs a full image column with its thumbnail column. This runs
                    // only for reads tables and before the base merge.
                    AutoVuReportHelper.SynchronizeImagesRows(dt, data.LprImageColumn, data.LprThumbnailImageColumn);
                    AutoVuReportHelper.SynchronizeImagesRows(dt, data.ContextImageColumn, data.ContextThumbnailImageColumn);
                    AutoVuReportHelper.SynchronizeImagesRows(dt, data.OverviewOrTireImageColumn, data.OverviewOrTireThumbnailImageColumn);
                }

                AutoVuReportHelper.AppendCustomColumns(data);
            }

            return base.MergeResult(dt);
        }

        #endregion
    }
}
