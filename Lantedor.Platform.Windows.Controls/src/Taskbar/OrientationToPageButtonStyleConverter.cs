using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.Taskbar
{
    /// <summary>
    /// Provides converstion from Orientation to PageButton Style.
    /// </summary>
    /// <remarks>
    /// This converter is actually required due to the limitations of how .NET is able to find a generic style 
    /// from a dependency property value.  This is because in the <see cref="PageList"/> template we need to 
    /// bind the page button style to the item container (bound via the itemscontrol.itemtemplate to take advantage
    /// of Blend/Visual Studio the page button itself).  However, the DependencyProperty for Style is different, as
    /// when arbitrary looking up a generic style, if the DependencyProperty is the Style DP, .NET looks for 
    /// "Style" where as in our case we want it to look for a "PageButtonStyle".  By virtue of our subclassing, 
    /// our Style doesn't migrate over to the PageButton, hence we needed to create our own.
    /// </remarks>
    [ValueConversion(typeof(Orientation), typeof(Style))]
    public class OrientationToPageButtonStyleConverter : IValueConverter
    {
        /// <summary>
        /// Provides the forward proviate conversion
        /// </summary>
        /// <param name="value">Orientation</param>
        /// <param name="typeTarget">Style</param>
        /// <param name="parameter">Not used</param>
        /// <param name="culture">Not used</param>
        /// <returns>Style item specfic (or default) or <b>null</b> if no style converted.</returns>
        public object Convert( object value, Type typeTarget, object parameter, CultureInfo culture )
        {
            // Anything that is not an Orientation, including null or an unset value, falls through
            // to null, so the bound Style stays at its default.
            if ( value is Orientation )
            {
                string stylename = string.Empty;
                switch ( ( Orientation )value )
                {
                    case Orientation.Horizontal:
                        stylename = "PageButtonStyleHorizontal";
                        break;
                    case Orientation.Vertical:
                        stylename = "PageButtonStyleVertical";
                        break;
                }

                // The empty check keeps an Orientation value outside the two named cases from
                // reaching the resource lookup.
                if ( !string.IsNullOrEmpty( stylename ) )
                {
                    // The lookup goes only through the application resources, so the style has to
                    // be merged there; a local or theme dictionary is not searched.
                    object converted = Application.Current.Resources[ stylename ];
                    // A missing key gives null here, and the method then returns null rather than
                    // throwing.
                    if ( converted != null )
                        return converted;
                }
            }
            return null;
        }

        /// <summary>
        /// Provides the reverse conversion (which is not supported for this converter)
        /// </summary>
        /// <param name="value">Not used.</param>
        /// <param name="typeTarget">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <remarks>Not supported, will always throw an exception if called</remarks>
        /// <returns><b>nothing</b></returns>
        /// <exception cref="NotSupportedException">Reverse converson is not supported.</exception>
        public object ConvertBack( object value, Type typeTarget, object parameter, CultureInfo culture )
        {
            // The binding that uses this converter has to be one-way, or pushing a value back will
            // throw.
            throw new NotSupportedException( "ConvertBack not supported" );
        }
    }
}
