// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITileContent (not in this tree).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITileContent : Lantedor.Synergis.Common.Interfaces.Contents.IContent
    {
        /// <summary>The value of the content's field of that name, or the type's default when it has none.</summary>
        T GetValueOrDefault<T>(string name);

        event System.EventHandler<Lantedor.Synergis.Common.Interfaces.Remoting.CommandExecutedEventArgs> CommandExecuted;

        event System.EventHandler<Lantedor.Synergis.Common.Interfaces.Remoting.ModifiedEventArgs> Modified;

        /// <summary>How long the content is shown when its tile cycles.</summary>
        System.TimeSpan DwellTime { get; set; }

        bool IsIgnoredWhenCycling { get; set; }

        string FullPathTitle { get; }

        System.Windows.Media.ImageSource ImageSource { get; }

        int? LogicalId { get; }

        System.Guid UniqueId { get; }

        void EvaluateCommand(Lantedor.Workspace.Commands.IWorkspaceCommand command, Lantedor.Workspace.Commands.EvaluateCommandEventArgs args);

        void ExecuteCommand(Lantedor.Workspace.Commands.IWorkspaceCommand command, Lantedor.Workspace.Commands.ExecuteCommandEventArgs args);

        System.Collections.Generic.List<Lantedor.Synergis.Common.Interfaces.Contents.DrillDownDescriptor> ExtractDrillDowns();

        System.Collections.Generic.IList<System.Guid> GetMonitorableEntities();

        System.Collections.Generic.ICollection<Lantedor.Synergis.Common.Interfaces.Contents.PrefetchQueryData> Prefetch();

        void SetupSequencing();

        void UpdateImage();

        void UpdateTitle();

        void UpdateParentGroup(ITileContentGroup group);
    }
}
