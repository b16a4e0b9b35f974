// Stand-in for the host platform's context of a contextual action offered in the system status task (Lantedor.Platform.Interfaces.ContextualActions.ISystemStatusContextualActionContext).
using System;
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.SystemStatus.Providers;

namespace Lantedor.Platform.Interfaces.ContextualActions
{
    public interface ISystemStatusContextualActionContext : IContextualActionContext
    {
        ISystemStatusProvider Provider { get; }
    
        IList<Guid> SelectedEntities { get; }
    }
}
