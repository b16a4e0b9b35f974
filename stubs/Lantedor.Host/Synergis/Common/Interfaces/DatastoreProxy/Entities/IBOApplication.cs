// Stand-in for the host platform's client application business object.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOApplication : IBOEntity
    {
        ApplicationType AppType { get; }
    }
}
