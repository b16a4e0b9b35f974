// Stand-in for the host platform's naming of an entity type with its custom type: the custom type entity's name, else the type's name.
using Lantedor.Platform.Common.Resources.Names;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Common.Enumerations
{
    public static class EntityTypeDataExtensions
    {
        public static string GetName(this EntityTypeData entityTypeData, IDatastoreProxy proxy)
        {
            var customType = entityTypeData.CustomType == System.Guid.Empty ? null : proxy?.EntityManager.GetEntity<IBOEntity>(entityTypeData.CustomType);
            return customType?.Name ?? entityTypeData.Type.GetName();
        }
    }
}
