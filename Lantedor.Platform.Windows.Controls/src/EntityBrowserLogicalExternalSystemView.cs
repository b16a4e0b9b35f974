/*
 * Limits a logical view to entities owned by one external system, but only for the types a caller
 * adds to OwnerValidatedEntityTypes. ExternalSystem must be set before entities are inserted,
 * because each validated entity's master role owner is compared with it.
 */
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;

namespace Lantedor.Platform.Windows.Controls
{
    public class EntityBrowserLogicalExternalSystemView : EntityBrowserLogicalView
    {
        #region Properties

        private IEntityTypeCollectionData m_ownerValidatedEntityTypes;
        public Guid ExternalSystem { get; set; }

        public IEntityTypeCollectionData OwnerValidatedEntityTypes => m_ownerValidatedEntityTypes;

        #endregion Properties

        public EntityBrowserLogicalExternalSystemView()
        {
            m_ownerValidatedEntityTypes = new EntityTypeCollectionData();
        }

        public override bool CanInsertEntity(IBOEntity entity)
        {
            // Entities whose type is not in the validated set, including every entity while the
            // set is still empty as the constructor leaves it, skip the ownership test and face
            // only the base rule.
            bool result = true;
            if (m_ownerValidatedEntityTypes.Contains(entity.Type))
            {
                result = entity.Owners.MasterRole == ExternalSystem;
            }
            return result && base.CanInsertEntity(entity);
        }
    }
}
