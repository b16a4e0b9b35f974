// Stand-in for the host platform's monitor entity (a screen of a running client).
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOMonitor : IBOEntity
    {
        RunningState RunningState { get; }
    }
}
