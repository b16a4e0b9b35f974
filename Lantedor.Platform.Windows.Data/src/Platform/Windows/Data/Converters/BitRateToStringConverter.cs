using System;
using System.Data;
using System.Globalization;
using Lantedor.Network;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Utils;

namespace Lantedor.Platform.Windows.Data.Converters
{
    /// <summary>
    /// Converter that prints the byte value in human readable format.
    /// </summary>
    public class BitRateToStringConverter : FieldConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BitRateToStringConverter"/> class.
        /// </summary>
        public BitRateToStringConverter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BitRateToStringConverter"/> class.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="isInputInBytes">Is input data in bytes.</param>
        public BitRateToStringConverter(string fieldName, bool isInputInBytes = false) : base(fieldName)
        {
            ConvertFromByteToBit = isInputInBytes;
        }

        /// <summary>
        /// Indicates that the value is in byte unit but we want to convert to bit.
        /// </summary>
        public bool ConvertFromByteToBit { get; set; }

        ///<inheritdoc/>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A row view is unwrapped to its field only when the column exists; otherwise the view
            // itself is formatted and falls through to the unknown-value text.
            if (value is DataRowView valueRow && valueRow.Row.Table.Columns.Contains(FieldName))
            {
                value = valueRow.Row[FieldName];
            }

            return ConvertRowValue(value);
        }

        /// <summary>
        /// Converts the value for printing.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="row">The row.</param>
        /// <param name="settings">The settings.</param>
        public override object ConvertForPrinting(object value, DataRow row, Lantedor.Synergis.Windows.Data.Fields.FieldConversionSettings settings)
        {
            return row.Table.Columns.Contains(FieldName) ? ConvertRowValue(row[FieldName]) : null;
        }

        /// <summary>
        /// Convert row value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private object ConvertRowValue(object value)
        {
            // Numbers are treated as bits per second unless ConvertFromByteToBit is set, in which
            // case they are read as bytes per second and converted first.
            if (value.IsNumeric())
            {
                if (ConvertFromByteToBit)
                {
                    // Converting to ulong throws on negative values and rounds fractional ones.
                    ulong byteToBit = System.Convert.ToUInt64(value);
                    return TLanguage.FormatBitRate(BitRate.FromBytesPerSecond(byteToBit).BitsPerSecond);
                }
                else
                {
                    double bitPerSec = System.Convert.ToDouble(value);
                    return TLanguage.FormatBitRate(bitPerSec);
                }
            }
            else if (value is BitRate rate)
            {
                return TLanguage.FormatBitRate(rate.BitsPerSecond);
            }
            else if (value is String)
            {
                return value;
            }
            else
            {
                // Null and any other type are shown as a fixed localized string.
                return TLanguage.GetString(1716);
            }
        }
    }
}
