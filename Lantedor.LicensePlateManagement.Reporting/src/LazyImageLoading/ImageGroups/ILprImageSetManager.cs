using System.Collections.Generic;
using System.Data;
using Lantedor.LicensePlateManagement.Common.Images;
using Lantedor.LicensePlateManagement.Interfaces;

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.ImageGroups
{
    /// <summary>
    /// The image field sets of a report: which plate reads its visible rows show, and loading or
    /// unloading their images.
    /// </summary>
    public interface ILprImageSetManager
    {
        /// <summary>Whether one of the report's visible fields is an image column.</summary>
        bool HasVisibleFields { get; }

        IReadOnlyCollection<ILprImageFieldSet> ImageFieldSets { get; }

        IReadOnlyCollection<ILprImageFieldSet> VisibleImageFieldSets { get; }

        /// <summary>The plate reads of the row whose images are shown.</summary>
        ICollection<PlateReadInfo> ExtractPlateReadInfo(DataRow row);

        void RegisterImageSet(string plateReadField, string lprImageField, string contextImageField);

        void RegisterImageSet(string plateReadField, string lprImageField, string contextImageField, string tireOrOverviewImageField);

        bool SetImages(ICollection<DataRow> dataRows, ICollection<LprImageData> imageData);

        bool UnloadImages(ICollection<DataRow> dataRowsOutsideOfRange);
    }
}
