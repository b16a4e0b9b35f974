/*
 * Turns an open flag and a state color into a tinted door image for a multi-binding. The two door
 * bitmaps come from settable properties, and a bitmap passed as the third value takes precedence
 * over both.
 */
using System;
using System.Windows.Media;
using System.Globalization;
using System.Windows.Media.Imaging;

namespace Lantedor.Platform.Maps.Converters
{
    /// <summary>
    /// Returns the opened or closed door image, colored with the given state color.
    /// 
    /// If a third value holds an image, that image is used instead.
    /// </summary>
    internal sealed class DoorStateToImageConverter : IconStateColorConverter
    {
        #region Public properties

        public BitmapSource DoorClosedImage { get; set; }

        public BitmapSource DoorOpenedImage { get; set; }

        #endregion

        #region Public methods

        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length >= 2 && values[0] is bool && values[1] is Color)
            {
                bool isOpen = (bool)values[0];
                Color color = (Color)values[1];
                BitmapSource imageSource;

                // The type check sits in the same condition, so a third value that is not a
                // BitmapSource falls back to the door images.
                if (values.Length == 3 && values[2] is BitmapSource)
                {
                    imageSource = values[2] as BitmapSource;
                }
                else
                {
                    imageSource = DoorClosedImage;

                    if (isOpen)
                    {
                        imageSource = DoorOpenedImage;
                    }
                }

                // If the chosen door image property was never set, the result is UnsetValue rather
                // than an empty image.
                if (imageSource != null)
                {
                    return GetImage(imageSource, color);
                }
            }

            return System.Windows.DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
