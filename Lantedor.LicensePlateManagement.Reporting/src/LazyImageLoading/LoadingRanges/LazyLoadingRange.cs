/*
 * Describes the window of report rows whose plate images should be loaded: the original rows plus
 * a padding margin on each side. The constructor computes the padded bounds once. After that, the
 * range reports which rows lie inside or outside it and which plate reads in it still lack images
 * and have not been queried. Plate read info comes from the image set manager and query state from
 * the request lookup, so the results track those objects and the report view.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using Lantedor;
using Lantedor.LicensePlateManagement.Interfaces;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.ImageGroups;

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.LoadingRanges
{
    public class LazyLoadingRange : ILazyLoadingRange
    {
        protected readonly ILprImageSetManager m_imageGroupManager;
        protected readonly ReportCollectionView m_reportView;
        protected readonly ILazyLoadRequestLookup m_requestLookup;

        // When the starting and ending value are within this portion of the total range, expand the range.
        // Lower value means that the range will be expanded only when a larger range is visible.
        private const double SafetyMargin = .2;

        public int AdjustedEndIndex { get; protected set; }
        public int AdjustedStartIndex { get; protected set; }
        public bool IsFullSizedReportImagesEnabled { get; protected set; }
        public int OriginalEndIndex { get; }
        public int OriginalStartIndex { get; }

        /// <summary>
        /// Recomputed on every read by walking all rows in the padded range, so it reflects the
        /// current image and query state.
        /// </summary>
        public bool RequiresQuery
        {
            get { return GetUnloadedPlateReadInfo().Any(); }
        }

        public LazyLoadingRange(ReportCollectionView reportView, ILprImageSetManager imageSetManager, ILazyLoadRequestLookup requestLookup,
            int originalStartIndex, int originalEndIndex, bool isFullSizedReportImagesEnabled)
        {
            Guard.ArgumentNotNull(reportView, "reportView");
            Guard.ArgumentNotNull(requestLookup, "requestLookup");
            Guard.ArgumentNotNull(imageSetManager, "imageSetManager");

            m_reportView = reportView;
            m_requestLookup = requestLookup;
            m_imageGroupManager = imageSetManager;

            OriginalStartIndex = originalStartIndex;
            OriginalEndIndex = originalEndIndex;
            IsFullSizedReportImagesEnabled = isFullSizedReportImagesEnabled;

            SetRange();
        }

        public ICollection<PlateReadInfo> GetPlateReadInfo()
        {
            return GetRowsInRange()
                .SelectMany((row) => m_imageGroupManager.ExtractPlateReadInfo(row))
                .ToList();
        }

        public ICollection<PlateReadInfo> GetUnloadedPlateReadInfo()
        {
            // Only reads that miss an image of the selected size and have not yet been requested
            // are returned, so the same read is not queried twice.
            return GetPlateReadInfo()
                .Where((info) => IsMissingImage(info) && !m_requestLookup.IsQueried(info.Id))
                .ToList();
        }

        public ICollection<DataRow> GetRowsInRange()
        {
            var rows = new List<DataRow>();
            // The end index is exclusive and also capped at the view count, so a view that shrank
            // after construction can't push GetItemAt out of range.
            for (int i = AdjustedStartIndex; i < Math.Min(AdjustedEndIndex, m_reportView.Count); i++)
            {
                rows.Add(((DataRowView)m_reportView.GetItemAt(i)).Row);
            }

            return rows;
        }

        public ICollection<DataRow> GetRowsOutsideRange()
        {
            Guard.ArgumentNotNegative(AdjustedEndIndex - AdjustedStartIndex, " AdjustedStartIndex - AdjustedEndIndex ");

            var rows = new List<DataRow>();
            var rangeBefore = GetOutsideRangeRowsBeforeTheActualRange();
            rows.AddRange(rangeBefore);

            var rangeAfter = GetOutsideRangeRowsAfterTheActualRange();
            rows.AddRange(rangeAfter);

            return rows;
        }

        public override string ToString()
        {
            var range = new StringBuilder();
            range.AppendLine(string.Format("Current range: {0} to {1}", OriginalStartIndex, OriginalEndIndex));
            range.AppendLine(string.Format("Padded range: {0} to {1}", AdjustedStartIndex, AdjustedEndIndex));
            range.AppendLine(RequiresQuery ? "Range Missing Data" : "Range Loaded");
            return range.ToString();
        }

        protected virtual void SetRange()
        {
            // The margin is 20% of the original span, rounded half up: a range of 10 to 30 gives
            // (20 × 0.2) + 0.5 = 4.5, truncated to 4, for a padded range of 6 to 34 before
            // clamping.
            var safetyMargin = (int) (((OriginalEndIndex - OriginalStartIndex) * SafetyMargin) + .5);

            // Clamping keeps the start at zero or above and the end no further than the row count;
            // with 100 rows, 0 to 5 pads to 0 to 6.
            AdjustedStartIndex = Math.Max((OriginalStartIndex - safetyMargin), 0);
            AdjustedEndIndex = Math.Min((OriginalEndIndex + safetyMargin), m_reportView.Count);
        }

        private ICollection<DataRow> GetOutsideRangeRowsBeforeTheActualRange()
        {
            var rows = new List<DataRow>();
            // Rows 0 up to AdjustedStartIndex - 1 lie before the range; capping at the count
            // handles a start past the end of the view.
            var numberOfRows = Math.Min(AdjustedStartIndex, m_reportView.Count);
            for (int i = 0; i < numberOfRows; i++)
            {
                rows.Add(((DataRowView)m_reportView.GetItemAt(i)).Row);
            }

            return rows;
        }

        private ICollection<DataRow> GetOutsideRangeRowsAfterTheActualRange()
        {
            var rows = new List<DataRow>();
            // Rows from AdjustedEndIndex to the last row lie after the range, so the rows before,
            // inside and after together cover the whole view when the bounds are in order.
            var dataRowIndex = Math.Min(AdjustedEndIndex, m_reportView.Count);
            for (int i = dataRowIndex; i < m_reportView.Count; i++)
            {
                rows.Add(((DataRowView)m_reportView.GetItemAt(i)).Row);
            }

            return rows;
        }

        private bool IsMissingImage(PlateReadInfo info)
        {
            // Thumbnails and full-size images are tracked separately, and a read counts as missing
            // when either its context or its plate image of the selected size is null.
            return IsFullSizedReportImagesEnabled
                ? info.PlateRead.ContextImageFull == null || info.PlateRead.LprImageFull == null
                : info.PlateRead.ContextImage == null || info.PlateRead.LprImage == null;
        }
    }
}
