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

        public static ImageSource GetImageSource(SmallImage image) => null;

        public static ImageSource GetImageSource(LargeImage image) => null;
        public static Image GetImage(SmallImage image) => null;
        public static ImageSource GetImageSource(Lantedor.AccessControl.Resources.Images.SmallImage image) => null;

        public static Image GetImage(MediumImage image) => null;

        public static Image GetImage(LargeImage image) => null;

        /// <summary>The pack URI of an image: the product's images are not in this tree, so none.</summary>
        public static string GetImageUriString(SmallImage image) => null;

        /// <summary>The image of any image id (small, medium or large): none here.</summary>
        public static ImageSource GetImageSource(Enum image) => null;
    }
}
