/*
 * Builds the usage text shown for a certificate row. For a non-negative ConnectionCount the text
 * is "usage / limit": CurrentUsage 3 and ConnectionCount 10 give "3 / 10". A negative count is
 * replaced by a localized string, and any other input yields an empty string.
 */
using Lantedor.Sentinel.Resources;
using System.Globalization;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// Converts a certificate usage to its actual usage count.
    /// </summary>
    /// <seealso cref="System.Windows.Data.IValueConverter" />
    [ValueConversion(typeof(LicenseCertificatesPresenter.SdkCertificateUsageInfo), typeof(string))]
    public class CertificateUsageToUsageCountConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            string usageStr = "";

            if (value is LicenseCertificatesPresenter.SdkCertificateUsageInfo usageInfo)
            {
                if (usageInfo.Certificate.ConnectionCount >= 0)
                {
                    // Concatenation turns the limit into text; the culture argument is not used.
                    usageStr += usageInfo.Certificate.ConnectionCount;
                    // A negative CurrentUsage leaves only the limit, so the result is just "10".
                    if (usageInfo.CurrentUsage >= 0)
                    {
                        usageStr = usageInfo.CurrentUsage + " / " + usageStr;
                    }
                }
                else
                {
                    // A negative limit is shown as this localized text instead of a number, and
                    // the usage is not shown at all.
                    usageStr = TLanguage.GetString(1411);
                }
            }

            return usageStr;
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
            // Only one-way bindings are supported; converting back throws.
            throw new System.NotImplementedException();
        }
    }
}
