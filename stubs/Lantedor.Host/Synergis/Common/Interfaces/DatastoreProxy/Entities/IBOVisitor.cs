// Stand-in for the host platform's visitor business object.

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOVisitor : IBOEntity, ISupportPicture
    {
    }
}
