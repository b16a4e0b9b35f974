using System.Collections.Generic;
using System.Data;
using Lantedor.LicensePlateManagement.Interfaces;

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.LoadingRanges
{
    /// <summary>
    /// The rows of a report view whose images are to be loaded: the rows asked for, widened to the
    /// adjusted range; the rows outside it have their images unloaded.
    /// </summary>
    public interface ILazyLoadingRange
    {
        int AdjustedEndIndex { get; }
        int AdjustedStartIndex { get; }
        bool IsFullSizedReportImagesEnabled { get; }
        int OriginalEndIndex { get; }
        int OriginalStartIndex { get; }

        /// <summary>Whether a read in the range lacks its images and is not asked for yet.</summary>
        bool RequiresQuery { get; }

        ICollection<PlateReadInfo> GetPlateReadInfo();

        ICollection<PlateReadInfo> GetUnloadedPlateReadInfo();

        ICollection<DataRow> GetRowsInRange();

        ICollection<DataRow> GetRowsOutsideRange();
    }
}
