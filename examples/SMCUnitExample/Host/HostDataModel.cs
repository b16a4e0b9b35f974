// The role's access-control data model as this example host keeps it: no licence item is held (every check answers
// "not licensed"), and entity changes are told through Updates when the host raises them.
using System;
using Lantedor.AccessControl.Core.Interfaces;
using Lantedor.AccessControl.Domain.Interfaces;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace SMCUnitExample.Host
{
    public sealed class HostDataModel : IAccessControlDataModelWithRepositories
    {
        private readonly HostDatastore m_datastore;

        public HostDataModel(HostDatastore datastore)
        {
            m_datastore = datastore;
        }

        /// <summary>The cardholder group of that id among the host's entities.</summary>
        public IBOCardholderGroup GetCardholderGroup(Guid cardholderGroup) => m_datastore.GetEntity<IBOCardholderGroup>(cardholderGroup);

        public bool IsLicensed(ExtensionLicenseItemType item, out int count)
        {
            count = 0;
            return false;
        }

        public event Action<EntityUpdatesGroupedBatch> Updates;

        /// <summary>Tells the subscribers of a batch of entity changes.</summary>
        public void RaiseUpdates(EntityUpdatesGroupedBatch batch) => Updates?.Invoke(batch);
    }
}
