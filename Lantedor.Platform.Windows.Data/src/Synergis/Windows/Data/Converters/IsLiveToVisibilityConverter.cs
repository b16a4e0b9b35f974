namespace Lantedor.Synergis.Windows.Data.Converters
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Data;
    using Lantedor.Sentinel.Common.Config.Enumerations;

    /// <summary>
    /// Converts playback mode to live source video pane visibility.
    /// </summary>
    [Obfuscation(Exclude = true)]
    [ValueConversion(typeof(VideoMode), typeof(Visibility))]
    public sealed class IsLiveToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The VideoMode enum value to convert.</param>
        /// <param name="typeTarget">Ignored.</param>
        /// <param name="parameter">Ignored.</param>
        /// <param name="culture">Ignored.</param>
        /// <returns>The Visibility Value.</returns>
        public object Convert(object value, Type typeTarget, object parameter, CultureInfo culture)
        {
            // Only VideoMode.Live shows the pane. Every other mode, null, or a value of another
            // type collapses it, so it takes no layout space.
            if (value is VideoMode)
            {
                VideoMode videoMode = (VideoMode)value;
                if (videoMode == VideoMode.Live)
                {
                    return Visibility.Visible;
                }
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// Converts a value back.
        /// </summary>
        /// <param name="value">Ignored</param>
        /// <param name="typeTarget">Ignored</param>
        /// <param name="parameter">Ignored</param>
        /// <param name="culture">Ignored</param>
        /// <returns>Nothing.</returns>
        public object ConvertBack(object value, Type typeTarget, object parameter, CultureInfo culture)
        {
            // Use in one-way bindings only.
            throw new NotSupportedException("ConvertBack not supported");
        }
    }
}
