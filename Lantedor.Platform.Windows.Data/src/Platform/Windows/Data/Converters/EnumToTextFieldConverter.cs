using Lantedor.Platform.Common.Core.Converters;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Synergis.Windows.Data.Fields;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml.Serialization;
using System.Data;

namespace Lantedor.Platform.Windows.Data.Converters
{
    /// <summary>
    /// Convert enum to string.
    /// </summary>
    public class EnumToTextFieldConverter : FieldConverter
    {
        /// <summary>
        /// Value show "None" string when the value convert is none
        /// </summary>
        public bool ShowNone { set; get; }

        /// <summary>
        /// Constructor
        /// </summary>
        public EnumToTextFieldConverter()
        {
            // By default, "None" is shown for a None value.
            ShowNone = true;
        }
        /// <summary>
        /// Converts a string to a value of an enumeration type.
        /// An enumeration type that specifies the type to which to convert enumeration str.
        /// </summary>
        public override object Convert(object value, Type typeTarget, object parameter, CultureInfo culture)
        {
            try
            {
                // The enum type must come in as the converter parameter. ConvertForPrinting passes
                // the type of the value itself.
                Type enumType = parameter as Type;
                if (enumType != null && enumType.IsEnum)
                {
                    // A null value or a name that does not parse throws, and the empty catch turns
                    // that into null.
                    Enum enumValue = (Enum)Enum.Parse(enumType, value.ToString());
                    return EnumToTextConverter.ConvertEnumToText(enumValue, ShowNone);
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Convert back.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Conversion back is not supported.</exception>
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Override this function if your converter doesn't have the same behaviour when displayed in an editor and when printed.
        /// </summary>
        public override object ConvertForPrinting(object value, DataRow row, FieldConversionSettings settings)
        {
            return Convert(value, typeof(string), value != null ? value.GetType() : null, CultureInfo.CurrentCulture);
        }
    }
}
