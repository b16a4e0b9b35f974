using Lantedor.Drawing;
using Images = Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Resources;
using Lantedor.Utils;
using Lantedor.Windows.Data.Application;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Lantedor.Synergis.Windows.Data.Application
{
    /// <summary>
    /// This class allows to parameter image to be displayed during initialization of the platform.
    /// </summary>
    public abstract class PlatformSplashScreenData : SplashScreenData
    {
        /// <summary>
        /// Gets the tooltip for the cancel button.
        /// </summary>
        public override String CancelButtonTooltip
        {
            get { return TLanguage.GetString(Tkey.SplashScreen_Cancel_ControlBox_Tooltip); }
        }

        /// <summary>
        /// By default, the logo is the one specific to the product type.
        /// </summary>
        public virtual ImageSource Logo
        {
            get { return ImageProvider.GetImageSource(Images.SplashScreenImage.GenLauncher); }
        }

        /// <summary>
        /// Gets the tooltip for the minimize button.
        /// </summary>
        public override String MinimizeButtonTooltip
        {
            get { return TLanguage.GetString(Tkey.SplashScreen_Minimize_ControlBox_Tooltip); }
        }

        /// <summary>
        /// By default, we create the Splash image using resources of the main assembly.
        /// </summary>
        public override ImageSource SplashScreenBackgroundImage
        {
            get { return GenerateSplashImage(); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected PlatformSplashScreenData()
        {
        }


        /// <summary>
        /// Helper method to convert base64 to BitmapImage
        /// </summary>
        private BitmapImage CreateImageFromBase64(string base64)
        {
            // Returns null for a null or empty string; a string that is not valid Base64 makes
            // Convert.FromBase64String throw, and that is not caught here.
            BitmapImage image = null;
            if (!string.IsNullOrEmpty(base64))
            {
                byte[] imageData = Convert.FromBase64String(base64);
                MemoryStream imageStream = new MemoryStream(imageData);

                image = new BitmapImage();
                image.BeginInit();
                image.StreamSource = imageStream;
                image.EndInit();
                // Freezing makes the bitmap read-only so it can be used from threads other than
                // the one that created it.
                image.Freeze(); // Optional for thread safety
            }
            return image;
        }


        /// <summary>
        /// Generate a loading image for showing in the splash screen.
        /// </summary>
        /// <returns>
        /// Return the generated image.
        /// </returns>
        protected ImageSource GenerateSplashImage()
        {
            return GenerateSplashImage(Logo);
        }

        /// <summary>
        /// Generate a loading image for showing in the splash screen.
        /// </summary>
        /// <param name="logo">Allow you to customize visually the splash screen with a logo.</param>
        /// <returns>
        /// Return the generated image.
        /// </returns>
        protected ImageSource GenerateSplashImage(ImageSource? logo)
        {
            // The icon and background are looked up in the entry assembly, not in this library, so
            // each application supplies its own splash resources.
            var assembly = Assembly.GetEntryAssembly()!;
            var assemblyName = assembly.GetName().Name!;

            ImageSource? icon = null;
            // Resource keys in the ".g" resource set are lower-case, so this path is compared
            // after ToLowerInvariant in ResourceExists.
            var iconPath = "Resources/Icon.png";
            if (ResourceExists(assembly, iconPath))
            {
                var bundledIconUri = $"pack://application:,,,/{assemblyName};Component/{iconPath}";
                icon = LoadImageSourceSafe(new Uri(bundledIconUri));
            }

            ImageSource? background = null;
            var backgroundPath = "Resources/Splash.png";
            if (ResourceExists(assembly, backgroundPath))
            {
                var bundledBackgroundUri = $"pack://application:,,,/{assemblyName};Component/{backgroundPath}";
                background = LoadImageSourceSafe(new Uri(bundledBackgroundUri));
            }

            // Used as the fill behind everything else, so the image is never transparent even with
            // no background picture.
            var backgroundColor = new SolidColorBrush(Color.FromRgb(27, 54, 93));
            backgroundColor.Freeze();

            return GenerateSplashImage(logo, icon, background, backgroundColor);
        }


        /// <summary>
        /// Lists the keys of the compiled WPF resources, which live in the "&lt;assembly
        /// name&gt;.g" resource set. The finally block runs once enumeration ends or the enumerator
        /// is disposed, releasing the resource manager's sets.
        /// </summary>
        private static IEnumerable<object> GetResourcePaths(Assembly assembly)
        {
            CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            string gResourceName = assembly.GetName().Name + ".g";

            var manager = new ResourceManager(gResourceName, assembly);
            try
            {
                ResourceSet resourceSet = manager.GetResourceSet(ci, createIfNotExists: true, tryParents: true);
                foreach (DictionaryEntry resource in resourceSet)
                {
                    yield return resource.Key;
                }
            }
            finally
            {
                manager.ReleaseAllResources();
            }
        }


        private static bool ResourceExists(Assembly assembly, string resourcePath)
        {
            // Enumerates every resource key on each call, so each lookup costs a full scan of the
            // resource set.
            return GetResourcePaths(assembly).Contains(resourcePath.ToLowerInvariant());
        }


        /// <summary>
        /// Generate a loading image for showing in the splash screen.
        /// </summary>
        /// <param name="logo">Allow you to customize visually the splash screen with a logo.</param>
        /// <param name="icon">Allow you to customize visually the splash screen with an icon.</param>
        /// <param name="background">Allow you to customize visually the splash screen with a background.</param>
        /// <param name="backgroundColor">Allow you to customize visually the splash screen with a background color.</param>
        /// <returns>
        /// Return the generated image.
        /// </returns>
        protected ImageSource GenerateSplashImage(ImageSource? logo, ImageSource? icon, ImageSource? background, SolidColorBrush? backgroundColor)
        {
            // The company logo is shrunk to fit within 600x50 but never enlarged.
            Size companyLogoMaxSize = new Size(600, 50);
            Size size = Size;

            Int32 width = (int)size.Width;
            Int32 height = (int)size.Height;

            // Check if branding data is available
            BitmapImage? brandedCompanyLogo = null;
            // Branding overrides the logo passed in: a ProductLogo replaces it, and a CompanyLogo
            // adds a second image in the lower-right corner.
            var branding = Branding.Current;
            if (branding != null)
            {
                if (!string.IsNullOrEmpty(branding.CompanyLogo))
                {
                    brandedCompanyLogo = CreateImageFromBase64(branding.CompanyLogo);
                }

                if (!string.IsNullOrEmpty(branding.ProductLogo))
                {
                    logo = CreateImageFromBase64(branding.ProductLogo);
                }
            }

            DrawingVisual drawingVisual = new DrawingVisual();
            // Drawing order sets the layering: colour, background picture, product logo, company
            // logo, then icon on top.
            var dc = drawingVisual.RenderOpen();

            // Background
            if (backgroundColor != null)
            {
                dc.DrawRectangle(backgroundColor, null, new Rect(size));
            }

            // Background picture
            if (background != null)
            {
                // The background picture is stretched to the full splash size whatever its own
                // aspect ratio.
                dc.DrawImage(background, new Rect(0, 0, width, height));
            }

            // Logo
            if (logo != null)
            {
                var logoRect = LogoLocation;
                var logoSize = ScaleIfNeeded(new Size(logo.Width, logo.Height), logoRect.Size);

                dc.DrawImage(logo, new Rect(logoRect.X, logoRect.Y, logoSize.Width, logoSize.Height));
            }

            // Company logo
            if (brandedCompanyLogo != null)
            {
                var logoSize = ScaleIfNeeded(new Size(brandedCompanyLogo.Width, brandedCompanyLogo.Height), companyLogoMaxSize);

                dc.DrawImage(
                    brandedCompanyLogo,
                    new Rect(
                        width - logoSize.Width - 36,
                        height - logoSize.Height - 36 - 90, // Keeps room for the version and legal string -90
                        logoSize.Width,
                        logoSize.Height
                    )
                );
            }

            // Icon
            if (icon != null)
            {
                // The icon width is fixed at 128 and its height follows the aspect ratio; a
                // 256x512 icon gives factor 2 and is drawn 128x256.
                var iconSize = 128;
                var factor = icon.Width / iconSize;
                var iconHeight = icon.Height / factor;
                var loc = IconLocation;
                dc.DrawImage(icon, new Rect(loc.X, loc.Y, iconSize, iconHeight));
            }

            dc.Close();

            Size showSize = new Size(width, height);
            // The DrawingVisual must be closed before rendering, or its content is not committed.
            WriteableBitmap viewableImage = Utilities.RenderWriteableBitmap(drawingVisual, showSize);
            viewableImage.Freeze();

            return viewableImage;
        }

        /// <summary>
        /// Sizes already within maxSize are returned unchanged; only larger ones are reduced,
        /// keeping the aspect ratio.
        /// </summary>
        private Size ScaleIfNeeded(Size size, Size maxSize)
        {
            var companyLogoSize = size;
            if (size.Height > maxSize.Height || size.Width > maxSize.Width)
            {
                companyLogoSize = DrawUtil.SizeRectWithConstantAspectRatio(size, maxSize!);
            }
            return companyLogoSize;
        }
    }
}
