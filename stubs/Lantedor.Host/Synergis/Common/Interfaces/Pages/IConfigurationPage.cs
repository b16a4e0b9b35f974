// Stand-in for the host workspace's configuration page contract (a page that edits entities).
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;

namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    public interface IConfigurationPage
    {
        bool IsEntitySupported(IBOEntity entity);

        object CurrentTabPage { get; set; }

        System.Collections.IList CustomItems { get; }

        System.Collections.IList NavigationBarItems { get; }

        System.Collections.IEnumerable SelectedItems { get; set; }

        event EventHandler SelectedEntitiesChanged;

        event EventHandler DisplayedEntityChanged;

        event EventHandler ActiveViewTypeChanged;

        event EventHandler IsShowPartitionsEnabledChanged;

        event EventHandler RenameSelectedEntityRequested;

        string Name { get; }

        IList<Guid> SelectedEntities { get; set; }

        bool IsDeleting { get; }

        IEntityBrowserMenuProvider EntityBrowserContextMenuProvider { get; set; }

        Guid DisplayedEntity { get; set; }

        IEntityTypeCollection EntityTypes { get; }

        IList<Guid> RoleTypes { get; }

        bool AutoSelectFirstEntity { get; }

        Type ActiveViewType { get; }

        bool IsConfigurationDirty { get; set; }

        bool DeleteSelectedEntities();

        bool CanDeleteSelectedEntities();

        bool? EndModifications();

        void DisplayEntity(Guid entity);

        bool HasMoved(Enum item, out MovedPageAttribute attr);

        event EventHandler<DeleteCompletedEventArgs> DeleteCompleted;

        event EventHandler<RefreshRequiredEventArgs> RefreshRequired;

        event EventHandler<CurrentTabPageChangedEventArgs> CurrentTabPageChanged;

        event EventHandler<LoadConfigurationEventArgs> LoadConfiguration;
    }
}
