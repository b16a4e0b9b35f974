// Stand-in for the host platform's reader of a map background document (PDF, CAD, image) that renders it to a picture (Lantedor.Platform.Interfaces.Maps.IMapBackgroundProvider).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapBackgroundProvider : IDisposable
    {
        /// <summary>Whether the document can be rendered at a finer detail for each zoom level.</summary>
        bool SupportsZoomLevel { get; }

        Task LoadFileAsync(string filePath);

        Task<BitmapSource> GenerateImageAsync(DocumentPage page, int dpi, int backgroundColor, List<string> layers, int zoomLevel);
    }
}
