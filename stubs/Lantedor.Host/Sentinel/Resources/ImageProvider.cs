// Stand-in for the host platform's image provider. The product's images are not in this tree: no image.
using System;
using System.Windows.Media;
using System.Drawing;
using Lantedor.Sentinel.Common.Enumerations.Images;

namespace Lantedor.Sentinel.Resources
{
    public static class ImageProvider
    {
        public static ImageSource GetImageSource(Images image) => null;

        public static ImageSource GetImageSource(SplashScreenImage image) => null;

        public static System.Windows.Media.Imaging.BitmapSource GetImageSource(SmallImage image) => null;

        public static System.Windows.Media.Imaging.BitmapSource GetImageSource(LargeImage image) => null;
        public static ImageSource GetImageSource(Lantedor.Epsilon.OEImageId image) => null;
        public static Image GetImage(SmallImage image) => null;
        public static ImageSource GetImageSource(Lantedor.AccessControl.Resources.Images.SmallImage image) => null;

        public static Image GetImage(MediumImage image) => null;

        public static Image GetImage(LargeImage image) => null;

        /// <summary>The pack URI of an image: the product's images are not in this tree, so none.</summary>
        public static string GetImageUriString(SmallImage image) => null;

        /// <summary>The image of any image id (small, medium or large): none here.</summary>
        public static ImageSource GetImageSource(Enum image) => null;

        /// <summary>The cursor drawn from an image: the product's images are not in this tree, so none (the default cursor).</summary>
        public static System.Windows.Input.Cursor GetCursor(SmallImage image) => null;

        /// <summary>The cursor drawn from an image with its hot spot: none here, as above.</summary>
        public static System.Windows.Input.Cursor GetCursor(SmallImage image, int hotSpotX, int hotSpotY) => null;

        /// <summary>The cursor drawn from an image id: none here, as above.</summary>
        public static System.Windows.Input.Cursor GetCursor(Images image) => null;

        /// <summary>The bytes of the image at that address when it is a file on this machine, else none.</summary>
        public static byte[] GetImageStream(string uri)
        {
            if (Uri.TryCreate(uri, UriKind.Absolute, out Uri address) && address.IsFile && System.IO.File.Exists(address.LocalPath))
                return System.IO.File.ReadAllBytes(address.LocalPath);
            return null;
        }

        /// <summary>The icon of files with that name's extension: the product's icons are not in this tree, so none.</summary>
        public static ImageSource GetFileExtensionIcon(string fileName) => null;

        /// <summary>The image an object names: itself when it is one, that of an image id, else none.</summary>
        public static ImageSource GetImageSource(object image) => image as ImageSource ?? (image is Enum id ? GetImageSource(id) : null);
    
        /// <summary>The cursor drawn from that image (none here: there is no cursor art).</summary>
        public static System.Windows.Input.Cursor GetCursor(Lantedor.Sentinel.Common.Enumerations.Images.CursorImage image) => null;
    
        /// <summary>A WPF image element showing that image (for menu icons).</summary>
        public static System.Windows.Controls.Image GetImageWPF(SmallImage image) => new System.Windows.Controls.Image { Source = GetImageSource(image) };
    }
}
