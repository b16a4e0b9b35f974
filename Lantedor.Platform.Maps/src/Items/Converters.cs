using Lantedor.Synergis.Common.Enumerations;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Lantedor.Windows.Data;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Resources;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Platform.Maps.Items
{
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    /// <summary>
    /// Returns the image of an alarm according to its state
    /// </summary>
    internal sealed class AlarmStateToImageConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// Returns the custom image, or the alarm image matching the state
        /// </summary>
        /// <param name="values">Container Item</param>
        /// <param name="targetType">Target Type</param>
        /// <param name="parameter">Parameter</param>
        /// <param name="culture">Culture</param>
        /// <returns>Target value</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // values[0] is the custom icon and values[1] the alarm state. A bitmap custom icon
            // always wins over the state.
            if (values.Length == 2)
            {
                if (values[0] is BitmapSource)
                {
                    return values[0];
                }
                else if (values[1] is AlarmState)
                {
                    // Only Active, Reentered and ActiveAck use the active image. Any other state,
                    // a wrong value count or a non-state value gives the inactive image.
                    switch ((AlarmState)values[1])
                    {
                        case AlarmState.Active:
                        case AlarmState.Reentered:
                        case AlarmState.ActiveAck:
                            return ImageProvider.GetImageSource(Images.LargeImage.AlarmActive_RedOnWhite);
                    }
                }
            }
            return ImageProvider.GetImageSource(Images.LargeImage.AlarmInactive_TransparentBackground);
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="value">Container Item</param>
        /// <param name="targetTypes">Target type</param>
        /// <param name="parameter">Converter parameter</param>
        /// <param name="culture">Culture</param>
        /// <returns>Source</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; writing back is not supported.
            throw new NotSupportedException();
        }

        #endregion
    }

    internal sealed class AlarmStateToVisibilityConverter : OneWayValueConverter
    {
        #region OneWayValueConverter Overrides

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// Returns the visibility of the control
        /// </returns>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only Active is visible. Reentered, ActiveAck and non-state values are collapsed,
            // unlike the image converter.
            if (value is AlarmState)
            {
                if ((AlarmState)value == AlarmState.Active)
                {
                    return Visibility.Visible;
                }
            }
            return Visibility.Collapsed;
        }


        #endregion
    }
}
