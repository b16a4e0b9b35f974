// Stand-in for the host platform's datastore interfaces: an item of an audited list, identified by its key.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IAuditableListItem
    {
        string Key { get; }
    }
}
