// Stand-in for the host's licence-plate rule entity (hotlist, permit or overtime rule).
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOLprRule : IBOEntity
    {
    }
}
