namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media.Imaging;
    using Lantedor.Sentinel.Common.Enumerations;
    using Lantedor.Sentinel.Resources;
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;

    /// <summary>
    /// Convert a bool property to a ImageSource depending on the value of the bool.
    /// </summary>
    public class IsPartialToImageSourceConverter : IValueConverter
    {
        #region Methods

        /// <summary>
        /// Convert the IsPartial property to an ImageSource
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="targetType">Target type</param>
        /// <param name="parameter">Parameter</param>
        /// <param name="culture">Culture</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // false gives the plain image and true gives the partly-checked image. A value that is
            // not bool throws.
            if (!(bool)value)
            {
                return new BitmapImage(new Uri(ImageProvider.GetImageUriString(Images.SmallImage._385)));
            }

            return new BitmapImage(new Uri(ImageProvider.GetImageUriString(Images.SmallImage._489)));
        }

        /// <summary>
        /// Not used
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="targetType">Target type</param>
        /// <param name="parameter">Parameter</param>
        /// <param name="culture">Culture</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; binding back to IsPartialyChecked is not supported.
            throw new NotSupportedException();
        }

        #endregion
    }
}
