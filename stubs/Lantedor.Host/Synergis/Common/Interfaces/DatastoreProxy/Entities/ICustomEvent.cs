// Stand-in for the host's custom event definition of the system configuration.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface ICustomEvent
    {
        int EventID { get; }
        string EventName { get; }
        EntityType SupportedEntityType { get; }
    }
}
