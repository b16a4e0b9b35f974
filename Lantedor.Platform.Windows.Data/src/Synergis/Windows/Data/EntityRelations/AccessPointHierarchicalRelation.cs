using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.XmlBusinessObjects.AccessControl;
using Lantedor.Synergis.Common.XmlBusinessObjects.VideoSurveillance;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Synergis.Windows.Data.EntityRelations
{
    /// <summary>
    /// Defines the relation between access points and cameras
    /// </summary>
    public sealed class AccessPointHierarchicalRelation : EntityRelation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccessPointHierarchicalRelation"/> class.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public AccessPointHierarchicalRelation(IWorkspace workspace)
            : base(workspace)
        {
            SupportedTypes.Add(EntityType.Camera);
        }

        /// <summary>
        /// Adds the relation
        /// </summary>
        /// <param name="parent">The parent entity.</param>
        /// <param name="child">The child entity.</param>
        /// <param name="specificPartition">A partition over which the relation will be applied. The other partitions will not be taken into account.</param>
        /// <returns>True if the child was added to the parent.</returns>
        public override bool AddChild(IBOEntity parent, IBOEntity child, IBOPartition specificPartition)
        {
            var res = false;

            // Access Point
            var accessPoint = parent as IBOAccessPoint;
            // Only plain access points take cameras; other access point subtypes fall through and
            // return false.
            if (accessPoint != null && accessPoint.SubType == (int)AccessPointSubType.AccessPoint && child is IBOCamera)
            {
                // The attached list is copied and then assigned back as a new list, so the change
                // goes through the property setter rather than mutating the returned collection.
                var list = new List<ICameraPtzCommand>(((IBOSupportCameraPtzCommands)accessPoint).AttachedCameras.ToArray());
                var alreadyExists = list.Count(p => p.Camera == child.EntityGuid) > 0;

                // A camera already attached is not added twice; the partition is still updated, so
                // the result can be true from the partition alone.
                if (alreadyExists == false)
                {
                    list.Add(new CameraPTZCommand(child.EntityGuid));
                    ((IBOSupportCameraPtzCommands)accessPoint).AttachedCameras = new List<ICameraPtzCommand>(list.ToArray());
                    res = true;
                }

                // Also update partition
                if (specificPartition != null)
                    res |= specificPartition.AddChild(child.EntityGuid);
            }

            return res;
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
            var res = false;

            // Access Point
            var accessPoint = parent as IBOAccessPoint;
            if (accessPoint != null && accessPoint.SubType == (int)AccessPointSubType.AccessPoint && child is IBOCamera)
            {
                // Moving the camera within the same access point keeps its attachment and any
                // existing PTZ command entry.
                if (newParent == null || parent.EntityGuid != newParent.EntityGuid)
                {
                    var list = new List<ICameraPtzCommand>(((IBOSupportCameraPtzCommands)accessPoint).AttachedCameras.ToArray());
                    var command = list.FirstOrDefault(p => p.Camera == child.EntityGuid);
                    // A camera that was never attached leaves the list unchanged and does not set
                    // the result by itself.
                    if (command != null)
                    {
                        list.Remove(command);
                        ((IBOSupportCameraPtzCommands)accessPoint).AttachedCameras = new List<ICameraPtzCommand>(list.ToArray());
                        res = true;
                    }
                }

                // Also update partition
                if (specificPartition != null)
                {
                    // The camera stays in the partition when the target partition is the same one;
                    // true is returned only if something was actually removed.
                    if (newSpecificPartition == null || specificPartition.EntityGuid != newSpecificPartition.EntityGuid)
                        res |= specificPartition.RemoveChild(child.EntityGuid);
                }
            }

            return res;
        }
    }
}
