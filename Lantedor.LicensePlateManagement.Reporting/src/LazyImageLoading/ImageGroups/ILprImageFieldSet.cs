using System.Data;
using Lantedor.LicensePlateManagement.Common.Images;
using Lantedor.LicensePlateManagement.Interfaces;
using Lantedor.Synergis.Common.Interfaces.AutoVu;

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.ImageGroups
{
    /// <summary>
    /// The columns of one plate read and its images in a report row: finds the plate read of a row
    /// and puts its images in (or takes them out of) the row.
    /// </summary>
    public interface ILprImageFieldSet
    {
        string ContextImageColumn { get; }
        string LprImageColumn { get; }
        string PlateReadColumn { get; }
        string TireOrOverviewColumn { get; }

        /// <summary>The plate read of the row and its image key, or null when the row has none.</summary>
        PlateReadInfo GetPlateReadInfo(DataRow row);

        LprImageDataKey GetImageKey(DataRow row);

        PlateRead GetPlateRead(DataRow row);

        /// <summary>Whether the column is one of this set's image columns.</summary>
        bool IsColumnIncluded(string columnName);

        /// <summary>Puts the images in the row; true when a cell changed.</summary>
        bool SetImages(DataRow row, LprImageData imageData);

        /// <summary>Puts the images in a row being converted for printing or export.</summary>
        bool SetImages(ReportResultBase.RowConversion rowConversion, LprImageData imageData);

        /// <summary>Empties the row's image cells; true when a cell changed.</summary>
        bool UnloadImages(DataRow row);
    }
}
