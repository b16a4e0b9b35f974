// Stand-in for the host platform's business object that holds privileges on other entities (a user or user group).
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOEntityWithPrivileges : IBOEntity
    {
    }
}
