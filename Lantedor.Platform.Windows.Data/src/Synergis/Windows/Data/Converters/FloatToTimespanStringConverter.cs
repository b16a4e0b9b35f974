/*
 * Formats a number of seconds as a days:hours:minutes:seconds string, clamped to a displayable
 * range. Convert and ConvertForPrinting both go through ConvertFloat, so screen and print output
 * are identical.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Windows.Data.Fields;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Converts a float to a timespan formatted string.
    /// </summary>
    [ValueConversion( typeof( DataRowView ), typeof( string ) )]
    public class FloatToTimespanStringConverter : FieldConverter
    {
        /// <summary>
        /// Values below one second display as 0:00:00:00.
        /// </summary>
        private readonly Double MinimumDisplayable = 1d;
        /// <summary>
        /// Ten days is 864000 seconds. Values at or above it are clamped to 863999, which shows as
        /// 9:23:59:59.
        /// </summary>
        private readonly Double MaximumDisplayable = TimeSpan.FromDays( 10 ).TotalSeconds;

        /// <inheritdoc/>
        public FloatToTimespanStringConverter( IWorkspace workspace, String fieldName )
            : base( workspace, fieldName )
        {
        }

        /// <inheritdoc/>
        public FloatToTimespanStringConverter( String fieldName )
            : base( fieldName )
        {
        }

        /// <inheritdoc/>
        public override Object Convert( Object value, Type typeTarget, Object parameter, CultureInfo culture )
        {
            return ConvertFloat( value );
        }

        /// <inheritdoc/>
        public override Object ConvertForPrinting( Object value, DataRow row, FieldConversionSettings settings )
        {
            return ConvertFloat( value );
        }

        /// <summary>
        /// Only the fractional part is dropped by the format. For example, 3725.5 becomes 1h 2m
        /// 5.5s and prints as 0:01:02:05.
        /// </summary>
        private String ConvertFloat( Object value )
        {
            // Only a boxed Single is formatted. A double, a decimal, DBNull or null all show as
            // 0:00:00:00.
            if( value is Single )
            {
                Single time = ( Single )value;
                if( time < MinimumDisplayable )
                    return String.Format( @"{0:d\:hh\:mm\:ss}", TimeSpan.Zero );
                else if( time >= MaximumDisplayable )
                    return String.Format( @"{0:d\:hh\:mm\:ss}", TimeSpan.FromSeconds( MaximumDisplayable - 1 ) );
                else
                    return String.Format( @"{0:d\:hh\:mm\:ss}", TimeSpan.FromSeconds( time ) );
            }
            else
            {
                return String.Format( @"{0:d\:hh\:mm\:ss}", TimeSpan.Zero );
            }

        }
    }
}
