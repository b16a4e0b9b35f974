// Stand-in for the host's resource provider helpers that turn an image id into the image shown.
using System.Windows.Media;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Resources.Provider.Source
{
    public static class ImageExtensions
    {
        /// <summary>The image of that id (see ImageProvider).</summary>
        public static ImageSource GetImageSource(this SmallImage image) => ImageProvider.GetImageSource(image);
    }
}
