// Stand-in for the host platform's workstation business object.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOWorkstation : IBOEntity
    {
    }
}
