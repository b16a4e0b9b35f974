// Stand-in for the host platform's map object as the datastore proxy knows it (Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IMapObject).
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IMapObject
    {
    }
}
