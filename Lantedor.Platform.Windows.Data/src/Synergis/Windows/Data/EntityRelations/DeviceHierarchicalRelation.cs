/*
 * Links cameras under device entities and keeps a partition's membership in step with that link.
 * Both methods act only when the parent is a device and the child a camera, and return false for
 * any other pair. For a matching pair they update the device's child list and, when one is given,
 * the partition's child list.
 */
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Windows.Data.EntityRelations
{
    /// <summary>
    /// Hierarchical relation between devices entities.
    /// </summary>
    public class DeviceHierarchicalRelation : EntityRelation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceHierarchicalRelation"/> class.
        /// </summary>
        /// <param name="workspace"></param>
        public DeviceHierarchicalRelation(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace) : base(workspace)
        {
            // Cameras are the only child type listed here, and the base SupportsAdd checks this
            // list for parents that are not synchronised.
            SupportedTypes.Add(EntityType.Camera);
        }

        /// <inheritdoc/>
        public override bool AddChild(IBOEntity parent, IBOEntity child, IBOPartition specificPartition)
        {
            if (parent is IBODevice deviceToAddTo && child is IBOCamera cameraToAdd)
            {
                deviceToAddTo.AddChild(child.EntityGuid);

                // add camera entry into the root partition
                if (specificPartition != null)
                {
                    specificPartition.AddChild(child.EntityGuid);
                }

                return true;
            }

            return false;
        }

        /// <inheritdoc/>
        public override bool RemoveChild(IBOEntity parent, IBOEntity child, IBOEntity newParent, IBOPartition specificPartition, IBOPartition newSpecificPartition)
        {
            if (parent is IBODevice deviceToRemoveFrom && child is IBOCamera cameraToRemove)
            {
                // If the camera is moving to the same device (newParent has the parent's guid),
                // the device keeps it. A null newParent always removes it.
                if (newParent == null || parent.EntityGuid != newParent.EntityGuid)
                {
                    deviceToRemoveFrom.RemoveChild(child.EntityGuid);
                }

                // remove camera entry from the root partition
                if (specificPartition != null)
                {
                    // The same rule applies to partitions: the entry stays when the old and new
                    // partitions share a guid.
                    if (newSpecificPartition == null || specificPartition.EntityGuid != newSpecificPartition.EntityGuid)
                    {
                        specificPartition.RemoveChild(child.EntityGuid);
                    }
                }

                // This returns true once the pair matches, even when neither list changed.
                return true;
            }

            return false;
        }
    }
}
