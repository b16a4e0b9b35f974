/*
 * Decides which custom fields a unit synchronises from two inputs: requested fields, each an
 * entity type and a field name, and entity types whose fields are all taken. The policy's type
 * list and its cardholder and credential switch are both derived from these two lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Common.BusinessObjects;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.Talrorix.Strategies
{
    /// <summary>
    /// For units that declare the custom fields they need: only those fields (matched by entity type and
    /// name, without regard to case) are synchronised, plus every field of the extra entity types given.
    /// </summary>
    public sealed class SyncOnlyRequestedCustomFieldsStrategy : ICustomFieldToSynchronizePolicy
    {
        private readonly IReadOnlyList<CustomFieldDefinition> m_requested;
        private readonly IDatastoreProxy m_proxy;
        private readonly IReadOnlyList<EntityType> m_allFieldsTypes;

        public SyncOnlyRequestedCustomFieldsStrategy(IEnumerable<CustomFieldDefinition> requested, IDatastoreProxy proxy, IEnumerable<EntityType> typesWithAllFields)
        {
            m_requested = requested.ToList();
            m_proxy = proxy;
            m_allFieldsTypes = typesWithAllFields.ToList();
        }

        public bool IgnoreCardholderAndCredentialCustomFields
            => !m_requested.Any(r => r.EntityType == EntityType.Cardholder || r.EntityType == EntityType.Credential)
               && !m_allFieldsTypes.Contains(EntityType.Cardholder) && !m_allFieldsTypes.Contains(EntityType.Credential);

        public IEnumerable<EntityType> EntityTypesWithCustomFieldsToSync
            => m_requested.Select(r => r.EntityType).Concat(m_allFieldsTypes).Distinct().ToList();

        public IEnumerable<ICustomField> GetCustomFieldsOfInterest(EntityType entityType)
        {
            var fields = CustomFieldHelper.FindCustomFields(m_proxy, entityType);
            if (m_allFieldsTypes.Contains(entityType))
                return fields;
            // Names compare without regard to case, so a request for "Badge" matches a field named
            // "BADGE"; a type with no request gets an empty set and so no fields.
            var names = new HashSet<string>(m_requested.Where(r => r.EntityType == entityType).Select(r => r.FieldName), StringComparer.OrdinalIgnoreCase);
            return fields.Where(f => names.Contains(f.FieldName)).ToList();
        }
    }
}
