using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.Talrorix
{
    /// <summary>
    /// Which custom fields a synchronisation sends to a Talrorix unit, per entity type.
    /// </summary>
    public interface ICustomFieldToSynchronizePolicy
    {
        /// <summary>When set, cardholder and credential custom fields are never sent.</summary>
        bool IgnoreCardholderAndCredentialCustomFields { get; }

        /// <summary>The entity types that have at least one custom field to send.</summary>
        IEnumerable<EntityType> EntityTypesWithCustomFieldsToSync { get; }

        /// <summary>The custom fields of the given entity type to send; empty (never null) when none.</summary>
        IEnumerable<ICustomField> GetCustomFieldsOfInterest(EntityType entityType);
    }
}
