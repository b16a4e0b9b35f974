// Stand-in for the host platform's Lantedor.Epsilon.Common.Interfaces.Reporting.ILazyImageLoader (loads a report's images for the rows on screen).
using System;
using System.Threading.Tasks;

namespace Lantedor.Epsilon.Common.Interfaces.Reporting
{
    public interface ILazyImageLoader : IDisposable
    {
        /// <summary>Raised with true while loaded images are merged into the rows, false after.</summary>
        event EventHandler<bool> DataIsMergingChanged;

        void ClearPendingLoads();

        /// <summary>Loads the images of the rows from startIndex to endIndex of the view.</summary>
        Task LoadRangeAsync(int startIndex, int endIndex);

        void RegisterImageSet(string plateReadField, string lprImageField, string contextImageField);

        void RegisterImageSet(string plateReadField, string lprImageField, string contextImageField, string tireOrOverviewImageField);

        Task ReloadCurrentRangeAsync();
    }
}
