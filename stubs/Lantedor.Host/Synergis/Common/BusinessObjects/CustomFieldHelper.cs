// Stand-in for the host platform's custom-field lookup: the custom field definitions the proxy holds for one entity type.
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Common.BusinessObjects
{
    public static class CustomFieldHelper
    {
        public static IEnumerable<ICustomField> FindCustomFields(IDatastoreProxy proxy, EntityType entityType)
            => proxy.EntityManager.GetEntityList(EntityType.CustomFieldDefinition)
                .Select(g => proxy.EntityManager.GetEntity<IBOEntity>(g) as ICustomField)
                .Where(f => f != null && f.EntityType == entityType)
                .ToList();
    }
}
