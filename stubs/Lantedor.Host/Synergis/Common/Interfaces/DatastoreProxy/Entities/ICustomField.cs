// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.ICustomField
// (a custom field defined in the directory for one entity type).
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface ICustomField
    {
        Guid Guid { get; }
        string FieldName { get; }
        EntityType EntityType { get; }

        Lantedor.Sentinel.Common.Interfaces.CustomFields.CustomFieldType ValueType { get; }
    }
}
