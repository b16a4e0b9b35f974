using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Returns true when the logged-on user of the workspace holds the privilege; false otherwise, and before
    /// <see cref="WorkspaceConverter.Initialize"/>. The privilege is the converter parameter when one is given
    /// (a <see cref="Privilege"/> or its name), else the bound value.
    /// </summary>
    [ValueConversion(typeof(object), typeof(bool))]
    public class HasPrivilegeToBooleanConverter : WorkspaceConverter
    {
        /// <inheritdoc/>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return HasPrivilege(Workspace, value, parameter);
        }

        /// <summary>Whether the workspace's user holds the privilege named by <paramref name="parameter"/>, else by <paramref name="value"/>.</summary>
        internal static bool HasPrivilege(IWorkspace workspace, object value, object parameter)
        {
            Privilege? privilege = ToPrivilege(parameter) ?? ToPrivilege(value);
            return privilege.HasValue && workspace?.Privileges != null && workspace.Privileges.HasPrivilege(privilege.Value);
        }

        private static Privilege? ToPrivilege(object item)
        {
            switch (item)
            {
                case Privilege privilege:
                    return privilege;
                case string name when Enum.TryParse(name.Trim(), out Privilege parsed) && Enum.IsDefined(typeof(Privilege), parsed):
                    return parsed;
                default:
                    return null;
            }
        }
    }
}
