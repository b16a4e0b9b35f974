// Stand-in for the host's patroller entity (a vehicle carrying mobile LPR units).
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOPatroller : IBOEntity
    {
    }
}
