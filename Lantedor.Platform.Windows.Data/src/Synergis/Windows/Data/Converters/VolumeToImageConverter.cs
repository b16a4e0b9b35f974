namespace Lantedor.Synergis.Windows.Data.Converters;

using Lantedor.Sentinel.Resources;
using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Sentinel.Common.Enumerations;
using Images = Lantedor.Sentinel.Common.Enumerations.Images;

/// <summary>
/// Represents the volume to image converter.
/// </summary>
public class VolumeToImageConverter : IValueConverter
{
    /// <summary>
    /// Converts the value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="targetType">Type of the target.</param>
    /// <param name="parameter">The parameter.</param>
    /// <param name="culture">The culture.</param>
    /// <returns>The value or the DependencyProperty.UnsetValue</returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The cast throws unless the value is a boxed uint, so the binding must supply exactly
        // that type.
        var volumeLevel = (uint)value;
        // Calls ToString on the parameter, so a null parameter throws; only the text "True"
        // selects the optional icon set.
        if (parameter.ToString() == "True")
        {
            // Thresholds: 0 muted, 1–33 low, 34–66 medium, above 66 high; the ranges cover every
            // uint.
            if (volumeLevel == 0)
                return ImageProvider.GetImageUriString(Images.SmallImage.VolumeMutedOptional);
            if (volumeLevel > 0 && volumeLevel <= 33)
                return ImageProvider.GetImageUriString(Images.SmallImage.VolumeLowOptional);
            if (volumeLevel > 33 && volumeLevel <= 66)
                return ImageProvider.GetImageUriString(Images.SmallImage.VolumeMediumOptional);
            if (volumeLevel > 66)
                return ImageProvider.GetImageUriString(Images.SmallImage.VolumeHighOptional);
        }
        else
        {
            if (volumeLevel == 0)
                return ImageProvider.GetImageUriString(Images.SmallImage.VolumeMuted);
            if (volumeLevel > 0 && volumeLevel <= 33)
                return ImageProvider.GetImageUriString(Images.SmallImage.VolumeLow);
            if (volumeLevel > 33 && volumeLevel <= 66)
                return ImageProvider.GetImageUriString(Images.SmallImage.VolumeMedium);
            if (volumeLevel > 66)
                return ImageProvider.GetImageUriString(Images.SmallImage.VolumeHigh);
        }
        return null;
    }

    /// <summary>
    /// Converts the Back.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="targetType">Type of the target.</param>
    /// <param name="parameter">The parameter.</param>
    /// <param name="culture">The culture.</param>
    /// <returns>The Back value</returns>
    /// <exception cref="NotSupportedException">Not implemented</exception>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
