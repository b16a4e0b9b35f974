using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;


namespace Lantedor.Synergis.Windows.Data.EntityRelations
{
    /// <summary>
    /// EntityRelation class for the relation <c>Door</c> => <c>Camera</c>.<br />
    /// </summary>
    public sealed class DoorHierarchicalRelation : EntityRelation
    {
        /// <summary>
        /// Gets the supported types..
        /// </summary>
        /// <param name="workspace"></param>
        public DoorHierarchicalRelation(IWorkspace workspace)
            :
            base(workspace)
        {
            //types supported as children
            SupportedTypes.Add(EntityType.Camera);
        }

        #region Methods

        /// <summary>
        /// Add a camera child.
        /// </summary>
        /// <param name="parent">Parent entity instance. Free<br />
        /// Supported types:
        /// <see cref="EntityType.Door">EntityType.Door</see><br />
        /// </param>
        /// <param name="child">Child entity instance. Free Supported types:
        /// <see cref="EntityType.Camera">EntityType.Camera</see><br />
        /// </param>
        /// <param name="specificPartition">Partition where to add the child</param>
        /// <returns><b>True</b> if the child was added.</returns>
        public override bool AddChild(IBOEntity parent, IBOEntity child, IBOPartition specificPartition)
        {
            // Stays false when the parent is not a door or the child is not a camera; unsupported
            // pairs report nothing added.
            bool childAdded = false;

            if ((parent is IBODoor) && (child is IBOCamera))
            {
                var door = (IBODoor)parent;

                // Fetch door sides
                door.FetchDoorSides(out var inSideAccessPoint, out var outSideAccessPoint);


                // A federated door takes a local camera directly, because this branch never looks
                // at the access points.
                if (door.IsFederated && !child.IsFederated)
                {
                    door.AddCamera(child.EntityGuid);
                    childAdded = true;
                }
                else if (inSideAccessPoint != null)
                {
                    inSideAccessPoint.AddCamera(child.EntityGuid);
                    childAdded = true;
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
        /// <see cref="EntityType.Door">EntityType.Door</see><br />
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

            if ((parent is IBODoor) && (child is IBOCamera))
            {
                // When the child is moved under the same door, the camera links stay and only the
                // partition step below can run.
                if (newParent == null || parent.EntityGuid != newParent.EntityGuid)
                {
                    var door = (IBODoor)parent;

                    // Fetch door sides
                    door.FetchDoorSides(out var inSideAccessPoint, out var outSideAccessPoint);

                    // A federated door holds a local camera directly, as done when adding.
                    if (door.IsFederated && !child.IsFederated)
                    {
                        door.RemoveCamera(child.EntityGuid);
                        childRemoved = true;
                    }

                    // Both sides are cleared because a camera may sit on either access point,
                    // while adding only uses the in side.
                    if (inSideAccessPoint != null)
                    {
                        inSideAccessPoint.RemoveCamera(child.EntityGuid);
                        childRemoved = true;
                    }

                    // childRemoved becomes true whenever a side exists, even if that side never
                    // held this camera.
                    if (outSideAccessPoint != null)
                    {
                        outSideAccessPoint.RemoveCamera(child.EntityGuid);
                        childRemoved = true;
                    }
                }

                //if there is an specified partition, remove the association
                if (specificPartition != null)
                {
                    // Moving between the same partition keeps the membership, so a move inside one
                    // partition leaves it untouched.
                    if (newSpecificPartition == null || specificPartition.EntityGuid != newSpecificPartition.EntityGuid)
                    {
                        childRemoved |= specificPartition.RemoveChild(child.EntityGuid);
                    }
                }
            }

            return childRemoved;
        }
        #endregion
    }
}
