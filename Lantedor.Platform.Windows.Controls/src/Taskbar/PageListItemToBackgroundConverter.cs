using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.Taskbar
{
    /// <summary>
    /// Provides conversion from Various <see cref="PageListItem"/> states to a property based background.
    /// </summary>
    /// <remarks>
    /// In this converter implementation we take a number of properties, and quantify them to return a brush
    /// based upon raw underlying item properties, namely is the item selected(toggled), is the item mouse over, 
    /// was the item the mouse-down target, and a fifth state flag of the item.
    /// </remarks>
    public sealed class PageListItemToBackgroundConverter : IMultiValueConverter
    {       
        /// <summary>
        /// Provides the forward conversion from multiple values to the background of an item.
        /// </summary>
        /// <param name="values">Value[5]: { Brush, IsSelected, IsMouseOver, MouseDownTarget==This, MouseDownTarget!=This }</param>
        /// <param name="targetType">ignored</param>
        /// <param name="parameter">ignored</param>
        /// <param name="culture">ignored</param>
        /// <returns>the brush to set the item background to based upon the item states, or a gray brush if the values are invalid.</returns>
        public object Convert( object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // Any other count, or any element of the wrong type, falls to the gray brush at the
            // end rather than throwing.
            if ( values.Length == 5 )
            {
                if ( values[ 0 ] is Brush && values[ 1 ] is bool && values[ 2 ] is bool && values[ 3 ] is bool && values[ 4 ] is bool )
                {
                    Brush backupBrush = values[ 0 ] as Brush;
                    bool selected = ( bool )values[ 1 ];
                    bool mouseover = ( bool )values[ 2 ];
                    bool target = ( bool )values[ 3 ];
                    // The fifth binding is read as a flag that forces the plain gray whenever it
                    // is set, apart from the two selected, non-target cases above it.
                    bool historypinnedhasfocus = ( bool )values[ 4 ];

                    // Selected, Not MouseOver, Not Target
                    if ( selected && !mouseover && !target )
                        return new SolidColorBrush( Color.FromArgb( 255, 167, 167, 167 ) );

                    // The checks run in order and the first match wins. Moving the flag check
                    // above these two would change what selected items show.
                    if ( selected && !target && mouseover )
                        return new SolidColorBrush( Color.FromArgb( 255, 162, 188, 215 ) );

                    // This also catches every unselected, non-target item. After it, only target
                    // cases reach the checks below.
                    if ( historypinnedhasfocus || ( !selected && !target ) )
                        return new SolidColorBrush( Color.FromArgb( 255,150,150,150 ) );

                    if ( selected && target && mouseover )
                        return new SolidColorBrush( Color.FromArgb( 255, 162, 188, 215 ) );

                    if ( selected && target && !mouseover )
                        return new SolidColorBrush( Color.FromArgb( 255, 220, 235, 249) );

                    // The flag is always false by this point, so this covers an unselected item
                    // that is the mouse-down target.
                    if ( !historypinnedhasfocus && !selected && target )
                        return new SolidColorBrush( Color.FromArgb( 255, 162, 188, 215 ) );

                    // Just Default.
                    return backupBrush;
                }
            }

            // A darker gray than the unselected state, used only for bad inputs, so malformed
            // bindings stay visible.
            return new SolidColorBrush( Color.FromArgb( 255, 122, 122, 122 ) );
        }

        /// <summary>
        /// Provides the backward conversion from a brush to multiple values, not supported by this converter.
        /// </summary>
        /// <param name="value">ignored</param>
        /// <param name="targetTypes">ignored</param>
        /// <param name="parameter">ignored</param>
        /// <param name="culture">ignored</param>
        /// <exception cref="NotSupportedException">Throws a not supported exception if called, as no conversion exists.</exception>
        /// <returns>nothing</returns>
        public object[] ConvertBack( object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture )
        {
            throw new NotSupportedException( "ConvertBack not supported" );
        }
    }
}
