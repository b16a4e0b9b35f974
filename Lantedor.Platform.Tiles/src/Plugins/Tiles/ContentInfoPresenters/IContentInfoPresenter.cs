/*
 * Contract for a presenter of a tile content group for which IsSupported returns true. It exposes
 * a description, time text and WPF context menu controls, and is refreshed through Invalidate with
 * event update data or through Update, which returns a bool.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Synergis.Tiles.Plugins.Tiles.ContentInfoPresenters
{
    public interface IContentInfoPresenter
    {
        string Description { get; }

        string Time { get; }

        IList<Control> ContextMenuItems { get; }

        void Invalidate(IWorkspace workspace, ITileContentGroup contentGroup, IList<EventUpdateData> eventDataList);

        bool IsSupported(ITileContentGroup contentGroup);

        bool Update(IWorkspace workspace, ITileContentGroup contentGroup);
    }
}
