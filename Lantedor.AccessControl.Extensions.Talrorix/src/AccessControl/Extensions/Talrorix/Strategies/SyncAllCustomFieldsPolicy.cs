using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.BusinessObjects;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.Talrorix.Strategies
{
    /// <summary>
    /// For units that do not say which custom fields they need: every custom field of the directory is
    /// synchronised, for every entity type that has some.
    /// </summary>
    public sealed class SyncAllCustomFieldsPolicy : ICustomFieldToSynchronizePolicy
    {
        private readonly IDatastoreProxy m_proxy;

        public SyncAllCustomFieldsPolicy(IDatastoreProxy proxy)
        {
            m_proxy = proxy;
        }

        public bool IgnoreCardholderAndCredentialCustomFields => false;

        public IEnumerable<EntityType> EntityTypesWithCustomFieldsToSync
            => m_proxy.EntityManager.GetEntityList(EntityType.CustomFieldDefinition)
                .Select(g => m_proxy.EntityManager.GetEntity<IBOEntity>(g) as ICustomField)
                .Where(f => f != null)
                .Select(f => f.EntityType)
                .Distinct()
                .ToList();

        public IEnumerable<ICustomField> GetCustomFieldsOfInterest(EntityType entityType)
            => CustomFieldHelper.FindCustomFields(m_proxy, entityType);
    }
}
