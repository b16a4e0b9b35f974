using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Returns <see cref="Visibility.Visible"/> when the logged-on user of the workspace holds the privilege;
    /// <see cref="Visibility.Collapsed"/> otherwise. The privilege is chosen as in <see cref="HasPrivilegeToBooleanConverter"/>.
    /// </summary>
    [ValueConversion(typeof(object), typeof(Visibility))]
    public class HasPrivilegeToVisibilityConverter : WorkspaceConverter
    {
        /// <inheritdoc/>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return HasPrivilegeToBooleanConverter.HasPrivilege(Workspace, value, parameter) ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
