using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.XmlBusinessObjects.AccessControl;
using System;

namespace Lantedor.Synergis.Windows.Data.EntityRelations
{
    /// <summary>
    /// Defines the relation between an access point group and its linked cameras.
    /// </summary>
    public sealed class AccessPointGroupHierarchicalRelation : EntityRelation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccessPointGroupHierarchicalRelation"/> class.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public AccessPointGroupHierarchicalRelation(IWorkspace workspace)
            : base(workspace)
        {
            // Cameras are the only child type this relation registers as supported; access points
            // in a group are not handled here.
            SupportedTypes.Add(EntityType.Camera);
        }

        /// <summary>
        /// Adds the relation.
        /// </summary>
        /// <param name="parent">The parent entity.</param>
        /// <param name="child">The child entity.</param>
        /// <param name="specificPartition">A partition over which the relation will be applied. The other partitions will not be taken into account.</param>
        /// <returns>True if the child was added to the parent.</returns>
        public override bool AddChild(IBOEntity parent, IBOEntity child, IBOPartition specificPartition)
        {
            if (parent is IBOAccessPointGroup && child is IBOCamera)
            {
                var accessPointGroup = (IBOAccessPointGroup)parent;
                accessPointGroup.AddCamera(child.EntityGuid);

                // A null partition means partition membership is left untouched; only the group
                // link is added.
                if (specificPartition != null)
                    specificPartition.AddChild(child.EntityGuid);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Removes the relation.
        /// </summary>
        /// <param name="parent">The parent entity.</param>
        /// <param name="child">The child entity.</param>
        /// <param name="newParent">The new parent after the operation, if any.</param>
        /// <param name="specificPartition">The specific partition where the operation should occur.  Other partition unaffected by the operation.</param>
        /// <param name="newSpecificPartition">The new specific partition after the operation, if any.</param>
        /// <returns>True if the child was removed from the parent.</returns>
        public override bool RemoveChild(IBOEntity parent, IBOEntity child, IBOEntity newParent, IBOPartition specificPartition, IBOPartition newSpecificPartition)
        {
            if (parent is IBOAccessPointGroup && child is IBOCamera)
            {
                // When the camera is moved within the same group (newParent has the same Guid),
                // group membership is kept so the move does not drop it.
                if (newParent == null || parent.EntityGuid != newParent.EntityGuid)
                {
                    var accessPointGroup = (IBOAccessPointGroup)parent;
                    accessPointGroup.RemoveCamera(child.EntityGuid);
                }

                if (specificPartition != null)
                {
                    // The partition keeps the camera when the target partition is the same one, so
                    // a move inside one partition leaves membership intact.
                    if (newSpecificPartition == null || specificPartition.EntityGuid != newSpecificPartition.EntityGuid)
                        specificPartition.RemoveChild(child.EntityGuid);
                }

                // Returns true for any group-camera pair, even if the camera was not in the group
                // or nothing was changed.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Validates whether the removal is supported or not.
        /// </summary>
        /// <param name="parent">The parent entity.</param>
        /// <param name="child">The child entity.</param>
        /// <returns>True if the child can be removed from the parent.</returns>
        public override bool SupportsRemove(IBOEntity parent, IBOEntity child)
        {
            var res = base.SupportsRemove(parent, child);

            if (!res)
                return false;

            // An access point can never be detached from its group through this relation, even
            // when the base relation would allow it.
            if (parent.Type == EntityType.AccessPointGroup && child.Type == EntityType.AccessPoint)
                res = false;

            return res;
        }
    }
}
