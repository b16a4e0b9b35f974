// Stand-in for the host platform's custom field values of an entity.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface ICustomFieldCollection
    {
    }
}
