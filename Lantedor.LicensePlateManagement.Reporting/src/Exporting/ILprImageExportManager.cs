using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Synergis.Reporting.AutoVu.Exporting
{
    /// <summary>Puts the plate images into the rows of a report being exported or printed.</summary>
    public interface ILprImageExportManager : IDisposable
    {
        void RegisterImageSet(string plateReadField, string lprImageField, string contextImageField);

        void RegisterImageSet(string plateReadField, string lprImageField, string contextImageField, string tireOrOverviewImageField);

        /// <summary>Fetches the images of the rows' plate reads and sets them in the converted rows.</summary>
        Task SetImagesAsync(ICollection<ReportResultBase.RowConversion> rows, bool queryHighRes);
    }
}
