// Stand-in for the host platform's datastore interfaces: marks an object whose properties the audit host records.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IAuditable
    {
    }
}
