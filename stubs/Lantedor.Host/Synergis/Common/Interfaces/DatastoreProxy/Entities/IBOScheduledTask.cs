// Stand-in for the host platform's scheduled task entity: the action it runs and that action's payload (XML).
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOScheduledTask : IBOEntity
    {
        ActionType ActionID { get; }

        string ActionData { get; }
    }
}
