/*
 * One-way binding converter that yields true when the bound value, either a workspace or a bare
 * ApplicationType, denotes ConfigTool or ConfigCmd.
 */
using System;
using System.Windows.Data;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Returns True if the application type is Config Tool; False, otherwise.
    /// </summary>
    [ValueConversion( typeof( object ), typeof( bool ) )]
    public sealed class ConfigToolToBoolConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // A workspace supplies its ApplicationType, and a boxed ApplicationType is used
            // directly. Anything else, null included, falls back to Unspecified and so to false.
            switch( ( value as IWorkspace )?.ApplicationType ?? ( value as ApplicationType? ) ?? ApplicationType.Unspecified )
            {
                case ApplicationType.ConfigTool:
                case ApplicationType.ConfigCmd:
                    return true;
                default:
                    return false;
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
