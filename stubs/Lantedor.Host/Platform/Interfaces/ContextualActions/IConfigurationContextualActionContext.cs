// Stand-in for the host platform's context of a contextual action offered on a configuration page (Lantedor.Platform.Interfaces.ContextualActions.IConfigurationContextualActionContext).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.Pages;

namespace Lantedor.Platform.Interfaces.ContextualActions
{
    public interface IConfigurationContextualActionContext : IContextualActionContext
    {
        IConfigurationPage Page { get; }
    
        IList<Guid> SelectedEntities { get; }
    }
}
