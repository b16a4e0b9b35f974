/*
 * Shows a WPF imaging Rotation value as its angle in degrees.
 */
using System.Windows.Media.Imaging;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Extracts the type of rotation to a string corresponding to the angle in degree.
    /// </summary>
    public sealed class RotationToNameConverter : OneWayValueConverter
    {
        /// <inheritdoc/>
        public override object Convert( object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // A non-Rotation value, or a Rotation outside the four named members, falls through to
            // 0°.
            if( value is Rotation )
            {
                switch( ( Rotation )value )
                {
                    case Rotation.Rotate0:
                        return "0°";
                    case Rotation.Rotate180:
                        return "180°";
                    case Rotation.Rotate90:
                        return "90°";
                    case Rotation.Rotate270:
                        return "270°";
                }
            }
            return "0°";
        }
    }
}
