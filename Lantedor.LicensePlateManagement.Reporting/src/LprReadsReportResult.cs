using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Lantedor.Synergis.Common.Interfaces.AutoVu;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Windows.Data.Fields;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Platform.Interfaces.Reporting;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using IEntityLocation = Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IEntityLocation;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.Factories;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// Report result for LPR reads list.
    /// </summary>
    public class LprReadsReportResult : AutoVuSupportImagesReportResult
    {
        #region constructor

        /// <summary>
        /// Creates a new instance of the <see cref="LprReadsReportResult"/> class.
        /// </summary>
        public LprReadsReportResult()
            : base(new NullLprImageLoaderFactory(), new FieldCollection())
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="LprReadsReportResult"/> class.
        /// </summary>
        /// <param name="imageLoaderFactory">The image loader factory.</param>
        /// <param name="reportFields">The report fields.</param>
        public LprReadsReportResult(ILprImageLoaderFactory imageLoaderFactory, IFieldCollection reportFields)
            : base(imageLoaderFactory, reportFields)
        {
            // Registers the "PlateRead1" group with its plate, context and tire image columns. The
            // same set goes to the image loader and to the export manager, so both work from the
            // same columns.
            ImageLoader.RegisterImageSet("PlateRead1", "LprPlateImage", "LprContextImage", "LprTireImage");
            m_imageExportManager.RegisterImageSet("PlateRead1", "LprPlateImage", "LprContextImage", "LprTireImage");
        }

        #endregion constructor

        #region Dispose

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Event handlers are unhooked only on explicit disposal. The finalizer path must not
            // touch other managed objects.
            if (disposing)
            {
                ImageLoader.DataIsMergingChanged -= OnIsMergingChanged;
            }

            // Base disposal runs last, after this class has released its own handler.
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region IReportResult

        /// <summary>
        /// Merges DataTable into current data set.
        /// </summary>
        /// <param name="dt">The result rows (can be null). View <see cref="E:OnViewRefreshed"/> for when the <paramref name="dt"/> is null.</param>
        /// <returns><b>True</b> if the merge performed any actual changes; otherwise <b>False</b>.</returns>
        public override bool MergeResult([AllowNull]DataTable dt)
        {
            if (dt != null)
            {
                // Only a typed reads table has the image and thumbnail column pairs. Any other
                // table skips synchronization but still reaches the base merge.
                var reads = dt as AutoVuDataSet.ReadsDataTable;
                if (reads != null)
                {
                    // Synchronize LPR, context and overview images with their thumbnails
                    AutoVuReportHelper.SynchronizeImagesRows(dt, reads.LprImageColumn, reads.LprThumbnailImageColumn);
                    AutoVuReportHelper.SynchronizeImagesRows(dt, reads.ContextImageColumn, reads.ContextThumbnailImageColumn);
                    AutoVuReportHelper.SynchronizeImagesRows(dt, reads.OverviewOrTireImageColumn, reads.OverviewOrTireThumbnailImageColumn);
                }

                AutoVuReportHelper.AppendCustomColumns(reads);
            }

            // A null table is also passed to the base, which handles the refresh case.
            return base.MergeResult(dt);
        }

        #endregion IReportResult

        #region ReportResultRecord

        /// <summary>
        /// Merges the rows from the specified datatable.
        /// </summary>
        /// <param name="dt">The datatable.</param>
        protected override void MergeRows(DataTable dt)
        {
            try
            {
                // The flag covers only the Data.Merge call. The finally clears it and rebuilds the
                // view even when the merge throws, so the flag never stays set.
                m_isMergingRows = true;
                Data.Merge(dt);
            }
            finally
            {
                m_isMergingRows = false;
                InvalidateDataView();
            }
        }

        /// <summary>
        /// 	Merges all columns associated to the specified datacolumn. That functionality allows more columns to be entered in the report without having to modify server side SQL
        /// 	queries. The server side query only fetch P.Id (eg. Zone Id) and then the client-side fetches the remaining columns (eg. Zones.Name) using the local cache entity manager.
        /// </summary>
        /// <param name="dataTable">The data table.</param>
        /// <param name="dataColumn">The column.</param>
        protected override bool MergeAssociatedColumns(DataTable dataTable, DataColumn dataColumn)
        {
            bool result = base.MergeAssociatedColumns(dataTable, dataColumn);
            // The |= operator does not short-circuit, so the address merge always runs. The result
            // is true if either merge changed something.
            result |= AutoVuReportHelper.MergeLprAddress(Proxy, dataTable, dataColumn);

            // This override expects a ReadsDataTable. Any other table type throws
            // InvalidCastException here.
            var reads = (AutoVuDataSet.ReadsDataTable)dataTable;
            if (dataColumn.ColumnName == reads.ZoneIdColumn.ColumnName)
            {
                // Both columns are added whenever the zone id column is merged. Rows without a
                // zone, or with an unknown zone, leave them empty.
                var lotNameColumn = InsertColumn(dataTable, "LotName", typeof(string));
                var inventoryLocationColumn = InsertColumn(dataTable, "InventoryLocation", typeof(string));
                foreach (AutoVuDataSet.ReadsRow row in dataTable.Rows)
                {
                    if (!row.IsZoneIdNull())
                    {
                        var zoneId = row.ZoneId;
                        var boEntity = Proxy.EntityManager.GetEntity<IBOEntity>(zoneId);
                        if (boEntity != null)
                        {
                            //  - if this is a polygon owner, find the name from its own polygon list
                            var zoneOwner = boEntity as ISupportPolygons;

                            // - otherwise, if this is an MLPI rule, find the name from its location list
                            if (!row.IsLotIdNull())
                            {
                                var lotId = row.LotId;
                                // For a polygon owner, the lot id is matched against the polygon
                                // UniqueId. Only the first matching name is kept.
                                if (zoneOwner != null)
                                {
                                    var containerNames = zoneOwner.Polygons
                                        .Where(p => p.UniqueId == lotId)
                                        .Select(p => p.Name);

                                    row[lotNameColumn.Ordinal] = containerNames.FirstOrDefault();
                                }
                                else if (boEntity is IBOLprMlpiRule mlpiRule && mlpiRule.Locations?.Count > 0)
                                {
                                    // The TryGetLocation result is not checked. When no location
                                    // matches, the cell reads "RuleName - " with an empty suffix.
                                    mlpiRule.Locations.TryGetLocation(lotId, out var location);
                                    row[inventoryLocationColumn.Ordinal] = $"{((IBOEntity)mlpiRule).Name} - {(location?.GetName() ?? string.Empty)}";
                                }
                            }
                        }
                    }
                }
            }
            else if (dataColumn.ColumnName == reads.PermitCategoryIdColumn.ColumnName)
            {
                // The category id is copied only when the permit resolves. An unknown id leaves
                // both new columns empty.
                var categoryIdColumn = InsertColumn(dataTable, "PermitCategoryId", typeof(Guid));
                var permitCategoryNameColumn = InsertColumn(dataTable, "PermitCategoryName", typeof(string));

                foreach (AutoVuDataSet.ReadsRow row in dataTable.Rows)
                {
                    if (!row.IsPermitCategoryIdNull())
                    {
                        var permitCategoryId = row.PermitCategoryId;
                        var permit = Proxy.EntityManager.GetEntity<IBOPermit>(permitCategoryId);

                        if (permit != null)
                        {
                            row[categoryIdColumn.Ordinal] = permitCategoryId;
                            row[permitCategoryNameColumn.Ordinal] = ((IBOEntity)permit).Name;
                        }
                    }
                }
            }

            // Only the base merge and the address merge feed the result. The columns filled above
            // do not affect it.
            return result;
        }

        /// <summary>
        /// Renames the column with a better name than the SQL column name by default.
        /// </summary>
        /// <param name="dataTable">The data table.</param>
        /// <param name="dataColumn">The data column.</param>
        protected override void RenameColumn(DataTable dataTable, DataColumn dataColumn)
        {
            // A null table throws before any type check.
            if (dataTable == null)
            {
                throw new ArgumentNullException(nameof(dataTable));
            }

            // Tables that are not reads tables keep the base naming.
            var readsdt = dataTable as AutoVuDataSet.ReadsDataTable;
            if (readsdt == null)
            {
                base.RenameColumn(dataTable, dataColumn);
                return;
            }

            AutoVuReportHelper.RenameColumn(readsdt, dataColumn);
        }

        #endregion ReportResultRecord
    }
}
