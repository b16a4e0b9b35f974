// Stand-in for the host platform's entity that holds custom field values (the side a custom field's picture is saved to).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface ICustomFieldEntity
    {
        /// <summary>The Guid the entity's custom field files are kept under in the server file cache.</summary>
        Guid CustomFieldProviderGuid { get; }

        /// <summary>Sets the picture (a file cache key) of the custom field.</summary>
        void SetCustomFieldImageValue(Guid customFieldGuid, Guid imageGuid);

        /// <summary>Whether the entity holds values for its custom fields.</summary>
        bool AreCustomFieldValuesPresent();

        /// <summary>The value of the custom field, or null when it has none.</summary>
        object GetCustomFieldValue(Guid customFieldGuid);

        void SetCustomFieldValue(Guid customFieldGuid, object value);
    }
}
