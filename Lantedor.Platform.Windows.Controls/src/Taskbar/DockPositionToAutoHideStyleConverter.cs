using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.Taskbar
{
    /// <summary>
    /// Provides conversion from UIElement Dock Position to AutoHideStyle
    /// </summary>
    /// <remarks>
    /// This converter provides the <see cref="Taskbar"/> style to its self and to the <see cref="TaskbarAutomaticHideButton"/>
    /// based upon the current dock position.  This isn't elegant, and this is primarily because of the placement of the <see cref="PageList"/>
    /// via a function/property, and the limitations of doing template conversions via xaml...
    /// </remarks>
    public sealed class DockPositionToAutoHideStyleConverter : IValueConverter
    {
        /// <summary>
        /// Provides the forward conversion from DockPosition to AutoHide style
        /// </summary>
        /// <param name="value">Dock position from which to select the style.</param>
        /// <param name="typeTarget">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>The auto-hide style for the dock position, or <b>null</b> if none is found.</returns>
        public object Convert( object value, Type typeTarget, object parameter, CultureInfo culture )
        {
            if ( value is Dock )
            {
                Dock pos = ( Dock )value;
                // The style dictionary is reloaded from the component XAML on every conversion, so
                // nothing is cached between dock changes.
                ResourceDictionary res = Application.LoadComponent( new Uri( "Lantedor.Platform.Windows.Controls;;;Component\\Taskbar\\TaskbarAutoHideStyle.xaml", UriKind.Relative ) ) as ResourceDictionary;
                // If the load is not a ResourceDictionary the converter returns null, which leaves
                // the target style unset.
                if ( res != null )
                {
                    // Each dock side maps to a key with the side as its suffix. A missing key
                    // gives null instead of an exception.
                    switch ( pos )
                    {
                        case Dock.Left: return res[ "TaskbarAutoHideStyleLeft" ];
                        case Dock.Top: return res[ "TaskbarAutoHideStyleTop" ];
                        case Dock.Right: return res[ "TaskbarAutoHideStyleRight" ];
                        case Dock.Bottom: return res[ "TaskbarAutoHideStyleBottom" ];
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
