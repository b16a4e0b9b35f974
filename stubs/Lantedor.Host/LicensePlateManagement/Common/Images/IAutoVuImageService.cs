// Stand-in for the host's Lantedor.LicensePlateManagement.Common.Images.IAutoVuImageService (the workspace service that fetches plate-read images).
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.LicensePlateManagement.Interfaces;

namespace Lantedor.LicensePlateManagement.Common.Images
{
    public interface IAutoVuImageService
    {
        /// <summary>The images of the plate reads, thumbnails or full size.</summary>
        Task<ICollection<LprImageData>> GetImagesAsync(ICollection<PlateReadInfo> plateReads, bool fullSize);
    }
}
