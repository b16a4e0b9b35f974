// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IEntityLocation (an entity that has a place on a map).
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IEntityLocation
    {
    }
}
