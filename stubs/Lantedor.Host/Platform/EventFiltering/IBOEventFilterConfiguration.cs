// Stand-in for the host platform's event filter configuration business object.
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.EventFiltering
{
    public interface IBOEventFilterConfiguration : IBOEntity
    {
    }
}
