// Stand-in for the host platform's scheduled task business object.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOScheduledTask : IBOEntity
    {
        /// <summary>The action the task runs.</summary>
        ActionType ActionID { get; }
    }
}
