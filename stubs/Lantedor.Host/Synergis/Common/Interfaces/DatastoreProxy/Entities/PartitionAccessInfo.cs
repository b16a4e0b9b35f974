// Stand-in for the host platform's access of a user or workstation to one partition (Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.PartitionAccessInfo).
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public class PartitionAccessInfo
    {
        public PartitionAccessInfo(bool hasAccess)
        {
            HasAccess = hasAccess;
        }

        public bool HasAccess { get; }
    }
}
