using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.Taskbar
{
    /// <summary>
    /// Provides conversion from UIElement Dock positioning to Margin
    /// </summary>
    /// <remarks>
    /// This converter provides the unique "Initial" button offset for the home tab regardless of dock position, note that because the px calculations do NOT take into account
    /// the designed visual slider offset the calculations for many of the values are not exactly clean mathematically.  If the items slider artwork changes, these numbers
    /// need to change...
    /// </remarks>
    public sealed class DockToHomeButtonMarginConverter : IValueConverter
    {
        /// <summary>
        /// Provides the forward conversion from Dock to Margin
        /// </summary>
        /// <param name="value">Value must be a Dock, however in this case the creation of the Margin provided does not take this into consideration.</param>
        /// <param name="typeTarget">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>Returns a thickness item, in cases where the item is Left or Right, the converter fails and returns a 0,0,0,0 thickness.</returns>
        public object Convert( object value, Type typeTarget, object parameter, CultureInfo culture )
        {
            // Left and Right, like a non-Dock value, fall through to the zero margin. Only Top and
            // Bottom get the negative offsets.
            if ( value is Dock )
            {
                Dock dock = ( Dock )value;
                // Negative top and bottom margins let the home button reach 10 px past its slot at
                // each edge. It keeps its measured height but overlaps what lies above and below.
                if ( dock == Dock.Top )
                    return new Thickness( 0, -10, 0, -10 );

                // Bottom uses 8 rather than 10 because these offsets are tuned to the slider
                // artwork, as the class remarks say.
                if ( dock == Dock.Bottom )
                    return new Thickness( 0, -8, 0, -8 );
            }
            return new Thickness();
        }

        /// <summary>
        /// Provides backward conversion from Margin to Dock, not supported by this converter.
        /// </summary>
        /// <param name="value">Not used.</param>
        /// <param name="typeTarget">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>No conversion exists, therefore it will always throw an <see cref="NotSupportedException"/>.</returns>
        /// <exception cref="NotSupportedException">Conversion from a Margin to a dock is not supported.</exception>
        /// <remarks>Throws a <see cref="NotSupportedException"/> as a result of a non-existent conversion.</remarks>
        public object ConvertBack( object value, Type typeTarget, object parameter, CultureInfo culture )
        {
            throw new NotSupportedException( "ConvertBack not supported" );
        }
    }
}
