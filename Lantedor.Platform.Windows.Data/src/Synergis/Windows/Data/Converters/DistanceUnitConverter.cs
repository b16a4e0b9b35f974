using System.Windows;
using System.Windows.Data;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Extracts a <see cref="DistanceUnit"/> and converts it to a string.
    /// </summary>
    [ValueConversion( typeof( DistanceUnit ), typeof( string ) )]
    public sealed class DistanceUnitConverter : OneWayValueConverter
    {
        /// <summary>
        /// Gets or sets a value indicating whether to use the abbreviation or the full name for the unit.
        /// </summary>
        public bool UseAbbreviation { get; set; } = true;


        /// <inheritdoc/>
        public override object Convert( object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // Non-DistanceUnit input returns UnsetValue so that the binding's fallback applies.
            if( value is DistanceUnit distanceUnit )
            {
                return Convert( distanceUnit, UseAbbreviation );
            }
            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Converts a distance unit to a string.
        /// </summary>
        /// <param name="value">A value.</param>
        /// <param name="useAbbreviation">True to use the abbreviation of the unit name.</param>
        /// <returns>The unit name.</returns>
        public static string Convert( DistanceUnit value, bool useAbbreviation )
        {
            // Each unit maps to a pair of localized resources: the abbreviation and the full name.
            switch( value )
            {
                case DistanceUnit.Feet:
                    return useAbbreviation ? TLanguage.GetString( 12362 ) : TLanguage.GetString( 12284 );
                case DistanceUnit.EuropeanFoot:
                    return useAbbreviation ? TLanguage.GetString( 12361 ) : TLanguage.GetString( 7994 );
                case DistanceUnit.Meters:
                    return useAbbreviation ? TLanguage.GetString( 12365 ) : TLanguage.GetString( 12283 );
                case DistanceUnit.Pixels:
                    return useAbbreviation ? TLanguage.GetString( 3491 ) : TLanguage.GetString( 12287 );
                case DistanceUnit.Yard:
                    return useAbbreviation ? TLanguage.GetString( 12363 ) : TLanguage.GetString( 12285 );
                case DistanceUnit.Millimeter:
                    return useAbbreviation ? TLanguage.GetString( 12364 ) : TLanguage.GetString( 12286 );
                case DistanceUnit.Inch:
                    return useAbbreviation ? TLanguage.GetString( 15956 ) : TLanguage.GetString( 15957 );
                // An unit that is not listed shows "?" rather than throwing, so a newly added unit
                // still displays.
                default:
                    return "?";
            }
        }
    }
}
