/*
 * Produces the upper-cased localized label for a FieldRangeType. Each range kind is mapped to a
 * resource number, and that number is looked up through TLanguage.
 */
using System;
using System.Text;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Platform.Windows.Data.Converters
{
    /// <summary>
    /// Convert FieldRangeType to string.
    /// </summary>
    public class FieldRangeTypeToStringConverter : OneWayValueConverter
    {
        /// <summary>
        /// Convert.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Fallback resource, used when the value is not a FieldRangeType or is a member with
            // no case below.
            int resourceNumber = 105;
            if (value is FieldRangeType)
            {
                // Each case only picks a resource number; the single lookup happens after the
                // switch.
                switch ((FieldRangeType) value)
                {
                    case FieldRangeType.Today:
                        resourceNumber = 947; // TODAY
                        break;
                    case FieldRangeType.Yesterday:
                        resourceNumber = 15866; // YESTERDAY
                        break;
                    case FieldRangeType.Week:
                        resourceNumber = 948; // WEEK
                        break;
                    case FieldRangeType.Month:
                        resourceNumber = 949; // MONTH
                        break;
                    case FieldRangeType.Quarter:
                        resourceNumber = 950; // QUATER
                        break;
                    case FieldRangeType.Year:
                        resourceNumber = 951; // YEAR
                        break;
                    case FieldRangeType.Custom:
                        resourceNumber = 15867; // SHOW CUSTERM RANGE
                        break;
                    case FieldRangeType.Relative:
                        resourceNumber = 17244; // RELATIVE RANGE
                        break;
                    case FieldRangeType.Newest:
                        resourceNumber = 15946; // NEWEST
                        break;
                    case FieldRangeType.Custom_Relative:
                        resourceNumber = 15868; // CUSTOM RELATIVE
                        break;
                }
            }            
            // ToUpper uses the current culture, so the casing follows the UI culture's rules; for
            // example, Week looks up resource 948 and returns that text upper-cased.
            return TLanguage.GetString(resourceNumber).ToUpper();            
        }
    }
}
