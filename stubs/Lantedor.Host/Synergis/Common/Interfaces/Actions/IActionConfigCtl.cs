// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Actions.IActionConfigCtl (the editor of one action's settings).
using System;
using System.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.Synergis.Common.Interfaces.Actions
{
    public interface IActionConfigCtl
    {
        event EventHandler Modified;

        bool IsStateValid { get; }

        void Initialize(IWorkspace workspace, RoutableAction action, ActionUsage actionUsage, bool persistedHotAction,
            EntityTypeData sourceEntityType, EventTypeData sourceEventType, EntityTypeData conditionalEntityType);

        void UpdateSource(IEnumerable<SourceIdentity> sourceIdentities, EntityTypeData conditionalEntityType);

        RoutableAction RetrieveAction();

        void RetrievePreviousAction(RoutableAction previousAction);

        void UpdateAction(RoutableAction action);
    }
}
