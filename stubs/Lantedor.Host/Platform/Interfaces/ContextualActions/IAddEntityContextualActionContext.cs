// Stand-in for the host platform's context of a contextual action offered when entities are added on a configuration page (Lantedor.Platform.Interfaces.ContextualActions.IAddEntityContextualActionContext).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.Pages;

namespace Lantedor.Platform.Interfaces.ContextualActions
{
    public interface IAddEntityContextualActionContext : IContextualActionContext
    {
        IConfigurationPage Page { get; }
    
        IList<Guid> SelectedEntities { get; }
    }
}
