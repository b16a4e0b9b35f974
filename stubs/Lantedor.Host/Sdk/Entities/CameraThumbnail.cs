// Stand-in for the SDK Camera's Thumbnail (its live image, a WPF bitmap). Kept apart from Camera as an
// extension property, so that Camera itself needs no WPF assembly where there is none (Mono).
// The directory holds no images, so a camera has no thumbnail (null).
using System.Windows.Media.Imaging;

namespace Lantedor.Sdk.Entities
{
    public static class CameraThumbnail
    {
        extension(Camera camera)
        {
            public BitmapSource Thumbnail => null;
        }
    }
}
