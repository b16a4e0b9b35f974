using Lantedor.Windows.Data.Converters;
using System;
using System.Globalization;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Data.Certificates
{
    /// <summary>
    /// This class is used to convert CertificateItem data to a color used for Full Principal Name.
    /// </summary>
    public sealed class CertificateValidFromColorConverter : OneWayValueConverter
    {
        /// <summary>
        /// Converts the value.
        /// </summary>
        public override Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            CertificateItem certItem = value as CertificateItem;
            if (certItem != null)
            {
                DateTime validFrom = certItem.StartTime.ToUniversalTime();
                // Shown red until the certificate's start time is reached.
                if (validFrom > DateTime.UtcNow)
                {
                    return Brushes.Red;
                }
            }
            return Brushes.White;
        }
    }

    /// <summary>
    /// This class is used to convert CertificateItem data to a color used for Full Principal Name.
    /// </summary>
    public sealed class CertificateValidToColorConverter : OneWayValueConverter
    {
        /// <summary>
        /// Converts the value.
        /// </summary>
        public override Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            CertificateItem certItem = value as CertificateItem;
            if (certItem != null)
            {
                DateTime validTo = certItem.ExpirationTime.ToUniversalTime();
                // Red once expired. Yellow when it expires in under 7 days, for example 6 days 23
                // hours from now.
                if (validTo < DateTime.UtcNow)
                {
                    return Brushes.Red;
                }
                if ((validTo - DateTime.UtcNow) < TimeSpan.FromDays(7))
                {
                    return Brushes.Yellow;
                }
            }
            return Brushes.White;
        }
    }
}
