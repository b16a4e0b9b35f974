// Stand-in for the host's user entity.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOUser : IBOEntity
    {
    }
}
