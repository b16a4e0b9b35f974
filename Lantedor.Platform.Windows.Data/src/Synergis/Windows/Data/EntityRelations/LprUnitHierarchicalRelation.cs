using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Synergis.Windows.Data.EntityRelations
{
    using Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    /// <summary>
    /// EntityRelation class for the relation <c>LprUnit</c> => <c>Camera</c>.<br />
    /// </summary>
    public class LprUnitHierarchicalRelation : EntityRelation
    {
        /// <summary>
        /// Gets the supported types..
        /// </summary>
        /// <param name="workspace"></param>
        public LprUnitHierarchicalRelation(IWorkspace workspace)
            :
            base(workspace)
        {
            //types supported as children
            SupportedTypes.Add(EntityType.Camera);
        }

        #region Methods

        /// <summary>
        /// Add a camera child. In case the LprUnit has one camera attached as a device, the child will be attached to it.
        /// </summary>
        /// <param name="parent">Parent entity instance. Free<br />
        /// Supported types:
        /// <see cref="EntityType.LprUnit">EntityType.LprUnit</see><br />
        /// </param>
        /// <param name="child">Child entity instance. Free Supported types:
        /// <see cref="EntityType.Camera">EntityType.Camera</see><br />
        /// </param>
        /// <param name="specificPartition">Partition where to add the child</param>
        /// <returns><b>True</b> if the child was added.</returns>
        public override bool AddChild(IBOEntity parent, IBOEntity child, IBOPartition specificPartition)
        {
            bool childAdded = false;

            // The camera is never linked to the unit itself; it is attached as a child of the
            // unit's single device.
            if (parent is IBOLprUnit && child is IBOCamera)
            {
                var lprUnitUe = (IBOLprUnit)parent;

                //there's just one camera attached to the lpr unit
                //it must be a device of the lpr unit
                if (lprUnitUe.Devices != null && lprUnitUe.Devices.Count == 1)
                {
                    // A device guid that does not resolve to a device gives null, and the camera
                    // link is then skipped.
                    IBODevice deviceEntity = Proxy.EntityManager.GetEntity<IBODevice>(lprUnitUe.Devices[0]);

                    //set the child to the device
                    if (deviceEntity != null)
                    {
                        deviceEntity.AddChild(child.EntityGuid);
                        childAdded = true;
                    }
                }

                //if there is an specified partition, add the association
                if (specificPartition != null)
                {
                    childAdded |= specificPartition.AddChild(child.EntityGuid);
                }
            }

            return (childAdded);
        }

        /// <summary>
        /// Perform a remove child relation
        /// </summary>
        /// <param name="parent">Parent entity instance. Free Supported types:
        /// <see cref="EntityType.LprUnit">EntityType.LprUnit</see><br />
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
            bool childRemoved = false;

            if (parent is IBOLprUnit && child is IBOCamera)
            {
                // Moving the child under the same unit keeps the device link and only updates the
                // partition.
                if (newParent == null || parent.EntityGuid != newParent.EntityGuid)
                {
                    var lprUnitUe = (IBOLprUnit)parent;

                    //there is just one camera attached to the lpr unit
                    //it must be a device of the lpr unit
                    if (lprUnitUe.Devices != null && lprUnitUe.Devices.Count == 1)
                    {
                        IBODevice deviceEntity = Proxy.EntityManager.GetEntity<IBODevice>(lprUnitUe.Devices[0]);

                        //remove the child of the camera
                        if (deviceEntity != null)
                        {
                            deviceEntity.RemoveChild(child.EntityGuid);
                            childRemoved = true;
                        }
                    }
                }

                //if there is an specified partition, remove the association
                if (specificPartition != null)
                {
                    if (newSpecificPartition == null || specificPartition.EntityGuid != newSpecificPartition.EntityGuid)
                    {
                        childRemoved |= specificPartition.RemoveChild(child.EntityGuid);
                    }
                }
            }

            return childRemoved;
        }

        /// <summary>
        /// Test if an EntityRelation supports a ADD operation (and EntityRelation type can be ignored<br/>
        /// </summary>
        /// <param name="parent">Entity object that is the parent of the child to add. Null allowed.<br /></param>
        /// <param name="child">Entity object that is the child.</param>
        /// <param name="specificPartition"></param>
        /// <param name="sourceParent">Entity object of the parent source of the child.</param>
        /// <param name="insufficientPrivilege"><b>true</b> if the relation is only not supported because of insufficient privilege Or <b>false</b> if the relation is supported or not because another reason.</param>
        /// <returns><b>True</b> if relation is supported.</returns>
        public override bool SupportsAdd(IBOEntity parent, IBOEntity child, IBOEntity sourceParent, Guid? specificPartition, out bool insufficientPrivilege)
        {
            // The base checks, including insufficientPrivilege, run first; this override can only
            // narrow the answer.
            bool supportAdd = base.SupportsAdd(parent, child, sourceParent, specificPartition, out insufficientPrivilege);

            if (parent is IBOLprUnit && child is IBOCamera)
            {
                var lprUnitUe = (IBOLprUnit)parent;

                //there is just one camera attached to the lpr unit
                //it must be added first as a device
                if (!(lprUnitUe.Devices != null && lprUnitUe.Devices.Count == 1))
                {
                    supportAdd = false;
                }
            }

            return supportAdd;
        }
        #endregion
    }
}
