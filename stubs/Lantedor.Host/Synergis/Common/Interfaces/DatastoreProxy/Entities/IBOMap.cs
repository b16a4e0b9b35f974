// Stand-in for the host platform's map business object.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOMap : IBOEntity
    {
    }
}
