/*
 * Maps one group of report columns onto a single plate read: a column holding the plate read
 * object, plus LPR, context and optional tire or overview image columns. It copies image bytes
 * into or out of those columns. Subclasses decide how a row yields its PlateReadInfo, and the
 * row-based set and unload go through that call, so a row the subclass rejects is left untouched.
 * A null or empty image column name disables that slot.
 */
#region Using Directives

using System;
using System.Data;
using System.Linq;
using System.Windows.Media;

using Lantedor;
using Lantedor.LicensePlateManagement.Common.Images;
using Lantedor.LicensePlateManagement.Interfaces;
using Lantedor.Synergis.Common.Interfaces.AutoVu;

#endregion

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.ImageGroups
{
    /// <summary>
    /// Represents a mapping between the database field name and the correct image type.
    /// </summary>
    public abstract class LprImageFieldSet : ILprImageFieldSet
    {
        #region Public properties
        public string ContextImageColumn { get; }
        public string LprImageColumn { get; }
        public string PlateReadColumn { get; }
        public string TireOrOverviewColumn { get; }
        #endregion

        #region Constructors/destructor
        protected LprImageFieldSet(string plateReadColumn, string lprImageColumn, string contextImageColumn)
            : this(plateReadColumn, lprImageColumn, contextImageColumn, null)
        {
        }

        /// <summary>
        /// Only the tire or overview column may be null; the other three are guarded against null
        /// but may still be empty strings, which the image helpers treat as absent.
        /// </summary>
        protected LprImageFieldSet(string plateReadColumn, string lprImageColumn, string contextImageColumn, string tireOrOverviewColumn)
        {
            Guard.ArgumentNotNull(plateReadColumn, "plateReadColumn");
            Guard.ArgumentNotNull(lprImageColumn, "lprImageColumn");
            Guard.ArgumentNotNull(contextImageColumn, "contextImageColumn");
       
            PlateReadColumn = plateReadColumn;
            LprImageColumn = lprImageColumn;
            ContextImageColumn = contextImageColumn;
            TireOrOverviewColumn = tireOrOverviewColumn;
        }
        #endregion

        #region ILprImageFieldSet overrides
        public abstract PlateReadInfo GetPlateReadInfo(DataRow row);

        public LprImageDataKey GetImageKey(DataRow row)
        {
            return GetPlateReadInfo(row)?.ImageKey;
        }

        public PlateRead GetPlateRead(DataRow row)
        {
            Guard.ArgumentNotNull(row, "row");

            if (!row.Table.Columns.Contains(PlateReadColumn))
            {
                return null;
            }

            return row[PlateReadColumn] as PlateRead;
        }

        /// <summary>
        /// Matching ignores case, so a visible field named "lprimage" selects a set whose
        /// LprImageColumn is "LprImage". Blank names never match, and a null TireOrOverviewColumn
        /// simply fails its comparison.
        /// </summary>
        public bool IsColumnIncluded(string columnName)
        {
            return !string.IsNullOrWhiteSpace(columnName) &&
                (string.Equals(LprImageColumn, columnName, StringComparison.InvariantCultureIgnoreCase) ||
                 string.Equals(ContextImageColumn, columnName, StringComparison.InvariantCultureIgnoreCase) ||
                 string.Equals(TireOrOverviewColumn, columnName, StringComparison.InvariantCultureIgnoreCase));
        }

        public bool SetImages(DataRow row, LprImageData imageData)
        {
            Guard.ArgumentNotNull(row, "row");
            Guard.ArgumentNotNull(imageData, "imageData");

            var plateReadInfo = GetPlateReadInfo(row);
            // A row with no info for this set reports no change.
            if (plateReadInfo == null || !plateReadInfo.ImageKey.Equals(imageData.ImageKey))
            {
                return false;
            }

            // The key check above guarantees imageData belongs to this row's read, so its images
            // may be written into the row.
            var plateRead = plateReadInfo.PlateRead;

            // The non-short-circuiting | writes all three columns even after an earlier one
            // reports a change; the result is true if any column changed.
            return SetImageColumn(LprImageColumn, row, imageData.LprImage, img => plateRead.LprImage = img) |
                   SetImageColumn(ContextImageColumn, row, imageData.ContextImage, img => plateRead.ContextImage = img) |
                   SetImageColumn(TireOrOverviewColumn, row, imageData.OverviewOrTireImage, img => plateRead.OverviewOrTireImage = img);
        }

        /// <summary>
        /// This overload writes into a row conversion's converted values instead of the DataRow. It
        /// skips the image key comparison and returns true whenever the row holds a PlateRead, even
        /// if nothing was written.
        /// </summary>
        public bool SetImages(ReportResultBase.RowConversion rowConversion, LprImageData imageData)
        {
            var plateRead = GetPlateRead(rowConversion.Row);
            if (plateRead == null)
            {
                return false;
            }

            SetImageData(LprImageColumn, imageData.LprImage, rowConversion);
            SetImageData(ContextImageColumn, imageData.ContextImage, rowConversion);

            // An empty array replaces a declined tire or overview image, so the export cell is
            // overwritten instead of keeping its earlier converted value; SetImageData ignores
            // only null data.
            var imageToSet = ShouldSetTireOrOverviewImage(plateRead)
                ? imageData.OverviewOrTireImage
                : Array.Empty<byte>();
            SetImageData(TireOrOverviewColumn, imageToSet, rowConversion);

            return true;
        }

        public bool UnloadImages(DataRow row)
        {
            Guard.ArgumentNotNull(row, "row");

            var plateReadInfo = GetPlateReadInfo(row);
            if(plateReadInfo == null)
            {
                return false;
            }

            var plateRead = plateReadInfo.PlateRead;

            // As in SetImages, | makes every column get cleared; true means at least one column
            // held an image.
            return UnloadImageColumn(LprImageColumn, row, img => plateRead.LprImage = img) |
                   UnloadImageColumn(ContextImageColumn, row, img => plateRead.ContextImage = img) |
                   UnloadImageColumn(TireOrOverviewColumn, row, img => plateRead.OverviewOrTireImage = img);
        }

        /// <summary>
        /// Checks if we should manage the Tire or Overview image in <see cref="SetImages(ReportResultBase.RowConversion,LprImageData)"/>.
        /// </summary>
        /// <remarks>
        /// The Tire and Overview image are sent in the plate read which is in the hits, but not in the reads report.
        /// Hence, we don't want to include them in the reads report
        /// </remarks>
        protected virtual bool ShouldSetTireOrOverviewImage(PlateRead plateReadInfo)
        {
            // The base behaviour exports the tire or overview image for every read; subclasses may
            // filter it per read.
            return true;
        }
        #endregion

        private bool AreImagesEqual(string column, DataRow row, byte[] imageData)
        {
            return row[column] != DBNull.Value && imageData != null &&
                   ((byte[]) row[column]).SequenceEqual(imageData);
        }

        private bool SetImageColumn(string column, DataRow row, byte[] imageData, Action<ImageSource> plateReadAction)
        {
            // Returns false without touching the row when the slot is disabled, the table lacks
            // the column or the bytes already match, so callers see a change only on real writes.
            if (string.IsNullOrEmpty(column) || !row.Table.Columns.Contains(column) || AreImagesEqual(column, row, imageData))
            {
                return false;
            }

            row[column] = imageData;
            plateReadAction(ReportHelper.ExtractImage(imageData));
            return true;
        }

        private void SetImageData(string columnName, byte[] imageData, ReportResultBase.RowConversion rowConversion)
        {
            if(string.IsNullOrEmpty(columnName))
            {
                return;
            }

            var rowValueConversion = rowConversion[columnName];
            if(rowValueConversion != null && imageData != null)
            {
                rowValueConversion.ConvertedValue = imageData;
            }
        }

        private bool UnloadImageColumn(string column, DataRow row, Action<ImageSource> plateReadAction)
        {
            // Cells that are already empty report false, so unloading the same row twice yields
            // true only the first time.
            if (string.IsNullOrEmpty(column) || !row.Table.Columns.Contains(column) || row.IsNull(column))
            {
                return false;
            }

            row[column] = DBNull.Value;
            plateReadAction(ReportHelper.ExtractImage(null));
            return true;
        }
    }
}
