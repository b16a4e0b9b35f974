/*
 * Extends an image-aware report result so that it handles license plate hit tables. The
 * constructor registers the first read's plate, context and tire image columns with both the image
 * loader and the export manager. When a table is merged, its image and thumbnail rows are
 * synchronized and custom columns are appended before the base merge runs. The
 * MergeAssociatedColumns override derives extra columns: the later read's user, an inventory
 * location text taken from the zone's rule and lot, and a post-match flag from the processed
 * workflow bits. Column renaming for hits tables goes through a shared helper.
 */
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Synergis.Common.Interfaces.AutoVu;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.Factories;
using Lantedor.Synergis.Windows.Data.Fields;
using System;
using System.Data;
using System.Linq;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// Defines the result of a license plate report.
    /// </summary>
    public class LprHitsReportResult : AutoVuSupportImagesReportResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LprHitsReportResult"/> class.
        /// </summary>
        public LprHitsReportResult() : base(new NullLprImageLoaderFactory(), new FieldCollection())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LprHitsReportResult"/> class.
        /// </summary>
        public LprHitsReportResult(ILprImageLoaderFactory imageLoaderFactory, IFieldCollection reportFields)
            : base(imageLoaderFactory, reportFields)
        {
            // The same image set is registered here and with the export manager below, so that the
            // images loaded for display and the exported images come from the same columns.
            ImageLoader.RegisterImageSet(
                "PlateRead1", 
                "LprPlateImage",
                "LprContextImage",
                "LprTireImage");

            m_imageExportManager.RegisterImageSet(
                "PlateRead1", 
                "LprPlateImage",
                "LprContextImage",
                "LprTireImage");
        }

        /// <summary>
        /// Merges the specified data table with the existing data table.
        /// </summary>
        /// <param name="dt">The data table to merge.</param>
        /// <returns>true if the data table was merged; false otherwise.</returns>
        public override bool MergeResult(DataTable dt)
        {
            if (dt != null)
            {
                var hitsTable = dt as AutoVuDataSet.HitsDataTable;
                if (hitsTable != null)
                {
                    // Each call pairs a full-size image column with its thumbnail column for the
                    // first read.
                    AutoVuReportHelper.SynchronizeImagesRows(dt, hitsTable.Read1LprImageColumn,
                        hitsTable.Read1LprThumbnailImageColumn);
                    AutoVuReportHelper.SynchronizeImagesRows(dt, hitsTable.Read1ContextImageColumn,
                        hitsTable.Read1ContextThumbnailImageColumn);
                    AutoVuReportHelper.SynchronizeImagesRows(dt, hitsTable.Read1OverviewOrTireImageColumn,
                        hitsTable.Read1OverviewOrTireThumbnailImageColumn);
                }

                // This runs for any non-null table, including one that is not a hits table.
                AutoVuReportHelper.AppendCustomColumns(Proxy, hitsTable);
            }

            // A null table still reaches the base merge, which produces the return value.
            return base.MergeResult(dt);
        }

        /// <inheritdoc/>
        protected override bool MergeAssociatedColumns(DataTable dataTable, DataColumn dataColumn)
        {
            // This is a direct cast, so a table of any other type throws InvalidCastException.
            var hitsRes = (AutoVuDataSet.HitsDataTable)dataTable;
            if (dataColumn.ColumnName == hitsRes.Read1UserIdColumn.ColumnName)
            {
                foreach (var row in hitsRes.Rows.OfType<AutoVuDataSet.HitsRow>())
                {
                    // Second Read UserId becomes first read UserId
                    if (!row.IsRead2UserIdNull() &&
                        !row.IsRead2TimestampUtcNull() &&
                        !row.IsRead1TimestampUtcNull() &&
                        row.Read2TimestampUtc > row.Read1TimestampUtc)
                    {
                        // For example, if read 1 is at 10:00 and read 2 is at 10:05, read 2's user
                        // replaces read 1's user. When either timestamp or read 2's user is null,
                        // the row is left unchanged.
                        row[hitsRes.Read1UserIdColumn] = row.Read2UserId;
                    }
                }
            }

            var toReturn = base.MergeAssociatedColumns(dataTable, dataColumn);
            // The non-short-circuit |= runs all three merges, and the result is true if any one of
            // them reports a merge.
            toReturn |= AutoVuReportHelper.MergeLprHitId(dataTable, dataColumn);
            toReturn |= AutoVuReportHelper.MergeLprHitType(dataTable, dataColumn);

            if (dataColumn.ColumnName == hitsRes.Read1ZoneIdColumn.ColumnName)
            {
                var toInsert = InsertColumn(dataTable, "InventoryLocation", typeof(string));
                foreach (var row in hitsRes.Rows.OfType<AutoVuDataSet.HitsRow>())
                {
                    if (!row.IsRead1ZoneIdNull() && !row.IsRead1LotIdNull())
                    {
                        // The zone id is looked up as a rule entity, and its locations are
                        // searched by the lot id.
                        IBOLprMlpiRule lprMlpiRule = Proxy.EntityManager.GetEntity<IBOLprMlpiRule>(row.Read1ZoneId);

                        if (lprMlpiRule != null &&
                            lprMlpiRule.Locations != null &&
                            lprMlpiRule.Locations.Count > 0)
                        {
                            lprMlpiRule.Locations.TryGetLocation(row.Read1LotId, out var lot);
                            // For example, a rule named North with lot Lot A gives "North - Lot
                            // A". If the lot is not found, the result is "North - ".
                            row[toInsert.Ordinal] = $"{lprMlpiRule.Name} - {lot?.GetName() ?? string.Empty}";
                        }
                    }
                }
            }
            else if (dataColumn.ColumnName == hitsRes.ProcessedFlagColumn.ColumnName)
            {
                var toInsert = InsertColumn(dataTable, "IsPostMatched", typeof(bool));
                foreach (var row in hitsRes.Rows.OfType<AutoVuDataSet.HitsRow>())
                {
                    if (row.IsProcessedFlagNull())
                    {
                        // A null processed flag counts as not post-matched.
                        row[toInsert.Ordinal] = false;
                    }
                    else
                    {
                        ProcessedWorkflowIds processedWorkflowIds = (ProcessedWorkflowIds)row.ProcessedFlag;
                        // The stored flag is treated as a bit set, and only the PostMatch bit
                        // decides the value.
                        row[toInsert.Ordinal] = processedWorkflowIds.HasFlag(ProcessedWorkflowIds.PostMatch);
                    }
                }
            }

            return toReturn;
        }

        /// <inheritdoc/>
        protected override void RenameColumn(DataTable dataTable, DataColumn dataColumn)
        {
            if (dataTable == null)
            {
                throw new ArgumentNullException(nameof(dataTable));
            }

            // Tables that are not hits tables get the base renaming, and hits tables go through
            // the shared helper.
            if (!(dataTable is AutoVuDataSet.HitsDataTable hitsTable))
            {
                base.RenameColumn(dataTable, dataColumn);
                return;
            }

            AutoVuReportHelper.RenameColumn(hitsTable, dataColumn);
        }
    }
}
