// Stand-in for the host platform's splash screen layout (Lantedor.Windows.Data.Application): where the splash screen
// draws each part, with the toolkit's default layout.
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Lantedor.Windows.Data.Application
{
    public abstract class SplashScreenData
    {
        public virtual string CancelButtonTooltip => string.Empty;

        public virtual string MinimizeButtonTooltip => string.Empty;

        public virtual ImageSource SplashScreenBackgroundImage => null;

        public virtual Size Size => new Size(600, 400);

        public virtual Point BuildLocation => new Point(0, 0);

        public virtual Point CopyrightLocation => new Point(0, 0);

        public virtual Point IconLocation => new Point(0, 0);

        public virtual Point LoadingLocation => new Point(0, 0);

        public virtual Rect LogoLocation => new Rect(0, 0, 0, 0);

        public virtual FontFamily ProductNameFontFamily => new FontFamily("Segoe UI");

        public virtual double ProductNameFontSize => 12;

        public virtual Point ProductNameLocation => new Point(0, 0);

        public virtual Brush PrimaryColor => Brushes.White;

        public virtual Brush SecondaryColor => Brushes.Gray;

        public virtual Visibility ShowProductVersion => Visibility.Visible;

        /// <summary>The image at that address, or null when it can't be loaded.</summary>
        protected static ImageSource LoadImageSourceSafe(Uri uri)
        {
            try
            {
                var image = new BitmapImage(uri);
                image.Freeze();
                return image;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
