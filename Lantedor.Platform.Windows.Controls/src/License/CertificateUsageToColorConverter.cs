/*
 * Picks the foreground brush for a certificate usage row in a WPF binding. It starts from the
 * normal label foreground, so any value that is not an SdkCertificateUsageInfo keeps that default.
 * A non-negative ConnectionCount acts as a limit: usage at or above it gives the warning brush,
 * and usage below it gives the success brush. A negative count gives the success brush whatever
 * the usage. Each application resource lookup falls back to a fixed brush when the key is missing
 * or does not hold a Brush.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// Converts Certificate usage information into a color.
    /// </summary>
    /// <seealso cref="System.Windows.Data.IValueConverter" />
    [ValueConversion(typeof(LicenseCertificatesPresenter.SdkCertificateUsageInfo), typeof(Brush))]
    public class CertificateUsageToColorConverter : IValueConverter
    {
        /// <summary>
        /// Converts Certification information into a certain color.
        /// </summary>
        /// <param name="value">Certification information</param>
        /// <param name="targetType">Unused</param>
        /// <param name="parameter">Unused</param>
        /// <param name="culture">Unused</param>
        /// <returns>Brush for binding</returns>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // The Label is created only to read the foreground that the LabelNormal style gives
            // it; FindResource throws if that style cannot be found.
            var updateColor = new Label();
            updateColor.Style = (Style)updateColor.FindResource("LabelNormal");
            Brush usageColor = updateColor.Foreground;

            if (value is LicenseCertificatesPresenter.SdkCertificateUsageInfo usageInfo)
            {
                if (usageInfo.Certificate.ConnectionCount >= 0)
                {
                    // Reaching the limit already counts as a warning: 5 used of 5 allowed gives
                    // the warning brush, while 4 of 5 gives success.
                    if (usageInfo.CurrentUsage >= usageInfo.Certificate.ConnectionCount)
                    {
                        usageColor = Application.Current.TryFindResource("WarningBrush") as Brush ?? Brushes.Yellow;
                    }
                    else
                    {
                        usageColor = Application.Current.TryFindResource("SuccessBrush") as Brush ?? Brushes.LimeGreen;
                    }
                }
                else
                {
                    // A negative ConnectionCount means CurrentUsage is never compared, so the row
                    // is always shown in the success color.
                    usageColor = Application.Current.TryFindResource("SuccessBrush") as Brush ?? Brushes.LimeGreen;
                }
            }

            return usageColor;
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="value">Unused</param>
        /// <param name="targetType">Unused</param>
        /// <param name="parameter">Unused</param>
        /// <param name="culture">Unused</param>
        /// <returns>Nothing</returns>
        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is one-way only, so a two-way binding through it would throw here.
            throw new System.NotImplementedException();
        }
    }
}
