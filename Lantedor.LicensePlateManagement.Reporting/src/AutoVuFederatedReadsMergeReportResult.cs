using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.Factories;
using static Lantedor.Sentinel.Common.DataSet.AutoVuDataSet;
using Lantedor.Synergis.Windows.Data.Fields;
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// Generic report result class using a AutoVuDataSet.ReadsDataTable
    /// in order to stamp permit and lot names from guids.
    /// </summary>
    public class AutoVuFederatedReadsMergeReportResult : AutoVuSupportImagesReportResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoVuFederatedReadsMergeReportResult" /> class.
        /// </summary>
        public AutoVuFederatedReadsMergeReportResult() : base(new NullLprImageLoaderFactory(), new FieldCollection()) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoVuFederatedReadsMergeReportResult" /> class.
        /// </summary>
        /// <param name="imageLoaderFactory">Instance of <see cref="ILprImageLoaderFactory" />.</param>
        /// <param name="reportFields">The fields to retrieve from the data sources.</param>
        public AutoVuFederatedReadsMergeReportResult(ILprImageLoaderFactory imageLoaderFactory, IFieldCollection reportFields)
            : base(imageLoaderFactory, reportFields)
        {
            // The same image set name and column names are registered with both the loader and the
            // export manager, so change both lines together.
            ImageLoader.RegisterImageSet("PlateRead1", "LprPlateImage", "LprContextImage", "LprTireImage");
            m_imageExportManager.RegisterImageSet("PlateRead1", "LprPlateImage", "LprContextImage", "LprTireImage");
        }

        /// <summary>
        /// Free resources.
        /// </summary>
        /// <param name="disposing">Indicates if object is being explicitly disposed.</param>
        [SuppressMessage("Microsoft.Usage", "CA2215:DisposeMethodsShouldCallBaseClassDispose", Justification = "Base method was checked.")]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ImageLoader.DataIsMergingChanged -= OnIsMergingChanged;
            }
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Merges one DataRow from another DataTable into this one, only if it passes all the current filters.
        /// </summary>
        /// <param name="dt">The source data</param>
        /// <returns>true if the refresh must be re-done from the start.</returns>
        public override bool MergeResult(DataTable dt)
        {
            // If dt is valid
            if (dt != null)
            {
                var readsDataTable = dt as ReadsDataTable;
                if (readsDataTable != null)
                {
                    // Synchronize image rows between images and thumbnails
                    AutoVuReportHelper.SynchronizeImagesRows(dt, readsDataTable.LprImageColumn, readsDataTable.LprThumbnailImageColumn);
                    AutoVuReportHelper.SynchronizeImagesRows(dt, readsDataTable.ContextImageColumn, readsDataTable.ContextThumbnailImageColumn);
                    AutoVuReportHelper.SynchronizeImagesRows(dt, readsDataTable.OverviewOrTireImageColumn, readsDataTable.OverviewOrTireThumbnailImageColumn);
                }

                // Append custom columns
                AutoVuReportHelper.AppendCustomColumns(readsDataTable);
            }
            // The base merge runs for every table, including null or non-reads tables.
            return base.MergeResult(dt);
        }

        /// <summary>
        /// Merge the column Guid and its associated column.
        /// </summary>
        /// <param name="dataTable">Merge DataTable.</param>
        /// <param name="dataColumn">Merge DataColumn.</param>
        /// <returns>true if the refresh must be re-done from the start.</returns>
        protected override bool MergeAssociatedColumns(DataTable dataTable, DataColumn dataColumn)
        {
            // The results are OR'd so that any step asking for a restart from the start is kept.
            bool changed = base.MergeAssociatedColumns(dataTable, dataColumn);
            changed |= AutoVuReportHelper.MergeLprAddress(dataTable, dataColumn);

            // This method requires a ReadsDataTable; the cast throws for any other table.
            var readsDataTable = (ReadsDataTable)dataTable;

            if (dataColumn.ColumnName == readsDataTable.ZoneIdColumn.ColumnName)
            {
                // Both columns are added, but each row fills at most one of them, depending on
                // what kind of entity it resolves to.
                var lotNameColumn = InsertColumn(dataTable, "LotName", typeof(string));
                var inventoryLocationColumn = InsertColumn(dataTable, "InventoryLocation", typeof(string));

                foreach (ReadsRow row in readsDataTable.Rows)
                {
                    var parentEntityId = row.IsPermitCategoryIdNull() ? Guid.Empty : row.PermitCategoryId;
                    // A set, non-empty zone id wins; otherwise the permit category id is the
                    // lookup key. For example, with an empty zone id and a permit category id X,
                    // entity X is fetched.
                    var validParentId = !row.IsZoneIdNull() && row.ZoneId != Guid.Empty ? row.ZoneId : parentEntityId;

                    // A row with neither id keeps null lot and location names.
                    if (validParentId == Guid.Empty)
                    {
                        continue;
                    }

                    var entity = Proxy.EntityManager.GetEntity<IBOEntity>(validParentId);

                    // A row whose entity is not found, or whose lot id is missing or empty, also
                    // keeps null names.
                    if (entity == null || row.IsLotIdNull() || row.LotId == Guid.Empty)
                    {
                        continue;
                    }

                    Guid lotId = row.LotId;

                    // Assign zone's polygon name to lot name column.
                    if (entity is ISupportPolygons entityWithPolygons)
                    {
                        var lotNames = entityWithPolygons
                            .Polygons.Where(p => p.UniqueId == lotId)
                            .Select(p => p.Name);
                        // FirstOrDefault yields null when no polygon matches the lot id, so the
                        // cell stays null.
                        row[lotNameColumn.Ordinal] = lotNames.FirstOrDefault();
                    }
                    // Assign custom name with custom lot name pattern.
                    else if(entity is IBOLprMlpiRule lprMlpi && lprMlpi.Locations?.Count > 0)
                    {
                        // When the lot id is not found, location is null and the cell reads as the
                        // rule name followed by " - " with nothing after it.
                        lprMlpi.Locations.TryGetLocation(lotId, out IMlpiLocation location);

                        row[inventoryLocationColumn.Ordinal] = $"{lprMlpi.Name} - {location?.GetName()}";
                    }
                }

            }
            else if (dataColumn.ColumnName == readsDataTable.PermitCategoryIdColumn.ColumnName)
            {
                var permitCategoryId = InsertColumn(dataTable, "PermitCategoryId", typeof(Guid));
                var permitCategoryName = InsertColumn(dataTable, "PermitCategoryName", typeof(string));

                foreach (ReadsRow row in readsDataTable.Rows)
                {
                    // Rows without a permit category id get no permit columns.
                    if (row.IsPermitCategoryIdNull())
                    {
                        continue;
                    }

                    Guid guid = row.PermitCategoryId;
                    IBOPermit itemFromCache = Proxy.EntityManager.GetEntity<IBOPermit>(guid);

                    if (itemFromCache != null)
                    {
                        // The id and name are written only when the permit is found in the cache.
                        row[permitCategoryId.Ordinal] = guid;
                        row[permitCategoryName.Ordinal] = itemFromCache.Name;

                        object ruleGuidValue = row["LprRuleGuid"];
                        // The permit's own guid fills the rule guid only when the read carries
                        // none.
                        if (ruleGuidValue == null || Convert.IsDBNull(ruleGuidValue) || ruleGuidValue.Equals(Guid.Empty))
                        {
                            row["LprRuleGuid"] = itemFromCache.EntityGuid;
                        }
                    }
                }
            }
            return changed;
        }

        /// <summary>
        /// Rename zone and permit category ID to their respective more user-friendly names
        /// </summary>
        /// <param name="dataTable">data table being renamed</param>
        /// <param name="dataColumn">data column being renamed</param>
        protected override void RenameColumn(DataTable dataTable, DataColumn dataColumn)
        {
            if (dataTable == null)
            {
                throw new ArgumentNullException("dataTable");
            }

            var readsDataTable = dataTable as ReadsDataTable;
            if (readsDataTable == null)
            {
                // Tables that are not reads tables keep the base captions.
                base.RenameColumn(dataTable, dataColumn);
                return;
            }

            AutoVuReportHelper.RenameColumn(readsDataTable, dataColumn);
        }
    }
}
