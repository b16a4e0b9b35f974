using System;
using System.Windows;
using System.Windows.Media;
using Lantedor.Synergis.Windows.Data.Application;

namespace Lantedor.Platform.Windows.Data
{
    /// <summary>
    /// Base layout for the cloud edition's splash screen; every coordinate is in the 800 x 600
    /// space that Size declares, so moving one element may need the others moved too.
    /// </summary>
    public abstract class SaasSplashScreenData : PlatformSplashScreenData
    {
        /// <summary>
        /// Gets the dimension of the splashscreen (width, height).
        /// </summary>
        public override Size Size => new Size(width: 800, height: 600);

        /// <summary>
        /// Gets the location of the build number on the splash screen.
        /// </summary>
        public override Point BuildLocation => new Point(x: 48, y: 462);

        /// <summary>
        /// Gets the location of the copy right message location on the splash screen.
        /// </summary>
        public override Point CopyrightLocation => new Point(x: 48, y: 490);

        /// <summary>
        /// Gets the location of the client icon on the splash screen.
        /// </summary>
        public override Point IconLocation => new Point(x: 48, y: 260);

        /// <summary>
        /// Gets the location of the "Loading..." text on the splash screen.
        /// </summary>
        public override Point LoadingLocation => new Point(x: 48, y: 428);

        /// <summary>
        /// Gets the logo.
        /// </summary>
        public override ImageSource Logo => Sentinel.Resources.ImageProvider.GetImageSource(Sentinel.Common.Enumerations.Images.SplashScreenImage.GenLauncher);

        /// <summary>
        /// Gets the logo location.
        /// </summary>
        public override Rect LogoLocation => new Rect(x: 48, y: 48, width: 196, height: 39);

        /// <summary>
        /// Gets the font family used to display the product name.
        /// </summary>
        public override FontFamily ProductNameFontFamily { get; }

        /// <summary>
        /// Gets the font size used to display the product name.
        /// </summary>
        public override double ProductNameFontSize => 48;

        /// <summary>
        /// Gets the product name location.
        /// </summary>
        public override Point ProductNameLocation => new Point(x: 180, y: 274);

        /// <summary>
        /// Gets the primary color brush used for texts on the splash screen.
        /// </summary>
        public override Brush PrimaryColor { get; }

        /// <summary>
        /// Gets the secondary color brush used for texts on the splash screen.
        /// </summary>
        public override Brush SecondaryColor { get; }

        /// <summary>
        /// Gets whether the version should be displayed
        /// </summary>
        public override Visibility ShowProductVersion => Visibility.Collapsed;

        /// <summary>
        /// Default constructor
        /// </summary>
        protected SaasSplashScreenData()
        {
            // Near-white brush used for the main splash texts; it is frozen right after creation
            // so it can be shared across threads and never changes.
            PrimaryColor = new SolidColorBrush(Color.FromArgb(a: 255, r: 0xF4, g: 0xF5, b: 0xF6));
            PrimaryColor.Freeze();

            // Grey brush for secondary texts, frozen for the same reason as the primary brush.
            SecondaryColor = new SolidColorBrush(Color.FromArgb(a: 255, r: 0xA8, g: 0xA9, b: 0xAA));
            SecondaryColor.Freeze();

            // Pack URI into the theme assembly; the font name after the '#'-less URI must match
            // the family name inside the font file, or WPF falls back to a default face.
            ProductNameFontFamily = new FontFamily(new Uri("pack://application:,,,/Lantedor.Themes;component/Fonts/CircularPro-Bold.otf"), "Circular Pro Bold");
        }
    }
}
