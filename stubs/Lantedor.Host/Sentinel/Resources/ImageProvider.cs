// Stand-in for the host platform's image provider. The product's images are not in this tree: no image.
using System;
using System.Windows.Media;

namespace Lantedor.Sentinel.Resources
{
    public static class ImageProvider
    {
        public static ImageSource GetImageSource(Images image) => null;
    }
}
