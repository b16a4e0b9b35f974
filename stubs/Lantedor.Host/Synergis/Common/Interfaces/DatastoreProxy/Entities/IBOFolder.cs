// Stand-in for the host's folder entity.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOFolder : IBOEntity
    {
    }
}
