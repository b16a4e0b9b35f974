using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Windows.Data.EntityRelations
{
    /// <summary>
    /// EntityRelation class for the relation <c>ParkingZone</c> => <c>Camera</c>.<br />
    /// </summary>
    public class ParkingZoneHierarchicalRelation : EntityRelation
    {
        /// <summary>
        /// Gets the supported types..
        /// </summary>
        /// <param name="workspace"></param>
        public ParkingZoneHierarchicalRelation(IWorkspace workspace)
            :
            base(workspace)
        {
            //types supported as children
            SupportedTypes.Add(EntityType.Camera);
        }

        #region Methods

        /// <summary>
        /// Add a child to a parent according to the rules of the EntityRelation
        /// </summary>
        /// <param name="parent">Parent entity instance. Free<br />
        /// Supported types:
        /// <see cref="EntityType.ParkingZone">EntityType.ParkingZone</see><br />
        /// </param>
        /// <param name="child">Child entity instance. Free Supported types:
        /// <see cref="EntityType.Camera">EntityType.Camera</see><br />
        /// </param>
        /// <param name="specificPartition">Partition where to add the child</param>
        /// <returns><b>True</b> if the child was added.</returns>
        public override bool AddChild(IBOEntity parent, IBOEntity child, IBOPartition specificPartition)
        {
            IBOParkingZone parkingZoneEntity = parent as IBOParkingZone;

            bool supportAdd = false;

            // A null child or a non parking zone parent returns before any partition step.
            if (parkingZoneEntity == null || child == null)
            {
                return false;
            }

            switch (child.Type)
            {
                case EntityType.Camera:
                    // The type tag and the interface must both say camera; a mismatch adds nothing
                    // here.
                    if (child is IBOCamera)
                    {
                        // Reports success without checking whether the camera was already in the
                        // zone.
                        parkingZoneEntity.AddCamera(child.EntityGuid);
                        supportAdd = true;
                    }
                    break;
            }

            //if there is an specified partition, add the association
            if (specificPartition != null)
            {
                // The partition link is added even when the child is not a camera.
                supportAdd |= specificPartition.AddChild(child.EntityGuid);
            }

            return supportAdd;
        }

        /// <summary>
        /// Perform a remove child relation
        /// </summary>
        /// <param name="parent">Parent entity instance. Free Supported types:
        /// <see cref="EntityType.ParkingZone">EntityType.ParkingZone</see><br />
        /// </param>
        /// <param name="child">Child entity instance. Free Supported types:
        /// <see cref="EntityType.Camera">EntityType.Camera</see><br />
        /// </param>
        /// <param name="newParent">The new parent container for the child entity</param>
        /// <param name="specificPartition">Partition where to remove the child</param>
        /// <param name="newSpecificPartition">The new partition where the child will be added</param>
        ///<returns>
        ///<returns><b>True</b> if the child was removed.</returns>
        /// </returns>
        public override bool RemoveChild(IBOEntity parent, IBOEntity child, IBOEntity newParent, IBOPartition specificPartition, IBOPartition newSpecificPartition)
        {
            IBOParkingZone parkingZoneEntity = parent as IBOParkingZone;

            bool supportRemove = false;

            if (parkingZoneEntity == null || child == null)
            {
                return false;
            }

            // Unlike the other relations, newParent is not checked, so a move to the same zone
            // still removes the camera.
            switch (child.Type)
            {
                case EntityType.Camera:
                    if (child is IBOCamera)
                    {
                        parkingZoneEntity.RemoveCamera(child.EntityGuid);
                        supportRemove = true;
                    }
                    break;
            }

            //if there is an specified partition, remove the association
            if (specificPartition != null)
            {
                // Only the partition membership looks at the destination and is kept when it stays
                // the same.
                if (newSpecificPartition == null || specificPartition.EntityGuid != newSpecificPartition.EntityGuid)
                {
                    supportRemove |= specificPartition.RemoveChild(child.EntityGuid);
                }
            }
            return supportRemove;
        }

        /// <summary>
        /// Test if a EntityRelation is supported in a REMOVE relation
        /// </summary>
        /// <param name="parent">Entity object that is the parent of the child to remove. Null allowed.<br /></param>
        /// <param name="child">Entity object that is the child.</param>
        /// <returns><b>True</b> if the REMOVE relation is supported.</returns>
        public override bool SupportsRemove(IBOEntity parent, IBOEntity child)
        {
            bool supportRemove = base.SupportsRemove(parent, child);

            // Multi level children are not supported.
            if (supportRemove && parent.Type == EntityType.ParkingZone && child.Type == EntityType.Device)
            {
                supportRemove = false;
            }

            return supportRemove;
        }
        #endregion
    }
}
