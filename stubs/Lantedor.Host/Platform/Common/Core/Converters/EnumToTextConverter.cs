// Stand-in for the host platform's converter of an enum member to its text: the text of the id its EnumerationAttribute names, else the member's name.
using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Common.Core.Converters
{
    public class EnumToTextConverter : IValueConverter
    {
        public static string ConvertEnumToText(Enum value)
        {
            return ConvertEnumToText(value, true);
        }
    
        /// <summary>The member's text; empty for a None member when None is not to be shown.</summary>
        public static string ConvertEnumToText(Enum value, bool showNone)
        {
            if (value == null)
                return string.Empty;
            if (!showNone && value.ToString() == "None")
                return string.Empty;
            var attribute = value.GetEnumerationAttribute();
            return attribute != null ? TLanguage.GetString(attribute.ResourceId) : value.ToString();
        }
    
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertEnumToText(value as Enum);
        }
    
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
