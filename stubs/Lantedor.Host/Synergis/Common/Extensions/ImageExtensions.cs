// Stand-in for the host's image conversions.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace Lantedor.Synergis.Common.Extensions
{
    public static class ImageExtensions
    {
        /// <summary>The image as a frozen WPF bitmap (through PNG).</summary>
        public static BitmapSource ToBitmapSource(this Image image)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = stream;
                bitmap.EndInit();
                bitmap.Freeze();
                return bitmap;
            }
        }
    }
}
