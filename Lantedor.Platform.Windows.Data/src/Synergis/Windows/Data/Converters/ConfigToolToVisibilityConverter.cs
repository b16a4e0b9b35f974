/*
 * One-way binding converter that shows an element only when the bound workspace or ApplicationType
 * denotes ConfigTool or ConfigCmd.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Returns <see cref="Visibility.Visible"/> if the application type is Config Tool; <see cref="Visibility.Collapsed"/>, otherwise.
    /// </summary>
    [ValueConversion( typeof( object ), typeof( Visibility ) )]
    public sealed class ConfigToolToVisibilityConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // A workspace supplies its ApplicationType, and a boxed ApplicationType is used
            // directly. Anything else, null included, becomes Unspecified.
            switch( ( value as IWorkspace )?.ApplicationType ?? ( value as ApplicationType? ) ?? ApplicationType.Unspecified )
            {
                case ApplicationType.ConfigTool:
                case ApplicationType.ConfigCmd:
                    return Visibility.Visible;
                default:
                    // Collapsed rather than Hidden, so the element also gives up its layout space.
                    return Visibility.Collapsed;
            }
        }

        /// <inheritdoc/>
        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // Converting back is not supported and yields null.
            return null;
        }
    }
}
