// Stand-in for the host's entity that holds privileges (users and user groups).
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOPrivilegedEntity : IBOEntity
    {
    }
}
