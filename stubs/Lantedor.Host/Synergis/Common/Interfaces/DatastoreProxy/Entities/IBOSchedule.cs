// Stand-in for the host platform's schedule business object.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOSchedule : IBOEntity
    {
    }
}
