// Stand-in for the host platform's custom field helpers.
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Common.Core.CustomFields
{
    public static class CustomFieldHelper
    {
        /// <summary>The column of a custom field in a report: unique across entity types, as "{entity type}_{field id}".</summary>
        public static string GetCustomFieldUniqueColumnName(ICustomField customField, EntityType entityType)
            => entityType + "_" + customField.Guid.ToString("N");
    }
}
