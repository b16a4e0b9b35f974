// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.ICustomField
// (a custom field defined in the directory for one entity type).
using System;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface ICustomField
    {
        Guid Guid { get; }
        string FieldName { get; }
        EntityType EntityType { get; }

        Lantedor.Sentinel.Common.Interfaces.CustomFields.CustomFieldType ValueType { get; }

        /// <summary>The .NET type of the field's values.</summary>
        Type Type { get; }

        /// <summary>The role that owns the field (empty for a local field).</summary>
        Guid Owner { get; }

        string GroupName { get; }

        int GroupPriority { get; }

        bool Mandatory { get; }

        bool IsReadOnly { get; set; }

        string DefaultValue { get; }

        bool IsEncrypted { get; }

        bool ShowInReports { get; }
    }
}
