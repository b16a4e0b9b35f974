/*
 * Turns an ApplicationType value into an image by delegating to a shared EnumToImageConverter. On
 * a SaaS installation it first swaps two application types for their SaaS counterparts; input that
 * is not an ApplicationType yields null.
 */
using Lantedor.Common.Controls.Converters;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Windows.Data.Converters;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Lantedor.Platform.Windows.Data.Converters
{
    /// <summary>
    /// Converts the ApplicationType to an image.
    /// </summary>
    [ValueConversion(typeof(ApplicationType), typeof(BitmapImage), ParameterType = typeof(string))]
    public sealed class ApplicationTypeToImageConverter : OneWayValueConverter
    {
        /// <summary>
        /// Read once when the type is first used, so any later change to the installation kind is
        /// not seen.
        /// </summary>
        private static bool s_isSaaS = Define.Product.IsSaasInstallation;

        private static readonly EnumToImageConverter s_enumConverter = new EnumToImageConverter();

        /// <summary>
        /// Convert.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ApplicationType)
            {
                ApplicationType type = (ApplicationType)value;

                // For example, on SaaS, SLC is looked up as SaaSClassic and Ufa as Plan_G; every
                // other type passes through unchanged.
                if (s_isSaaS)
                {
                    if (type == ApplicationType.SLC)
                    {
                        type = ApplicationType.SaaSClassic;
                    }
                    else if (type == ApplicationType.Ufa)
                    {
                        type = ApplicationType.Plan_G;
                    }
                }
                return s_enumConverter.Convert(type, targetType, parameter, culture);
            }
            return null;
        }
    }
}
