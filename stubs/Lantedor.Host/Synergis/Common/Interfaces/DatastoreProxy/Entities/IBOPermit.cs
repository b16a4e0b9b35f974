// Stand-in for the host's permit (category) entity.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOPermit : IBOEntity
    {
    }
}
