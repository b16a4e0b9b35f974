// Stand-in for the host platform's context of a contextual action offered in the entity browser (Lantedor.Platform.Interfaces.ContextualActions.IEntityBrowserContextualActionContext).
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.ContextualActions
{
    public interface IEntityBrowserContextualActionContext : IContextualActionContext
    {
        IList<Guid> SelectedEntities { get; }
    }
}
