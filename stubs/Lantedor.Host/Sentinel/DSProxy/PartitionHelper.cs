// Stand-in for the host's partition rules: a shared partition holds only entities the directory can federate
// (anything but users, user groups, roles, servers and partitions themselves, which stay local).
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Sentinel.DSProxy
{
    public static class PartitionHelper
    {
        public static bool SupportsSharedPartition(IDatastoreProxy proxy, IBOEntity entity)
        {
            switch (entity.Type)
            {
                case EntityType.User:
                case EntityType.UserGroup:
                case EntityType.Role:
                case EntityType.Server:
                    return false;
                default:
                    return true;
            }
        }
    }
}
