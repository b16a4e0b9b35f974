using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.Taskbar
{
    /// <summary>
    /// Provides conversion from UIElement Dock Position to HomeButton Style
    /// </summary>
    /// <remarks>
    /// This converter provides the <see cref="HomeButton"/> style to its self based upon the 
    /// current dock position.
    /// </remarks>
    public sealed class DockPositionToHomeButtonStyleConverter : IValueConverter
    {
        /// <summary>
        /// Provides the forward conversion from DockPosition to HomeButton style
        /// </summary>
        /// <param name="value">Dock position from which to select the style.</param>
        /// <param name="typeTarget">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>The home button style for the dock position, or <b>null</b> if none is found.</returns>
        public object Convert( object value, Type typeTarget, object parameter, CultureInfo culture )
        {
            if ( value is Dock )
            {
                Dock pos = ( Dock )value;
                // The dictionary is loaded afresh on every conversion, so each call pays for
                // parsing the XAML and hands out styles from a new instance.
                ResourceDictionary res = Application.LoadComponent( new Uri( "Lantedor.Platform.Windows.Controls;;;Component\\Taskbar\\HomeButton.xaml", UriKind.Relative ) ) as ResourceDictionary;
                // If the URI loads something other than a ResourceDictionary, the cast gives null
                // and the converter returns null.
                if ( res != null )
                {
                    // A missing key returns null from the indexer rather than throwing. A Dock
                    // value outside the four cases falls through to null.
                    switch ( pos )
                    {
                        case Dock.Left:
                            return res[ "HomeButtonLeftStyle" ];
                        case Dock.Top:
                            return res[ "HomeButtonTopStyle" ];
                        case Dock.Right:
                            return res[ "HomeButtonRightStyle" ];
                        case Dock.Bottom:
                            return res[ "HomeButtonBottomStyle" ];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Provides backward conversion from style to dock position, not supported by this converter.
        /// </summary>
        /// <param name="value">Not used.</param>
        /// <param name="typeTarget">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <remarks>Throws a <see cref="NotSupportedException"/> as a result of a non-existent conversion.</remarks>
        /// <returns>No conversion exists, therefore it will always throw an <see cref="NotSupportedException"/>.</returns>
        /// <exception cref="NotSupportedException">Conversion from a Style to a Dock is not supported.</exception>
        public object ConvertBack( object value, Type typeTarget, object parameter, CultureInfo culture )
        {
            throw new NotSupportedException( "ConvertBack not supported" );
        }
    }
}
