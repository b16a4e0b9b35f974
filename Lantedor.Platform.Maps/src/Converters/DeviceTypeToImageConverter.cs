/*
 * Turns a device type and a state color, passed as a multi-binding values array, into a tinted
 * icon image. Three static bitmaps are loaded once and shared by every instance. Convert checks
 * the array and prefers a bitmap given as the third value; otherwise it maps the device type to
 * one of the three bitmaps, then passes the chosen image with the color to the inherited GetImage.
 */
using System;
using System.Windows.Media;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using System.Globalization;
using System.Windows.Media.Imaging;

namespace Lantedor.Platform.Maps.Converters
{
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    /// <summary>
    /// Returns the image for a given DeviceType, colored with the given state color.
    /// 
    /// If a third value holds an image, that image is used instead.
    /// </summary>
    internal sealed class DeviceTypeToImageConverter : IconStateColorConverter
    {
        #region Static fields

        static readonly BitmapSource InputPinImage, OutputPinImage, CameraImage;

        #endregion

        #region Static constructor

        /// <summary>
        /// Runs once before first use; the two pack URIs resolve only while the
        /// Lantedor.Platform.Maps assembly is loadable.
        /// </summary>
        static DeviceTypeToImageConverter()
        {
            InputPinImage  = ImageProvider.GetImageSource(Images.SmallImage.InputPin);
            OutputPinImage = new BitmapImage(new Uri("pack://application:,,,/Lantedor.Platform.Maps;Component/Resources/OutputPin.png"));
            CameraImage    = new BitmapImage(new Uri("pack://application:,,,/Lantedor.Platform.Maps;Component/Resources/UnitSharp.png"));
        }

        #endregion

        #region Public methods

        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Values must be ordered device type, color, then an optional bitmap; any other shape
            // or type yields UnsetValue, which WPF treats as no value from the converter.
            if (values.Length >= 2 && values[0] is DeviceType && values[1] is Color)
            {
                Color color = (Color)values[1];

                // The override applies only to exactly three values, and a third value that is
                // null or not a BitmapSource falls through to the device type image.
                if (values.Length == 3)
                {
                    BitmapSource bitmapSource = values[2] as BitmapSource;

                    if (bitmapSource != null)
                    {
                        return GetImage(bitmapSource, color);
                    }
                }

                DeviceType type = (DeviceType)values[0];

                BitmapSource image = GetImageFromDeviceType(type);

                return GetImage(image, color);
            }

            return System.Windows.DependencyProperty.UnsetValue;
        }

        #endregion

        #region Private methods

        private BitmapSource GetImageFromDeviceType(DeviceType type)
        {
            switch (type)
            {
                case DeviceType.DigitalInput:
                case DeviceType.Input:
                case DeviceType.InputFunction:
                    return InputPinImage;
                case DeviceType.Camera:
                    return CameraImage;
                case DeviceType.OutputFunction:
                case DeviceType.Output:
                case DeviceType.DigitalOutput:
                    return OutputPinImage;
                // Unlisted device types still get an icon: they share the input pin image.
                default:
                    return InputPinImage;
            }
        }

        #endregion
    }
}
