/*
 * Widens the base loading range past its end, so that images for rows just beyond the requested
 * window come back in the same query. Only the end index moves, and only when the base range
 * decided that a query is needed.
 */
using System;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.ImageGroups;

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.LoadingRanges
{
    /// <summary>
    ///     Represents a sub-section of a result <see cref="ReportCollectionView" />.
    /// </summary>
    public class PaddedLazyLoadingRange : LazyLoadingRange
    {
        /// <summary>
        ///     Padding returned by any given range item.
        /// </summary>
        private const int MinimumPadding = 20;

        #region Constructors

        /// <inheritdoc />
        public PaddedLazyLoadingRange(ReportCollectionView reportView, ILprImageSetManager imageSetManager,
            ILazyLoadRequestLookup requestLookup, int originalStartIndex, int originalEndIndex,
            bool isFullSizedReportImagesEnabled)
            : base(reportView, imageSetManager, requestLookup, originalStartIndex, originalEndIndex,
                isFullSizedReportImagesEnabled)
        {
        }

        #endregion

        #region Methods

        protected override void SetRange()
        {
            base.SetRange();

            if (RequiresQuery)
            {
                // Example: an adjusted range of 100 to 110 gives offset max(10, 20) = 20, so the
                // end becomes 130, capped at the view's row count; a wider range of 100 to 160
                // adds 60 instead.
                var offset = Math.Max(AdjustedEndIndex - AdjustedStartIndex, MinimumPadding);
                AdjustedEndIndex = Math.Min(AdjustedEndIndex + offset, m_reportView.Count);
            }
        }

        #endregion
    }
}
