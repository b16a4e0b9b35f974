using System.Windows;
using System.Windows.Data;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Extracts a <see cref="Distance"/> and converts it to a string.
    /// </summary>
    [ValueConversion( typeof( Distance ), typeof( string ) )]
    public sealed class DistanceConverter : OneWayValueConverter
    {
        /// <summary>
        /// Gets or sets a value indicating whether to use the abbreviation or the full name for the unit.
        /// </summary>
        public bool UseAbbreviation { get; set; } = true;


        /// <inheritdoc/>
        public override object Convert( object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // Non-Distance input returns UnsetValue so that the binding falls back instead of
            // showing text.
            if( value is Distance distance )
            {
                return Convert( distance, UseAbbreviation );
            }
            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Converts a distance to a string.
        /// </summary>
        /// <param name="value">A value.</param>
        /// <param name="useAbbreviation">True to use the abbreviation of the unit name.</param>
        /// <returns>The 'distance + unit' string representation.</returns>
        public static string Convert( Distance value, bool useAbbreviation )
        {
            string unitName = DistanceUnitConverter.Convert( value.Units, useAbbreviation );
            // The value is formatted with the current culture's default format, so 2.5 metres with
            // abbreviation gives "2.5" followed by the localized abbreviation.
            return string.Format( "{0} {1}", value.Value, unitName );
        }
    }
}
