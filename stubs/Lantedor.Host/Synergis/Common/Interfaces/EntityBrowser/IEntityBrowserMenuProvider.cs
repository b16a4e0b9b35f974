// Stand-in for the host platform's provider of an entity browser's context menu items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace Lantedor.Synergis.Common.Interfaces.EntityBrowser
{
    public interface IEntityBrowserMenuProvider
    {
        void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace);

        void AddMenuItems(IList items, IList<Guid> selectedEntities, UIElement target, bool supportSorting, bool addCustom);

        bool AddCustomMenuItems(IList items, IList<Guid> selectedEntities, UIElement target);
    }
}
