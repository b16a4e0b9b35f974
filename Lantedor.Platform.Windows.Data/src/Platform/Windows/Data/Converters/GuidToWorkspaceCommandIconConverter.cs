/*
 * Maps a workspace command GUID to that command's icon through the workspace's command manager.
 */
using System;
using System.Globalization;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Workspace.Commands;

namespace Lantedor.Platform.Windows.Data.Converters
{
    /// <summary>
    /// Converts a GUID to a WorkspaceCommand's image
    /// </summary>
    public sealed class GuidToWorkspaceCommandIconConverter : WorkspaceConverter
    {
        /// <summary>
        /// Converts a GUID to a WorkspaceCommand's image
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or empty input becomes Guid.Empty; any other value must be a boxed Guid,
            // because the unboxing cast throws otherwise.
            if (String.IsNullOrEmpty(value?.ToString()))
            {
                value = Guid.Empty;
            }
            var commandGuid = (Guid)value;

            // Null is returned when no workspace is set or the GUID is not registered.
            if (Workspace != null && Workspace.CommandManager.Commands.TryGetValue(commandGuid, out IWorkspaceCommand command))
            {
                return command.Icon;
            }

            return null;
        }
    }
}
