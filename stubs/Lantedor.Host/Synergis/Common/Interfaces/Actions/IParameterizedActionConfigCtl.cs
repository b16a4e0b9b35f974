// Stand-in for the host platform's editor of an action's settings that also takes the action's automation parameters.
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.Actions
{
    public interface IParameterizedActionConfigCtl
    {
        void Initialize(IWorkspace workspace, ParameterizedAction action, ActionUsage actionUsage, bool persistedHotAction,
            EntityTypeData sourceEntityType, EventTypeData sourceEventType, EntityTypeData conditionalEntityType);

        void UpdateAction(ParameterizedAction action);
    }
}
