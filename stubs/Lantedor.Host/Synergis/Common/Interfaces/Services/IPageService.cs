// Stand-in for the host workspace's page service (opens tasks as pages).
using System;
using Lantedor.Epsilon.Common.Interfaces.Tasks;
using Lantedor.Workspace.Pages;
using Lantedor.Workspace.Services;
using System.Threading.Tasks;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IPageService : IService
    {
        bool CanExecuteTask(Guid taskType);

        IPage CreateTask(Guid taskType, Guid taskSubType, string name);

        IPage CreateTask(Guid taskType, Guid taskSubType, string name, ISubTaskExtension subTask);

        /// <summary>The id of the tile layout of that name under that parent (empty when none).</summary>
        Guid GetTileLayoutFromName(string name, Guid parentId);

        bool DeleteTask(Guid task);

        bool RenameTask(Guid task, string name);

        /// <summary>Whether the logged-on user may open tasks of that type.</summary>
        bool HasPrivilege(Guid taskType);

        Task OpenTaskAsync(Guid task);

        /// <summary>Creates a task of that type, with no subtype and its default name.</summary>
        IPage CreateTask(Guid taskType);

        /// <summary>Whether the user may save that tile layout under that name, parent, partitions and logical id.</summary>
        bool CanSaveTileLayout(Lantedor.Synergis.Common.Interfaces.Tiles.ITileLayout layout, string name, Guid parentId, System.Collections.Generic.IList<Guid> partitions, int logicalId);

        /// <summary>Whether the tile layout was saved (a logical id of -1: none).</summary>
        bool SaveTileLayout(Lantedor.Synergis.Common.Interfaces.Tiles.ITileLayout layout, string name, Guid parentId, System.Collections.Generic.IList<Guid> partitions, int logicalId, bool showProgress);

        bool SaveTileLayout(Lantedor.Synergis.Common.Interfaces.Tiles.ITileLayoutContent layout, string name, Guid parentId, System.Collections.Generic.IList<Guid> partitions, int logicalId, bool showProgress);
    
        /// <summary>Tells the application which tile is current (what it shows, on which monitor).</summary>
        void UpdateCurrentTileContext(Lantedor.Synergis.Routables.Actions.Application.UpdateCurrentTileContextAction action);

        /// <summary>Shows the entities in tiles of the monitor of that logical id.</summary>
        void DisplayEntities(System.Collections.Generic.IList<Guid> entities, bool forceDisplay, int monitorId, bool displayInNewTask);

        /// <summary>Shows the entities in tiles of the active monitor.</summary>
        void DisplayEntities(System.Collections.Generic.IList<Guid> entities, bool forceDisplay, bool displayInNewTask);

        /// <summary>Shows the content in a tile (forced over what the tile shows when <paramref name="forceDisplay"/>),
        /// in a new task when <paramref name="displayInNewTask"/>, on that monitor (0: the current one).</summary>
        void DisplayContent(Lantedor.Synergis.Common.Interfaces.Tiles.ITileContentGroup content, bool forceDisplay, bool displayInNewTask = false, int monitorId = 0, bool allowRemoteMonitor = false);
    }
}
