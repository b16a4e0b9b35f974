using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// Converts a set of license values (<see cref="LicenseOption"/> by default) into a formatted color.
    /// </summary>
    public sealed class LicenseOptionsColorConverter : IMultiValueConverter
    {
        /// <summary>
        /// Number of days before expiry at which a supported option turns to the warning colour.
        /// </summary>
        private const int AboutToExpire = 7;

        /// <summary>
        /// Converts a set of license values (<see cref="LicenseOption"/> by default) into a configured color.
        /// </summary>
        /// <param name="values">Target licensing options</param>
        /// <param name="targetType">Unused</param>
        /// <param name="parameter">Unused</param>
        /// <param name="culture">Unused</param>
        /// <returns>Target color for binding, null otherwise</returns>
        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            Brush brush = null;

            // Only the first bound value is read; any other type leaves the brush null.
            if (values[0] is LicenseOption option)
            {
                if (!option.IsSupported)
                {
                    // An unsupported option is grey unless it has a maximum other than -1 and
                    // usage exceeds it, which shows red; a null maximum or -1 never counts as
                    // exceeded.
                    if (option.MaximumCount == null || option.CurrentUsageCount <= option.MaximumCount || option.MaximumCount == -1)
                    {
                        brush = Application.Current.TryFindResource("LabelSecondaryBrush") as Brush ?? Brushes.Gray;
                    }
                    else
                    {
                        brush = Application.Current.TryFindResource("ErrorBrush") as Brush ?? Brushes.Red;
                    }
                }
                else
                {
                    // Checks run in order, so expiry outranks a reached limit or near expiry, and
                    // both outrank an exceeded count.
                    if (option.ExpirationDate < DateTime.UtcNow)
                    {
                        brush = Application.Current.TryFindResource("ErrorBrush") as Brush ?? Brushes.Red;
                    }
                    else if (option.LicenseLimitReached || option.ExpirationDate < DateTime.UtcNow.AddDays(AboutToExpire))
                    {
                        brush = Application.Current.TryFindResource("WarningBrush") as Brush ?? Brushes.Yellow;
                    }
                    else if (option.CurrentUsageCount > option.MaximumCount && option.MaximumCount != -1)
                    {
                        brush = Application.Current.TryFindResource("ErrorBrush") as Brush ?? Brushes.Red;
                    }
                    else
                    {
                        brush = Application.Current.TryFindResource("SuccessBrush") as Brush ?? Brushes.LimeGreen;
                    }
                }
            }

            return brush;
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="value">Unused</param>
        /// <param name="targetTypes">Unused</param>
        /// <param name="parameter">Unused</param>
        /// <param name="culture">Unused</param>
        /// <returns>Nothing</returns>
        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
